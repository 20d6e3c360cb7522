/*
 * Implements the dispose pattern: MyResource owns a MyComponent and a handle field, and both
 * Dispose() and its finalizer route through Dispose(bool), where a disposed flag makes the cleanup
 * run once.
 */
using System;

namespace IxleNex.XLight
{
    public class MyComponent : IDisposable
    {
        public MyComponent() { }

        ~MyComponent() { }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

    public class MyResource : IDisposable
    { 
        [System.Runtime.InteropServices.DllImport("Kernel32", EntryPoint = "CloseHandle")]
        private extern static bool CloseHandle(nint handle);
        private nint handle;
        private MyComponent component = new MyComponent();
        private bool disposed;

        public MyResource() { this.handle = IntPtr.Zero; }

        public void Dispose()
        {
            Dispose(true);
            // Cleanup has already run, so the finalizer is removed from the queue.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// disposing is true only when called from Dispose(), and false from the finalizer, so the
        /// owned component is left alone during finalization.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    component.Dispose();
                }

                this.handle = IntPtr.Zero;
                Console.WriteLine("MyResource Dispose!!!");
                this.disposed = true;
            }
        }

        ~MyResource()
        {
            Dispose(false);
        }
    }
}
