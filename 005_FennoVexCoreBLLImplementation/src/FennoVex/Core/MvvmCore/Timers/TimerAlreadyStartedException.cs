/*
 * Exception whose Message property always returns one fixed text.
 */
using System;

namespace FennoVex.Core.MvvmCore.Timers
{
    public class TimerAlreadyStartedException : Exception
    {
        public override string Message => "Timer already started";
    }
}
