using System.Collections.Generic;

namespace PelveBex.Internationalisation
{
    /// <summary>
    /// Read-only view of the country table, letting callers depend on the data without building it.
    /// </summary>
    public interface IInternationalisationReference
    {
        IEnumerable<Country> Countries { get; }
    }
}
