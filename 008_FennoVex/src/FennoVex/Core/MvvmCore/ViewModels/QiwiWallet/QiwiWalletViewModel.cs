/*
 * Lets the user view, save or delete a single QIWI external address through IQiwiWalletService.
 * The parameterless Init loads the stored addresses. If any exist, the first address is shown with
 * a masked token and IsWalletExists switches the buttons to their reset and delete titles;
 * otherwise the fields are cleared. Editing QiwiWallet or QiwiToken validates that field and
 * restarts async validation, and the completion of that validation decides IsSaveButtonEnabled.
 * Saving and deleting call the service, show a notification and then reload through Initialize, so
 * the screen reflects the service's state.
 */
using System.Threading.Tasks;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services.QiwiWallet;
using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.ViewModels.Navigation;
using FennoVex.Core.MvvmCore.ViewModels.QiwiWallet.Messages;
using MvvmCross.Core.ViewModels;
using System;
using FennoVex.Core.MvvmCore.Services;

namespace FennoVex.Core.MvvmCore.ViewModels.QiwiWallet
{
    public class QiwiWalletViewModel : BaseViewModel
    {
        IQiwiWalletService _qiwiWalletService;
        string _qiwiToken;
        string _qiwiWallet;
        bool _isWalletExists;
        bool _returnToPrev;
        bool _isSaveButtonEnabled;
        /// <summary>
        /// Last loaded wallet; for an existing wallet its Token is the mask set in Initialize, not
        /// a value from the service.
        /// </summary>
        QIWIData _walletInfo;

        protected IMvxCommand _saveWalletCommand;
        protected IMvxCommand _cancelOrDeleteWalletCommand;

        public Action CloseAction;

        public QiwiWalletViewModel(ConstructorParameters baseParameters, IQiwiWalletService qiwiWalletService) : base(baseParameters)
        {
            _qiwiWalletService = qiwiWalletService ?? throw new ArgumentNullException(nameof(qiwiWalletService));
        }

        /// <summary>
        /// Only records ReturnToPrev, and a null nav leaves it false; loading the wallet is done by
        /// the parameterless Init overload.
        /// </summary>
        public async Task Init(QIWIWalletNavigation nav)
        {
            if (nav != null)
            {
                ReturnToPrev = nav.ReturnToPrev;
            }
        }

        /// <summary>
        /// Commands are created once and then cached. The async lambdas make them fire-and-forget,
        /// so errors are caught inside SaveWalletAsync and DeleteWalletAsync rather than by the
        /// command.
        /// </summary>
        public IMvxCommand SaveWalletCommand => _saveWalletCommand ?? (_saveWalletCommand = new MvxCommand(async () => await SaveWalletAsync()));
        public IMvxCommand CancelOrDeleteWalletCommand => _cancelOrDeleteWalletCommand ?? (_cancelOrDeleteWalletCommand = new MvxCommand(async () => await CancelOrDeleteWalletAsync()));

        public bool IsSaveButtonEnabled
        {
            get => _isSaveButtonEnabled;
            set
            {
                _isSaveButtonEnabled = value;
                RaisePropertyChanged(() => IsSaveButtonEnabled);
            }
        }

        public bool IsWalletExists
        {
            get => _isWalletExists;
            set
            {
                _isWalletExists = value;
                RaisePropertyChanged(() => IsWalletExists);
                RaisePropertyChanged(() => CancelOrDeleteWalletTitle);
                RaisePropertyChanged(() => SaveButtonTitle);

                // Publishes on every set, even when the value has not changed; Initialize sets
                // this on each successful load, so subscribers hear after every load, save and
                // delete.
                ServiceLocator.Messenger?.Publish(new QiwiWalletMessage(this) {IsWalletExists = value});
            }
        }

        public bool ReturnToPrev
        {
            get => _returnToPrev;
            set
            {
                _returnToPrev = value;
                RaisePropertyChanged(() => ReturnToPrev);
            }
        }


        protected override void OnAsyncValidationFinished(bool isSuccessValidation)
        {
            base.OnAsyncValidationFinished(isSuccessValidation);
            // With an existing wallet, saving is enabled only once the masked token ("*") has been
            // replaced. A null QiwiToken (e.g. after ClearToken) keeps saving disabled.
            IsSaveButtonEnabled = !IsWalletExists || QiwiToken?.Contains("*") == false;
        }

        public QIWIData WalletInfo
        {
            get => _walletInfo;
            set
            {
                _walletInfo = value;
                // Both fields are assigned through their setters before the flag below, so their
                // validation restarts have already happened. OnAsyncValidationFinished recomputes
                // IsSaveButtonEnabled whenever that validation completes.
                QiwiWallet = _walletInfo?.PublicAddress;
                QiwiToken = _walletInfo?.Token;
                // Assigning a non-null wallet always disables saving, while assigning null keeps
                // the current flag.
                IsSaveButtonEnabled = IsSaveButtonEnabled && _walletInfo == null;
                RaisePropertyChanged(() => WalletInfo);
                RaisePropertyChanged(() => SaveButtonTitle);
            }
        }

        [ValidatorAttribute(typeof(EmptyStringValidator))]
        public string QiwiWallet
        {
            get => _qiwiWallet;
            set
            {
                _qiwiWallet = value;
                RaisePropertyChanged(() => QiwiWallet);
                ValidateProperty(() => QiwiWallet);
                RestartGeneralAsyncValidation();
            }
        }

        [ValidatorAttribute(typeof(EmptyStringValidator))]
        public string QiwiToken
        {
            get => _qiwiToken;
            set
            {
                // Input is trimmed, so " abc " becomes "abc"; null stays null, which is what lets
                // ClearToken empty the field.
                _qiwiToken = value?.Trim();
                RaisePropertyChanged(() => QiwiToken);
                ValidateProperty(() => QiwiToken);
                RestartGeneralAsyncValidation();
            }
        }
        public string Title => TextSource.GetText("Title");
        public string QiwiTokenPlaseHolder => TextSource.GetText("QiwiTokenHint");
        public string QiwiWalletPlaseHolder => TextSource.GetText("QiwiWalletHint");
        public string WalletSet => TextSource.GetText("WalletSet");
        public string WalletSetDescription => TextSource.GetText("WalletSetDescription");
        public string Instructions => TextSource.GetText("QIWIInstruction");
        public string WalletDeleteTitle => TextSource.GetText("WalletDeleteTitle");
        public string FullDescription => TextSource.GetText("FullDescription");
        public string WalletDeleteDescription => TextSource.GetText("WalletDeleteDescription");

        public string CancelOrDeleteWalletTitle => IsWalletExists ? TextSource.GetText("DeleteWallet") : TextSource.GetText("CancelButton");
        public string SaveButtonTitle => IsWalletExists ? TextSource.GetText("ResetWallet") : TextSource.GetText("SaveButton");

        public async Task Init()
        {
            await Initialize();
        }

        private async Task Initialize()
        {
            try
            {
                IsLoading = true;
                // Only the first returned address is used; any further entries are ignored.
                var externals = await _qiwiWalletService.GetExternalAddresses();
                if (externals != null && externals.Length > 0)
                {
                    IsWalletExists = true;
                    // IsWalletExists is set before WalletInfo, so the validation restarted by
                    // WalletInfo already sees an existing wallet. The six-asterisk mask then keeps
                    // saving disabled until the user types a token without '*'.
                    WalletInfo = new QIWIData() { PublicAddress = externals[0].PublicAddress, Token = "******" } ;
                    return;
                }

                // A null or empty result clears the fields and switches the screen back to add
                // mode.
                WalletInfo = null;
                IsWalletExists = false;
            }
            catch (Exception e)
            {
                // On failure, IsWalletExists and WalletInfo keep their previous values.
                ExceptionHandle(e);
            }
            finally
            {
                IsLoading = false;
            }
        }

        private async Task SaveWalletAsync()
        {
            try
            {
                // Sends the address and the trimmed token currently in the fields, tagged as a
                // QIWI address. Unlike delete, IsLoading is not raised during this call; only the
                // later Initialize sets it.
                var external = new ExternalAddress() { PublicAddress = QiwiWallet, Token = QiwiToken, Type = ExternalAddressType.QIWI };
                await _qiwiWalletService.ExternalAddresses(external);

                await ShowNotification(new Notification() { Title = WalletSet, Body = WalletSetDescription });
                // Reloads from the service; if it now reports an address, the typed token is
                // replaced by the mask and the form enters the existing-wallet state.
                await Initialize();
            }
            catch (Exception e)
            {
                ExceptionHandle(e);
            }
        }

        private async Task CancelOrDeleteWalletAsync()
        {
            // One button serves both modes: with a wallet it deletes it, otherwise it leaves the
            // screen.
            if (IsWalletExists)
            {
                await DeleteWalletAsync();
            }
            else
            {
                CancelAsync();
            }
        }

        private void CancelAsync()
        {
            // On the web client the navigation stack is cleared and RootViewModel is shown; other
            // platforms show MainViewModel. ReturnToPrev is not consulted here.
            if (SystemService.Platform == ClientPlatform.Web)
            {
                ClearStackAndShowViewModel<RootViewModel>();
                return;   
            }
            
            ShowViewModel<MainViewModel>();
        }

        private async Task DeleteWalletAsync()
        {
            try
            {
                IsLoading = true;
                await _qiwiWalletService.DeleteExternalAddress();

                await ShowNotification(new Notification() { Title = WalletDeleteTitle, Body = WalletDeleteDescription });
                // Initialize already sets IsLoading to false in its own finally, so the finally
                // below matters mainly when the delete call throws.
                await Initialize();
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

        public void ClearToken()
        {
            // Goes through the QiwiToken setter, so the field is validated again and async
            // validation restarts.
            QiwiToken = null;
        }
    }
}
