/*
 * Lazily evaluated tree nodes whose children come from GetChildren, either recomputed on every
 * read or cached in an observable list that is reconciled with fresh results. Tree<T> holds the
 * node value and the caching logic, while GenericTree<T> gets children by calling a callback with
 * its node and wrapping each result in a new GenericTree that shares the same cache flag and
 * callback. With caching on, a repeated read of Children also reads each cached child's Children.
 */
using Vallalia.Core.UI.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Vallalia.Core.UI.Entities
{
    public class GenericTree<T> : Tree<T>, INotifyPropertyChanged
    {
        public GenericTree(T rootNode, GetChildrenCallback<T> getChildrenCallback) : this(rootNode, false, getChildrenCallback)
        {
        }

        public GenericTree(T rootNode, bool cacheChildren, GetChildrenCallback<T> getChildrenCallback) : base(rootNode, cacheChildren)
        {
            // A null callback is rejected here, so GetChildren never calls a null delegate.
            GetChildrenCallback = getChildrenCallback
                                  ?? throw new InvalidOperationException("The children-callback must not be null.");
        }

        protected override IEnumerable<IGenericTree<T>> GetChildren()
        {

            // The callback runs twice per call, once for this check and again for the result it
            // returns.
            if (GetChildrenCallback(Node) == null)
                throw new InvalidOperationException("The Result must not be null - return an empty array instead.");
            // Select is deferred, so wrappers are made when the sequence is enumerated; without
            // caching, each read of Children yields new wrappers.
            return GetChildrenCallback(Node).Select(n => new GenericTree<T>(n, CacheChildren, GetChildrenCallback));
        }

        protected GetChildrenCallback<T> GetChildrenCallback;
    }

    public abstract class Tree<T> : Bindable, IGenericTree<T>
    {
        protected Tree(T rootNode) : this(rootNode, false)
        {
        }

        protected Tree(T rootNode, bool cacheChildren)
        {
            if (rootNode == null)
                throw new ArgumentNullException(nameof(rootNode));

            Node = rootNode;
            CacheChildren = cacheChildren;
        }

        public T Node { get; }

        protected IList<IGenericTree<T>> CachedChildrenList { get; set; }

        public bool CacheChildren { get; set; }

        public virtual IEnumerable<IGenericTree<T>> Children
        {
            get
            {
                if (!CacheChildren)
                {
                    // Clearing the cache means that turning caching on later starts from a fresh
                    // list instead of stale entries.
                    CachedChildrenList = null;
                    return GetChildren();
                }

                if (CachedChildrenList == null)
                {
                    IEnumerable<IGenericTree<T>> list = GetChildren();
                    // An ObservableCollection lets bound views see the in-place removals and
                    // insertions that later reads make.
                    CachedChildrenList = new ObservableCollection<IGenericTree<T>>(list);
                }
                else
                {
                    // Materialized once so the fresh children can be indexed by position and
                    // searched repeatedly below.
                    var items = GetChildren().ToArray();

                    // remove obsolete elements
                    var itemsToRemove = CachedChildrenList.ToArray().Where(i => items.All(n => !i.Node.Equals(n.Node)));
                    // Matching uses the Equals of the node values, so cached wrappers whose node
                    // still appears are kept together with their state.
                    foreach (var item in itemsToRemove)
                        CachedChildrenList.Remove(item);

                    // add new items
                    for (var n = 0; n < items.Length; n++)
                        if (!CachedChildrenList.Any(i => i.Node.Equals(items[n].Node)))
                            if (n == 0)
                                CachedChildrenList.Insert(0, items[n]);
                            else if (n > 0)
                            {
                                // A new child goes right after the cached entry of its predecessor
                                // in the fresh order; for example, fresh [A,B,C] against cache
                                // [A,C] finds A at index 0 and inserts B at index 1, giving
                                // [A,B,C].
                                var previous = items[n - 1];
                                var match = CachedChildrenList.FirstOrDefault(i => i.Node.Equals(previous.Node));
                                if (match != null)
                                {
                                    var index = CachedChildrenList.IndexOf(match);
                                    if (index < CachedChildrenList.Count)
                                        CachedChildrenList.Insert(index + 1, items[n]);
                                    else
                                        CachedChildrenList.Add(items[n]);
                                }
                                else
                                    CachedChildrenList.Add(items[n]);
                            }
                            else
                                CachedChildrenList.Add(items[n]);

                    // A child's first read only builds its cache, so this walk reaches only as
                    // deep as children whose caches already exist.
                    foreach (var node in CachedChildrenList)
                        // run Call for IsExpanded-Property:
                        // when Object is reloaded, the tree
                        // WPF-Binding does not notify
                        // to load expanded-node.
                        _ = node.Children;
                }

                // While caching stays on, every read returns this same list instance, so a binding
                // keeps one collection.
                return CachedChildrenList;
            }
        }
        protected abstract IEnumerable<IGenericTree<T>> GetChildren();
    }
}
