using Refit;
using SyleBex.Services;
using Syletix.Mobile.Core.Infraestructure.RestServices;
using Syletix.Mobile.Core.Infraestructure.Services.Exceptions;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.System;
using Syletix.Mobile.Core.Infraestructure.Support;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.Infraestructure.Services
{
    /// <summary>
    /// Base of the services: runs their work in the modes of ServiceExecutionMode, keeps each
    /// service's last synchronization date and last error, and reaches the API (Refit clients at
    /// the "apiUrl" preference, a password-grant token from the stored credentials).
    /// </summary>
    public class BaseService : IBaseService, IRestServiceCaller, ITokenService
    {
        // One token for every service: the API url and user name it was issued for, and when it
        // stops being used.
        private static readonly SemaphoreSlim TokenLock = new SemaphoreSlim(1, 1);
        private static string _token;
        private static string _tokenKey;
        private static DateTime _tokenExpiration;

        private readonly SemaphoreSlim _synchronizationLock = new SemaphoreSlim(1, 1);
        private DateTime _lastSynchronizationDate;
        private string _lastError;

        /// <summary>
        /// A service with nothing of its own to synchronize reports success.
        /// </summary>
        public virtual Task<bool> Synchronize(bool forceSync = false, CurrentlySyncing currentlySyncing = null)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// DateTime.MinValue until a synchronization of this service succeeds.
        /// </summary>
        public DateTime GetLastSynchronizationDate()
        {
            return _lastSynchronizationDate;
        }

        /// <summary>
        /// The failure of the last synchronization, null when it succeeded.
        /// </summary>
        public string GetLastError()
        {
            return _lastError;
        }

        /// <summary>
        /// Query: runs the action on local data. Synchronization: skipped (default result) in
        /// offline mode unless forced; otherwise needs a connection, runs one at a time per
        /// service and records the date or the error (which still reaches the caller). Command:
        /// runs the local change, then, online, this service's Synchronize with currentlySyncing;
        /// of that sync only a refused item (BusinessException) reaches the caller, other failures
        /// stay as the last error for the next sync.
        /// </summary>
        protected async Task<T> ExecuteService<T>(Func<Task<T>> action, ServiceExecutionMode executionMode = ServiceExecutionMode.Query, bool forceSync = false, CurrentlySyncing currentlySyncing = null)
        {
            switch (executionMode)
            {
                case ServiceExecutionMode.Synchronization:
                    if (!forceSync && IsOfflineMode())
                        return default(T);

                    await _synchronizationLock.WaitAsync();
                    try
                    {
                        if (!Utils.HasInternetConnection())
                            throw new NoInternetConnectionException();

                        var result = await action();
                        _lastSynchronizationDate = DateTime.Now;
                        _lastError = null;
                        return result;
                    }
                    catch (Exception ex)
                    {
                        _lastError = Utils.GetErrorMessage(ex);
                        throw;
                    }
                    finally
                    {
                        _synchronizationLock.Release();
                    }

                case ServiceExecutionMode.Command:
                    var commandResult = await action();
                    if (!IsOfflineMode() && Utils.HasInternetConnection())
                    {
                        try
                        {
                            await Synchronize(forceSync, currentlySyncing);
                        }
                        catch (Exception ex) when (!(ex is BusinessException))
                        {
                        }
                    }
                    return commandResult;

                default:
                    return await action();
            }
        }

        /// <summary>
        /// A Refit client of T at url, by default the API url; overwriteTimeout replaces
        /// HttpClient's default timeout. A failure to reach the server surfaces as HttpClient's own
        /// exception (HttpRequestException, TaskCanceledException on a timeout), not wrapped.
        /// </summary>
        public T BuildRestClientService<T>(TimeSpan? overwriteTimeout = null, string url = null)
        {
            var client = new HttpClient { BaseAddress = new Uri(url ?? GetApiURL()) };
            if (overwriteTimeout.HasValue)
                client.Timeout = overwriteTimeout.Value;

            return RestService.For<T>(client, new RefitSettings
            {
                TransportExceptionFactory = (request, exception, cancellationToken) => exception
            });
        }

        public string GetApiURL()
        {
            return Preferences.Get("apiUrl", "");
        }

        /// <summary>
        /// The Authorization header value ("bearer ..."). Without arguments the stored
        /// credentials ("username", and "password" in secure storage) are used and a live token
        /// is reused; with them a new token is always requested. The device id ("deviceId") goes
        /// with the grant. The token's user becomes the current user ("userId").
        /// </summary>
        public async Task<string> GetToken(string username = null, string password = null)
        {
            var useStored = username == null && password == null;
            username = username ?? Preferences.Get("username", "");
            password = password ?? await SecureStorage.GetAsync("password") ?? "";
            var tokenKey = $"{GetApiURL()}|{username}";

            await TokenLock.WaitAsync();
            try
            {
                if (useStored && _token != null && _tokenKey == tokenKey && DateTime.UtcNow < _tokenExpiration)
                    return _token;

                var deviceId = Preferences.Get("deviceId", "");
                TokenDto token;
                try
                {
                    token = await BuildRestClientService<ITokenRestService>().Login(new SyletixAuthorizationModel
                    {
                        GrantType = "password",
                        UserName = username,
                        Password = password,
                        DeviceId = deviceId
                    });
                }
                catch (ApiException ex) when (ex.StatusCode == HttpStatusCode.BadRequest)
                {
                    var error = await ex.GetContentAsAsync<TokenErrorDto>();
                    if (error?.Error == "invalid_grant")
                        throw new InvalidGrantException();
                    if (error?.Error == "device_unauthorized")
                        throw new DeviceUnauthorizedException(deviceId);
                    throw;
                }

                _token = $"{token.TokenType} {token.AccessToken}";
                _tokenKey = tokenKey;
                // A minute early, so a request started just before the expiry still gets in.
                _tokenExpiration = DateTime.UtcNow.AddSeconds(token.ExpiresIn - 60);
                Preferences.Set("userId", token.UserID);
                return _token;
            }
            finally
            {
                TokenLock.Release();
            }
        }

        /// <summary>
        /// True when this app, as major.minor of AppInfo.VersionString and the build number
        /// (AppInfo.BuildString), is at least the version the server asks for (major.minor.mobile).
        /// </summary>
        public async Task<bool> IsCompatible()
        {
            var response = await BuildRestClientService<ISystemRestService>().GetMobileVersion();
            response.EnsureSuccessStatusCode();
            var required = await response.Content.ReadFromJsonAsync<VersionGetDto>();

            var app = Version.Parse(AppInfo.VersionString);
            return new Version(app.Major, app.Minor, int.Parse(AppInfo.BuildString)) >= new Version(required.MajorVersion, required.MinorVersion, required.MobileVersion);
        }

        /// <summary>
        /// The signed-in user's id, 0 when nobody is signed in.
        /// </summary>
        public int GetCurrentUserId()
        {
            return int.TryParse(Preferences.Get("userId", ""), out var userId) ? userId : 0;
        }

        private static bool IsOfflineMode()
        {
            return Preferences.Get("connectionMode", "online") == "offline";
        }
    }
}
