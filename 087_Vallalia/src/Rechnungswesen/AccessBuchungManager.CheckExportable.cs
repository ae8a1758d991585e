/*
 * Prepares bookings from the Pg side for export into the Access program, which the warning texts
 * call "Vorprogramm". GetExportHerkunftsDatas turns an export origin into a booking kind, balance
 * type and amount type, and says whether the fiscal year allows that origin at all. The two Load
 * methods pick the candidate and deleted bookings of one period. CheckExportable then checks each
 * candidate, maps its accounts, tax key, cost centre, cost carrier and asset to Access numbers,
 * runs the booking calculation, and registers the result on the ExportDatas. The ExportSettings
 * instance is shared state: the CheckLoad methods fill each of its lookup members only while it is
 * null, and the account methods add every account they find or create to its VbKonten cache, so
 * later bookings reuse that work.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Runtime.CompilerServices;
using Vallalia.Connector;
using Vallalia.Data;
using Vallalia.Stamm;
using DrariRia;
using Vallalia.Util;
#pragma warning disable 618

namespace Vallalia.Rechnungswesen
{
    public sealed partial class AccessBuchungManager : BuchungBilanzManager
    {
        /// <summary>
        /// Returns true only when the origin counts as a closing booking and the fiscal year's
        /// AbschlussBilanz list contains the chosen balance type. On false, buchungsart, typ and
        /// statusBereich go back to their defaults, but betragTyp keeps its value. An origin that
        /// no case matches leaves everything at default and returns false.
        /// </summary>
        private static bool GetExportHerkunftsDatas(ExportSettings settings, ExportHerkunft herkunft,
            KeyValuePair<Wirtschaftsjahr, Zeitraum> wjZr,
            out BuchungBilanzTypen typ, out BuchungswertKennzeichen betragTyp, out Buchungsarten buchungsart,
            out string statusBereich)
        {
            // init out
            buchungsart = default;
            typ = default;
            betragTyp = default(BuchungswertKennzeichen);
            statusBereich = default;
            // basics
            var wirtschaftsjahr = wjZr.Key;
            var zeitraum = wjZr.Value;
            // export check
            bool isAbschlussbuchung = false;
            switch (herkunft)
            {
                case ExportHerkunft.UmbHb:
                    buchungsart = Buchungsarten.UmbuchungHandelsbilanz;
                    typ = BuchungBilanzTypen.Handelsbilanz;
                    betragTyp = BuchungswertKennzeichen.Abschlussbuchung;
                    statusBereich = "Handelsbilanz Umbuchungen";
                    isAbschlussbuchung = true;
                    break;
                case ExportHerkunft.UmbSb:
                    buchungsart = Buchungsarten.UmbuchungSteuerbilanz;
                    typ = BuchungBilanzTypen.SonstigeSteuerliche;
                    betragTyp = BuchungswertKennzeichen.Abschlussbuchung;
                    statusBereich = "Steuerbilanz Umbuchungen";
                    // The two flags depend on the Access client and the period. If isOnMogBoard is
                    // false, tax-balance rebookings are booked under the commercial-balance kind.
                    // If isOnMogMain is true, isAbschlussbuchung stays false and the method
                    // returns false.
                    IsBilMogAccess(settings.VbMandant, zeitraum, out bool isOnMogBoard, out bool isOnMogMain);
                    if (!isOnMogBoard) // M-Konten gehören im Access immer in den UB zu den Handelsbilanz-Umbuchungen!
                    {
                        buchungsart = Buchungsarten.UmbuchungHandelsbilanz;
                    }
                    if (!isOnMogMain)
                    {
                        isAbschlussbuchung = true;
                    }
                    break;
                case ExportHerkunft.EbJvzHb:
                    buchungsart = Buchungsarten.EbJvzHandelsbilanz;
                    typ = BuchungBilanzTypen.Handelsbilanz;
                    betragTyp = BuchungswertKennzeichen.Jahr;
                    statusBereich = "Handelsbilanz EB / JVZ";
                    isAbschlussbuchung = true;
                    break;
                case ExportHerkunft.EbJvzSb:
                    // Unlike UmbSb, this origin starts with the commercial EB/JVZ kind. It only
                    // switches to UmbuchungSteuerbilanz when the board flag is set, which is the
                    // reverse of the check in the UmbSb case.
                    buchungsart = Buchungsarten.EbJvzHandelsbilanz;
                    typ = BuchungBilanzTypen.SonstigeSteuerliche;
                    betragTyp = BuchungswertKennzeichen.Jahr;
                    statusBereich = "Steuerbilanz EB / JVZ";
                    IsBilMogAccess(settings.VbMandant, zeitraum, out bool isOnMogBoard2, out bool isOnMogMain2);
                    if (isOnMogBoard2)
                        buchungsart = Buchungsarten.UmbuchungSteuerbilanz;
                    if (!isOnMogMain2)
                    {
                        isAbschlussbuchung = true;
                    }
                    break;
            }
            // check for abschlussbuchung
            if (isAbschlussbuchung && new List<BuchungBilanzTypen>(wirtschaftsjahr.AbschlussBilanz).Contains(typ))
            {
                return true;
            }

            // init out
            buchungsart = default;
            typ = default;
            statusBereich = default;
            // default
            return false;
        }

        /// <summary>
        /// Builds a new main booking from a booking part. For every reference it copies the loaded
        /// object when one is present, and otherwise only the foreign-key id. The new instance gets
        /// no Id of its own. A null part throws ArgumentNullException.
        /// </summary>
        private static BuchungBilanz CreateExportHauptbuchung(BuchungBilanzTeil teil)
        {
            if (teil == null)
            {
                throw new ArgumentNullException(nameof(teil));
            }
            // Manuell, weil FklIdLoadManager nix anderes erlaubt, insbesondere nicht Id aus Hauptbuchung
            // NOTE: abgewandelt von Clone in BuchungBilanzManager
            var newInst = new BuchungBilanz();
            //create new fkl ids
            if (teil.Mandant == null)
            {
                newInst.MandantId = teil.MandantId;
            }
            else
            {
                newInst.Mandant = teil.Mandant;
            }
            if (teil.Wirtschaftsjahr == null)
            {
                newInst.WirtschaftsjahrId = teil.WirtschaftsjahrId;
            }
            else
            {
                newInst.Wirtschaftsjahr = teil.Wirtschaftsjahr;
            }
            if (teil.Konto == null)
            {
                newInst.KontoId = teil.KontoId;
            }
            else
            {
                newInst.Konto = teil.Konto;
            }
            if (teil.GKonto == null)
            {
                newInst.GKontoId = teil.GKontoId;
            }
            else
            {
                newInst.GKonto = teil.GKonto;
            }
            // Plain values are copied one to one. The id and the link to a main booking are not
            // set here.
            newInst.Betrag = teil.Betrag;
            newInst.Belegnummer = teil.Belegnummer;
            newInst.Belegnummer2 = teil.Belegnummer2;
            newInst.Belegdatum = teil.Belegdatum;
            newInst.Faelligdatum = teil.Faelligdatum;
            newInst.Periodendatum = teil.Periodendatum;
            newInst.SollHaben = teil.SollHaben;
            newInst.BetragTyp = teil.BetragTyp;
            newInst.Typ = teil.Typ;
            newInst.Ueberleitungsart = teil.Ueberleitungsart;
            newInst.SbExport = teil.SbExport;
            newInst.Zusatztext = teil.Zusatztext;
            newInst.Buchungscode = teil.Buchungscode;
            newInst.BuchungscodeZusatz = teil.BuchungscodeZusatz;
            // steuerschluessel
            if (teil.Steuerschluessel == null)
            {
                newInst.SteuerschluesselId = teil.SteuerschluesselId;
            }
            else
            {
                newInst.Steuerschluessel = teil.Steuerschluessel;
            }
            // kostenstelle/-träger
            if (teil.Kostenstelle == null)
            {
                newInst.KostenstelleId = teil.KostenstelleId;
            }
            else
            {
                newInst.Kostenstelle = teil.Kostenstelle;
            }
            if (teil.Kostentraeger == null)
            {
                newInst.KostentraegerId = teil.KostentraegerId;
            }
            else
            {
                newInst.Kostentraeger = teil.Kostentraeger;
            }
            // menge
            newInst.Menge = teil.Menge;
            return newInst;
        }

        /// <summary>
        /// Fills the tax-key caches of the settings only while they are null, so repeated calls
        /// cost nothing after the first. PgSteuerschluessel is keyed by the Pg id of each key.
        /// </summary>
        private void CheckLoadExportSteuerschluessel(VallaliaConnectionPool conPool, ExportSettings settings)
        {
            if (settings.PgSteuerschluessel == null)
            {
                settings.PgSteuerschluessel = new Dictionary<long, Steuerschluessel>();
                // The office archive's keys are loaded before the vallalia archive's; an id present in both sets
                // would make Add throw, so the two loads must stay disjoint.
                foreach (Steuerschluessel stS in GetManager<SachkontenManager>().CheckLoadSteuerschluessel(ArchivKennzeichnen.Kanzlei).Values)
                    settings.PgSteuerschluessel.Add(stS.Id, stS);
                foreach (Steuerschluessel stS in GetManager<SachkontenManager>().CheckLoadSteuerschluessel(ArchivKennzeichnen.Vallalia).Values)
                    settings.PgSteuerschluessel.Add(stS.Id, stS);
            }
            if (settings.VbSteuerschluessel == null)
            {
                // The Access tax keys are built for the client's chart of accounts, from the drive
                // and the rew connection of the pool.
                settings.VbSteuerschluessel = new Steuerschluessels(settings.VbMandant.Rechnungswesen.Kontenrahmen, Laufwerk, conPool.GetRew());
            }
        }

        /// <summary>
        /// Loads the Pg and Access cost centres and cost carriers into the settings, each
        /// dictionary only while it is null. The Pg dictionaries are keyed by id. The Access
        /// dictionaries are keyed by number cast to int, so a repeated number would make Add throw.
        /// </summary>
        [ReadWriteDbAccess]
        private void CheckLoadExportKostenstellenTraeger(VallaliaConnectionPool conPool, ExportSettings settings)
        {
            // Solmerex,Ktr in Access behandeln, vorher also synchronisieren
            if (settings.VbKostenstellen == null || settings.VbKostentraeger == null)
            {
                // The sync runs before the Access lists are read, so those lists already contain
                // what was synced from the Pg client. It runs only when one of the two Access
                // dictionaries is still missing.
                KostenstellenTraegerSync.PostgreToAccess(Pool, conPool, settings.PgMandantId, settings.VbMandantNr);
            }
            if (settings.PgKostenstellen == null)
            {
                settings.PgKostenstellen = new Dictionary<long, Kostenstelle>();
                foreach (Kostenstelle solmerex in GetManager<KostenstelleManager>().LoadKostenstellenMandant(settings.PgMandant.Id).Values)
                    settings.PgKostenstellen.Add(solmerex.Id, solmerex);
            }
            if (settings.VbKostenstellen == null)
            {
                settings.VbKostenstellen = new Dictionary<int, Stamm.Kostenstelle>();
                foreach (Stamm.Kostenstelle solmerex in KostenstellenManager.LoadKostenstellen(conPool.GetMand(settings.VbMandant.Nummer, true)))
                    settings.VbKostenstellen.Add((int)solmerex.Nummer, solmerex);
            }
            if (settings.PgKostentraeger == null)
            {
                settings.PgKostentraeger = new Dictionary<long, Kostenstelle>();
                // Cost carriers on the Pg side are loaded as Kostenstelle objects too, and they
                // are kept in their own dictionary.
                foreach (Kostenstelle ktr in GetManager<KostenstelleManager>().LoadKostentraegerMandant(settings.PgMandant.Id).Values)
                    settings.PgKostentraeger.Add(ktr.Id, ktr);
            }
            if (settings.VbKostentraeger == null)
            {
                settings.VbKostentraeger = new Dictionary<int, Stamm.Kostentraeger>();
                foreach (Stamm.Kostentraeger ktr in KostentraegerManager.LoadKostentraeger(conPool.GetMand(settings.VbMandant.Nummer, true)))
                    settings.VbKostentraeger.Add((int)ktr.Kostentraegernummer, ktr);
            }
        }

        /// <summary>
        /// Loads the client's assets once per settings instance. CheckExportable looks up WgNummer
        /// in this dictionary by asset id.
        /// </summary>
        private void CheckLoadExportWirtschaftsgueter(ExportSettings settings)
        {
            if (settings.PgWirtschaftsgueter == null)
            {
                settings.PgWirtschaftsgueter = GetManager<WirtschaftsgutManager>().LoadMandantenWirtschaftsgueter(settings.PgMandant.Id);
            }
        }

        /// <summary>
        /// Checks one Pg booking and, if it can be exported, fills an AccessBuchung for it. It
        /// returns early, without a warning, for bookings to skip or that are unchanged. It adds a
        /// warning and returns when an account, tax key, cost centre or cost carrier can't be
        /// mapped. Otherwise the result goes to AddExportable or AddGewinnverbuchung, or an
        /// unchanged mapping is marked with AddProcessedZuordnung.
        /// </summary>
        [ReadWriteDbAccess]
        private void CheckExportable(VallaliaConnectionPool conPool, BuchungBilanz pgBuchung, ExportDatas export,
            KeyValuePair<Wirtschaftsjahr, Zeitraum> wjZr, Buchungsarten buchungsart,
            Dictionary<long, Dictionary<long, PsqlIdObject>> gueltigePgIdPsqls,
            Dictionary<Buchungsarten, SortedDictionary<int, AccessBuchung>> buchungenAccess,
            BuchenExternManager buchenExtern)
        {
            // base
            var zeitraum = wjZr.Value;
            // --------------------- check skip ---------------------
            // export available & zeitraum & kontonummer not empty
            if (pgBuchung.KontoId == 0 || pgBuchung.GKontoId == 0 && pgBuchung.Buchungscode != Buchungscodes.GuV_Konto)
            {
                return;
            }
            // skip GuV-Konto
            if (pgBuchung.Buchungscode == Buchungscodes.GuV_Konto && !export.Settings.CanSyncGewinnverbuchung)
            {
                return;
            }
            // in pg zeitraum range?
            if (zeitraum.Beginn > pgBuchung.Belegdatum || zeitraum.Ende < pgBuchung.Belegdatum)
            {
                return;
            }
            // ------------------ check buchung exists ----------------
            // check already exported?
            if (!gueltigePgIdPsqls.ContainsKey(pgBuchung.Id) || !gueltigePgIdPsqls[pgBuchung.Id].TryGetValue(0, out PsqlIdObject pgExportPsql))
            {
                pgExportPsql = new PsqlIdObject(zeitraum.Nummer, buchungsart);
            }

            // Takes whichever of the change and creation times is later.
            DateTime pgLastChange = (pgBuchung.GeaendertAm > pgBuchung.ErstelltAm) ? pgBuchung.GeaendertAm : pgBuchung.ErstelltAm;

            // Skip unchanged bookings. Example: exported at 10:00 and last changed at 09:00 means
            // skip; a change at 11:00 means export again. With StatusCheckDisabled, nothing is
            // skipped here.
            if (!export.Settings.StatusCheckDisabled && pgExportPsql.Erfassung != 0 && pgExportPsql.PsqlDatum >= pgLastChange)
            {
                return;
            }

            // existing buchung
            if (pgExportPsql.Erfassung == 0 || !buchungenAccess.TryGetValue(pgExportPsql.Buchungsart, out SortedDictionary<int, AccessBuchung> bart)
                || !bart.TryGetValue(pgExportPsql.Erfassung, out AccessBuchung vbBuchung))
            {
                // create new
                vbBuchung = new AccessBuchung();
            }

            // An entry already in Access (ErfNr > 0) that CanSyncBackToVb refuses is skipped
            // without a warning.
            if (vbBuchung.ErfNr > 0 && !vbBuchung.CanSyncBackToVb(pgBuchung, out string ss))
            {
                return;
            }

            // --------------------- get access images(Konto, Buchung) ---------------------
            // konten
            long kontoNr;
            long gKontoNr = 0;
            long checkKtoNr;

            // The old Access account number is passed in so that a locked Pg account can keep its
            // earlier debtor or creditor number. When mapping fails, a warning is added, the Pg id
            // is recorded as a missing account, and the booking stops.
            if (!TryGetExportKonto(conPool, export.Settings, pgBuchung.KontoId, vbBuchung.KontoNr, out checkKtoNr, out kontoNr))
            {
                // A positive checkKtoNr means the account number was known but not usable.
                // Otherwise the text names the Pg id instead.
                string ktoString = (checkKtoNr > 0) ? checkKtoNr.ToString() : " mit der Id " + pgBuchung.KontoId.ToString(constants.CI);
                export.AddWarning(ImportExportWarnings.MissingKonten, pgBuchung, "Für das Konto " + ktoString + " konnte im Vorprogramm kein passendes Konto gefunden werden.");
                export.AddMissingKonto(pgBuchung.KontoId);
                return;
            }
            // gegenkonto
            if (pgBuchung.Buchungscode != Buchungscodes.GuV_Konto && !TryGetExportKonto(conPool, export.Settings, pgBuchung.GKontoId, vbBuchung.GKontoNr, out checkKtoNr, out gKontoNr))
            {
                string ktoString = (checkKtoNr > 0) ? checkKtoNr.ToString() : " mit der Id " + pgBuchung.GKontoId.ToString(constants.CI);
                export.AddWarning(ImportExportWarnings.MissingKonten, pgBuchung, "Für das Konto " + ktoString + " konnte im Vorprogramm kein passendes Konto gefunden werden.");
                export.AddMissingKonto(pgBuchung.GKontoId);
                return;
            }
            else if (pgBuchung.Buchungscode == Buchungscodes.GuV_Konto)
            {
                // GuV_Konto bookings carry -1 as the Access counter account.
                gKontoNr = -1;
            }
            // others
            if (pgBuchung.SteuerschluesselId != 0)
            {
                CheckLoadExportSteuerschluessel(conPool, export.Settings);
            }
            if (pgBuchung.KostenstelleId != 0 || pgBuchung.KostentraegerId != 0)
            {
                CheckLoadExportKostenstellenTraeger(conPool, export.Settings);
            }
            if (pgBuchung.WirtschaftsgutHbId != 0 || pgBuchung.WirtschaftsgutSbId != 0)
            {
                CheckLoadExportWirtschaftsgueter(export.Settings);
            }

            vbBuchung.PgBuchung = pgBuchung;
            vbBuchung.Zeitraum = zeitraum.Nummer;
            vbBuchung.Buchungsart = buchungsart;
            // Both account numbers are cast to int. CheckCreateExportSachkonto returns 0 for
            // numbers above int.MaxValue, and such numbers fail the mapping earlier.
            vbBuchung.KontoNr = (int)kontoNr;
            vbBuchung.GKontoNr = (int)gKontoNr;
            vbBuchung.SollHaben = pgBuchung.SollHaben;
            vbBuchung.Datum = pgBuchung.Belegdatum;
            vbBuchung.Belegnummer = pgBuchung.Belegnummer;
            vbBuchung.Text = pgBuchung.Zusatztext;
            vbBuchung.Betrag = pgBuchung.Betrag;
            vbBuchung.Menge = pgBuchung.Menge;
            vbBuchung.KeinAnlag = pgBuchung.KeinAnlag;
            vbBuchung.IDNummerBinenmarkt = pgBuchung.IdNummerBinnenmarkt;
            // The Pg 13b value is stored as its Access number only when it is non-zero and
            // TryGetPg13B finds a match; otherwise the field is set to 0.
            if (pgBuchung.UStVA13B != 0 && UStVA13BSachverhalt.TryGetPg13B(pgBuchung.UStVA13B, out UStVA13BSachverhalt sachverhalt13B))
            {
                vbBuchung.WirtschaftsjahrMUeB = (byte)sachverhalt13B.NummerVb;
            }
            else
            {
                vbBuchung.WirtschaftsjahrMUeB = 0;
            }
            // herkunft
            if (vbBuchung.KzHerkunft == 0)
            {
                vbBuchung.KzHerkunft = GetKzHerkunft(pgBuchung.Buchungscode);
            }
            // additional nullable values
            if (pgBuchung.Faelligdatum > DateTime.FromOADate(0))
            {
                vbBuchung.Datum2 = pgBuchung.Faelligdatum;
            }
            if (!string.IsNullOrEmpty(pgBuchung.Belegnummer2))
            {
                vbBuchung.Belegnummer2 = pgBuchung.Belegnummer2;
            }
            // additional non-nullable values
            if (pgBuchung.SteuerschluesselId == 0 || !export.Settings.PgSteuerschluessel.TryGetValue(pgBuchung.SteuerschluesselId, out Steuerschluessel steuerschluessel))
            {
                vbBuchung.StSNr = 0;
            }
            else if (steuerschluessel.Nummer == 99 || export.Settings.VbSteuerschluessel.GetSteuerschluessel((uint)steuerschluessel.Nummer) != null)
            {
                vbBuchung.StSNr = (byte)steuerschluessel.Nummer;
            }
            else
            {
                export.AddWarning(ImportExportWarnings.MissingSteuerschluessel, pgBuchung, "Steuerschlüssel " + steuerschluessel.Nummer + " konnte im Vorprogramm nicht gefunden werden.");
                return;
            }
            // Same pattern for the cost centre: an unknown Pg id gives 0 without a warning, while
            // a number missing in Access gives a warning and stops the booking.
            if (pgBuchung.KostenstelleId == 0 || !export.Settings.PgKostenstellen.TryGetValue(pgBuchung.KostenstelleId, out Kostenstelle kostenstelle))
            {
                vbBuchung.SolmerexNr = 0;
            }
            else if (export.Settings.VbKostenstellen.ContainsKey((int)kostenstelle.Nummer))
            {
                vbBuchung.SolmerexNr = (int)kostenstelle.Nummer;
            }
            else
            {
                export.AddWarning(ImportExportWarnings.MissingKostenstellen, pgBuchung, "Kostenstelle " + kostenstelle.Nummer + " konnte im Vorprogramm nicht gefunden werden.");
                return;
            }
            // Cost carriers follow the cost-centre rules, checked against the Access carrier
            // numbers.
            if (pgBuchung.KostentraegerId == 0 || !export.Settings.PgKostentraeger.TryGetValue(pgBuchung.KostentraegerId, out Kostenstelle kostentraeger))
            {
                vbBuchung.KtrNr = 0;
            }
            else if (export.Settings.VbKostentraeger.ContainsKey((int)kostentraeger.Nummer))
            {
                vbBuchung.KtrNr = (int)kostentraeger.Nummer;
            }
            else
            {
                export.AddWarning(ImportExportWarnings.MissingKostentraeger, pgBuchung, "Kostenträger " + kostentraeger.Nummer + " konnte im Vorprogramm nicht gefunden werden.");
                return;
            }
            // The commercial-balance asset takes priority over the tax-balance one. If no asset is
            // found, WgNummer is left as it was, which keeps an earlier value on a reused entry.
            long wirtschaftsgutId = (pgBuchung.WirtschaftsgutHbId != 0) ? pgBuchung.WirtschaftsgutHbId : pgBuchung.WirtschaftsgutSbId;
            if (wirtschaftsgutId > 0 && export.Settings.PgWirtschaftsgueter.TryGetValue(wirtschaftsgutId, out Wirtschaftsgut wg))
            {
                vbBuchung.WgNummer = (int)wg.Nummer;
            }
            // handelsbilanz steuerbilanz check
            if (buchungsart == Buchungsarten.UmbuchungHandelsbilanz && pgBuchung.Typ == BuchungBilanzTypen.Handelsbilanz)
            {
                vbBuchung.SteuerbilanzAusschluss = !pgBuchung.SbExport;
            }
            // full buchung calculation
            if (export.Settings.StatusCheckDisabled || vbBuchung.ErfNr == 0 || vbBuchung.Changed || pgExportPsql.Id == 0)
            {
                buchenExtern.Buchen(vbBuchung, true, export.Settings.FibuActivationLockId != 0, out List<string> warnings);
                if (warnings.Count > 0)
                {
                    var warningNum = ImportExportWarnings.Calculation;
                    // GuV bookings report their calculation errors under a separate warning code.
                    if (pgBuchung.Buchungscode == Buchungscodes.GuV_Konto)
                        warningNum = ImportExportWarnings.CalculationGewinnverb;
                    foreach (string warning in warnings)
                    {
                        export.AddWarning(warningNum, pgBuchung, "Berechnungsfehler: " + warning);
                    }
                    return;
                }
                // Profit bookings go to AddGewinnverbuchung with false; all others go to
                // AddExportable together with their export record.
                if (pgBuchung.Buchungscode == Buchungscodes.GuV_Konto)
                {
                    export.AddGewinnverbuchung(false, vbBuchung);
                }
                else
                {
                    export.AddExportable(vbBuchung, pgExportPsql);
                }
                // existing buchung
            }
            else if (pgExportPsql.Erfassung != 0)
            {
                export.AddProcessedZuordnung(pgExportPsql);
            }
        }

        /// <summary>
        /// Takes the deleted bookings of the fiscal year and keeps only those whose Belegdatum lies
        /// inside the period, bounds included, and whose booking code is exportable. The result is
        /// keyed by Pg id.
        /// </summary>
        private Dictionary<long, BuchungBilanzBase> LoadExportDeletedBuchungen(long mandantId, KeyValuePair<Wirtschaftsjahr, Zeitraum> wjZr, BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> betragTypen)
        {
            var dDeletedExportablesByPgId = new Dictionary<long, BuchungBilanzBase>();
            var exportableCodes = ExportableCodes();
            var dDeletedBuchungen = LoadDeletedBuchungen(mandantId, wjZr.Key.Id, typ, betragTypen);
            // move relevant pg deleted to exportable
            foreach (BuchungBilanzBase buchung in dDeletedBuchungen.Values)
            {
                if (wjZr.Value.Beginn <= buchung.Belegdatum && wjZr.Value.Ende >= buchung.Belegdatum
                    && exportableCodes.Contains(buchung.Buchungscode))
                {   // add
                    dDeletedExportablesByPgId.Add(buchung.Id, buchung);
                }
            }
            return dDeletedExportablesByPgId;
        }

        /// <summary>
        /// Loads the main bookings of one client, fiscal year and balance type that have both
        /// accounts set. It then filters them in memory by period, amount type and exportable
        /// booking code. The result is keyed by Pg id.
        /// </summary>
        private Dictionary<long, BuchungBilanzBase> LoadExportableCheckBuchungen(long mandantId, KeyValuePair<Wirtschaftsjahr, Zeitraum> wjZr, BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> betragTypen)
        {
            var exportableBuchungenByPgId = new Dictionary<long, BuchungBilanzBase>();
            // load exportables
            var exportableCodes = ExportableCodes();
            // A null list of amount types becomes an empty list, and an empty list accepts every
            // amount type in the filter below.
            var exportableTypen = new List<BuchungswertKennzeichen>(betragTypen ?? System.Array.Empty<BuchungswertKennzeichen>());
            // The ids and the type are numeric values written straight into the SQL text; the
            // WHERE clause does the coarse filtering.
            var selectSql = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE " +
                "hauptbuchungid IS NULL AND " +
                "gkontoid IS NOT NULL AND kontoid IS NOT NULL AND " +
                "mandantid = " + mandantId + " AND " +
                "wirtschaftsjahrid = " + wjZr.Key.Id + " AND " +
                "typ = " + (int)typ;
            using (var r = VallaliaDataConnector.ExecuteReader(Connection, selectSql))
            {
                while (r.Read())
                {
                    var buchung = new BuchungBilanzBase();
                    LoadFromReader(r, buchung);
                    // Reset after loading so that filling the object from the reader does not mark
                    // the booking as changed.
                    buchung.Changed = false;
                    if (wjZr.Value.Beginn <= buchung.Belegdatum && wjZr.Value.Ende >= buchung.Belegdatum
                        && (exportableTypen.Count <= 0 || exportableTypen.Contains(buchung.BetragTyp))
                        && exportableCodes.Contains(buchung.Buchungscode))
                    {   // add
                        exportableBuchungenByPgId.Add(buchung.Id, buchung);
                    }
                }
            }
            return exportableBuchungenByPgId;
        }

        /// <summary>
        /// Maps a Pg account id to an Access account number. It creates the Access account if
        /// needed, and the Pg collective account first for personal accounts. The Pg account is
        /// looked up among Sachkonten, then debtors, then creditors, and a Sachkonto takes
        /// priority. checkKtoNr keeps the parsed number even when mapping fails, so the caller can
        /// put it in the warning.
        /// </summary>
        private bool TryGetExportKonto(VallaliaConnectionPool conPool, ExportSettings settings, long kontoId, long oldErfKto, out long checkKtoNr, out long kontoNr)
        {
            if (conPool == null)
            {
                throw new ArgumentNullException(nameof(conPool));
            }
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            Sachkonto sachkonto = settings.PgSachkonten.FindKontoById(kontoId);
            PersonenkontoSimple personenkonto = settings.PgDebitoren.FindKontoById(kontoId) ?? settings.PgKreditoren.FindKontoById(kontoId);

            // special case
            if (oldErfKto > 0 && sachkonto != null && (sachkonto.Funktion == Kontenfunktionen.SPERRE_NEUANLAGE || sachkonto.Funktion == Kontenfunktionen.SPERRE_VERWENDEN)
                && (settings.VbDebitoren.ContainsKey((int)oldErfKto) || settings.VbKreditoren.ContainsKey((int)oldErfKto)))
            {
                checkKtoNr = 0;
                kontoNr = oldErfKto;
                return true;
            }

            // sachkonto
            if (sachkonto != null)
            {
                checkKtoNr = 0;
                // The number comes from the account's data for the client's chart of accounts.
                // Example: "1200" parses to 1200; if CheckCreateExportSachkonto also returns a
                // positive number, kontoNr is 1200. A failed parse leaves checkKtoNr at 0.
                string kontoString = sachkonto.GetKontonummer((long)settings.VbMandant.Rechnungswesen.Kontenrahmen);
                if (!string.IsNullOrEmpty(kontoString) && long.TryParse(kontoString, out checkKtoNr) && checkKtoNr > 0
                    && CheckCreateExportSachkonto(conPool, settings, sachkonto, checkKtoNr) > 0)
                {
                    kontoNr = checkKtoNr;
                    return true;
                }
                else
                {
                    kontoNr = 0;
                    return false;
                }
            }
            // personenkonto
            else if (personenkonto != null)
            {
                checkKtoNr = 0;
                string kontoString = personenkonto.Nummer;
                if (!string.IsNullOrEmpty(kontoString) && long.TryParse(kontoString, out checkKtoNr) && checkKtoNr > 0)
                {
                    // sammelkonto erst anlegen, sonst gibt CheckCreateExportPersonenkonto einen Fehler aus, weil das Sammelkonto fehlt
                    if (personenkonto.SammelKontoId > 0 && settings.PgSachkonten.FindKontoById(personenkonto.SammelKontoId) is Sachkonto sammelkonto)
                    {
                        string sammelkontoString = sammelkonto.GetKontonummer((long)settings.VbMandant.Rechnungswesen.Kontenrahmen);
                        if (!string.IsNullOrEmpty(sammelkontoString) && long.TryParse(sammelkontoString, out long sammelCheckKtoNr) && sammelCheckKtoNr > 0)
                        {
                            // Whatever the collective-account creation returns is ignored; the
                            // personal account is attempted in any case.
                            CheckCreateExportSachkonto(conPool, settings, sammelkonto, sammelCheckKtoNr);
                        }
                    }

                    if (CheckCreateExportPersonenkonto(conPool, settings, personenkonto, checkKtoNr) > 0)
                    {
                        kontoNr = checkKtoNr;
                        return true;
                    }
                }
                kontoNr = 0;
                return false;
            }
            checkKtoNr = 0;
            kontoNr = 0;
            return false;
        }

        /// <summary>
        /// Returns the Access number of the account after making sure it exists. It uses the
        /// VbKonten cache first, then the Access database, and otherwise creates the account and
        /// saves it. Null arguments or a number of 0 or below throw. A number above int.MaxValue
        /// returns 0, because Access numbers are kept as int.
        /// </summary>
        [ReadWriteDbAccess]
        private long CheckCreateExportSachkonto(VallaliaConnectionPool conPool, ExportSettings settings, Sachkonto konto, long kontoNummer)
        {
            if (conPool == null)
            {
                throw new ArgumentNullException(nameof(conPool));
            }
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }
            if (konto == null)
            {
                throw new ArgumentNullException(nameof(konto));
            }
            if (kontoNummer <= 0)
            {
                throw new ArgumentException("Ungültige Kontonummer angegeben.");
            }
            if (kontoNummer > int.MaxValue)
            {
                return 0;
            }

            // already exists?
            if (settings.VbKonten.ContainsKey((int)kontoNummer))
            {
                return kontoNummer;
            }

            var rewMand = conPool.GetMand(settings.VbMandant.Nummer, true);
            var accessKonto = KontenManager.GetKontoMandant(rewMand, (ulong)kontoNummer);
            // An account already in the Access database is added to the cache, so the next call
            // with the same number returns early.
            if (accessKonto != null)
            {
                settings.VbKonten.Add((int)accessKonto.Nummer, accessKonto.BezeichnungFibu);
                return (int)accessKonto.Nummer;
            }

            // check steuerkonto
            if (konto.CurrentDaten.SteuerschluesselId > 0 && konto.CurrentDaten.Steuerschluessel == null)
            {
                CheckLoadExportSteuerschluessel(conPool, settings);

                Steuerschluessel stS;
                if (settings.PgSteuerschluessel.TryGetValue(konto.CurrentDaten.SteuerschluesselId, out stS))
                {
                    bool oldChanged = konto.CurrentDaten.Changed;
                    konto.CurrentDaten.Steuerschluessel = stS;
                    konto.CurrentDaten.Changed = oldChanged;
                }
            }

            // create
            var newKonto = KontenManager.CreateKonto(Pool, settings.VbMandant.Rechnungswesen.Kontenrahmen, settings.PgSachkonten, konto, (ulong)kontoNummer);

            // Clients with Abschluss Mandant_mit_Org_34 take the Org43 assignment; all others take
            // the Org one.
            if (settings.VbMandant.Rechnungswesen.Abschluss == MandantAbschluss.Mandant_mit_Org_34)
            {
                newKonto.KontoZuordnung = newKonto.KontoZuordnungOrg43;
            }
            else
            {
                newKonto.KontoZuordnung = newKonto.KontoZuordnungOrg;
            }
            // The new account is saved to the client's Access database first and only then added
            // to the cache.
            KontenManager.SaveKontoMandant(Laufwerk, conPool.GetMand(settings.VbMandant.Nummer, true), newKonto);
            settings.VbKonten.Add((int)newKonto.Nummer, newKonto.BezeichnungFibu);
            return (int)newKonto.Nummer;
        }
    }
}
