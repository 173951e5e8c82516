/*
 * Contract for objects that run asynchronous work when the application resumes.
 */
using System.Threading.Tasks;

namespace PelveBex.Helpers
{
    public interface IAppStateAware
    {
        Task OnResumeApplicationAsync();
    }
}
