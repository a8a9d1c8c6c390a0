using System.Linq;
using Xamarin.Forms;
using ZenreRex.Core.Dependencies.Interfaces;
using ZenreRex.Core.Resx;

namespace ZenreRex.Core.Dependencies
{
    /// <summary>
    /// Progress and messages over the page, shown by the platform's IHUD.
    /// </summary>
    public static class HUD
    {
        static IHUD Platform => DependencyService.Get<IHUD>();

        public static void Display(string msg = "") => Platform?.Display(msg);

        public static void Dismiss() => Platform?.Dismiss();

        public static void DisplayError(string msg, int ms = 3000) => Platform?.DisplayError(msg, ms);

        public static void DisplaySuccess(string msg, int ms) => Platform?.DisplaySuccess(msg, ms);

        public static void DisplayProgress(string msg, int percent) => Platform?.DisplayProgress(msg, percent);

        public static void ShowToast(string msg, int ms) => Platform?.ShowToast(msg, ms);

        /// <summary>
        /// Ends the progress; shows the server's messages as an error where the call failed, and
        /// as a success where it worked and showSuccess asks for it.
        /// </summary>
        public static void DisplayServerResponse(ApiResult result, bool showSuccess = false)
        {
            Dismiss();
            var text = string.Join("\n", (result.Message ?? Enumerable.Empty<UIMessage>()).Select(m => m.Text).Where(t => !string.IsNullOrEmpty(t)));
            if (result.StatusCode != ApiStatusCode.Ok)
                DisplayError(text.Length > 0 ? text : AppResources.PROBLEM_WITH_SERVER + " (" + result.StatusCode + ")", 3000);
            else if (showSuccess)
                DisplaySuccess(text.Length > 0 ? text : AppResources.OK, 2000);
        }
    }
}
