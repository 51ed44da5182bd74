// Stand-in for Xamarin.Essentials (Permissions, PermissionStatus): statuses and answers come from the host.
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Denied,
        Granted
    }

    public static class Permissions
    {
        /// <summary>
        /// The current status of each permission type (e.g. typeof(Permissions.LocationAlways));
        /// a permission not listed is Denied, as on Android before it is asked.
        /// </summary>
        public static ConcurrentDictionary<Type, PermissionStatus> Statuses { get; } = new ConcurrentDictionary<Type, PermissionStatus>();

        /// <summary>
        /// The user's answer when a permission that is not granted is requested; it becomes the
        /// permission's status. Unset, a request leaves the status as it is.
        /// </summary>
        public static Func<BasePermission, PermissionStatus> OnRequest { get; set; }

        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> CheckStatusAsync()
                => Task.FromResult(Statuses.TryGetValue(GetType(), out var status) ? status : PermissionStatus.Denied);

            public virtual async Task<PermissionStatus> RequestAsync()
            {
                var status = await CheckStatusAsync();
                if (status == PermissionStatus.Granted || OnRequest == null)
                    return status;

                status = OnRequest(this);
                Statuses[GetType()] = status;
                return status;
            }
        }

        public class LocationAlways : BasePermission
        {
        }

        public class LocationWhenInUse : BasePermission
        {
        }

        public class Microphone : BasePermission
        {
        }

        public class StorageRead : BasePermission
        {
        }

        public class StorageWrite : BasePermission
        {
        }
    }
}
