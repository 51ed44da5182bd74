using Syletix.Mobile.Core.Infraestructure.Services.Exceptions;
using Syletix.Mobile.Core.Localization;
using System;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Support
{
    public static class Utils
    {
        /// <summary>
        /// True when the device has a network interface up (besides loopback).
        /// </summary>
        public static bool HasInternetConnection()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>
        /// The text shown to the user (and kept as a service's last error) for a failure.
        /// </summary>
        public static string GetErrorMessage(Exception exception)
        {
            switch (exception)
            {
                case BusinessException business:
                    return business.Message;
                case NoInternetConnectionException _:
                    return AppResources.NoInternetConnectionDetected;
                case InvalidGrantException _:
                    return AppResources.InvalidCredentials;
                case DeviceUnauthorizedException _:
                    return AppResources.DeviceUnauthorized;
                case IncompatibleVersionException _:
                    return AppResources.IncompatibleVersion;
                case HttpRequestException _:
                    return AppResources.HostError;
                case TaskCanceledException _:
                    return AppResources.ServerTimedOut;
                default:
                    return string.Format(AppResources.UnexpectedError, exception.Message);
            }
        }
    }
}
