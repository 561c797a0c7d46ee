/*
 * Messenger message that carries only its sender and no other data.
 */
using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore.Messages
{
    public class RootMessage : MvxMessage
    {
        public RootMessage(object sender)
              : base(sender)
        { }
    }
}
