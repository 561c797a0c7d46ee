/*
 * Supplies MvvmCross with an IMvxTrace implementation whose overloads produce no output as shown;
 * Setup.CreateDebugTrace returns a new instance of it, so framework debug tracing passes through
 * this class.
 */
using System;
using MvvmCross.Platform.Platform;

namespace FennoVex.Droid
{
    public class DebugTrace : IMvxTrace
    {
        public void Trace(MvxTraceLevel level, string tag, Func<string> message)
        {
        }

        public void Trace(MvxTraceLevel level, string tag, string message)
        {
        }

        public void Trace(MvxTraceLevel level, string tag, string message, params object[] args)
        {
            try
            {
            }
            catch (FormatException)
            {
                Trace(MvxTraceLevel.Error, tag, "Exception during trace of {0} {1}", level, message);
            }
        }
    }
}
