namespace Data
{
    /// <summary>
    /// Interface for DTOs identified by a primary key
    /// </summary>
    public interface IDto<PKType>
        where PKType : struct
    {
        /// <summary>
        /// Unique ID for the entity
        /// </summary>
        PKType Id { get; set; }
    }
}
