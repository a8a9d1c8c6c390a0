/*
 * Gets the device position for a page and asks the user what to do when no fix arrives.
 * GetPosition needs create rights on the mobile settings area and then location permission. If
 * either is missing, it shows a no-permission error and returns null. Otherwise each pass of its
 * loop shows a progress HUD and waits for a fix. On failure it either retries at the user's choice
 * or falls back to a last-known position no more than 300 seconds old.
 */
using System.Threading.Tasks;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Messaging.Abstractions;
using NormeLin.Net.Security.Contract.Enums;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Dependencies.Interfaces;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using System;
using Xamarin.Forms;

namespace ZenreRex.Core.Utils
{
    public class Location
    {
        public static async System.Threading.Tasks.Task<Position> GetPosition(Page currentPage)
        {
            Position myPos = null;
            // The continuation writes myPos and retry, and the loop reads them after each await.
            bool retry = false;

            // The stored rights are checked first, so CheckPermissions is only called for users
            // with create rights on this area.
            bool access = DataType.IsAllowed(SimpleStorage.Access, new NormeLin.ApiModel.Access.AccessModel(nameof(FunctionAreaKey.MA_MOBILE_SETTINGS), new NormeLin.ApiModel.Access.AccessFlag { Create = true }));
            if (access)
            {
                access = await Helper.CheckPermissions(Plugin.Permissions.Abstractions.Permission.Location, "", false);
            }

            if (access)
            {
                do
                {
                    HUD.Display(AppResources.DETERMINE_CURRENT_GEODATA);

                    // Waits up to one minute for a fix; the continuation runs on success, fault,
                    // timeout or cancellation alike, and shows the HUD and alerts on the main thread.
                    await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromMinutes(1)).
                        ContinueWith(async (task) =>
                        {
                            await Device.InvokeOnMainThreadAsync(HUD.Dismiss);
                            // Only a completed task yields a position; a fault, cancellation or
                            // the one-minute timeout takes the else branch.
                            if (task.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                            {
                                myPos = task.Result;
                                retry = false;
                            }
                            else
                            {
                                if (await Device.InvokeOnMainThreadAsync(() => currentPage.DisplayAlert(
                                   AppResources.LOCATION_NO_POS_FOUND_TITLE,
                                   AppResources.LOCATION_NO_POS_FOUND_RETRY,
                                   AppResources.LOCATION_NO_POS_FOUND_YES,
                                   AppResources.LOCATION_NO_POS_FOUND_NO)))
                                {
                                    // A yes answer leaves myPos null and repeats the loop, which
                                    // shows the HUD again.
                                    retry = true;
                                    return;
                                }

                                retry = false;
                                myPos = await CrossGeolocator.Current.GetLastKnownLocationAsync();
                                // Example: a last-known fix stamped 200 seconds ago is returned,
                                // while one 301 seconds old is dropped.
                                if (myPos == null || (DateTime.UtcNow.Subtract(myPos.Timestamp.DateTime).TotalSeconds > 300))
                                {
                                    // An outdated last-known position is not returned.
                                    myPos = null;
                                    await Device.InvokeOnMainThreadAsync(() => HUD.DisplayError(AppResources.LOCATION_TO_OLD, 3000));
                                    return;
                                }
                            }
                        }
                    ).Unwrap();
                } while (retry == true);

                // Null here when the user declined a retry and no recent last-known position
                // existed.
                return myPos;
            }
            else
            {
                // Both branches show the same error, whichever check denied access.
                if (DataType.IsAllowed(SimpleStorage.Access, new NormeLin.ApiModel.Access.AccessModel(FunctionAreaKey.MA_MOBILE_SETTINGS.ToString(), new NormeLin.ApiModel.Access.AccessFlag { Create = true })))
                {
                    HUD.DisplayError(AppResources.LOCATION_NO_PERMISSION, 3000);
                }
                else
                {
                    HUD.DisplayError(AppResources.LOCATION_NO_PERMISSION, 3000); 
                }
            }
            // Reached only on the no-access path.
            return null;
        }
    }
}
