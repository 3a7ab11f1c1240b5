using Plugin.Connectivity;

namespace ZenbeNo.Utils
{
    // Whether the device has a network connection, asked of the connectivity plugin.
    public static class CheckInternet
    {
        public static bool IsConnecttoNET()
        {
            return CrossConnectivity.Current.IsConnected;
        }
    }
}
