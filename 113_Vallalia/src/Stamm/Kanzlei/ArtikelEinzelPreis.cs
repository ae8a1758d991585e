using System;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Ein Einzelpreis eines <see cref="EinzelpreisArtikel"/>s (Nummer des Preises und Betrag).
    /// Geschrieben nach den Aufrufern.
    /// </summary>
    [Serializable]
    public class ArtikelEinzelPreis
    {
        /// <summary>
        /// Initialisiert einen Einzelpreis mit Nummer und Betrag.
        /// </summary>
        public ArtikelEinzelPreis(int id, decimal betrag)
        {
            this.ID = id;
            this.Betrag = betrag;
        }

        /// <summary>Nummer des Preises innerhalb des Artikels.</summary>
        public int ID { get; private set; }

        /// <summary>Betrag des Preises.</summary>
        public decimal Betrag { get; set; }
    }
}
