// Stand-in for Microsoft.Phone.Reactive's disposables: handed on to the System.Reactive package.
namespace Microsoft.Phone.Reactive
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>Makes disposables (System.Reactive's Disposable).</summary>
    public static class Disposable
    {
        public static IDisposable Empty => System.Reactive.Disposables.Disposable.Empty;

        public static IDisposable Create(Action dispose)
        {
            return System.Reactive.Disposables.Disposable.Create(dispose);
        }
    }

    /// <summary>A group of disposables disposed together (System.Reactive's CompositeDisposable).</summary>
    public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable
    {
        private readonly System.Reactive.Disposables.CompositeDisposable inner;

        public CompositeDisposable()
        {
            this.inner = new System.Reactive.Disposables.CompositeDisposable();
        }

        public CompositeDisposable(params IDisposable[] disposables)
        {
            this.inner = new System.Reactive.Disposables.CompositeDisposable(disposables);
        }

        public int Count => this.inner.Count;

        public bool IsReadOnly => false;

        public bool IsDisposed => this.inner.IsDisposed;

        public void Add(IDisposable item)
        {
            this.inner.Add(item);
        }

        public bool Remove(IDisposable item)
        {
            return this.inner.Remove(item);
        }

        public void Clear()
        {
            this.inner.Clear();
        }

        public bool Contains(IDisposable item)
        {
            return this.inner.Contains(item);
        }

        public void CopyTo(IDisposable[] array, int arrayIndex)
        {
            this.inner.CopyTo(array, arrayIndex);
        }

        public void Dispose()
        {
            this.inner.Dispose();
        }

        public IEnumerator<IDisposable> GetEnumerator()
        {
            return this.inner.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.inner.GetEnumerator();
        }
    }
}
