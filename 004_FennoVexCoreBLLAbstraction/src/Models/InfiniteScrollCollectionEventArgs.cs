/*
 * Event data for an infinite-scroll collection, carrying the exception passed to the constructor,
 * which may be null.
 */
using System;

namespace FennoVex.Core.BLL.Abstraction.Models
{
    public class InfiniteScrollCollectionEventArgs : EventArgs
    {
        public InfiniteScrollCollectionEventArgs(Exception error)
        {
            Error = error;
        }

        public Exception Error { get; set; }
    }
}
