/*
 * Sign-in and sign-up contract; each call returns a success flag plus error text, and credentials
 * default to null.
 */
using System.Threading.Tasks;

namespace PelveBex.Helpers
{
    public interface IAuthentication
    {
        Task<(bool success, string error)> Login(string username = null, string password = null);
        Task<(bool success, string error)> Register
        (
            string firstName,
            string lastName,
            string username = null,
            string password = null
        );
    }
}
