using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// Published after an operation that changed the balance.
    /// </summary>
    public class BalanceChangedMessage : MvxMessage
    {
        public BalanceChangedMessage(object sender) : base(sender)
        {
        }
    }
}
