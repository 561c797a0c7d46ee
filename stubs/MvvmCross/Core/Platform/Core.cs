// Stands in for MvvmCross 5's MvvmCross.Platform.Core: the main-thread dispatcher and data consumers.
using System;

namespace MvvmCross.Platform.Core
{
    /// <summary>
    /// Runs actions on the UI thread. When the host registers one, property-change events,
    /// InvokeOnMainThread and SubscribeOnMainThread deliveries go through it; otherwise they run
    /// directly on the calling thread.
    /// </summary>
    public interface IMvxMainThreadDispatcher
    {
        /// <summary>Runs <paramref name="action"/> on the main thread; with <paramref name="maskExceptions"/> its exceptions are traced, not thrown.</summary>
        bool RequestMainThreadAction(Action action, bool maskExceptions = true);
    }

    /// <summary>A view that carries a data item.</summary>
    public interface IMvxDataConsumer
    {
        /// <summary>The item the view shows.</summary>
        object DataContext { get; set; }
    }
}
