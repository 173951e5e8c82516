// Stand-in for Acr.UserDialogs (not served here): the loading text and alerts are reported to the
// host, which shows them.
using System;
using Stubs;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        IDisposable Loading(string title = null);

        IDisposable Alert(string message, string title = null);
    }

    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; } = new UserDialogs();

        public IDisposable Loading(string title = null)
        {
            StandIn.Report($"loading: {title ?? "Loading"}");
            return new Dialog();
        }

        public IDisposable Alert(string message, string title = null)
        {
            StandIn.Report($"alert: {title}: {message}");
            return new Dialog();
        }

        private sealed class Dialog : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
