/*
 * Checks storage permission and asks the user only when it is not already granted, reporting the
 * final status; any exception during the check or the request is reported as Denied.
 */
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Threading.Tasks;

namespace SELRIREN.Helpers
{
    public class Permissions
    {

        public static async Task<PermissionStatus> RequestStorageAsync()
        {
            try
            {
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                if (status != PermissionStatus.Granted)
                {
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                    // The request returns a dictionary keyed by permission; the storage entry
                    // holds the status after the prompt.
                    status = results[Plugin.Permissions.Abstractions.Permission.Storage];
                }
                  
                return status;
            }
            catch (Exception)
            {
                return PermissionStatus.Denied;
            }
        }

    }
}
