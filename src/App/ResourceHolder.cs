using System;
using System.Drawing;
using System.Windows.Forms;

namespace App
{
    internal sealed partial class ResourceHolder : IDisposable
    {
        private BitmapHolder source;
        private Size size;
        private static ImageFactory factory;
        private bool _disposed;
        public string Tag;

        #region Destructor
        /// <summary>
        /// Ensures that resources are freed and other cleanup operations are performed when the garbage collector reclaims the ResourceHolder.
        /// </summary>
        ~ResourceHolder()
        {
            // Finalizer calls Dispose(false)
            Dispose(false);
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Releases all resources used by the ResourceHolder.
        /// </summary>
        public void Dispose()
        {
            // The flag keeps repeated Dispose calls from running cleanup twice and from
            // re-suppressing finalization.
            if (!_disposed)
            {
                // Dispose of the ResourceHolder object
                Dispose(true);
                // This object will be cleaned up by the Dispose method.
                // Therefore, you should call GC.SupressFinalize to
                // take this object off the finalization queue 
                // and prevent finalization code for this object
                // from executing a second time.
                GC.SuppressFinalize(this);
            }
        }

        #endregion
    }
}
