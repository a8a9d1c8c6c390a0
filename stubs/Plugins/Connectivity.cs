// Stand-in for Plugin.Connectivity, which no package registry serves: the phone's network state,
// as the phone stand-in was started (connected or not).
namespace Plugin.Connectivity
{
    public class Connectivity
    {
        public bool IsConnected { get; set; } = true;
    }

    public static class CrossConnectivity
    {
        public static Connectivity Current { get; } = new Connectivity();
    }
}
