using System;
using BitMiracle.LibTiff.Classic;

namespace Vallalia.Drawing.TiffLib
{
    /// <summary>
    /// Collects the LibTiff error messages of one open TIFF while it is registered; messages of other
    /// files go on to the handler registered before. Dispose restores that handler.
    /// </summary>
    internal sealed class TiffErrors : TiffErrorHandler, IDisposable
    {
        private readonly Tiff tiff;
        private readonly TiffErrorHandler previous;
        private string lastError;

        internal TiffErrors(Tiff tiff)
        {
            this.tiff = tiff;
            previous = Tiff.SetErrorHandler(this);
        }

        public override void ErrorHandler(Tiff tif, string method, string format, params object[] args)
        {
            if (tif != null && tiff != null && !ReferenceEquals(tif, tiff) && previous != null)
            {
                previous.ErrorHandler(tif, method, format, args);
                return;
            }
            lastError = method + ": " + (args == null || args.Length == 0 ? format : string.Format(format, args));
        }

        public override void WarningHandler(Tiff tif, string method, string format, params object[] args)
        {
            // warnings are not errors of the operation
        }

        /// <summary>
        /// The exception for a failed operation, with the last message LibTiff reported.
        /// </summary>
        internal TiffException GetLastError(string operation)
        {
            return new TiffException(lastError == null ? operation + " ist fehlgeschlagen." : operation + " ist fehlgeschlagen: " + lastError);
        }

        public void Dispose()
        {
            Tiff.SetErrorHandler(previous);
        }
    }
}
