/*
 * Dialog for creating or editing an exchange order. It has a rate seek bar, a crypto-amount seek
 * bar and a fiat sum field. Either seek bar's progress handler recomputes whether OK is enabled,
 * which it is only while both bars are above zero. Focus changes on the fiat field switch its text
 * between grouped and ungrouped forms. Destroying the dialog publishes a closed message through
 * the view model.
 */
using FennoVex.Core.MvvmCore;
using MvvmCross.Droid.Support.V4;
using Android.OS;
using Android.Views;
using Android.Widget;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.MvvmCore.ViewModels.Exchange;
using FennoVex.Core.MvvmCore.ViewModels.Exchange.Order;
using MvvmCross.Binding.BindingContext;
using Debug = System.Diagnostics.Debug;
using DialogFragment = Android.Support.V4.App.DialogFragment;

namespace FennoVex.Droid.Fragments.DialogFragments
{
    public class CreateEditExchangeOrderFragment : BaseDialogFragment<CreateEditExchangeOrderViewModel>
    {
        private static readonly decimal NumberOrderCryptoAmount = (decimal)100000000;
        private static readonly decimal NumberOrderFiatAmount = (decimal)100;
        private SeekBar _sbAmountCryptoCurrency;
        private SeekBar _sbRate;
        private Button _btnOk;
        private EditText _edFiatSum;
        private TextView _tvSumCryptoCurrency;
        private View _view;
        private decimal _rate;

        /// <summary>
        /// Calls RemoveMoneySumSplittingIntoGroups while the field has focus and
        /// SplitMoneySumIntoGroups otherwise, so the text flips form on each focus change.
        /// </summary>
        private void FormatSum(EditText ed)
        {
            string s = ed.Text;
            if (ed.HasFocus)
            {
                ed.Text = s.RemoveMoneySumSplittingIntoGroups();
                return;
            }

            ed.Text = s.SplitMoneySumIntoGroups();
        }
        private void OnRateProgressChanged(object sender, SeekBar.ProgressChangedEventArgs args)
        {
            // While the rate bar is in touch mode, the cursor is moved to the end of the fiat sum
            // text.
            if (_sbRate.IsInTouchMode) _edFiatSum.SetSelection(_edFiatSum.Text.Length);

            ToggleEnableOkButton(_view);
        }
        private void OnAmountCryptoCurrencyProgressChanged(object sender, SeekBar.ProgressChangedEventArgs args)
        {
            ToggleEnableOkButton(_view);
        }
        private void OnFiatSumFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            FormatSum(_edFiatSum);
        }
        public override void OnDestroy()
        {
            // The closed message is published before base teardown.
            ViewModel.PublishDialogClosedMessage();
            base.OnDestroy();
        }

        private void ToggleEnableOkButton(View view)
        {
            // Example: rate at 0 with an amount of 5 disables OK; both nonzero enables it.
            _btnOk.Enabled = _sbRate.Progress != 0 && _sbAmountCryptoCurrency.Progress != 0;
        }

        public decimal Rate
        {
            get { return _rate; }
            // The setter scales by NumberOrderFiatAmount and truncates, so 12.345 becomes progress
            // 1234.
            set { _sbRate.Progress = (int)(value * NumberOrderFiatAmount); }
        }
    }
}
