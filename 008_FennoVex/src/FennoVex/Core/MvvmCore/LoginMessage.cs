using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// Published when the user has signed in.
    /// </summary>
    public class LoginMessage : MvxMessage
    {
        public LoginMessage(object sender) : base(sender)
        {
        }
    }
}
