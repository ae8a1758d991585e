using System;
using System.Collections.Generic;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Darlehen der Mandantenbestände mit ihren Konten, Zinsintervallen, Sondertilgungen, Sicherheiten,
    /// Erfassungskorrekturen und Kostenstellen.
    /// </summary>
    public class MdBestandDarlehenManager : MdBestandManager<MdBestandDarlehen>
    {
        public MdBestandDarlehenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public MdBestandDarlehenManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Nur Darlehen schreiben die Darlehensumme.</summary>
        protected override string ArtBedingung
        {
            get { return "darlehensumme IS NOT NULL"; }
        }

        protected override MdBestandSicherheitCollection SicherheitenVon(MdBestandDarlehen bestand)
        {
            return bestand.Sicherheiten;
        }

        public void LoadDarlehenskonto(MdBestandDarlehen darlehen, bool reload)
        {
            LoadBezug(darlehen, nameof(MdBestandDarlehen.Darlehenskonto), reload);
        }

        public void LoadZinskonto(MdBestandDarlehen darlehen, bool reload)
        {
            LoadBezug(darlehen, nameof(MdBestandDarlehen.Zinskonto), reload);
        }

        public void LoadZustaendig(MdBestandDarlehen darlehen, bool reload)
        {
            LoadBezug(darlehen, nameof(MdBestandDarlehen.Zustaendig), reload);
        }

        public void LoadKostenstelle(MdBestandDarlehen darlehen, bool reload)
        {
            LoadBezug(darlehen, nameof(MdBestandDarlehen.Kostenstelle), reload);
        }

        public void LoadZinsintervall(MdBestandDarlehen darlehen)
        {
            LoadPositionen(darlehen, darlehen.Zinsintervall);
            darlehen.ZinsintervallLoaded = true;
        }

        public void LoadSondertilgung(MdBestandDarlehen darlehen)
        {
            LoadPositionen(darlehen, darlehen.Sondertilgung);
            darlehen.SondertilgungLoaded = true;
        }

        public void LoadErfassungskorrekturen(MdBestandDarlehen darlehen)
        {
            LoadPositionen(darlehen, darlehen.Erfassungskorrekturen);
            darlehen.ErfassungskorrekturenLoaded = true;
        }

        public void LoadKostenstellen(MdBestandDarlehen darlehen)
        {
            LoadPositionen(darlehen, darlehen.Kostenstellen);
            darlehen.KostenstellenLoaded = true;
        }

        /// <summary>Speichert das Darlehen und danach die Einträge seiner Listen (mit seiner Id).</summary>
        public override void Save(MdBestandDarlehen darlehen)
        {
            base.Save(darlehen);
            if (darlehen.Geloescht || darlehen.IsNew)
                return;
            SavePositionen(darlehen.Zinsintervall);
            SavePositionen(darlehen.Sondertilgung);
            SavePositionen(darlehen.Sicherheiten);
            SavePositionen(darlehen.Erfassungskorrekturen);
            SavePositionen(darlehen.Kostenstellen);
        }
    }
}
