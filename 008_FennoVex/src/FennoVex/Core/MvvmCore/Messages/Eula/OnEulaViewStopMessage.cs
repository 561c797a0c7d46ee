/*
 * EulaMessage subtype that passes every argument to its base unchanged; its distinct type lets
 * messenger subscribers tell it apart.
 */
using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore.Messages.Eula
{
    public class OnEulaViewStopMessage : EulaMessage
    {
        public OnEulaViewStopMessage(object sender, bool result, bool openedFromSplash)
            : base(sender,result,openedFromSplash)
        {

        }
    }
}
