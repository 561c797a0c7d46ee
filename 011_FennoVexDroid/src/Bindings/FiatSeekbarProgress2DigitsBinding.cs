using Android.Widget;

namespace FennoVex.Droid.Bindings
{
    /// <summary>
    /// A seek bar bound to a fiat amount, two fraction digits: 1.5 is progress 150.
    /// </summary>
    public class FiatSeekbarProgress2DigitsBinding : SeekbarProgressBinding
    {
        public FiatSeekbarProgress2DigitsBinding(SeekBar seekBar)
            : base(seekBar, 100m)
        {
        }
    }
}
