/*
 * Shows the confirmation after a funds transfer. Init takes the amount and currency from the
 * navigation object, or from saved state when the amount arrives empty. It then builds the
 * localized "Sent" line and the button title. SaveViewModelState stores the same two values so a
 * recreated screen can rebuild its text. Any exception while building the text closes the screen.
 */
using System;
using System.Windows.Input;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.MvvmCore;
using MvvmCore.ViewModels.Navigation;
using MvvmCross.Core.ViewModels;

namespace MvvmCore.ViewModels.Funds
{
    public class SuccessTransferViewModel : BaseViewModel, IChildView
    {
        private string _amount;
        private string _currencyName;
        public string AmountSent { get; set; }
        public string ButtonTitle { get; set; }
        public SuccessTransferViewModel(BaseViewModel.ConstructorParameters baseParameter) : base(baseParameter)
        {
        }

        public void Init(SuccessTransferNavigation nav)
        {
            if (nav == null)
                throw new ArgumentNullException(nameof(nav));

            try
            {
                // Only an exact empty string selects restoring. A null Amount takes the else
                // branch.
                if (nav.Amount == string.Empty)
                {
                    var state = _viewModelStateProvider.RestoreState<SuccessTransferViewModelState>();
                    if (state != null)
                    {
                        _currencyName = state.CurrencyName;
                        _amount = state.Amount;
                    }
                    else
                    {
                        Close(this);
                    }
                }
                else
                {
                    _currencyName = nav.CurrencyName;
                    _amount = nav.Amount;
                }

                decimal amountDecimal;
                // Commas become dots and spaces are removed before invariant parsing, so "1 234,5"
                // reads as 1234.5. The TryParse result is ignored, and a failed parse leaves 0.
                decimal.TryParse(_amount.Replace(',', '.')
                        .Replace(" ", string.Empty),
                    System.Globalization.NumberStyles.Currency,
                    System.Globalization.CultureInfo.InvariantCulture,
                    out amountDecimal);

                // Only RUB is reformatted, with the "N" pattern of the current culture. Other
                // currencies keep the string exactly as received.
                string amount = _currencyName == "RUB" ? amountDecimal.ToString("N") : _amount;

                AmountSent = string.Format(TextSource.GetText("Sent"), amount + " " + _currencyName);
                ButtonTitle = TextSource.GetText("Continue");
            }
            catch (Exception){ Close(this);}
        }

        public ICommand CloseScreenCommand => new MvxCommand(() => Close(this));

        /// <summary>
        /// Saves the fields that Init restores when it is later given an empty Amount.
        /// </summary>
        public override void SaveViewModelState()
        {
            var viewModelState = new SuccessTransferViewModelState
            {
                Amount = _amount,
                CurrencyName = _currencyName
            };
            _viewModelStateProvider.SaveState(viewModelState);
        }
    }
}
