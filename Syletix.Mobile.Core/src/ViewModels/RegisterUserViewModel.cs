/*
 * Collects sign-up fields from bound properties, validates them in SignupCommand and sends them
 * through IUserService.Register to the URL of the DomainDto passed to Prepare. Prepare must run
 * before the command, because Register reads _domain.Url and the password checks depend on
 * ShowPassword, which Prepare sets from the domain key. Each failed check or failed registration
 * shows a three-second black toast and stops there. Only a successful registration navigates to
 * LoginViewModel.
 */
using Acr.UserDialogs;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;
using Syletix.Mobile.Core.Localization;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Drawing;
using System.Threading.Tasks;
using SyleBex.ViewModel;
using Syletix.Mobile.Core.SyleBex.ViewModel;

namespace Syletix.Mobile.Core.ViewModels
{
    public class RegisterUserViewModel : BaseViewModel<DomainDto>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IUserService _userService;

        /// <summary>
        /// Set by Prepare and read by Register for the target URL.
        /// </summary>
        private DomainDto _domain;

        public string Username { get; set; }

        public string Password { get; set; } = String.Empty;

        public string Email { get; set; }

        /// <summary>
        /// Names, Lastname and Document start non-empty, so their emptiness checks in SignupCommand
        /// pass unless the bound view clears them.
        /// </summary>
        public string Names { get; set; } = "iOS";

        public string Lastname { get; set; } = "iOS";

        public string Document { get; set; } = "iOS";

        public string Phone { get; set; }

        public string ConfirmPassword { get; set; } = String.Empty;

        public bool ShowPassword { get; set; }

        public bool ShowEmail { get; set; }

        #region Constructors

        public RegisterUserViewModel(IMvxNavigationService navigationService, IUserService userService)
        {
            _navigationService = navigationService;
            _userService = userService;
        }

        #endregion

        #region Methods

        public override void Prepare(DomainDto domain)
        {
            _domain = domain;
            // Compare with ignoreCase true returns 0 for any casing of the key, such as "CURF" or
            // "curf". Both flags are therefore false only for that domain and true for every other
            // one.
            ShowPassword = string.Compare(_domain.DomainKey, "Curf", true) != 0;
            ShowEmail = string.Compare(_domain.DomainKey, "Curf", true) != 0;
        }

        /// <summary>
        /// Returns false after toasting the exception message when building or sending the user
        /// fails, and true after navigating to LoginViewModel. The navigation call is outside the
        /// try, so an exception from it is not caught here.
        /// </summary>
        private async Task<bool> Register()
        {
            try
            {
                var user = new NewUserDto
                {
                    Username = Username,
                    Password = Password,
                    Names = Names,
                    Lastname = Lastname,
                    Document = Document,
                    Email = Email,
                    Phone = Phone,
                };
                await _userService.Register(user, _domain.Url).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast(new ToastConfig(ex.Message)
                  .SetDuration(3000).SetBackgroundColor(Color.Black));
                return false;
            }

            await _navigationService.Navigate<LoginViewModel>().ConfigureAwait(false);
            return true;
        }

        #endregion

        #region Commands

        public IMvxAsyncCommand SignupCommand
        {
            get
            {
                // A new command is built each time the property is read. Checks run in a fixed
                // order, and the first one that fails toasts and returns, so at most one message
                // shows per tap. Email and Phone are never checked.
                return new MvxAsyncCommand(async () =>
                {
                    if (string.IsNullOrEmpty(Username))
                    {
                        UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, AppResources.Username))
                            .SetDuration(3000).SetBackgroundColor(Color.Black));
                        return;
                    }

                    // The three password checks apply only when ShowPassword is true; otherwise
                    // empty or differing passwords pass through to Register.
                    if (string.IsNullOrEmpty(Password) && ShowPassword)
                    {
                        UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, AppResources.Password))
                            .SetDuration(3000).SetBackgroundColor(Color.Black));
                        return;
                    }

                    if (string.IsNullOrEmpty(ConfirmPassword) && ShowPassword)
                    {
                        UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, AppResources.ConfirmPassword))
                            .SetDuration(3000).SetBackgroundColor(Color.Black));
                        return;
                    }

                    // String.Compare gives 0 only for equal text, so Password "abc" with
                    // ConfirmPassword "abd" yields non-zero and stops here.
                    if (string.Compare(Password, ConfirmPassword) != 0 && ShowPassword)
                    {
                        UserDialogs.Instance.Toast(new ToastConfig(AppResources.PasswordMustCoincideError)
                            .SetDuration(3000).SetBackgroundColor(Color.Black));
                        return;
                    }

                    if (string.IsNullOrEmpty(Names))
                    {
                        UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, AppResources.Names))
                            .SetDuration(3000).SetBackgroundColor(Color.Black));
                        return;
                    }

                    if (string.IsNullOrEmpty(Lastname))
                    {
                        UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, AppResources.Lastname))
                            .SetDuration(3000).SetBackgroundColor(Color.Black));
                        return;
                    }

                    if (string.IsNullOrEmpty(Document))
                    {
                        UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, AppResources.Document))
                            .SetDuration(3000).SetBackgroundColor(Color.Black));
                        return;
                    }

                    // Reached only when every applicable check has passed. Register catches its
                    // own exceptions and returns a success flag to ResponseBuilder.
                    await ResponseBuilder.ExecuteAsync(() => Register(), true).ConfigureAwait(false);
                });
            }
        }

        public IMvxAsyncCommand GoToLoginCommand
        {
            get
            {
                // Navigates to login without registering anything.
                return new MvxAsyncCommand(async () =>
                { await _navigationService.Navigate<LoginViewModel>(); });
            }
        }

        #endregion
    }
}
