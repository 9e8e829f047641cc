// Stand-in for UniRx's CompositeDisposable: a collection of IDisposables disposed together.
// Clear disposes the items and keeps the collection usable; after Dispose, added items are disposed at once.
// Does not do UniRx's thread-safety.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniRx
{
    public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable
    {
        readonly List<IDisposable> items = new List<IDisposable>();
        bool disposed;

        public int Count { get { return items.Count; } }
        public bool IsReadOnly { get { return false; } }

        public CompositeDisposable() { }

        public void Add(IDisposable item)
        {
            if (item == null) return;
            if (disposed) { item.Dispose(); return; }
            items.Add(item);
        }

        public bool Remove(IDisposable item)
        {
            if (!items.Remove(item)) return false;
            item.Dispose();
            return true;
        }

        public void Clear()
        {
            var all = items.ToArray();
            items.Clear();
            foreach (var d in all) d.Dispose();
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            Clear();
        }

        public bool Contains(IDisposable item) { return items.Contains(item); }
        public void CopyTo(IDisposable[] array, int arrayIndex) { items.CopyTo(array, arrayIndex); }
        public IEnumerator<IDisposable> GetEnumerator() { return new List<IDisposable>(items).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
