// Stand-in for Plugin.Connectivity (not served here): the host turns the network off and on.
namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static Connectivity Current { get; } = new Connectivity();
    }

    public class Connectivity
    {
        public bool IsConnected { get; set; } = true;
    }
}
