using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// Asks the menu to check the KYC status again.
    /// </summary>
    public class KYCCheckMessage : MvxMessage
    {
        public KYCCheckMessage(object sender) : base(sender)
        {
        }
    }
}
