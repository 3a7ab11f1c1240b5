// Stand-in for Xam.Plugins.Messaging: the stand-in device has no dialler, so the phone dialler prints the number it would call.
namespace Plugin.Messaging
{
    public interface IPhoneCallTask
    {
        bool CanMakePhoneCall { get; }
        void MakePhoneCall(string number, string name = null);
    }

    public interface IMessaging
    {
        IPhoneCallTask PhoneDialer { get; }
    }

    public static class CrossMessaging
    {
        class DevicePhoneDialer : IPhoneCallTask
        {
            public bool CanMakePhoneCall => true;

            public void MakePhoneCall(string number, string name = null)
            {
                System.Console.WriteLine("CALL: " + number);
            }
        }

        class DeviceMessaging : IMessaging
        {
            public IPhoneCallTask PhoneDialer { get; } = new DevicePhoneDialer();
        }

        public static IMessaging Current { get; } = new DeviceMessaging();
    }
}
