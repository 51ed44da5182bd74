using System;
using System.Linq;
using System.Threading.Tasks;
using AdditionalMobile.Core.Repository;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.RestServices;
using Syletix.Mobile.Core.Infraestructure.Services;
using Syletix.Mobile.Core.Infraestructure.Services.Exceptions;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Mappings;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;
using Syletix.Mobile.Core.Infraestructure.Services.RestInterfaces;
using SyleBex.Services;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.Services.Implementation
{
    /// <summary>
    /// Signs the user in and out, keeps the signed-in user (with its permissions, options, labels
    /// and layouts) in the local tables, and asks the domain directory for sites and flags.
    /// </summary>
    public class UserService : BaseService, IUserService
    {
        /// <summary>
        /// Preference with the address of the domain directory, which answers before any API
        /// address is known; DefaultDomainUrl applies while it is not set.
        /// </summary>
        public const string DomainUrlKey = "domainUrl";
        public const string DefaultDomainUrl = "https://api.example";

        private readonly IUserRepository _userRepository;
        private readonly IPermissionRepository _permissionRepository;
        private readonly ILabelRepository _labelRepository;
        private readonly IMobileConfigurationRepository _mobileConfigurationRepository;
        private readonly ISystemConfigurationRepository _systemConfigurationRepository;
        private readonly IHiddenOptionRepository _hiddenOptionRepository;
        private readonly IUserLayoutRepository _userLayoutRepository;

        public UserService(IUserRepository userRepository,
                           IPermissionRepository permissionRepository,
                           ILabelRepository labelRepository,
                           IMobileConfigurationRepository mobileConfigurationRepository,
                           ISystemConfigurationRepository systemConfigurationRepository,
                           IHiddenOptionRepository hiddenOptionRepository,
                           IUserLayoutRepository userLayoutRepository)
        {
            _userRepository = userRepository;
            _permissionRepository = permissionRepository;
            _labelRepository = labelRepository;
            _mobileConfigurationRepository = mobileConfigurationRepository;
            _systemConfigurationRepository = systemConfigurationRepository;
            _hiddenOptionRepository = hiddenOptionRepository;
            _userLayoutRepository = userLayoutRepository;
        }

        /// <summary>
        /// Not wrapped in ExecuteService, so the version, credential and device errors reach the
        /// sign-in screen. The credentials are kept only once the user is stored; later tokens and
        /// syncs use them.
        /// </summary>
        public async Task Login(string username, string password)
        {
            if (!await IsCompatible())
                throw new IncompatibleVersionException();

            var token = await GetToken(username, password);

            var client = BuildRestClientService<IUserRestService>();
            var user = await client.Login(token, GetCurrentUserId());

            await Store(user);

            Preferences.Set("username", username);
            await SecureStorage.SetAsync("password", password);
        }

        public async Task Sync(string username, string password, bool forceSync)
        {
            await SynchronizeUser(username, password, forceSync);
        }

        /// <summary>
        /// Refreshes the stored user with the stored credentials.
        /// </summary>
        public override async Task<bool> Synchronize(bool forceSync = false, CurrentlySyncing currentlySyncing = null)
        {
            return await SynchronizeUser(null, null, forceSync);
        }

        /// <summary>
        /// Null when nobody is signed in.
        /// </summary>
        public async Task<UserDto> Get()
        {
            return await ExecuteService(async () =>
            {
                var user = await _userRepository.Get();

                return user.MapToDto(
                    await _userLayoutRepository.GetAll(),
                    await _permissionRepository.GetAll(),
                    await _mobileConfigurationRepository.GetAll(),
                    await _hiddenOptionRepository.GetAll(),
                    await _systemConfigurationRepository.GetAll());
            }, ServiceExecutionMode.Query);
        }

        /// <summary>
        /// An unknown domain key fails with the request's exception.
        /// </summary>
        public async Task<DomainDto> GetDomain(string domainKey)
        {
            var client = BuildRestClientService<IDomainRestService>(url: GetDomainUrl());

            return await client.Get(domainKey);
        }

        public async Task<FlagDto> GetFlags()
        {
            var client = BuildRestClientService<IDomainRestService>(url: GetDomainUrl());

            return await client.GetFlags();
        }

        /// <summary>
        /// The server closes the session first; only then are the local user and the stored
        /// credentials removed, so a failed request leaves the user signed in.
        /// </summary>
        public async Task Logout()
        {
            var client = BuildRestClientService<IUserRestService>();

            await client.Logout(await GetToken(), GetCurrentUserId());

            await RemoveUser();

            // A null value removes the preference.
            Preferences.Set("username", null);
            SecureStorage.Remove("password");
            Preferences.Set("userId", null);
        }

        /// <summary>
        /// A refusal comes back as a result without success; its message becomes the exception
        /// text that the sign-up screen shows.
        /// </summary>
        public async Task Register(NewUserDto user, string url)
        {
            var client = BuildRestClientService<IUserRestService>(url: url);

            var result = await client.Register(user.MapToNewUserPostDto());

            if (!result.Success)
                throw new BusinessException(result.Message);
        }

        /// <summary>
        /// Sends the token the platform stored under "pushNotificationToken".
        /// </summary>
        public async Task RegisterPushNotificationToken()
        {
            var client = BuildRestClientService<IUserRestService>();

            await client.RegisterPushNotificationToken(await GetToken(), Preferences.Get("pushNotificationToken", ""));
        }

        /// <summary>
        /// With null credentials the stored ones and a live token are used; given credentials
        /// always get a new token.
        /// </summary>
        private async Task<bool> SynchronizeUser(string username, string password, bool forceSync)
        {
            return await ExecuteService(async () =>
            {
                var token = await GetToken(username, password);

                var client = BuildRestClientService<IUserRestService>();
                var user = await client.Get(token, GetCurrentUserId());

                await Store(user);

                return true;
            }, ServiceExecutionMode.Synchronization, forceSync);
        }

        private static string GetDomainUrl()
        {
            return Preferences.Get(DomainUrlKey, DefaultDomainUrl);
        }

        /// <summary>
        /// Replaces the stored user and everything that comes with it in one transaction, so the
        /// areas that sync at the same time never read a user half stored. Group and staff are kept
        /// on the user row itself.
        /// </summary>
        private async Task Store(UserGetDto user)
        {
            var labels = user.LabelConfiguration.MapToDomain();
            var database = new DatabaseContext();
            await database.CreateTables();
            await DatabaseContext.Connection.RunInTransactionAsync(db =>
            {
                db.DeleteAll<User>();
                db.DeleteAll<Permission>();
                db.DeleteAll<MobileConfiguration>();
                db.DeleteAll<SystemConfiguration>();
                db.DeleteAll<HiddenOption>();
                db.DeleteAll<UserLayout>();
                db.DeleteAll<LabelConfiguration>();

                db.Insert(user.MapToDomain());
                db.InsertAll(user.Permissions.Select(p => p.MapToDomain()));
                db.InsertAll(user.MobileConfiguration.Select(m => m.MapToDomain()));
                db.InsertAll(user.SystemConfiguration.Select(s => s.MapToDomain()));
                db.InsertAll(user.HiddenOptions.Select(h => new HiddenOption { Id = h }));
                db.InsertAll(user.Layout.Select(l => l.MapToUserLayoutDomain()));
                if (labels != null)
                    db.Insert(labels);
            });
        }

        private async Task RemoveUser()
        {
            await _userRepository.RemoveAll();
            await _permissionRepository.RemoveAll();
            await _mobileConfigurationRepository.RemoveAll();
            await _systemConfigurationRepository.RemoveAll();
            await _hiddenOptionRepository.RemoveAll();
            await _userLayoutRepository.RemoveAll();
            await _labelRepository.RemoveAll();
        }
    }
}
