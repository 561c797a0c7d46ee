/*
 * Runs the invite-a-friend screen. Initialize refreshes settings and then fills the invite code
 * and the reward percentage, which feed the derived Info and RewardLabel texts. Setting Email runs
 * the synchronous validators and restarts async validation. IsSendEnabled changes only when that
 * async validation finishes, and SendInvite checks it before calling the referral service.
 * CopyCode copies the invite code to the clipboard and shows a confirmation.
 */
using FennoVex.Core.SAL.Abstraction.Exceptions;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.BLL.Abstraction;
using MvvmCross.Core.ViewModels;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace FennoVex.Core.MvvmCore
{
    public class InviteFriendViewModel : BaseViewModel
    {
        private string _inviteCode;
        private decimal _rewardAmount;
        private string _email;
        private bool _isSendEnabled;
        private MvxCommand _sendInviteCommand;
        private MvxCommand _copyCodeCommand;
        private IReferralService _referralService;
        private IClipboardService _clipboardService;

        public InviteFriendViewModel(
            ConstructorParameters parameters,
            IReferralService referralService,
            IClipboardService clipboardService)
            : base(parameters)
        {
            _referralService = referralService;
            _clipboardService = clipboardService;
        }

        /// <summary>
        /// Service-unavailable and user-exists failures get their own dialogs. Any other exception,
        /// including the one raised by the guard, goes to ExceptionHandle. The finally block clears
        /// IsLoading on every path, including the early returns.
        /// </summary>
        private async void SendInvite()
        {
            try
            {
                // Sending while validation has not passed is turned into an exception, so it takes
                // the catch path and the service is never called.
                if (!IsSendEnabled)
                {
                    throw new RemoteSyncException(string.Empty);
                }
                IsLoading = true;

                await _referralService.SendInvitationAsync(Email);

                // The loading flag is cleared before the success alert, because the alert's await
                // lasts until the user dismisses it.
                IsLoading = false;
                await UserDialogs.AlertAsync(TextSource.GetText("InvationSuccess"), null, TextSource.Global.GetText("Ok"));
            }
            catch (FennoVex.Core.SAL.Abstraction.Exceptions.ServiceUnavaliableException serviceException)
            {
                await ShowError(serviceException);
                return;
            }
            catch (UserAlreadyExistsException)
            {
                await UserDialogs.AlertAsync(TextSource.GetText("InvationErrorUserExists"), null, TextSource.Global.GetText("Ok"));
                return;
            }
            catch (Exception ex)
            {
                ExceptionHandle(ex);
            }
            finally
            {
                IsLoading = false;
            }
        }

        private async void CopyCode()
        {
            await _clipboardService.CopyToClipboard(InviteCode);
            ShowInfo(TextSource.GetText("ReferralCodeIsCopied"));
        }

        /// <summary>
        /// Discards the task from Initialize. Callers that must wait for the code and reward should
        /// await Initialize directly.
        /// </summary>
        public async void Init()
        {
            await Initialize();
        }

        public async Task Initialize()
        {
            try
            {
                IsLoading = true;
                // Settings are refreshed first, so the ReferralReward read two lines below comes
                // from the updated settings.
                await _settingsService.UpdateSettingsAsync(CurrentAppCryptoCurrency);
                InviteCode = _referralService.ReferralCode;
                RewardAmount = _settingsService.ReferralReward;
            }
            catch (FennoVex.Core.SAL.Abstraction.Exceptions.ServiceUnavaliableException serviceException)
            {
                await ShowError(serviceException);
            }
            catch (Exception e)
            {
                ExceptionHandle(e);
            }
            finally
            {
                IsLoading = false;
            }
        }

        public string InviteCode
        {
            get { return _inviteCode; }
            set
            {
                _inviteCode = value;
                RaisePropertyChanged(() => InviteCode);
                // Info is built from InviteCode, so it must be re-raised whenever the code
                // changes.
                RaisePropertyChanged(() => Info);
            }
        }

        public decimal RewardAmount
        {
            get { return _rewardAmount; }
            set
            {
                _rewardAmount = value;
                RaisePropertyChanged(() => RewardAmount);
                RaisePropertyChanged(() => Info);
                RaisePropertyChanged(() => RewardLabel);
            }
        }


        /// <summary>
        /// Each part formats a localized template and a "%" is appended. With templates "Code {0}"
        /// and "Reward {0}", code ABC and amount 5, the result is "Code ABC, Reward 5%".
        /// </summary>
        public string Info => $"{string.Format(TextSource.GetText("InviteCode"), InviteCode)}, {string.Format(TextSource.GetText("RewardAmount"), RewardAmount)}%";

        public string RewardLabel => $", {string.Format(TextSource.GetText("RewardAmount"), RewardAmount)}%";

        [Validator(typeof(EmptyStringValidator), Priority = 0)]
        [Validator(typeof(EmailValidator), Priority = 1)]
        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                RaisePropertyChanged(() => Email);
                this.ValidateProperty(() => Email);
                // Send is not re-enabled here. IsSendEnabled waits for OnAsyncValidationFinished.
                RestartGeneralAsyncValidation();
            }
        }

        public bool IsSendEnabled
        {
            get { return _isSendEnabled; }
            set
            {
                _isSendEnabled = value;
                RaisePropertyChanged(() => IsSendEnabled);
            }
        }

        public ICommand SendInviteCommand
        {
            get
            {
                // Created on first read and cached, so bindings always get the same command
                // instance.
                _sendInviteCommand = _sendInviteCommand ?? new MvxCommand(SendInvite);
                return _sendInviteCommand;
            }
        }

        public MvxCommand CopyCodeCommand
        {
            get
            {
                _copyCodeCommand = _copyCodeCommand ?? new MvxCommand(CopyCode);
                return _copyCodeCommand;
            }

        }

        protected override void OnAsyncValidationFinished(bool isSuccessValidation)
        {
            base.OnAsyncValidationFinished(isSuccessValidation);
            // This is the only place in the class that sets IsSendEnabled. It mirrors the result
            // of the latest async validation.
            IsSendEnabled = isSuccessValidation;
        }
    }
}
