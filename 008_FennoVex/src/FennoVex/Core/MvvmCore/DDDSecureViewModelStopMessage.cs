using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// Published when the 3-D Secure page closes, telling whether the user went through it.
    /// </summary>
    public class DDDSecureViewModelStopMessage : MvxMessage
    {
        public DDDSecureViewModelStopMessage(object sender, bool isUserFinishedTransactionProcess) : base(sender)
        {
            IsUserFinishedTransactionProcess = isUserFinishedTransactionProcess;
        }

        public bool IsUserFinishedTransactionProcess { get; }
    }
}
