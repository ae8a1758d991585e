/*
 * Builds an in-memory KontenFileDatas snapshot of chart-of-accounts master data by reading it
 * through managers from a ManagerPool opened on a drive path. The sequence is fixed: account
 * plans, then "davon" positions, then accounts with their periods, then tax keys. Each step looks
 * up objects created by the steps before it in fileDatas. Because account periods and tax keys
 * point at each other, periods first only record the number of their tax key. A final pass in
 * ExportPostgre links the exported tax key objects into those periods. Instances are created only
 * through the static ExportFromPostgre overloads, and each instance runs one export.
 */
using System.Collections.Generic;
using System.ComponentModel;

using C1.Win.C1FlexGrid;

using Vallalia;
using Vallalia.Rechnungswesen;

using DrariRia.Update.Konten.Data;

namespace DrariRia.Update.Konten
{
	/// <summary>
	/// Klasse, die für den Export von Kontostammdaten zuständig ist.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class KontenExporter
	{
		/// <summary>
		/// Drive path handed to the ManagerPool constructor; every load in one export goes through
		/// that single pool.
		/// </summary>
		private readonly string laufwerk;

        /// <summary>
        /// Archivkz der Kontostammdaten.
        /// </summary>
        private readonly ArchivKennzeichnen archivKz;

		/// <summary>
		/// Private so that callers go through ExportFromPostgre, which pairs construction with
		/// exactly one ExportPostgre call.
		/// </summary>
		private KontenExporter(string laufwerk, ArchivKennzeichnen archivKz)
		{
			this.laufwerk = laufwerk;
            this.archivKz = archivKz;
		}

        /// <summary>
        /// Runs the four export steps in dependency order on one shared pool and one shared result
        /// object. It then resolves the deferred tax key numbers, so the returned object's account
        /// periods already reference the exported Data.Steuerschluessel instances.
        /// </summary>
        private KontenFileDatas ExportPostgre()
        {
            KontenFileDatas fileDatas = new KontenFileDatas();

            // The pool is disposed when the block ends, so all loading, including the lazy account
            // lookups in ExportPostgreSteuerschluessel, has to run inside it.
            using (ManagerPool managerPool = new ManagerPool(laufwerk))
            {
                // Account plans must exist in fileDatas before accounts are exported, because
                // account-to-plan assignments are looked up in fileDatas.Kontenplaene by plan
                // number.
                ExportPostgreKontenplan(managerPool, fileDatas);
                // Davon positions come before accounts, because each account period looks up its
                // positions in fileDatas.DavonPositionen by DavonNr.
                ExportPostgreDavonPositionen(managerPool, fileDatas);
                Sachkonten sachkonten;
                Dictionary<SachkontoDatenZeitraumsdaten, int> needSts;
                // Returns the loaded domain accounts for the tax key step and a map from each new
                // period to its tax key number. The map is needed because tax key objects do not
                // exist yet at this point.
                ExportPostgreKonten(managerPool, fileDatas, out sachkonten, out needSts);
                // Runs after the accounts because tax key accounts are resolved through
                // fileDatas.FindKonto and sachkonten.FindKontoById.
                ExportPostgreSteuerschluessel(managerPool, fileDatas, sachkonten);

                // gespeicherte Steuerschlüssel-Nummern auflösen
                foreach (SachkontoDatenZeitraumsdaten zeitraumsdaten in needSts.Keys)
                {
                    Data.Steuerschluessel steuerschluessel;
                    // A period whose stored tax key number is not among the exported tax keys is
                    // skipped, so its Steuerschluessel keeps whatever its constructor set. For
                    // example, if a period stored 17 and only keys 10 and 20 were exported, no
                    // assignment happens.
                    if (fileDatas.Steuerschluessel.TryGetValue(needSts[zeitraumsdaten], out steuerschluessel))
                    {
                        zeitraumsdaten.Steuerschluessel = steuerschluessel;
                    }
                }
            }
            return fileDatas;
        }

        /// <summary>
        /// Copies every account plan returned by CheckLoadKontenplaeneById(false) into a
        /// Data.Kontenplan keyed by its plan number.
        /// </summary>
        private void ExportPostgreKontenplan(ManagerPool managerPool, KontenFileDatas fileDatas)
        {
            foreach (Vallalia.Rechnungswesen.Kontenplan kontenplan in managerPool.GetManager<KontenplanManager>().CheckLoadKontenplaeneById(false).Values)
            {
                // A plan without a similar plan is written with 0 instead of a number.
                long aehnlichKontenplan = kontenplan.AehnlichKontenplan != null ? kontenplan.AehnlichKontenplan.Nummer : 0;
                Data.Kontenplan newKontenplan = new Data.Kontenplan(kontenplan.Nummer, kontenplan.Bezeichnung, kontenplan.Stellen, aehnlichKontenplan, kontenplan.LizProg,
                    kontenplan.LizUnterProg);

                fileDatas.Kontenplaene.Add(newKontenplan.Nummer, newKontenplan);
            }
        }

        /// <summary>
        /// Loads all davon positions and their per-language texts, then stores one DavonPosition
        /// per entry keyed by its number.
        /// </summary>
        private void ExportPostgreDavonPositionen(ManagerPool managerPool, KontenFileDatas fileDatas)
        {
            Dictionary<int, DavonPositionen> allDavonPositionen = managerPool.GetManager<SachkontenManager>().LoadDavonPositionen();
            // Languages have to be loaded before the loop, because DavonTextLanguages is passed
            // into each new DavonPosition.
            managerPool.GetManager<SachkontenManager>().LoadDavonPositionenLanguages(allDavonPositionen.Values, false);

            foreach (DavonPositionen davonPositionen in allDavonPositionen.Values)
            {
                DavonPosition newDavonPosition = new DavonPosition(davonPositionen.DavonNr, davonPositionen.DavonText, davonPositionen.Anzeige, davonPositionen.AnzeigeAbGroesse,
                    davonPositionen.AnzeigeAusnahmeRf, davonPositionen.BilRUG, davonPositionen.DavonTextLanguages);
                fileDatas.DavonPositionen.Add(newDavonPosition.Nummer, newDavonPosition);
            }
        }

        /// <summary>
        /// Works in two passes over the same sachkonten. The first pass creates every
        /// SachkontoDaten with its plan assignments. The second pass builds the dated periods,
        /// which can then refer to any exported account, including one that comes later in the
        /// sequence. Tax key numbers are only collected here, in needSts.
        /// </summary>
        private void ExportPostgreKonten(ManagerPool managerPool, KontenFileDatas fileDatas,
            out Sachkonten sachkonten, out Dictionary<SachkontoDatenZeitraumsdaten, int> needSts)
        {
            needSts = new Dictionary<SachkontoDatenZeitraumsdaten, int>();

            SachkontenManager sachkontenManager = managerPool.GetManager<SachkontenManager>();
            // Loads the archive's accounts, then fills in assignments, davon positions, referenced
            // accounts and tax keys on them. The loops below read all of these.
            sachkonten = sachkontenManager.LoadSachkontenArchiv(archivKz);
            sachkontenManager.LoadKontenzuordnungen(sachkonten);
            sachkontenManager.LoadSachkontodatenDavonPositionen(sachkonten);
            sachkontenManager.LoadSachkontodatenReferencedKonten(sachkonten);
            sachkontenManager.LoadSachkontodatenSteuerschluessel(sachkonten);

            // First pass: creates the flat account record and its per-plan account numbers and
            // descriptions.
            foreach (Sachkonto sachkonto in sachkonten)
            {
                SachkontoDaten sachkontoDaten = new SachkontoDaten(sachkonto.Nummer, sachkonto.Fachbereich, sachkonto.BeginnKonto, sachkonto.EndeKonto,
                    sachkonto.Buchungssperre, sachkonto.Kontenart, sachkonto.Funktion, sachkonto.AnzeigeOpos, sachkonto.Konteninfo, sachkonto.Menge,
                    sachkonto.MengeNachkomma, sachkonto.Anlag, sachkonto.Kontenklasse, sachkonto.Gegenstandswerte43, sachkonto.GegenstandswerteBilanz,
                    sachkonto.BelegOnline, sachkonto.KKEEntwZuord, sachkonto.Fakturarelevanz, sachkonto.IsWorkflowVisible);

                fileDatas.Sachkonten.Add(sachkontoDaten.Nummer, sachkontoDaten);

                foreach (Sachkonto.Zuordnung zuordnung in sachkonto.Kontenzuordnung)
                {
                    Data.Kontenplan zuordnungKontenplan;
                    // An assignment is kept only if its plan number is positive, its account
                    // number is not null or empty, and its plan was exported by
                    // ExportPostgreKontenplan. Otherwise it is dropped without notice.
                    if (zuordnung.Kontenplan > 0 && !string.IsNullOrEmpty(zuordnung.Kontonummer)
                        && fileDatas.Kontenplaene.TryGetValue(zuordnung.Kontenplan, out zuordnungKontenplan))
                    {
                        // Duplicate assignments for the same plan keep the first one seen, so for
                        // a plan listed twice with numbers "4000" and "4010", only "4000" is
                        // stored.
                        if (!sachkontoDaten.Konten.ContainsKey(zuordnungKontenplan))
                        {
                            sachkontoDaten.Konten.Add(zuordnungKontenplan, zuordnung.Kontonummer);
                        }
                        if (!sachkontoDaten.KontenZuordnungen.ContainsKey(zuordnungKontenplan))
                        {
                            sachkontoDaten.KontenZuordnungen.Add(zuordnungKontenplan, new KontenplanZuordnung(zuordnung.BezeichnungFibu,
                                zuordnung.BezeichnungJAB, zuordnung.BezeichnungFremd, zuordnung.BezeichnungFremdJAB));
                        }
                    }
                }
            }

            // Second pass: every account number is already in fileDatas.Sachkonten, so this
            // indexer lookup finds the record from the first pass.
            foreach (Sachkonto sachkonto in sachkonten)
            {
                SachkontoDaten daten = fileDatas.Sachkonten[sachkonto.Nummer];
                foreach (Sachkontodaten sachkontodaten in sachkonto.Daten)
                {
                    // Each referenced account is turned into its exported SachkontoDaten by
                    // account number. A missing reference stays null, and FindKonto decides the
                    // result for a number that was not exported.
                    SachkontoDaten hauptKonto = sachkontodaten.HauptKonto != null ? fileDatas.FindKonto(sachkontodaten.HauptKonto.Nummer) : null;
                    SachkontoDaten konsoKonto = sachkontodaten.KonsoKonto != null ? fileDatas.FindKonto(sachkontodaten.KonsoKonto.Nummer) : null;
                    SachkontoDaten ebKonto = sachkontodaten.EbKonto != null ? fileDatas.FindKonto(sachkontodaten.EbKonto.Nummer) : null;
                    SachkontoDaten kontoAutoUmb = sachkontodaten.KontoAutoUmb != null ? fileDatas.FindKonto(sachkontodaten.KontoAutoUmb.Nummer) : null;
                    SachkontoDaten kontoLfdAfA = sachkontodaten.KontoLfdAfA != null ? fileDatas.FindKonto(sachkontodaten.KontoLfdAfA.Nummer) : null;
                    SachkontoDaten kontoSonderAfA = sachkontodaten.KontoSonderAfA != null ? fileDatas.FindKonto(sachkontodaten.KontoSonderAfA.Nummer) : null;
                    SachkontoDaten kontoFoerdermittel = sachkontodaten.KontoFoerdermittel != null ? fileDatas.FindKonto(sachkontodaten.KontoFoerdermittel.Nummer) : null;
                    SachkontoDaten interimskonto = sachkontodaten.Interimskonto != null ? fileDatas.FindKonto(sachkontodaten.Interimskonto.Nummer) : null;
                    SachkontoDaten umbKonto = sachkontodaten.UmbKonto != null ? fileDatas.FindKonto(sachkontodaten.UmbKonto.Nummer) : null;
                    SachkontoDaten interimskontoDebitor = sachkontodaten.InterimskontoDebitor != null ? fileDatas.FindKonto(sachkontodaten.InterimskontoDebitor.Nummer) : null;
                    SachkontoDaten interimskontoKreditor = sachkontodaten.InterimskontoKreditor != null ? fileDatas.FindKonto(sachkontodaten.InterimskontoKreditor.Nummer) : null;
                    SachkontoDaten verdichtungsKonto = sachkontodaten.Verdichtungskonto != null ? fileDatas.FindKonto(sachkontodaten.Verdichtungskonto.Nummer) : null;

                    // Collects the period's davon positions by number. Positions unknown to
                    // fileDatas are skipped, and a position listed twice is added once, so [5, 5,
                    // 9] with 9 unknown yields just 5.
                    Dictionary<int, DavonPosition> davonPositionen = new Dictionary<int, DavonPosition>();
                    foreach (DavonPositionen davonPosition in sachkontodaten.DavonPositionen)
                    {
                        DavonPosition datenDavonPosition;
                        if (fileDatas.DavonPositionen.TryGetValue(davonPosition.DavonNr, out datenDavonPosition)
                            && !davonPositionen.ContainsKey(datenDavonPosition.Nummer))
                        {
                            davonPositionen.Add(datenDavonPosition.Nummer, datenDavonPosition);
                        }
                    }

                    SachkontoDatenZeitraumsdaten sachkontoDatenZeitraumsdaten = new SachkontoDatenZeitraumsdaten(daten, sachkontodaten.GueltigAb, sachkontodaten.BezeichnungFibu,
                        sachkontodaten.BezeichnungJAB, sachkontodaten.BezeichnungFremd, hauptKonto, konsoKonto, sachkontodaten.Saldenkontrolle,
                        sachkontodaten.BilanzGuv, sachkontodaten.BilanzGuv43, sachkontodaten.Jahreswechsel, ebKonto, sachkontodaten.Privatkonto, sachkontodaten.Steuerbereich,
                        kontoAutoUmb, kontoLfdAfA, kontoSonderAfA, kontoFoerdermittel, interimskonto, sachkontodaten.BezeichnungFremdJAB, umbKonto, sachkontodaten.UmbKontoProzent,
                        sachkontodaten.UmbKontoTyp, sachkontodaten.Abstimmen, interimskontoDebitor,
                        interimskontoKreditor, sachkontodaten.Verdichtung, verdichtungsKonto, sachkontodaten.KontobezeichnungErweitert, sachkontodaten.WaehrungIsoAlpha,
                        sachkontodaten.Selektion, sachkontodaten.KeineUstVaZuordnung);
                    sachkontoDatenZeitraumsdaten.DavonPositionen.AddRange(davonPositionen.Values);

                    // The period is attached to its account before the tax key is known. The
                    // number recorded in needSts is resolved in ExportPostgre once all tax keys
                    // exist.
                    daten.Sachkontodaten.Add(sachkontoDatenZeitraumsdaten);
                    // Steuerschlüssel-Nr zwischenlagern zur späteren Auflösung
                    if (sachkontodaten.Steuerschluessel != null)
                    {
                        needSts.Add(sachkontoDatenZeitraumsdaten, sachkontodaten.Steuerschluessel.Nummer);
                    }
                }
            }
        }

        /// <summary>
        /// Exports every tax key of the archive with its dated periods and, per period, its
        /// plan-specific variants. Account references are mapped onto the SachkontoDaten created in
        /// ExportPostgreKonten.
        /// </summary>
        private void ExportPostgreSteuerschluessel(ManagerPool managerPool, KontenFileDatas fileDatas, Sachkonten sachkonten)
        {
            // Keyed by plan id rather than number; it translates each plan entry's KontenplanId
            // into the plan number used by fileDatas.Kontenplaene.
            Dictionary<long, Vallalia.Rechnungswesen.Kontenplan> allKontenplaene = managerPool.GetManager<KontenplanManager>().CheckLoadKontenplaeneById(false);

            foreach (Vallalia.Rechnungswesen.Steuerschluessel steuerschluessel in managerPool.GetManager<SteuerschluesselManager>().LoadSteuerschluessel(archivKz).Values)
            {
                Data.Steuerschluessel newSteuerschluessel = new Data.Steuerschluessel(steuerschluessel.Nummer);
                fileDatas.Steuerschluessel.Add(newSteuerschluessel.Nummer, newSteuerschluessel);

                foreach (Steuerschluesseldaten steuerschluesseldaten in steuerschluessel.Daten)
                {
                    // If an account reference has not been loaded but has a positive id, it is
                    // filled from the already loaded sachkonten by id instead of being loaded
                    // separately. The same pattern repeats for each of the five accounts, both
                    // here and for every plan entry.
                    if (!steuerschluesseldaten.KontoFaelligLoaded && steuerschluesseldaten.KontoFaelligId > 0)
                    {
                        steuerschluesseldaten.KontoFaellig = (Konto)sachkonten.FindKontoById(steuerschluesseldaten.KontoFaelligId);
                    }
                    // The domain account is then mapped by its number to the exported record; no
                    // reference gives null.
                    SachkontoDaten kontoFaellig = steuerschluesseldaten.KontoFaellig != null ? fileDatas.FindKonto(steuerschluesseldaten.KontoFaellig.Nummer) : null;
                    if (!steuerschluesseldaten.KontoNichtFaelligLoaded && steuerschluesseldaten.KontoNichtFaelligId > 0)
                    {
                        steuerschluesseldaten.KontoNichtFaellig = (Konto)sachkonten.FindKontoById(steuerschluesseldaten.KontoNichtFaelligId);
                    }
                    SachkontoDaten kontoNichtFaellig = steuerschluesseldaten.KontoNichtFaellig != null ? fileDatas.FindKonto(steuerschluesseldaten.KontoNichtFaellig.Nummer) : null;
                    if (!steuerschluesseldaten.KontoVSTLoaded && steuerschluesseldaten.KontoVSTId > 0)
                    {
                        steuerschluesseldaten.KontoVST = (Konto)sachkonten.FindKontoById(steuerschluesseldaten.KontoVSTId);
                    }
                    SachkontoDaten kontoVst = steuerschluesseldaten.KontoVST != null ? fileDatas.FindKonto(steuerschluesseldaten.KontoVST.Nummer) : null;
                    if (!steuerschluesseldaten.KontoUSTLoaded && steuerschluesseldaten.KontoUSTId > 0)
                    {
                        steuerschluesseldaten.KontoUST = (Konto)sachkonten.FindKontoById(steuerschluesseldaten.KontoUSTId);
                    }
                    SachkontoDaten kontoUst = steuerschluesseldaten.KontoUST != null ? fileDatas.FindKonto(steuerschluesseldaten.KontoUST.Nummer) : null;
                    if (!steuerschluesseldaten.KontoSkontiLoaded && steuerschluesseldaten.KontoSkontiId > 0)
                    {
                        steuerschluesseldaten.KontoSkonti = (Konto)sachkonten.FindKontoById(steuerschluesseldaten.KontoSkontiId);
                    }
                    SachkontoDaten kontoSkonti = steuerschluesseldaten.KontoSkonti != null ? fileDatas.FindKonto(steuerschluesseldaten.KontoSkonti.Nummer) : null;

                    SteuerschluesselZeitraumsdaten steuerschluesselZeitraumsdaten = new SteuerschluesselZeitraumsdaten(steuerschluesseldaten.GueltigAb, steuerschluesseldaten.Steuerbereich,
                        steuerschluesseldaten.Bezeichnung, steuerschluesseldaten.Steuersatz, steuerschluesseldaten.SteuersatzRed, kontoFaellig, kontoNichtFaellig, kontoVst, kontoUst,
                        kontoSkonti, steuerschluesseldaten.ErlaubteKontenplanNrsAllgEinstellung);
                    // The period is added before its plans are filled in, so the plans added below
                    // end up in this same object.
                    newSteuerschluessel.Steuerschluesseldaten.Add(steuerschluesselZeitraumsdaten);
                    foreach (SteuerschluesseldatenPlan steuerschluesseldatenPlan in steuerschluesseldaten.Plaene)
                    {
                        Vallalia.Rechnungswesen.Kontenplan kontenplan;
                        Data.Kontenplan datenKontenplan;
                        // A plan entry is exported only if its plan id is known and that plan's
                        // number was exported; any other entry is dropped.
                        if (allKontenplaene.TryGetValue(steuerschluesseldatenPlan.KontenplanId, out kontenplan)
                            && fileDatas.Kontenplaene.TryGetValue(kontenplan.Nummer, out datenKontenplan))
                        {
                            if (!steuerschluesseldatenPlan.KontoFaelligLoaded && steuerschluesseldatenPlan.KontoFaelligId > 0)
                            {
                                steuerschluesseldatenPlan.KontoFaellig = (Konto)sachkonten.FindKontoById(steuerschluesseldatenPlan.KontoFaelligId);
                            }
                            // Reuses the period's account variables; this is fine because the
                            // period object was already built from their earlier values.
                            kontoFaellig = steuerschluesseldatenPlan.KontoFaellig != null ? fileDatas.FindKonto(steuerschluesseldatenPlan.KontoFaellig.Nummer) : null;
                            if (!steuerschluesseldatenPlan.KontoNichtFaelligLoaded && steuerschluesseldatenPlan.KontoNichtFaelligId > 0)
                            {
                                steuerschluesseldatenPlan.KontoNichtFaellig = (Konto)sachkonten.FindKontoById(steuerschluesseldatenPlan.KontoNichtFaelligId);
                            }
                            kontoNichtFaellig = steuerschluesseldatenPlan.KontoNichtFaellig != null ? fileDatas.FindKonto(steuerschluesseldatenPlan.KontoNichtFaellig.Nummer) : null;
                            if (!steuerschluesseldatenPlan.KontoVSTLoaded && steuerschluesseldatenPlan.KontoVSTId > 0)
                            {
                                steuerschluesseldatenPlan.KontoVST = (Konto)sachkonten.FindKontoById(steuerschluesseldatenPlan.KontoVSTId);
                            }
                            kontoVst = steuerschluesseldatenPlan.KontoVST != null ? fileDatas.FindKonto(steuerschluesseldatenPlan.KontoVST.Nummer) : null;
                            if (!steuerschluesseldatenPlan.KontoUSTLoaded && steuerschluesseldatenPlan.KontoUSTId > 0)
                            {
                                steuerschluesseldatenPlan.KontoUST = (Konto)sachkonten.FindKontoById(steuerschluesseldatenPlan.KontoUSTId);
                            }
                            kontoUst = steuerschluesseldatenPlan.KontoUST != null ? fileDatas.FindKonto(steuerschluesseldatenPlan.KontoUST.Nummer) : null;
                            if (!steuerschluesseldatenPlan.KontoSkontiLoaded && steuerschluesseldatenPlan.KontoSkontiId > 0)
                            {
                                steuerschluesseldatenPlan.KontoSkonti = (Konto)sachkonten.FindKontoById(steuerschluesseldatenPlan.KontoSkontiId);
                            }
                            kontoSkonti = steuerschluesseldatenPlan.KontoSkonti != null ? fileDatas.FindKonto(steuerschluesseldatenPlan.KontoSkonti.Nummer) : null;

                            SteuerschluesselZeitraumsdatenPlan sZPlan = new SteuerschluesselZeitraumsdatenPlan(datenKontenplan, steuerschluesseldatenPlan.Steuerbereich,
                                steuerschluesseldatenPlan.Bezeichnung, steuerschluesseldatenPlan.Steuersatz, steuerschluesseldatenPlan.SteuersatzRed, kontoFaellig, kontoNichtFaellig,
                                kontoVst, kontoUst, kontoSkonti);
                            steuerschluesselZeitraumsdaten.Plaene.Add(sZPlan);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Exportiert Kontenstammdaten in der Postgre-DB in ein KontenFileData-Objekt.
        /// </summary>
        /// <returns>KontenFileData-Objekt.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static KontenFileDatas ExportFromPostgre()
        {
            // Default overload: exports from the central drive configured in
            // Vallalia.Config.Winmenue with the Vallalia archive marker.
            return ExportFromPostgre(Vallalia.Config.Winmenue.ZentralesLaufwerk, ArchivKennzeichnen.Vallalia);
        }

        /// <summary>
        /// Exportiert Kontenstammdaten in der Postgre-DB in ein KontenFileData-Objekt.
        /// </summary>
        /// <returns>KontenFileData-Objekt.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static KontenFileDatas ExportFromPostgre(string laufwerk, ArchivKennzeichnen archivKz)
        {
            // A new exporter per call, so each export gets its own pool and result object.
            KontenExporter exporter = new KontenExporter(laufwerk, archivKz);
            return exporter.ExportPostgre();
        }

        private static Anzeigebereiche ConvertToAnzeigebreiche(int anzeigenIn)
        {
            switch (anzeigenIn)
            {
                case 0:
                    return Anzeigebereiche.BilanzAktiv;
                case 1:
                    return Anzeigebereiche.BilanzPassiv;
                case 2:
                    return Anzeigebereiche.GuVKupvgsStaf1;
                case 3:
                    return Anzeigebereiche.GuVKupvgsStaf2;
                case 4:
                    return Anzeigebereiche.GuVGkvg;
                case 5:
                    return Anzeigebereiche.CFKuerg;
                case 6:
                    return Anzeigebereiche.CFGkrg;
                default:
                    return Anzeigebereiche.BilanzAktiv;
            }
        }
    }
}
