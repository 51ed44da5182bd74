/*
 * Exception that holds a device id in a settable DeviceId property and passes no message to the
 * base.
 */
using System;

namespace Syletix.Mobile.Core.Infraestructure.Services.Exceptions
{
    public class DeviceUnauthorizedException : Exception
    {
        public string DeviceId { get; set; }

        public DeviceUnauthorizedException(string deviceId)
        {
            DeviceId = deviceId;
        }
    }
}
