// Stand-in for UniRx's CompositeDisposable: a collection of IDisposables disposed together.
// Clear disposes the items and keeps the collection usable; after Dispose, added items are disposed at once.
// Does not do UniRx's thread-safety, Remove or enumeration.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public sealed class CompositeDisposable : IDisposable
    {
        readonly List<IDisposable> items = new List<IDisposable>();
        bool disposed;

        public int Count { get { return items.Count; } }

        public void Add(IDisposable item)
        {
            if (item == null) return;
            if (disposed) { item.Dispose(); return; }
            items.Add(item);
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
    }
}
