using System;
using Vallalia.Common.OsTools.Text;

namespace Vallalia.Common.Ui.QrCode.PayloadGenerators
{
    /// <summary>
    /// Repräsentiert eine base 64 codierte guid um kleinere qr-codes zu erzeugen.
    /// </summary>
    public sealed class PackedGuid : GeneratorBase
    {
        private readonly Guid _guid;
        
        public PackedGuid(Guid guid)
        {
            _guid = guid;
        }

        #region Overrides of GeneratorBase

        /// <summary>
        /// The QR text is exactly what PackGuid returns for the guid, with no scheme prefix added.
        /// </summary>
        public override string ToString()
        {
            return _guid.PackGuid(false);
        }

        #endregion
    }
}
