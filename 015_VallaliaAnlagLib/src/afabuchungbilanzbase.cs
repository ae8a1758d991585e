using System;
using System.Xml.Serialization;

using Vallalia.Data;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Klasse für eine Anlagenbuchung.
    /// </summary>
    [Serializable]
    public class AfaBuchungBilanzBase : BuchungBilanzBase
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="AfaBuchungBilanzBase"/>-Klasse.
        /// </summary>
        public AfaBuchungBilanzBase()
        {
        }
    }
}
