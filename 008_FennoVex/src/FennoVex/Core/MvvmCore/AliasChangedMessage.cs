using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// Published when the user renamed a recent address.
    /// </summary>
    public class AliasChangedMessage : MvxMessage
    {
        public AliasChangedMessage(object sender, string address, string newAlias) : base(sender)
        {
            Address = address;
            NewAlias = newAlias;
        }

        public string Address { get; }

        public string NewAlias { get; }
    }
}
