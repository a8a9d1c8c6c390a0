// Stand-in for Plugin.Messaging, which no package registry serves: the phone's dialer, SMS and
// mail apps. Each prints what the device would do.
using System;

namespace Plugin.Messaging.Abstractions
{
    public interface IPhoneCallTask
    {
        bool CanMakePhoneCall { get; }
        void MakePhoneCall(string number, string name = null);
    }

    public interface ISmsTask
    {
        bool CanSendSms { get; }
        void SendSms(string recipient = null, string message = null);
    }

    public interface IEmailTask
    {
        bool CanSendEmail { get; }
        void SendEmail(string to, string subject = null, string message = null);
    }
}

namespace Plugin.Messaging
{
    using Plugin.Messaging.Abstractions;

    public class Messaging : IPhoneCallTask, ISmsTask, IEmailTask
    {
        public IPhoneCallTask PhoneDialer => this;
        public ISmsTask SmsMessenger => this;
        public IEmailTask EmailMessenger => this;

        /// <summary>
        /// All three are fixed at true here, while Plugin.Messaging reports what the device
        /// supports. SendEmail also drops the message text.
        /// </summary>
        public bool CanMakePhoneCall => true;
        public bool CanSendSms => true;
        public bool CanSendEmail => true;

        public void MakePhoneCall(string number, string name = null) => Console.WriteLine($"dial {number}");
        public void SendSms(string recipient = null, string message = null) => Console.WriteLine($"sms to {recipient}: {message}");
        public void SendEmail(string to, string subject = null, string message = null) => Console.WriteLine($"mail to {to}: {subject}");
    }

    public static class CrossMessaging
    {
        public static Messaging Current { get; } = new Messaging();
    }
}
