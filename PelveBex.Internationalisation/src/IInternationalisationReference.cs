using System.Collections.Generic;

namespace PelveBex.Internationalisation
{
    /// <summary>
    /// Read-only view of the country table, letting callers depend on the data without building it.
    /// </summary>
    public interface IInternationalisationReference
    {
        IEnumerable<Country> Countries { get; }

        /// <summary>
        /// The text shown for the key.
        /// </summary>
        string Get(I18nKey key);
    }
}
