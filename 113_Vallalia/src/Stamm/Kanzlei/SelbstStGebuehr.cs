using System;
using Vallalia.Kanzlei;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Basisklasse der selbständigen Gebühren (Wert-, Zeit-, Einheiten- und Pauschalgebühr):
    /// der Artikel ist selbst die Angelegenheit, die er abrechnet.
    /// Geschrieben nach den abgeleiteten Artikeln.
    /// </summary>
    [Serializable]
    public abstract class SelbstStGebuehr : ArtikelBase, IAngelegenheit
    {
        /// <summary>
        /// Initialisiert eine neue selbständige Gebühr der angegebenen Art.
        /// </summary>
        protected SelbstStGebuehr(GebuehrenArten art) : base(art)
        {
        }

        /// <summary>
        /// Gibt den Artikel selbst als Angelegenheit zurück.
        /// </summary>
        protected override IAngelegenheit AngelegenheitCore
        {
            get { return this; }
        }
    }
}
