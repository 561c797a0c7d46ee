/*
 * Gives fragments a landscape check based on the default display's rotation, and two overridable
 * async hooks that report whether the fragment may close or move. Both hooks return true here, so
 * a subclass must override them to block either action.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Runtime;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Shared.Attributes;
using MvvmCross.Droid.Views;
using MvvmCross.Droid.Shared.Fragments;
using MvvmCross.Droid.Support.V4;

namespace FennoVex.Droid.Fragments {
    public abstract partial class BaseFragment : MvxFragment {
        protected bool IsLandscape {
            get {
                var windowManager = Application.Context.GetSystemService("window").JavaCast<IWindowManager>();
                var orientation = windowManager.DefaultDisplay.Rotation;
                // Rotation90 and Rotation270 are quarter turns from the display's natural
                // orientation, so Rotation0 and Rotation180 give false.
                return orientation == SurfaceOrientation.Rotation90 || orientation == SurfaceOrientation.Rotation270;
            }
        }

        public virtual async Task <bool> IsInRightStateToCloseAsync() {
            return true;
        }

        public virtual async Task <bool> IsInRightStateToMoveAsync() {
            return true;
        }
    }
}
