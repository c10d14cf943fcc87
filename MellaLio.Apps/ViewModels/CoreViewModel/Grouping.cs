/*
 * An observable collection that also carries a group key, for grouped lists. The constructor
 * copies the items in order into the protected Items list, which does not raise a change
 * notification for each item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections;
using MellaLio.Apps.Common;

namespace MellaLio.Apps.ViewModels.CoreViewModel {
    public class Grouping<K, T> : ObservableCollection<T> {
        public K Key { get; private set; }

        public Grouping(K key, IEnumerable<T> items) {
            Key = key;
            foreach (var item in items)
                this.Items.Add(item);
        }
    }
}
