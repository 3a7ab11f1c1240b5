// Stand-in for Xam.Plugin.Connectivity: the stand-in device is always connected (its network is the loopback API replacement).
namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    using Plugin.Connectivity.Abstractions;

    public static class CrossConnectivity
    {
        class DeviceConnectivity : IConnectivity
        {
            public bool IsConnected => true;
        }

        public static IConnectivity Current { get; } = new DeviceConnectivity();
    }
}
