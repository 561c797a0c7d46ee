using System;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Binding.Droid.Target;

namespace FennoVex.Droid.Bindings
{
    /// <summary>
    /// Two-way binding of a decimal to a seek bar's integer progress, scaled by a power of ten
    /// for the fraction digits kept.
    /// </summary>
    public class SeekbarProgressBinding
        : MvxAndroidTargetBinding
    {
        private readonly decimal Scale;

        private SeekBar _seekBar;

        public SeekbarProgressBinding(SeekBar seekBar, decimal scale)
            : base(seekBar)
        {
            _seekBar = seekBar;
            Scale = scale;
        }

        public override Type TargetType
        {
            get { return typeof(decimal); }
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.TwoWay; }
        }

        public override void SubscribeToEvents()
        {
            _seekBar.ProgressChanged += OnProgressChanged;
        }

        /// <summary>
        /// Values beyond the int range overflow the cast, as in CreateEditExchangeOrderFragment.
        /// </summary>
        protected override void SetValueImpl(object target, object value)
        {
            if (!(target is SeekBar seekBar))
            {
                return;
            }

            var amount = value == null ? decimal.Zero : Convert.ToDecimal(value);
            seekBar.Progress = (int)(amount * Scale);
        }

        /// <summary>
        /// Only moves made by the user go back to the view model; a move made by SetValueImpl
        /// does not echo.
        /// </summary>
        private void OnProgressChanged(object sender, SeekBar.ProgressChangedEventArgs args)
        {
            if (args.FromUser)
            {
                FireValueChanged(args.Progress / Scale);
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && _seekBar != null)
            {
                _seekBar.ProgressChanged -= OnProgressChanged;
                _seekBar = null;
            }

            base.Dispose(isDisposing);
        }
    }
}
