// Stand-in for Plugin.Messaging (Xam.Plugins.Messaging), which NuGet does not serve here:
// the phone dialer and the e-mail composer are a device's; they print what they would do.
using System;

namespace Plugin.Messaging
{
    public class CrossMessaging
    {
        public static CrossMessaging Current { get; } = new CrossMessaging();

        public PhoneDialer PhoneDialer { get; } = new PhoneDialer();
        public EmailMessenger EmailMessenger { get; } = new EmailMessenger();
    }

    public class PhoneDialer
    {
        public bool CanMakePhoneCall => true;
        public void MakePhoneCall(string number) => Console.WriteLine($"[dialer] call {number}");
    }

    public class EmailMessenger
    {
        public bool CanSendEmail => true;
        public void SendEmail(string to) => Console.WriteLine($"[e-mail] new message to {to}");
    }
}
