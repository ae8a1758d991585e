using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="Wirtschaftsgut"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class WirtschaftsgutManager : ManagerBase<Wirtschaftsgut>
    {
        public WirtschaftsgutManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WirtschaftsgutManager(ManagerPool pool)
            : base(pool)
        {
        }

        public WirtschaftsgutManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Jede gespeicherte Fassung bleibt in der Historientabelle (die Versionsliste der Anlagenbuchhaltung liest sie).</summary>
        protected override bool WritesHistory
        {
            get { return true; }
        }

        /// <summary>
        /// Gibt zurück, ob der Mandant (nicht gelöschte) Wirtschaftsgüter hat
        /// </summary>
        /// <param name="mandantId">MandantId</param>
        public bool HasMandantWirtschaftsgueter(long mandantId, CancellationToken cancellationToken = default(CancellationToken))
        {
            cancellationToken.ThrowIfCancellationRequested();
            string strSql = "select count(*) from wirtschaftsgut " +
                                "where geloescht = false and " +
                                "id in (select wglisteid from wgkontowgliste " +
                                        "where wgkontoid in (select wgkontenid from wgpositionwgkonten " +
                                            "where wgpositionid in (select id from wgposition where mandantid= @mandantId)))";

            return VallaliaDataConnector.ExecuteScalarLong(Connection, strSql, mandantId) > 0;
        }

        /// <summary>
        /// Lädt die nicht gelöschten Wirtschaftsgüter des Mandanten, deren Position eine der <paramref name="positionsTypen"/>
        /// hat, nach Nummer, als <typeparamref name="TResult"/> (etwa das Wirtschaftsgut der Anlagenbuchhaltung).
        /// </summary>
        public List<TResult> LoadMandantWirtschaftsgueter<TResult>(long mandantId, IEnumerable<AfaPositionsTyp> positionsTypen) where TResult : Wirtschaftsgut, new()
        {
            var ids = new List<long>();
            foreach (AfaPositionsTyp typ in positionsTypen)
            {
                string strSql = "select id from wirtschaftsgut " +
                                    "where geloescht = false and " +
                                    "id in (select wglisteid from wgkontowgliste " +
                                            "where wgkontoid in (select wgkontenid from wgpositionwgkonten " +
                                                "where wgpositionid in (select id from wgposition where mandantid = @mandantId and positionstyp = @typ)))";
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, strSql, mandantId, (int)typ))
                {
                    while (reader.Read())
                    {
                        if (!ids.Contains(reader.GetInt64(0)))
                            ids.Add(reader.GetInt64(0));
                    }
                }
            }
            return LoadList<TResult>(ids).Values.OrderBy(wg => wg.Nummer).ToList();
        }

        /// <summary>Lädt die AfA-Art des Wirtschaftsguts (nach <see cref="Wirtschaftsgut.AfaArtId"/>); eine schon geladene nur mit <paramref name="reload"/>.</summary>
        public void LoadAfaArt(Wirtschaftsgut wg, bool reload = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (wg == null || (wg.AfaArtLoaded && !reload))
                return;
            long id = wg.AfaArtId;
            bool changed = wg.Changed;
            wg.AfaArt = id != 0 && GetManager<AfaArtManager>().LoadList(new[] { id }, cancellationToken).TryGetValue(id, out AfaArt afaArt) ? afaArt : null;
            wg.Changed = changed;
            wg.AfaArtLoaded = true;
        }

        /// <summary>Lädt die handelsrechtliche AfA-Art (nach <see cref="Wirtschaftsgut.AfaArtHGBId"/>); eine schon geladene nur mit <paramref name="reload"/>.</summary>
        public void LoadAfaArtHGB(Wirtschaftsgut wg, bool reload = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (wg == null || (wg.AfaArtHGBLoaded && !reload))
                return;
            long id = wg.AfaArtHGBId;
            bool changed = wg.Changed;
            wg.AfaArtHGB = id != 0 && GetManager<AfaArtManager>().LoadList(new[] { id }, cancellationToken).TryGetValue(id, out AfaArt afaArt) ? afaArt : null;
            wg.Changed = changed;
            wg.AfaArtHGBLoaded = true;
        }

        /// <summary>Lädt die AfA-Art der Sonder-AfA (nach <see cref="Wirtschaftsgut.AfaArtSonderId"/>); eine schon geladene nur mit <paramref name="reload"/>.</summary>
        public void LoadAfaArtSonder(Wirtschaftsgut wg, bool reload = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (wg == null || (wg.AfaArtSonderLoaded && !reload))
                return;
            long id = wg.AfaArtSonderId;
            bool changed = wg.Changed;
            wg.AfaArtSonder = id != 0 && GetManager<AfaArtManager>().LoadList(new[] { id }, cancellationToken).TryGetValue(id, out AfaArt afaArt) ? afaArt : null;
            wg.Changed = changed;
            wg.AfaArtSonderLoaded = true;
        }
    

        /// <summary>Lädt die Kostenstelle (nach <see cref="Wirtschaftsgut.KostenstelleId"/>); schon geladen nur mit <paramref name="reload"/>.</summary>
        public void LoadKostenstelle(Wirtschaftsgut wg, bool reload = false)
        {
            if (wg == null || (wg.KostenstelleLoaded && !reload))
                return;
            Kostenstelle wert = LoadVerweis<Kostenstelle, KostenstelleManager>(wg.KostenstelleId);
            bool changed = wg.Changed;
            if (wert != null)
                wg.Kostenstelle = wert;
            wg.KostenstelleLoaded = true;
            wg.Changed = changed;
        }

        /// <summary>Lädt den Kostenträger (nach <see cref="Wirtschaftsgut.KostentraegerId"/>); schon geladen nur mit <paramref name="reload"/>.</summary>
        public void LoadKostentraeger(Wirtschaftsgut wg, bool reload = false)
        {
            if (wg == null || (wg.KostentraegerLoaded && !reload))
                return;
            Kostenstelle wert = LoadVerweis<Kostenstelle, KostenstelleManager>(wg.KostentraegerId);
            bool changed = wg.Changed;
            if (wert != null)
                wg.Kostentraeger = wert;
            wg.KostentraegerLoaded = true;
            wg.Changed = changed;
        }

        /// <summary>Lädt die Gebäudedaten (nach <see cref="Wirtschaftsgut.GebDatenId"/>); schon geladen nur mit <paramref name="reload"/>.</summary>
        public void LoadGebDaten(Wirtschaftsgut wg, bool reload = false)
        {
            if (wg == null || (wg.GebDatenLoaded && !reload))
                return;
            WgGebDaten wert = LoadVerweis<WgGebDaten, WgGebDatenManager>(wg.GebDatenId);
            bool changed = wg.Changed;
            if (wert != null)
                wg.GebDaten = wert;
            wg.GebDatenLoaded = true;
            wg.Changed = changed;
        }

        /// <summary>Lädt die Grundstücksdaten (nach <see cref="Wirtschaftsgut.GrStueckDatenId"/>); schon geladen nur mit <paramref name="reload"/>.</summary>
        public void LoadGrStueckDaten(Wirtschaftsgut wg, bool reload = false)
        {
            if (wg == null || (wg.GrStueckDatenLoaded && !reload))
                return;
            WgGrStueckDaten wert = LoadVerweis<WgGrStueckDaten, WgGrStueckDatenManager>(wg.GrStueckDatenId);
            bool changed = wg.Changed;
            if (wert != null)
                wg.GrStueckDaten = wert;
            wg.GrStueckDatenLoaded = true;
            wg.Changed = changed;
        }

        /// <summary>Lädt die Kfz-Daten (nach <see cref="Wirtschaftsgut.KfzDatenId"/>); schon geladen nur mit <paramref name="reload"/>.</summary>
        public void LoadKfzDaten(Wirtschaftsgut wg, bool reload = false)
        {
            if (wg == null || (wg.KfzDatenLoaded && !reload))
                return;
            WgKfzDaten wert = LoadVerweis<WgKfzDaten, WgKfzDatenManager>(wg.KfzDatenId);
            bool changed = wg.Changed;
            if (wert != null)
                wg.KfzDaten = wert;
            wg.KfzDatenLoaded = true;
            wg.Changed = changed;
        }

        /// <summary>Lädt das übergeordnete Wirtschaftsgut (nach <see cref="Wirtschaftsgut.ParentWgId"/>); schon geladen nur mit <paramref name="reload"/>.</summary>
        public void LoadParentWg(Wirtschaftsgut wg, bool reload = false)
        {
            if (wg == null || (wg.ParentWgLoaded && !reload))
                return;
            Wirtschaftsgut wert = LoadVerweis<Wirtschaftsgut, WirtschaftsgutManager>(wg.ParentWgId);
            bool changed = wg.Changed;
            if (wert != null)
                wg.ParentWg = wert;
            wg.ParentWgLoaded = true;
            wg.Changed = changed;
        }

        /// <summary>Lädt das Quell-Wirtschaftsgut einer Übergabe (nach <see cref="Wirtschaftsgut.UebergabeQuellWirtschaftsgutId"/>); schon geladen nur mit <paramref name="reload"/>.</summary>
        public void LoadUebergabeQuellWirtschaftsgut(Wirtschaftsgut wg, bool reload = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (wg == null || (wg.UebergabeQuellWirtschaftsgutLoaded && !reload))
                return;
            Wirtschaftsgut wert = LoadVerweis<Wirtschaftsgut, WirtschaftsgutManager>(wg.UebergabeQuellWirtschaftsgutId, cancellationToken);
            bool changed = wg.Changed;
            if (wert != null)
                wg.UebergabeQuellWirtschaftsgut = wert;
            wg.UebergabeQuellWirtschaftsgutLoaded = true;
            wg.Changed = changed;
        }

        /// <summary>Lädt den Quellmandanten einer Übergabe (nach <see cref="Wirtschaftsgut.UebergabeQuellmandantId"/>); schon geladen nur mit <paramref name="reload"/>.</summary>
        public void LoadUebergabeQuellmandant(Wirtschaftsgut wg, bool reload = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (wg == null || (wg.UebergabeQuellmandantLoaded && !reload))
                return;
            global::DrariRia.Mandant wert = LoadVerweis<global::DrariRia.Mandant, global::DrariRia.MandantManager>(wg.UebergabeQuellmandantId, cancellationToken);
            bool changed = wg.Changed;
            if (wert != null)
                wg.UebergabeQuellmandant = wert;
            wg.UebergabeQuellmandantLoaded = true;
            wg.Changed = changed;
        }

        /// <summary>Lädt das Abgangskonto bei Gewinn (nach <see cref="Wirtschaftsgut.AbgangskontoGewinnId"/>); schon geladen nur mit <paramref name="reload"/>.</summary>
        public void LoadAbgangskontoGewinn(Wirtschaftsgut wg, bool reload = false)
        {
            if (wg == null || (wg.AbgangskontoGewinnLoaded && !reload))
                return;
            Sachkonto wert = LoadVerweis<Sachkonto, SachkontenManager>(wg.AbgangskontoGewinnId);
            bool changed = wg.Changed;
            if (wert != null)
                wg.AbgangskontoGewinn = wert;
            wg.AbgangskontoGewinnLoaded = true;
            wg.Changed = changed;
        }

        /// <summary>Lädt das Abgangskonto bei Verlust (nach <see cref="Wirtschaftsgut.AbgangskontoVerlustId"/>); schon geladen nur mit <paramref name="reload"/>.</summary>
        public void LoadAbgangskontoVerlust(Wirtschaftsgut wg, bool reload = false)
        {
            if (wg == null || (wg.AbgangskontoVerlustLoaded && !reload))
                return;
            Sachkonto wert = LoadVerweis<Sachkonto, SachkontenManager>(wg.AbgangskontoVerlustId);
            bool changed = wg.Changed;
            if (wert != null)
                wg.AbgangskontoVerlust = wert;
            wg.AbgangskontoVerlustLoaded = true;
            wg.Changed = changed;
        }

        /// <summary>Das Objekt mit der Id über den Manager desselben Pools; null ohne Id oder ohne Zeile.</summary>
        /// <summary>Lädt die Fördermitteldaten (nach <see cref="Wirtschaftsgut.FoerdermittelDatenId"/>); schon geladen nur mit <paramref name="reload"/>.</summary>
        public void LoadFoerdermittelDaten(Wirtschaftsgut wg, bool reload = false)
        {
            if (wg == null || (wg.FoerdermittelDatenLoaded && !reload))
                return;
            WgFoerdermittelDaten wert = LoadVerweis<WgFoerdermittelDaten, WgFoerdermittelDatenManager>(wg.FoerdermittelDatenId);
            bool changed = wg.Changed;
            if (wert != null)
                wg.FoerdermittelDaten = wert;
            wg.FoerdermittelDatenLoaded = true;
            wg.Changed = changed;
        }

        /// <summary>Lädt den Standort (Anschrift) (nach <see cref="Wirtschaftsgut.StandortId"/>); schon geladen nur mit <paramref name="reload"/>.</summary>
        public void LoadStandort(Wirtschaftsgut wg, bool reload = false)
        {
            if (wg == null || (wg.StandortLoaded && !reload))
                return;
            DrariRia.StrassenAnschrift wert = LoadVerweis<DrariRia.StrassenAnschrift, DrariRia.StrassenAnschriftManager>(wg.StandortId);
            bool changed = wg.Changed;
            if (wert != null)
                wg.Standort = wert;
            wg.StandortLoaded = true;
            wg.Changed = changed;
        }

        /// <summary>Lädt den Standort der Anlagenbuchhaltung (nach <see cref="Wirtschaftsgut.WgStandortId"/>); schon geladen nur mit <paramref name="reload"/>.</summary>
        public void LoadWgStandort(Wirtschaftsgut wg, bool reload = false)
        {
            if (wg == null || (wg.WgStandortLoaded && !reload))
                return;
            AfaStandort wert = LoadVerweis<AfaStandort, AfaStandortManager>(wg.WgStandortId);
            bool changed = wg.Changed;
            if (wert != null)
                wg.WgStandort = wert;
            wg.WgStandortLoaded = true;
            wg.Changed = changed;
        }

        /// <summary>Lädt das Wirtschaftsjahr der IAB-Rückgängigmachung (nach <see cref="Wirtschaftsgut.IABRgmWirtschaftsjahrIdId"/>); schon geladen nur mit <paramref name="reload"/>.</summary>
        public void LoadIABRgmWirtschaftsjahrId(Wirtschaftsgut wg, bool reload = false)
        {
            if (wg == null || (wg.IABRgmWirtschaftsjahrIdLoaded && !reload))
                return;
            DrariRia.Wirtschaftsjahr wert = LoadVerweis<DrariRia.Wirtschaftsjahr, DrariRia.WirtschaftsjahrManager>(wg.IABRgmWirtschaftsjahrIdId);
            bool changed = wg.Changed;
            if (wert != null)
                wg.IABRgmWirtschaftsjahrId = wert;
            wg.IABRgmWirtschaftsjahrIdLoaded = true;
            wg.Changed = changed;
        }

        private TObjekt LoadVerweis<TObjekt, TManager>(long id, CancellationToken cancellationToken = default(CancellationToken)) where TObjekt : BaseObject where TManager : ManagerBase<TObjekt>
        {
            return id > 0 && GetManager<TManager>().LoadList(new[] { id }, cancellationToken).TryGetValue(id, out TObjekt wert) ? wert : null;
        }
    }
}
