/*
 * Wraps Dictionary so that setting a value through the indexer tells listeners, both as a
 * collection reset and as a change of the indexer property. Reads go straight to the base
 * dictionary.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// A dictionary whose indexer tells bindings that an entry changed, as the validation results
    /// need.
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public new TValue this[TKey key]
        {
            get => base[key];
            // The indexer is declared new, so only writes made through an ObservableDictionary
            // reference raise events. Add, Remove and Clear raise none.
            set
            {
                base[key] = value;
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                // "Item[]" is the property name that bindings watch for indexer values.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
            }
        }
    }
}
