/*
 * Extension methods on page models that pass an employee's contact data to the device. AddContact
 * fetches the employee from the server and stores the contact. The other three open the dialer,
 * SMS or mail only when they get a value and the device supports that action.
 */
using FreshMvvm;
using Plugin.Messaging;
using Xamarin.Forms;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Dependencies.Interfaces;
using ZenreRex.Core.Resx;

namespace ZenreRex.Core.Extensions
{
    /// <summary>
    /// The device functions the page models call: contacts, dialer, SMS and mail.
    /// </summary>
    public static class Function
    {
        /// <summary>Adds the employee, with business numbers and mail, to the device's contacts.</summary>
        public static async void AddContact(this FreshBasePageModel pageModel, int employeeId)
        {
            // The HUD is shown before the call, and DisplayServerResponse then reports the
            // outcome. A non-Ok status or a missing Employee ends the method here, with nothing
            // added.
            HUD.Display();
            var result = await FreshIOC.Container.Resolve<IApi>().GetEmployee(employeeId);
            HUD.DisplayServerResponse(result);
            if (result.StatusCode != ApiStatusCode.Ok || result.Employee == null)
                return;
            var e = result.Employee;
            // The ?. skips the call when DependencyService returns no IContacts implementation;
            // the success message on the next line runs either way.
            DependencyService.Get<IContacts>()?.AddContact(e.Firstname, e.Lastname, e.BusinessPhone, e.BusinessMobile, e.BusinessEmail);
            HUD.DisplaySuccess(AppResources.CONTACT_ADD, 2000);
        }

        public static void DialPhoneNumber(this FreshBasePageModel pageModel, string number)
        {
            // A null or empty number, or a device that can't place calls, makes this do nothing,
            // and no message is shown. SendSms and SendMail follow the same rule.
            if (!string.IsNullOrEmpty(number) && CrossMessaging.Current.PhoneDialer.CanMakePhoneCall)
                CrossMessaging.Current.PhoneDialer.MakePhoneCall(number);
        }

        public static void SendSms(this FreshBasePageModel pageModel, string number)
        {
            if (!string.IsNullOrEmpty(number) && CrossMessaging.Current.SmsMessenger.CanSendSms)
                CrossMessaging.Current.SmsMessenger.SendSms(number);
        }

        public static void SendMail(this FreshBasePageModel pageModel, string address)
        {
            if (!string.IsNullOrEmpty(address) && CrossMessaging.Current.EmailMessenger.CanSendEmail)
                CrossMessaging.Current.EmailMessenger.SendEmail(address);
        }
    }
}
