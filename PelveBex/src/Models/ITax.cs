/*
 * Read-only tax summary: code, description, fractional rate and total.
 */
namespace PelveBex.Models
{
    public interface ITax
    {
        string Code { get; }
        string Description { get; }
        decimal Rate { get; }
        decimal Total { get; }
    }
}
