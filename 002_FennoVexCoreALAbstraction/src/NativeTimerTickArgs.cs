using System;
using System.Threading;

namespace FennoVex.Core.AL.Abstraction
{
    /// <summary>
    /// Carries the token that Stop cancels.
    /// </summary>
    public class NativeTimerTickArgs : EventArgs
    {
        public NativeTimerTickArgs(CancellationToken cancellationToken)
        {
            CancellationToken = cancellationToken;
        }

        public CancellationToken CancellationToken { get; }
    }
}
