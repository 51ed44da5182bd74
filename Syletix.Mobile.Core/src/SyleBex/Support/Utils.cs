using System.Threading.Tasks;
using Xamarin.Essentials;

namespace SyleBex.Support
{
    public static class Utils
    {
        /// <summary>
        /// Asks for the permission only when it is not granted yet, and returns the resulting
        /// status.
        /// </summary>
        public static async Task<PermissionStatus> CheckAndRequestPermissionAsync<T>(this T permission)
            where T : Permissions.BasePermission
        {
            var status = await permission.CheckStatusAsync();
            if (status != PermissionStatus.Granted)
            {
                status = await permission.RequestAsync();
            }
            return status;
        }
    }
}
