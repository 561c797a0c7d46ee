/*
 * Screen shown when a buy order ends in failure. From here the user can either cancel the exchange
 * transaction and return to the exchange screen, or open the live chat with the fragment stack
 * cleared.
 */
using FennoVex.Core.MvvmCore;
using MvvmCross.Core.ViewModels;

namespace FennoVex.Core.MvvmCore.ViewModels.Exchange
{
    using FennoVex.Core.BLL.Abstraction.Services.Exchange.Order;
    using global::MvvmCore.ViewModels;
    using System;
    using System.Collections.Generic;

    public class WrongTransactionViewModel : BaseViewModel
    {
        private IMvxCommand _cancelCommand;
        private IMvxCommand _goToLiveChatCommand;
        private IExchangeService _exchangeService;

        public WrongTransactionViewModel(ConstructorParameters baseParameters,
                                         IExchangeService exchangeService) : base(baseParameters)
        {
            _exchangeService = exchangeService ?? throw new ArgumentNullException(nameof(exchangeService));
        }

        public IMvxCommand CancelCommand
        {
            get
            {
                _cancelCommand = _cancelCommand ?? new MvxCommand(CancelAsync);

                return _cancelCommand;
            }
        }

        public IMvxCommand GoToLiveChatCommand
        {
            get
            {
                _goToLiveChatCommand = _goToLiveChatCommand ?? new MvxCommand(GoToLiveChat);

                return _goToLiveChatCommand;
            }
        }

        /// <summary>
        /// Navigation sits in finally, so the user returns to the exchange screen even when the
        /// cancel throws. It uses the same platform branching as BuyOrderViewModel.
        /// </summary>
        private async void CancelAsync()
        {
            try
            {
                // The returned task is awaited, so its exceptions reach the catch and
                // navigation starts after the cancel finishes.
                await _exchangeService.CancelExchangeTransaction();
            }
            catch (Exception e)
            {
                ExceptionHandle(e);
            }
            finally
            {
                // On Android it shows ExchangeViewModel with ReturnToRoot set. On other platforms
                // it clears the navigation stack instead.
                if (SystemService.Platform == ApiShared.ClientPlatform.Android)
                {
                    var navigation = new Navigation.ExchangeNavigation
                    {
                        ReturnToRoot = true
                    };

                    ShowViewModel<ExchangeViewModel>(navigation);
                }
                else
                {
                    this.ClearStackAndShowViewModel<ExchangeViewModel>();
                }
            }
        }

        private void GoToLiveChat()
        {
            // Publishes MenuOpenedMessage with this view model as sender before navigating.
            Messenger.Publish(new MenuOpenedMessage(this));

            // The bundle asks for the "ClearFragmentStack" navigation mode. The null first
            // argument passes no parameter object to LivechatViewModel.
            var bundle = new MvxBundle(new Dictionary<string, string>
            {
                { "NavigationMode", "ClearFragmentStack" }
            });

            ShowViewModel<LivechatViewModel>(null, bundle);
        }
    }
}
