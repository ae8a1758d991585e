using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Common.Ui.QrCode
{
    /// <summary>
    /// Die Modulmatrix eines QR-Codes (true = dunkles Modul), einschließlich der Ruhezone von vier Modulen.
    /// </summary>
    public sealed class QrCodeData : IDisposable
    {
        public QrCodeData(List<BitArray> moduleMatrix)
        {
            ModuleMatrix = moduleMatrix ?? throw new ArgumentNullException(nameof(moduleMatrix));
        }

        public List<BitArray> ModuleMatrix { get; private set; }

        public void Dispose()
        {
            ModuleMatrix = null;
        }
    }
}
