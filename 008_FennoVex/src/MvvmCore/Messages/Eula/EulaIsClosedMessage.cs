/*
 * EulaMessage subtype with no extra members; it passes the sender, acceptance result and
 * opened-from-splash flag straight to the base.
 */
using FennoVex.Core.MvvmCore.Messages.Eula;

namespace MvvmCore.Messages.Eula
{
    public class EulaIsClosedMessage : EulaMessage
    {
        public EulaIsClosedMessage(object sender, bool acceptanceResult, bool openedFromSplash) : base (sender, acceptanceResult, openedFromSplash)
        {

        }
    }
}
