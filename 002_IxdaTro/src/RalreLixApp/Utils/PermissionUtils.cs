/*
 * Checks a runtime permission with Plugin.Permissions, requests it when it is not granted, and
 * offers to open the app's settings when the answer is no. The method returns the status known
 * when it ends. If the user then changes the permission in Settings, the caller has to check
 * again.
 */
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace RalreLixApp.Utils
{
    public static class PermissionUtils
    {
        public static async Task<PermissionStatus> CheckPermissions(Permission permission)
        {

            var RequestedPermission = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
            var requestPermission = false;
            // On iOS a denied permission is not requested again: the user is only pointed to
            // Settings and Denied is returned. Other platforms go on to a new request.
            if (RequestedPermission == PermissionStatus.Denied)
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    var title = string.Format("{0} Permission", permission);
                    var question = string.Format("To use this plugin the {0} permission is required. Please go into Settings and turn on {1} for the app.", permission, permission);
                    var positive = "Settings";
                    var negative = "Maybe Later";
                    // With no main page there is nothing to show the alert on, so the status is
                    // returned without asking.
                    var task = Application.Current?.MainPage?.DisplayAlert(title, question, positive, negative);
                    if (task == null)
                        return RequestedPermission;

                    var result = await task;
                    if (result)
                        CrossPermissions.Current.OpenAppSettings();

                    return RequestedPermission;
                }

                requestPermission = true;
            }

            // Any status other than Granted, such as Unknown or Denied, leads to a request, while
            // Granted goes straight to the final return.
            if (requestPermission || RequestedPermission != PermissionStatus.Granted)
            {

                var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { permission });

                //Best practice to always check that the key exists
                if (!results.ContainsKey(permission))
                    return RequestedPermission;

                // From here the method returns the result of the request, not the earlier check.
                RequestedPermission = results[permission];
                if (results[permission] != PermissionStatus.Granted)
                {
                    RequestedPermission = results[permission];

                    var title = string.Format("{0} Permission", permission);
                    var question = string.Format("To use the plugin the {0} permission is required.", permission);
                    var positive = "Settings";
                    var negative = "Maybe Later";
                    var task = Application.Current?.MainPage?.DisplayAlert(title, question, positive, negative);
                    if (task == null)
                        return RequestedPermission;

                    var result = await task;
                    // DisplayAlert returns true for the Settings button, which opens the app's
                    // settings page.
                    if (result)
                        CrossPermissions.Current.OpenAppSettings();

                    return RequestedPermission;
                }
            }
            return RequestedPermission;
        }
    }

}
