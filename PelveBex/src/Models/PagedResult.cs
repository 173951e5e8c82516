using System.Collections.Generic;

namespace PelveBex.Models
{
    /// <summary>
    /// One page of results.
    /// </summary>
    public class PagedResult<T>
    {
        public List<T> Data { get; set; }
    }
}
