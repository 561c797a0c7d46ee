using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// Published when the user logs out; every open screen closes on it.
    /// </summary>
    public class LogoutMessage : MvxMessage
    {
        public LogoutMessage(object sender) : base(sender)
        {
        }
    }
}
