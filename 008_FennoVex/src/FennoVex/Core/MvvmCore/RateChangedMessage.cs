using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// Published when the shown exchange rate changed.
    /// </summary>
    public class RateChangedMessage : MvxMessage
    {
        public RateChangedMessage(object sender) : base(sender)
        {
        }
    }
}
