// Stand-in for Plugin.Connectivity (Xam.Plugin.Connectivity), which NuGet does not serve here:
// IsConnected answers from the machine's real network state.
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public class CrossConnectivity
    {
        public static CrossConnectivity Current { get; } = new CrossConnectivity();

        public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();
    }
}
