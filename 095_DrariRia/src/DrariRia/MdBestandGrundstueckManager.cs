using System;
using System.Collections.Generic;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Grundstücke der Mandantenbestände mit Notar, Gemeinde, Sicherheiten und Versicherungen.
    /// </summary>
    public class MdBestandGrundstueckManager : MdBestandManager<MdBestandGrundstueck>
    {
        public MdBestandGrundstueckManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public MdBestandGrundstueckManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Nur Grundstücke schreiben die Fläche.</summary>
        protected override string ArtBedingung
        {
            get { return "qm IS NOT NULL"; }
        }

        protected override MdBestandSicherheitCollection SicherheitenVon(MdBestandGrundstueck bestand)
        {
            return bestand.Sicherheiten;
        }

        public void LoadNotar(MdBestandGrundstueck grundstueck, bool reload)
        {
            LoadBezug(grundstueck, nameof(MdBestandGrundstueck.Notar), reload);
        }

        public void LoadGemeinde(MdBestandGrundstueck grundstueck, bool reload)
        {
            LoadBezug(grundstueck, nameof(MdBestandGrundstueck.Gemeinde), reload);
        }

        public void LoadVersicherung(MdBestandGrundstueck grundstueck)
        {
            LoadPositionen(grundstueck, grundstueck.Versicherungen);
            grundstueck.VersicherungenLoaded = true;
        }

        /// <summary>Speichert das Grundstück und danach seine Sicherheiten und Versicherungen (mit seiner Id).</summary>
        public override void Save(MdBestandGrundstueck grundstueck)
        {
            base.Save(grundstueck);
            if (grundstueck.Geloescht || grundstueck.IsNew)
                return;
            SavePositionen(grundstueck.Sicherheiten);
            SavePositionen(grundstueck.Versicherungen);
        }
    }
}
