/*
 * Loads the user's wallet address and QR data for the current app crypto currency during
 * construction, exposes them as bindable properties, and copies the address to the clipboard on
 * command. The load starts without being awaited, so bound views first see null values and update
 * when the setters raise property-changed.
 */
using System;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.MvvmCore;
using MvvmCross.Core.ViewModels;

namespace FennoVex.Core.MvvmCore.ViewModels.Funds
{
    public class CryptoCurrencyReceptionViewModel : BaseViewModel
    {
        private readonly IClipboardService _clipboardService;
        private string _cryptoAddress;
        private string _qrCode;
        private IMvxCommand _copyAddressCommand;

        public CryptoCurrencyReceptionViewModel(
            ConstructorParameters baseParameters, 
            IClipboardService clipboardService) : base(baseParameters)
        {
            _clipboardService = clipboardService ?? throw new ArgumentNullException(nameof(clipboardService));

            // The constructor returns before the wallet arrives.
            Initialize();
        }

        private async void Initialize()
        {
            try
            {
                IsLoading = true;

                BLL.Abstraction.Models.CryptoWallet cryptoWallet = await UserService
                    .GetCryptoWalletAsync(CurrentAppCryptoCurrency);

                CryptoAddress = cryptoWallet.Address;
                QrCode = cryptoWallet.Qr;
            }
            catch (Exception ex)
            {
                // Errors are caught here because an async void method gives the caller no task to
                // observe them.
                ExceptionHandle(ex);
            }
            finally
            {
                // Cleared in finally so the loading state ends after success and failure alike.
                IsLoading = false;
            }
        }

        public string CryptoAddress
        {
            get => _cryptoAddress;
            set
            {
                _cryptoAddress = value;
                RaisePropertyChanged(() => CryptoAddress);
            }
        }

        public string QrCode
        {
            get => _qrCode;
            set
            {
                _qrCode = value;
                RaisePropertyChanged(() => QrCode);
            }
        }

        private void CopyAddress()
        {
            _clipboardService.CopyToClipboard(CryptoAddress);
        }

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public IMvxCommand CopyAddressCommand => _copyAddressCommand ?? (_copyAddressCommand = new MvxCommand(CopyAddress));

    }
}
