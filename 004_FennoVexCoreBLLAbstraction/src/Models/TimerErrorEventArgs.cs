/*
 * Event data wrapping the exception passed in; Exception is read-only and backed by a private
 * field set only in the constructor.
 */
using System;

namespace FennoVex.Core.BLL.Abstraction.Models
{
    public class TimerErrorEventArgs : EventArgs
    {
        private Exception _exception;

        public TimerErrorEventArgs(Exception exception)
        {
            this._exception = exception;
        }

        public Exception Exception => this._exception;
    }
}
