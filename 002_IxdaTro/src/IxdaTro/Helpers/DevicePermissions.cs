/*
 * Turns a permission name string into a check, and if needed a request, through the
 * Plugin.Permissions library. The name is matched by exact, case-sensitive text against a fixed
 * set of cases. A first switch reads the current status. If that status is not Granted, a second
 * switch hands the same permission to PermissionUtils.CheckPermissions. The name "Settings" opens
 * the app's settings page and returns without any check.
 */
using RalreLixApp.Utils;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;

namespace IxdaTro.Helpers
{
    class DevicePermissions
    {
        /// <summary>
        /// The method is async void, so callers cannot await it or observe its result, and it
        /// returns at its first await. The final status stays inside the method.
        /// </summary>
        public async static void permissionAsync(string permission)
        {
            // Starts as Unknown. A name matching no case keeps Unknown, which counts as not
            // Granted. The second switch then matches nothing either, so no request is made.
            PermissionStatus PStatus = PermissionStatus.Unknown;
            switch (permission)
            {
                case "Calendar":
                    PStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Calendar);
                    break;
                case "Camera":
                    PStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                    break;
                case "Contacts":
                    PStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Contacts);
                    break;
                case "Microphone":
                    PStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Microphone);
                    break;
                // The name "Geolocation" maps to the library's Location permission, here and in
                // the second switch.
                case "Geolocation":
                    PStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
                    break;
                case "Phone":
                    PStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Phone);
                    break;
                case "Photos":
                    PStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);
                    break;
                case "Reminders":
                    PStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Reminders);
                    break;
                case "Sensors":
                    PStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Sensors);
                    break;
                case "Sms":
                    PStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Sms);
                    break;
                case "Storage":
                    PStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                    break;
                // Settings is the one case that returns early, so it never reaches the status
                // check below.
                case "Settings":

                    CrossPermissions.Current.OpenAppSettings();

                    return;
            }

                // Only a status other than Granted leads to PermissionUtils. An already granted
                // permission ends the method here.
                if (PStatus != PermissionStatus.Granted)
                {

                // Covers the same names as the first switch except Settings, each passing the same
                // Permission value. The status it returns is assigned but read no further.
                switch (permission)
                {
                    case "Calendar":
                        PStatus = await PermissionUtils.CheckPermissions(Permission.Calendar);
                        break;
                    case "Camera":
                        PStatus = await PermissionUtils.CheckPermissions(Permission.Camera);
                        break;
                    case "Contacts":
                        PStatus = await PermissionUtils.CheckPermissions(Permission.Contacts);
                        break;
                    case "Geolocation":
                        PStatus = await PermissionUtils.CheckPermissions(Permission.Location);
                        break;
                    case "Microphone":
                        PStatus = await PermissionUtils.CheckPermissions(Permission.Microphone);
                        break;
                    case "Phone":
                        PStatus = await PermissionUtils.CheckPermissions(Permission.Phone);
                        break;
                    case "Photos":
                        PStatus = await PermissionUtils.CheckPermissions(Permission.Photos);
                        break;
                    case "Reminders":
                        PStatus = await PermissionUtils.CheckPermissions(Permission.Reminders);
                        break;
                    case "Sensors":
                        PStatus = await PermissionUtils.CheckPermissions(Permission.Sensors);
                        break;
                    case "Sms":
                        PStatus = await PermissionUtils.CheckPermissions(Permission.Sms);
                        break;
                    case "Storage":
                        PStatus = await PermissionUtils.CheckPermissions(Permission.Storage);
                        break;
                }



                }
            



        }
    }
}
