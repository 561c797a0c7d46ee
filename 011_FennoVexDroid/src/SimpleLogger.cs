/*
 * Writes log messages to Android's debug log under the tag TOAST.
 */
using Android.Util;
using FennoVex.Core.BLL.Abstraction;

namespace FennoVex.Droid
{
    public class SimpleLogger : ISimpleLogger
    {
        public void LogToOutput(string message)
        {
            Log.Debug("TOAST", message);
        }
    }
}
