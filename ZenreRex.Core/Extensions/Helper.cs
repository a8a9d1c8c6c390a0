using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace ZenreRex.Core.Extensions
{
    public static class Helper
    {
        /// <summary>A colour of the server as hex text, with or without '#'; none gives the default.</summary>
        public static Color FromHexApi(this string hex)
        {
            if (string.IsNullOrWhiteSpace(hex))
                return Color.Default;
            hex = hex.Trim();
            return Color.FromHex(hex.StartsWith("#") ? hex : "#" + hex);
        }

        /// <summary>
        /// True where the app has the permission or the user grants it when asked; the title
        /// names what it is for where the user is told why.
        /// </summary>
        public static async Task<bool> CheckPermissions(Permission permission, string title, bool showRationale = true)
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
            if (status == PermissionStatus.Granted)
                return true;
            var results = await CrossPermissions.Current.RequestPermissionsAsync(permission);
            if (results.TryGetValue(permission, out status) && status == PermissionStatus.Granted)
                return true;
            if (showRationale && Application.Current?.MainPage != null)
                await Application.Current.MainPage.DisplayAlert(title, Resx.AppResources.ERROR_FUNCTION_NOT_PERMITTED, Resx.AppResources.OK);
            return false;
        }
    }
}
