/*
 * Dialog for buying an order by choosing a fiat amount. One seek bar drives the OK button, which
 * is enabled only at a nonzero progress. Focus changes on the fiat field switch its text between
 * grouped and ungrouped money formats. When the dialog is destroyed, the view model publishes a
 * closed message.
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
    public class OrderBuyingDialogFragment : BaseDialogFragment<OrderBuyingViewModel>
    {
		private static readonly decimal NumberOrder = (decimal)100;
        private SeekBar _sbAmountFiatCurrency;
		private EditText _edFiatAmount;
        private TextView _tvSumCryptoCurrency;
        private Button _btnOk;

        public override void OnDestroy()
        {
            // Publishes the closed message before base teardown runs.
            ViewModel.PublishDialogClosedMessage();
            base.OnDestroy();
        }
        /// <summary>
        /// Shows the ungrouped form while focused and the grouped form after focus leaves.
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
        
        private void OnAmountFiatCurrencyProgressChanged(object sender, SeekBar.ProgressChangedEventArgs args)
        {
            // In touch mode, the cursor is kept at the end of the fiat amount text.
            if (_sbAmountFiatCurrency.IsInTouchMode) _edFiatAmount.SetSelection(_edFiatAmount.Text.Length);
            // Progress 0 disables OK; any other value, such as 1, enables it.
            if (args.Progress == 0)
            {
                _btnOk.Enabled = false;
            }
            else
            {
                _btnOk.Enabled = true;
            }
        }
        private void OnFiatAmountFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            FormatSum (_edFiatAmount);
        }
    }
}
