/*
 * Drives the splash screen's entry choices: plain sign-up, sign-in, opening the EULA, and Facebook
 * sign-up. A Facebook sign-up first tries to register with new users disallowed. If the backend
 * refuses with RegistrationNotAllowedException, the EULA screen opens flagged as launched from the
 * splash, and the token is kept in a field. When the EULA reports closing, acceptance leads to a
 * referral-code prompt, a second registration with new users allowed, and then the PIN
 * registration screen; refusal logs out of the social network. The Messenger subscriptions made in
 * the constructor are released in ReleaseResources.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.MvvmCore.Messages.Eula;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Exceptions;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using MvvmCore.Messages.Eula;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Plugins.Network.Reachability;

namespace FennoVex.Core.MvvmCore
{
    public class SplashScreenViewModel : BaseViewModel, ICanShowNotification
    {
        readonly IRegistrationService _registrationService;
        readonly IMvxReachability _reachability;
        readonly ISocialNetworkService _socialNetworkService;
        readonly IReferralService _referralService;
        MvxCommand _signUpCommand;
        MvxCommand _showAcceptEULA;
        MvxCommand<string> _SocialSignUpCommand;
        MvxCommand _signInCommand;

        MvxSubscriptionToken _onEulaViewMsgToken;
        MvxSubscriptionToken _onEulaViewStopMsgToken;

        public Action AskReferralCode { get; set; }
        /// <summary>
        /// Token from the latest SocialSignUp call, reused by the EULA-closed handler to repeat the
        /// registration with new users allowed; it stays empty until SocialSignUp runs.
        /// </summary>
        string _facebookToken = string.Empty;
        public SplashScreenViewModel(
          ConstructorParameters baseParameters,
          IRegistrationService registrationService,
          IMvxReachability mvxReachability,
          ISocialNetworkService socialNetworkService,
          IReferralService referralService
        ) : base(baseParameters)
        {
            _registrationService = registrationService;
            _reachability = mvxReachability;
            _socialNetworkService = socialNetworkService;
            _referralService = referralService;

            // Both handlers are delivered on the main thread, so they can show dialogs and
            // navigate; the tokens are kept in fields so ReleaseResources can unsubscribe them.
            _onEulaViewMsgToken = Messenger.SubscribeOnMainThread<EulaIsClosedMessage>(HandleOnEulaViewMessage);
            _onEulaViewStopMsgToken = Messenger.SubscribeOnMainThread<OnEulaViewStopMessage>(HandleOnEulaViewStopMessage);
            // Initialize is async void, so the constructor returns before the settings update
            // finishes, and its failures go to ExceptionHandle rather than to the caller.
            Initialize();
        }

        async void Initialize() {
            // IsLoading brackets the update and is reset in finally, even when the update throws.
            IsLoading = true;
            try {
                await _settingsService.UpdateSettingsAsync(CurrentAppCryptoCurrency);
            } catch (Exception ex) {
                this.ExceptionHandle(ex);
            } finally {
                IsLoading = false;
            }
        }
        async Task ValidateReferralCode(string referralCode)
        {
            await _referralService.CheckCodeAsync(referralCode);
        }
        /// <summary>
        /// Repeats the prompt until the backend accepts a code or the user cancels. For example, a
        /// wrong code raises ReferralCodeNotExistsException, shows an alert and prompts again; a
        /// valid code then ends the loop and is returned. Cancel at any point returns null, so
        /// registration goes ahead without a code. Any other exception from CheckCodeAsync leaves
        /// the loop and reaches the caller.
        /// </summary>
        async Task<string> InputReferralCode()
        {
            bool stopAskCode = false;
            string validCode = null;
            do
            {
                var result = await this.UserDialogs.PromptAsync(new PromptConfig { Message = this.TextSource.GetText("Referral Code Prompt"), Placeholder = this.TextSource.GetText("Referral Code Title"), CancelText = this.TextSource.GetText("CancelText"), OkText = this.TextSource.GetText("OkText") });
                if (result.Ok)
                {
                    try
                    {
                        await _referralService.CheckCodeAsync(result.Value);
                        stopAskCode = true;
                        validCode = result.Value;
                    }
                    catch (ReferralCodeNotExistsException)
                    {
                        await this.UserDialogs.AlertAsync(TextSource.GetText("ReferralActivateWrongCodeText"), null, TextSource.Global.GetText("Ok"));
                    }

                }
                else
                {
                    stopAskCode = true;
                }
            }
            while (!stopAskCode);
            return validCode;
        }
        async void HandleOnEulaViewMessage(EulaMessage msg)
        {
                // Messages not flagged OpenedFromSplash are ignored, so a EULA opened from
                // elsewhere does not start a registration here.
                if (msg.OpenedFromSplash)
                {
                    try
                    {
                        this.IsLoading = true;
                        if (msg.AcceptanceResult)
                        {
                            var referralCode = await InputReferralCode();
                            // The second attempt passes newUserAllowed true and the referral code,
                            // which is null if the prompt was cancelled. Any failure skips the PIN
                            // screen and goes to ExceptionHandle.
                            var response = await RegisterFacebookUser(_facebookToken, true, referralCode);
                            this.ShowRegistrationPinViewModel(true);
                        }
                        else
                        {
                            // Declining ends the social session; the error alert comes separately
                            // from HandleOnEulaViewStopMessage.
                            _socialNetworkService.LogOut();

                        }
                    } catch (Exception ex)
                    {
                        ExceptionHandle(ex);
                    } finally
                    {
                        this.IsLoading = false;
                        
                    }
                }

        }

        async void HandleOnEulaViewStopMessage(OnEulaViewStopMessage msg) {
            // The alert appears only for a splash-launched EULA that was not accepted.
            if (msg.OpenedFromSplash && !msg.AcceptanceResult) {
                await ShowAcceptEulaErrorAlert();
            }
        }

        async Task ShowAcceptEulaErrorAlert()
        {
            await this.UserDialogs.AlertAsync(TextSource.GetText("AcceptEULAError"));
        }

        void ShowSignUp()
        {
            this.ShowViewModel<SignUpViewModel>();
        }

        void ShowEula()
        {
            this.ShowViewModel<EULAViewModel>(
                new EULAViewModel.EulaNav { OpenedFromSplash = true });
        }

        void ShowSignIn()
        {
            this.ShowViewModel<LoginViewModel>();
        }

        void ShowRegistrationPinViewModel(bool isFromEula = false)
        {
            // Replaces the stack with the PIN screen in Registration mode; isFromEula is passed as
            // FromRegistration and is true only on the EULA-accept path.
            this.ClearStackAndShowViewModel<PinViewModel>(
                new PinNavigation
                {
                    Mode = PinNavigation.PinViewModelMode.Registration,
                    FromRegistration = isFromEula
                });
        }

        async void SocialSignUp(string token)
        {
            // The token is stored before the call so that the EULA handler can reuse it. The first
            // attempt uses the default newUserAllowed false, so a refused registration routes to
            // the EULA instead of to ExceptionHandle.
            _facebookToken = token;
            this.IsLoading = true;
            try
            {
                var response = await RegisterFacebookUser(token);

                ShowRegistrationPinViewModel(false);
            } catch (RegistrationNotAllowedException)
            {
                ShowEula();
            }
            catch (Exception ex)
            {
                this.ExceptionHandle(ex);
            }
            finally
            {
                this.IsLoading = false;
            }
        }

        private async Task<TokenResponse> RegisterFacebookUser(string token, bool didUserAcceptEula = false, string referralCode=null)
        {
            var response = await _registrationService
            .RegisterFacebook(
                token: token,
                newUserAllowed: didUserAcceptEula,
                referralCode: referralCode);

            // CurrentUser is set before EmailConflict is checked. A conflict only shows an alert;
            // the response is still returned, so both callers continue to the PIN screen.
            this.UserService.CurrentUser = response.UserName;

            if (response.EmailConflict)
            {
                await this.UserDialogs.AlertAsync(
                    TextSource.GetText("EmailConflict"),
                    null,
                    TextSource.Global.GetText("Ok"));

            }

            return response;
        }
        public ICommand SignUpCommand
        {
            get
            {
                // Each command is created on first access and cached, so bindings get the same
                // instance every time.
                _signUpCommand = _signUpCommand ?? new MvxCommand(ShowSignUp);
                return _signUpCommand;
            }
        }
        public ICommand SocialSignUpCommand
        {
            get
            {
                _SocialSignUpCommand = _SocialSignUpCommand ?? new MvxCommand<string>(SocialSignUp);
                return _SocialSignUpCommand;
            }
        }
        public ICommand SignInCommand
        {
            get
            {
                _signInCommand = _signInCommand ?? new MvxCommand(ShowSignIn);
                return _signInCommand;
            }
        }
        public ICommand ShowAcceptEULA
        {
            get
            {
                _showAcceptEULA = _showAcceptEULA ?? new MvxCommand(ShowEula);
                return _showAcceptEULA;
            }
        }

        public bool IsFacebookReachable()
        {
            // Returns whether the Facebook host is reachable, as reported by the reachability
            // plugin.
            return _reachability.IsHostReachable(@"https://facebook.com");
        }

        public void NetworkIsUnavaliableCallback()
        {
            // Throws NetworkIsUnreachableException every time; whatever invokes this callback
            // receives that exception.
            throw new NetworkIsUnreachableException();
        }

        public override void ReleaseResources()
        {
            base.ReleaseResources();
            // Each token is unsubscribed once and then set to null, so a repeated call skips both
            // unsubscribes.
            if (_onEulaViewMsgToken != null)
            {
                Messenger.Unsubscribe<EulaIsClosedMessage>(_onEulaViewMsgToken);
                _onEulaViewMsgToken = null;
            }


            if (_onEulaViewStopMsgToken != null)
            {
                Messenger.Unsubscribe<OnEulaViewStopMessage>(_onEulaViewStopMsgToken);
                _onEulaViewStopMsgToken = null;
            }
        }

        public override void OnLogout(LogoutMessage obj)
        {
            // Only delegates to the base handler.
            base.OnLogout(obj);
        }
    }
}
