using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Cyvotra.Vpwp7.UI
{
    /// <summary>
    /// An unmanaged buffer that holds the data of one frame; the native side writes frames into it through
    /// <see cref="Pointer"/>. The memory is released on Dispose, or when the buffer is no longer referenced.
    /// </summary>
    internal class FrameBuffer : IDisposable
    {
        private IntPtr pointer;

        /// <summary>
        /// Initializes a new instance of the FrameBuffer class.
        /// </summary>
        /// <param name="size">Size of the buffer in bytes</param>
        public FrameBuffer(UInt32 size)
        {
            this.Size = size;
            // Size keeps the requested value, even 0, but at least one byte is always allocated.
            this.pointer = Marshal.AllocHGlobal((IntPtr)Math.Max(size, 1u));
        }

        /// <summary>
        /// Finalizes an instance of the FrameBuffer class: releases the memory.
        /// </summary>
        ~FrameBuffer()
        {
            // Runs only if Dispose was not called, because Dispose suppresses finalization.
            this.Release();
        }

        /// <summary>
        /// Gets the address of the buffer (IntPtr.Zero once released).
        /// </summary>
        public IntPtr Pointer
        {
            get { return this.pointer; }
        }

        /// <summary>
        /// Gets the size of the buffer in bytes.
        /// </summary>
        public UInt32 Size { get; private set; }

        /// <summary>
        /// Releases the memory.
        /// </summary>
        public void Dispose()
        {
            this.Release();
            GC.SuppressFinalize(this);
        }

        private void Release()
        {
            // Swapping in IntPtr.Zero atomically means the memory is freed at most once. A later
            // Dispose or the finalizer finds zero and frees nothing.
            IntPtr old = Interlocked.Exchange(ref this.pointer, IntPtr.Zero);
            if (old != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(old);
            }
        }
    }
}
