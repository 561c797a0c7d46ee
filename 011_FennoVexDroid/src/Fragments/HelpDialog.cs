using Android.OS;
using Android.Views;

using FennoVex.Core.MvvmCore;
using FennoVex.Droid.Fragments.DialogFragments;

using MvvmCross.Binding.Droid.BindingContext;

namespace FennoVex.Droid.Fragments
{
    /// <summary>
    /// The help page of an add-funds screen, shown as a dialog over it.
    /// </summary>
    public class HelpDialog : BaseDialogFragment<HelpViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.HelpView, null);
        }
    }
}
