/*
 * A confirmation screen for SuccessTransferViewModel, shown in RootViewModel's fragment_content.
 * All of its content comes from the bound fragment_success_transfer layout.
 */
using Android.OS;
using Android.Views;

using FennoVex.Core.MvvmCore;
using MvvmCore.ViewModels.Funds;

using MvvmCross.Droid.Shared.Attributes;
using MvvmCross.Binding.Droid.BindingContext;

namespace FennoVex.Droid.Fragments {
    [MvxFragment(typeof(RootViewModel), Resource.Id.fragment_content, true)]
    public class SuccessTransferFragment : BaseFragment<SuccessTransferViewModel> {
        public override string UniqueImmutableCacheTag => "SuccessTransferFragment";

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // The bound layout is what is returned; the base result is not used.
            return this.BindingInflate(Resource.Layout.fragment_success_transfer, null);
        }
    }
}
