namespace Cyvotra.ViewModels
{
    using System;

    /// <summary>
    /// A value that is created when it is first read, and that tells whether it has been created yet.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    public sealed class Lazy<T>
    {
        /// <summary>
        /// One lock guards both creation and HasValue, so concurrent readers never run create twice
        /// for the same instance. If create throws, hasValue stays false and the next read tries
        /// again.
        /// </summary>
        private readonly object sync = new object();
        private readonly Func<T> create;
        private readonly Action<T> created;
        private T value;
        private bool hasValue;

        /// <summary>
        /// Initializes a new instance of the Lazy class.
        /// </summary>
        /// <param name="create">Creates the value when it is first read.</param>
        public Lazy(Func<T> create)
            : this(create, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Lazy class.
        /// </summary>
        /// <param name="create">Creates the value when it is first read.</param>
        /// <param name="created">Called once with the value just after it is created; may be null.</param>
        public Lazy(Func<T> create, Action<T> created)
        {
            if (create == null)
            {
                throw new ArgumentNullException("create");
            }

            this.create = create;
            this.created = created;
        }

        /// <summary>
        /// Gets a value indicating whether the value has been created.
        /// </summary>
        public bool HasValue
        {
            get
            {
                lock (this.sync)
                {
                    return this.hasValue;
                }
            }
        }

        /// <summary>
        /// Gets the value, creating it on the first read.
        /// </summary>
        public T Value
        {
            get
            {
                lock (this.sync)
                {
                    if (!this.hasValue)
                    {
                        this.value = this.create();
                        this.hasValue = true;
                        // created runs inside the lock after hasValue is set. A read of Value from
                        // within it on the same thread gets the new value rather than creating
                        // another, because the lock is reentrant.
                        if (this.created != null)
                        {
                            this.created(this.value);
                        }
                    }

                    return this.value;
                }
            }
        }
    }
}
