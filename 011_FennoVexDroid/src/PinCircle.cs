/*
 * A LinearLayout that carries two custom drawable states, wrong and filled, so a state-list
 * drawable can change its look. Setting either property calls RefreshDrawableState, which makes
 * Android call OnCreateDrawableState, where the matching attributes are merged in.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace FennoVex.Droid
{
    public class PinCircle : LinearLayout
    {
        #region static
        /// <summary>
        /// Each array holds one attribute id, merged into the state set when its flag is true.
        /// </summary>
        static int[] StateWrong = { Resource.Attribute.state_wrong };
        static int[] StateFilled = { Resource.Attribute.state_filled};
        #endregion

        bool _isWrong = false;
        public bool IsWrong
        {
            get
            {
                return _isWrong;
            }
            set
            {
                _isWrong = value;
                // Without this call the drawable keeps showing the old state until something else
                // refreshes it.
                RefreshDrawableState();
            }
        }

        bool _isFilled;
        public bool IsFilled
        {
            get
            {
                return _isFilled;
            }
            set
            {
                _isFilled = value;
                RefreshDrawableState();
            }
        }

        public PinCircle(Context context) : base(context)
        {
        }

        public PinCircle(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public PinCircle(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        protected override int[] OnCreateDrawableState(int extraSpace)
        {
            // Two extra slots are reserved because up to two custom states are merged into the
            // free space of this array, as when both flags are true.
            var drawableState = base.OnCreateDrawableState(extraSpace + 2);
            if (IsWrong)
            {
                MergeDrawableStates(drawableState, PinCircle.StateWrong);
            }
            if (IsFilled)
            {
                MergeDrawableStates(drawableState, PinCircle.StateFilled);
            }
            return drawableState;
        }
    }
}
