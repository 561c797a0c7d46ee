/*
 * Exception whose Message property always returns one fixed text.
 */
using System;

namespace FennoVex.Core.MvvmCore.Timers
{
    public class TimerLifeTimeoutException : System.Exception
    {
        public override string Message => "Timer's life has expiried.";
    }
}
