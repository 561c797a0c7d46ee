// Stands in for MvvmCross 5's MvvmCross.Core.ViewModels.MvxObservableCollection<T>.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MvvmCross.Core.ViewModels
{
    /// <summary>An observable collection for view-model lists.</summary>
    public class MvxObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>An empty collection.</summary>
        public MvxObservableCollection()
        {
        }

        /// <summary>A collection holding <paramref name="items"/>.</summary>
        public MvxObservableCollection(IEnumerable<T> items)
            : base(items)
        {
        }
    }
}
