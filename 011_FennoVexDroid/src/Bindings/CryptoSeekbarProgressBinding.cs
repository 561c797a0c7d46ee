using Android.Widget;

namespace FennoVex.Droid.Bindings
{
    /// <summary>
    /// A seek bar bound to a crypto amount, eight fraction digits: 0.5 is progress 50000000.
    /// </summary>
    public class CryptoSeekbarProgressBinding : SeekbarProgressBinding
    {
        public CryptoSeekbarProgressBinding(SeekBar seekBar)
            : base(seekBar, 100000000m)
        {
        }
    }
}
