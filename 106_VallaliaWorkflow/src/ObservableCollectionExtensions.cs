using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Reflection;

namespace Vallalia.Workflow
{
    /// <summary>
    /// Enthält Erweiterung zum Arbeiten mit <see cref="ObservableCollection{T}"/>-Auflistungen.
    /// </summary>
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// Fügt der Auflistung <paramref name="collection"/>
        /// die Elemente <paramref name="items"/> hinzu.
        /// Kann <paramref name="collection"/> null sein, wird nichts getan.
        /// Kann <paramref name="items"/> null sein, wird <see cref="ArgumentNullException"/> geworfen.
        /// Enthält <paramref name="items"/> Null-Elemente, wird bei <paramref name="throwOnNullItems"/> <c>true</c> eine <see cref="ArgumentException"/> geworfen.
        /// </summary>
        /// <typeparam name="T">Der Typ der Elemente.</typeparam>
        /// <param name="collection">Die Auflistung der Elemente</param>
        /// <param name="items">Die Elemente, die der Auflistung hinzuzufügen sind.</param>
        /// <param name="throwOnNullItems">Gibt an, ob eine Exception geworfen wird,
        /// wenn die Elementenauflistung <code>Null-Elemente</code> enthält.</param>
        public static void AddRange<T>(
#if !PocketPC && !Smartphone
            this
#endif
            ObservableCollection<T> collection, IEnumerable<T> items, bool throwOnNullItems = false)
        {
            if (collection == null) return;

            var itemCount = 0;
            var col = collection.GetItems();
            foreach (var item in items ?? throw new ArgumentNullException(nameof(items)))
            {
                if (throwOnNullItems && item == null) throw new ArgumentException("Der Auflistung dürfen keine Null-Elemente hinzugefügt werden.", nameof(items));
                col.Add(item);
                itemCount++;
            }
            if (itemCount <= 0) return;
            if (itemCount > 1)
            {
                collection.RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(
                    System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
            }
            else
            {
                collection.RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(
                    System.Collections.Specialized.NotifyCollectionChangedAction.Add, 
                    col[collection.Count - 1], collection.Count - 1));
            }
        }

        /// <summary>
        /// Entfernt alle Elemente aus <paramref name="collection"/>, die
        /// von <paramref name="match"/> als entsprechendes Element festgestellt wurden.
        /// Kann <paramref name="collection"/> null sein, dann wird 0 zurückgegeben.
        /// Kann <paramref name="match"/> null sein, dann wird eine 
        /// <see cref="ArgumentNullException"/> geworfen.
        /// </summary>
        /// <typeparam name="T">Der Typ der Elemente.</typeparam>
        /// <param name="collection">Die <see cref="ObservableCollection{T}"/>-Auflistung,
        /// aus der die Elemente zu entfernen sind.</param>
        /// <param name="match">Delegate, der entscheidet, ob die ein Element gelöscht
        /// werden soll.</param>
        /// <returns>Gibt die Anzahl der zu löschenden Elemente.</returns>
        public static int RemoveAll<T>(
#if !PocketPC && !Smartphone
            this
#endif
            ObservableCollection<T> collection, Predicate<T> match)
        {
            if (collection == null) return 0;
            if (match == null) throw new ArgumentNullException(nameof(match));

            int count = 0;

            T obj = default;
            var col = collection.GetItems();
            int index = 0;
            for (int i = 0; i < col.Count; i++)
            {
                if (match(col[i]))
                {
                    obj = col[i];
                    index = i;
                    col.RemoveAt(i);
                    i--;
                    count++;
                }
            }
            switch (count)
            {
                case 0:
                    return 0;

                case 1:
                    collection.RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(
                        NotifyCollectionChangedAction.Remove, obj, index));
                    return 1;

                default:
                    collection.RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(
                        NotifyCollectionChangedAction.Reset));
                    break;
            }

            return count;
        }

        private static IList<T> GetItems<T>(this Collection<T> collection)
        {
            var items = typeof(Collection<T>).GetProperty("Items",
                BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(IList<T>),
                Type.EmptyTypes, null)?.GetValue(collection, null);
            if (items == null) throw new MissingMethodException(nameof(Collection<T>), "GetItems");
            return (IList<T>)items;
        }

        private static void RaiseCollectionChanged<T>(this ObservableCollection<T> collection, NotifyCollectionChangedEventArgs e)
        {
            var m = typeof(ObservableCollection<T>).GetMethod("OnCollectionChanged",
                BindingFlags.NonPublic | BindingFlags.Instance, null,
                new[] { typeof(NotifyCollectionChangedEventArgs) }, null);
            if (m == null) throw new MissingMethodException(nameof(ObservableCollection<T>), "OnCollectionChanged");

            m.Invoke(collection, new object[] { e });
        }
    }
}
