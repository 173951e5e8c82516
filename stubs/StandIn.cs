// Part of the stand-ins for libraries NuGet does not serve here (see README.md): the device stand-ins
// below report what they were asked to do through this hook, so the host can show it.
using System;

namespace Stubs
{
    /// <summary>
    /// Where the device stand-ins report the action they were asked for (a loading text, a dial, a map,
    /// an email).
    /// </summary>
    public static class StandIn
    {
        public static event Action<string> Reported;

        public static void Report(string action) => Reported?.Invoke(action);
    }
}
