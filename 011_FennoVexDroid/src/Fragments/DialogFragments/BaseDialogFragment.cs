/*
 * Base for the app's MvvmCross dialog fragments. Show adds the fragment in a transaction committed
 * with state loss allowed. An IllegalStateException from that is reported through the view model
 * instead of being thrown.
 */
using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.ViewModels.Exchange;
using MvvmCross.Droid.Support.V4;
using Java.Lang;
using DialogFragment = Android.Support.V4.App.DialogFragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;

namespace FennoVex.Droid.Fragments.DialogFragments
{
    public class BaseDialogFragment<T> : MvxDialogFragment<T> where T : BaseViewModel
    {
        public override void Show(FragmentManager manager, string tag)
        {
            try
            {
                var ft = manager.BeginTransaction();
                ft.Add(this, tag);
                // Allowing state loss lets the dialog appear even after the host saved its state.
                ft.CommitAllowingStateLoss();
            }
            catch (IllegalStateException e)
            {
                // ViewModel must already be set before Show, because this catch block uses it.
                ViewModel.ReportService.RegisterException(e);
            }
        }
    }
}
