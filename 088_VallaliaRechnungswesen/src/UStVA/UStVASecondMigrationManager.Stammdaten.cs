/*
 * Provides the lookup and caching helpers the migration manager uses. It computes the signed
 * amount and tax base of a posting for a correction, and loads finance postings one page at a
 * time. It resolves consolidation and mandant data, and keeps caches for form lines, account
 * assignments, rhythms, tax keys, accounts and archive accounts. Each cache getter creates its
 * dictionary field on first use, returns a stored entry for a known key, and otherwise loads
 * through a manager from Pool and stores the result, so repeated keys skip the database.
 * GetKontenzuordnungUStVA builds on GetKontenzuordnungSimple and GetZeilenUStVA, and
 * GetNaechsteMonatUStVA builds on GetAktuellenUStVAZMRhytmus.
 */
using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Fibu.Voranmeldung.Models;
using DrariRia;
using Vallalia.Steuern;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;

namespace Vallalia.Rechnungswesen.UStVA
{
    public partial class UStVASecondMigrationManager : IDisposable, INotifyStatusChanged
    {
        /// <summary>
        /// Finds the split posting that matches the correction's KontoId, BuchungId and part, and
        /// returns its amount signed against the correction's Soll/Haben side. The tax base and tax
        /// key id are passed out; a deleted posting or no matching split yields 0 for all three.
        /// </summary>
        private decimal GetBuchungsbetrag(UStVAKorrekturen korrektur, (BuchungBilanzBase dbBuchung, List<BuchungBilanzSeperated> dbList) buchung, out decimal bemessung, out long stsId)
        {
            if (korrektur == null)
            {
                throw new ArgumentNullException(nameof(korrektur));
            }

            // A null dbBuchung does not stop here; only a posting flagged as deleted is skipped.
            if (buchung.dbBuchung != null && buchung.dbBuchung.Geloescht)
            {
                bemessung = default;
                stsId = 0;
                return 0;
            }

            // A null dbList becomes an empty sequence, so the search below finds nothing and the
            // method returns 0.
            var dbBuchungen = buchung.dbList?.Where(x => x.KontoId == korrektur.KontoId) ?? new List<BuchungBilanzSeperated>();

            // None acts as a wildcard on either side: a split without an additional amount part
            // matches any correction part, and a correction with part None matches any split.
            var bs = dbBuchungen.FirstOrDefault(bs1 => bs1.BuchungOriginalId == korrektur.BuchungId && (bs1.ZusatzBetrag == korrektur.BuchungTeil || korrektur.BuchungTeil == BuchungBilZusatzBetraege.None || bs1.ZusatzBetrag == BuchungBilZusatzBetraege.None));
            // The two UmsatzsteuerNachSatz parts stand in for each other, so a correction recorded
            // against Satz_1 still finds a Satz_2 split and the reverse.
            if (bs == null && korrektur.BuchungTeil == BuchungBilZusatzBetraege.UmsatzsteuerNachSatz_1)
            {
                bs = dbBuchungen.FirstOrDefault(bs1 => bs1.BuchungOriginalId == korrektur.BuchungId && bs1.ZusatzBetrag == BuchungBilZusatzBetraege.UmsatzsteuerNachSatz_2);
            }
            else if (bs == null && korrektur.BuchungTeil == BuchungBilZusatzBetraege.UmsatzsteuerNachSatz_2)
            {
                bs = dbBuchungen.FirstOrDefault(bs1 => bs1.BuchungOriginalId == korrektur.BuchungId && bs1.ZusatzBetrag == BuchungBilZusatzBetraege.UmsatzsteuerNachSatz_1);
            }

            if (bs == null)
            {
                bemessung = default;
                stsId = 0;
                return 0;
            }

            // A split without an additional amount part carries the base itself. For any other
            // part the base is derived from the whole posting, which must implement IBuchung; a
            // null dbBuchung also fails that test and throws.
            if (bs.ZusatzBetrag == BuchungBilZusatzBetraege.None)
            {
                bemessung = bs.Betrag;
            }
            else
            {
                if (!(buchung.dbBuchung is IBuchung buchung2))
                {
                    throw new ArgumentException("Buchung ist nicht vom Typ IBuchung", nameof(buchung));
                }

                // Bemessung errechnen
                bemessung = U2Creator.CalculateBemessungsgrundlage(bs.ZusatzBetrag, buchung2);
            }

            // Betrag errechnen
            var betrag = bs.Betrag;
            // Example: a split of 100 on the Haben side against a correction on the Soll side
            // gives -100; matching sides keep +100.
            betrag *= bs.SollHaben == korrektur.SollHaben ? 1 : -1;

            // The base takes the sign of the amount, e.g. base 500 with amount -95 gives -500. An
            // amount of 0 leaves the base positive.
            bemessung = Math.Abs(bemessung) * (betrag < 0 ? -1 : 1);

            // Steuerschlüssel
            stsId = bs.SteuerschluesselId;

            return betrag;
        }

        /// <summary>
        /// Loads one page of finance postings. The offset and count are added as SQL parameters to
        /// the manager's load command through BeforeLoadBuchungswerte. The count of original
        /// postings reported by AfterLoadBuchungswerte is passed out.
        /// </summary>
        private Dictionary<long, BuchungBilanz> LoadFibuBuchungenGestueckelt(long mdId, DateTime beginn, DateTime ende, long resultOffset, long resultCount, out long countOriginalLoadedBuchungen)
        {
            long countSql = 0;

            var buchungen = new Dictionary<long, BuchungBilanz>();
            using (var man = new BuchungBilanzManager(Pool))
            {
                // The handlers are held in locals so the finally block can detach exactly these
                // instances, even when the load throws.
                EventHandler<BuchungBilanzManager.BeforeLoadBuchungswerteEventArgs> beforeLoad = (sender, e) =>
                {
                    e.SqlCommand.Parameters.Add(new SqlParameter("resultOffset", resultOffset));
                    e.SqlCommand.Parameters.Add(new SqlParameter("resultCount", resultCount));
                };

                EventHandler<BuchungBilanzManager.AfterLoadBuchungswerteEventArgs> afterLoad = (sender, e) =>
                {
                    // Writes the captured local; if the event never fires the out value stays 0.
                    countSql = e.CountOriginalLoadedBuchungen;
                };

                man.BeforeLoadBuchungswerte += beforeLoad;
                man.AfterLoadBuchungswerte += afterLoad;

                try
                {
                    buchungen = man.LoadBuchungenBilanz(mdId, beginn, ende, BuchungBilanzTypen.Finanzbuchhaltung, null, true, false);
                }
                finally
                {
                    man.BeforeLoadBuchungswerte -= beforeLoad;
                    man.AfterLoadBuchungswerte -= afterLoad;
                }
            }

            countOriginalLoadedBuchungen = countSql;

            return buchungen;
        }

        /// <summary>
        /// Returns the consolidation entries still valid from 1 January of abJahr, or an empty list
        /// when consolidation is ignored. The full set is loaded once into the konsolidierung field
        /// and shared by all years; only the year filter runs on each call.
        /// </summary>
        private IEnumerable<UStVAKonslidierung> GetKonsolidierung(int abJahr)
        {
            if (IgnoreUStVAKonsolidierung)
            {
                return new List<UStVAKonslidierung>();
            }

            cancellationToken.ThrowIfCancellationRequested();

            IEnumerable<UStVAKonslidierung> konsl = konsolidierung;
            if (konsl == null)
            {
                // Loads with the first flag true and, only when that yields nothing, repeats with
                // false. Whichever result comes back is cached, even an empty one.
                konsl = Pool.GetManager<UStVAKonslidierungManager>().LoadUStVaKonsolidierung(MandantId, true, (false, false), cancellationToken).Values;
                if (!konsl.Any())
                {
                    konsl = Pool.GetManager<UStVAKonslidierungManager>().LoadUStVaKonsolidierung(MandantId, false, (false, false), cancellationToken).Values;
                }

                konsolidierung = konsl.ToList().AsReadOnly();
            }

            var date = new DateTime(abJahr, 1, 1);
            // A BisDatum of DateTime.MinValue counts as open-ended. For abJahr N, entries ending
            // before 1 January of N are dropped, and entries ending on or after it are kept.
            return konsl.Where(x => x.BisDatum == DateTime.MinValue || x.BisDatum >= date).ToList();
        }

        /// <summary>
        /// True when the current MandantId appears as NebenmandantId in a still valid consolidation
        /// entry. The Hauptmandant comes from GetMandant and can be null if it cannot be loaded.
        /// </summary>
        private bool IsNebenmandant(int abJahr, out Mandant hauptmandant)
        {
            var konsl = GetKonsolidierung(abJahr).FirstOrDefault(x => x.NebenmandantId == MandantId);
            if (konsl == null)
            {
                hauptmandant = null;
                return false;
            }

            hauptmandant = GetMandant(konsl.HauptmandantId);
            return true;
        }

        public IEnumerable<(long id, bool isHauptmandant)> GetMandantenIds(int abJahr)
        {
            // The current MandantId is paired with false and each NebenmandantId with true. Union
            // removes only exact duplicate tuples, so an id with both flags appears twice.
            return new[] { (MandantId, isHauptmandant: false) }.Union(GetKonsolidierung(abJahr).Select(x => (x.NebenmandantId, isHauptmandant: true)));
        }

        public Mandant GetMandant(long mdId)
        {
            // An id the manager cannot load is cached as null, so later calls return null without
            // querying again.
            var manDict = mandanten ?? (mandanten = new Dictionary<long, Mandant>());
            if (manDict.TryGetValue(mdId, out var mandant))
            {
                return mandant;
            }

            var mans = Pool.GetManager<MandantManager>().LoadMandantDict<Mandant>(new[] { mdId }, cancellationToken);
            mans.TryGetValue(mdId, out mandant);
            manDict.Add(mdId, mandant);

            return mandant;
        }

        private UStVaZeilen GetZeilenUStVA(int jahr)
        {
            // Form lines are cached per year, so each year's UStVaZeilen is built once.
            var dict = zeilenUStVA ?? (zeilenUStVA = new Dictionary<int, UStVaZeilen>());
            if (dict.TryGetValue(jahr, out var zeilen))
            {
                return zeilen;
            }

            dict.Add(jahr, zeilen = UStVaZeilen.GetUStVaZeilen(jahr, true));
            return zeilen;
        }

        private ZMZeilen GetZeilenZM(int jahr)
        {
            // Same per-year caching as for the UStVA lines, here for ZM lines.
            var dict = zeilenZM ?? (zeilenZM = new Dictionary<int, ZMZeilen>());
            if (dict.TryGetValue(jahr, out var zeilen))
            {
                return zeilen;
            }

            dict.Add(jahr, zeilen = ZMZeilen.GetZMZeilen(jahr, true));
            return zeilen;
        }

        /// <summary>
        /// Builds the form-line to account assignment for a mandant and year, or null when no chart
        /// of accounts or no assignments are found. Fiscal years are loaded if missing, and charts
        /// of accounts are loaded before the cache check, so that happens on every call, cache hit
        /// included.
        /// </summary>
        private UStVaKontenzuordnungZeilen GetKontenzuordnungUStVA(Mandant m, int jahr)
        {
            if (m == null)
            {
                throw new ArgumentNullException(nameof(m));
            }

            if (!m.WirtschaftsjahreLoaded)
            {
                Pool.GetManager<MandantManager>().LoadWirtschaftsjahre(m);
            }

            Pool.GetManager<WirtschaftsjahrManager>().LoadKontenplaene(m.Wirtschaftsjahre, false);

            var dict = kontenzuordnungUStVA ?? (kontenzuordnungUStVA = new Dictionary<(long mdId, int jahr), UStVaKontenzuordnungZeilen>());
            if (dict.TryGetValue((m.Id, jahr), out var zeilen))
            {
                return zeilen;
            }

            cancellationToken.ThrowIfCancellationRequested();

            // Kontenplan suchen
            var wj = m.FindWirtschaftsjahr(new DateTime(jahr, 12, 31));
            // Chart-of-accounts fallback order: the fiscal year containing 31 December of the
            // year, then the one containing 1 January, then AktuellesWirtschaftsjahrFiBu, then
            // AktuellesWirtschaftsjahr.
            var kontenplan = wj?.Kontenplan;
            if (kontenplan == null)
            {
                wj = m.FindWirtschaftsjahr(new DateTime(jahr, 1, 1));
                kontenplan = wj?.Kontenplan;

                if (kontenplan == null)
                {
                    wj = m.AktuellesWirtschaftsjahrFiBu;
                    kontenplan = wj?.Kontenplan;

                    if (kontenplan == null)
                    {
                        wj = m.AktuellesWirtschaftsjahr;
                        kontenplan = wj?.Kontenplan;
                    }
                }
            }

            if (kontenplan != null)
            {
                var kontenzuordnung = GetKontenzuordnungSimple(m.Id, jahr, kontenplan.Id);

                // Sachkonten are loaded only when the assignment holds at least one inner key;
                // otherwise zeilen stays null.
                if (kontenzuordnung.Values.SelectMany(x => x.Keys).Any())
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    var sachkonten = Pool.GetManager<SachkontenManager>().LoadSachkontenSimpleMandant(m.Id, kontenplan.Nummer, new DateTime(jahr, 12, 31), cancellationToken).Values;
                    var sachkontenListe = new SachkontoSimpleList(sachkonten);
                    zeilen = new UStVaKontenzuordnungZeilen(
                        GetZeilenUStVA(jahr),
                        kontenzuordnung,
                        sachkontenListe);
                }
            }

            // Null results are cached too, so a mandant and year without a chart of accounts or
            // assignments is not looked up again.
            dict.Add((m.Id, jahr), zeilen);

            return zeilen;
        }

        /// <summary>
        /// Ermittelt die Kontenzuordnungs-Objekte anhand der Parameter
        /// </summary>
        private Dictionary<long, Dictionary<long, bool>> GetKontenzuordnungSimple(long mdId, int jahr, long kontenplanId)
        {
            // Raw assignments are cached per mandant, year and chart of accounts, because the same
            // chart can serve several lookups.
            var dict = kontenzuordnungSimple ?? (kontenzuordnungSimple = new Dictionary<(long mdId, int jahr, long kontenplanId), Dictionary<long, Dictionary<long, bool>>>());
            if (dict.TryGetValue((mdId, jahr, kontenplanId), out var kontenzuordnung))
            {
                return kontenzuordnung;
            }

            cancellationToken.ThrowIfCancellationRequested();
            kontenzuordnung = Pool.GetManager<KontenzuordnungNetManager>().LoadUStVAKontenzuordnungenMandant(mdId, jahr, kontenplanId);

            dict.Add((mdId, jahr, kontenplanId), kontenzuordnung);

            return kontenzuordnung;
        }

        /// <summary>
        /// Rhythm lists are loaded once per mandant, form type and year; only UStVA and ZM are
        /// allowed, and any other type throws before anything is cached. The month lookup itself is
        /// done by GetAktuellenUStVAZMRhytmus on the sorted list.
        /// </summary>
        private UStVARhythmus GetAktuellenUStVAZMRhytmus(long mdId, UStVAFormularArt art, short year, short month)
        {
            var dict = ustvaRhythmen ?? (ustvaRhythmen = new Dictionary<(long mdId, UStVAFormularArt art, short year), SortedDictionary<int, UStVARhythmus>>());
            if (!dict.TryGetValue((mdId, art, year), out var liste))
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (art == UStVAFormularArt.UStVA)
                {
                    dict.Add((mdId, art, year), liste = Pool.GetManager<UStVAIntervallManager>().LesenUStVARhytmusliste(mdId, year));
                }
                else if (art is UStVAFormularArt.ZM)
                {
                    dict.Add((mdId, art, year), liste = Pool.GetManager<ZMIntervallManager>().LesenZMRhytmusliste(mdId, year));
                }
                else
                {
                    throw new InvalidOperationException($"Unerlaubter Aufruf für {art}.");
                }
            }

            return liste.GetAktuellenUStVAZMRhytmus(month, year);
        }

        /// <summary>
        /// Finds the month after the latest non-deleted, non-consolidated UStVA submission of the
        /// year with a non-zero abgabeart, then extends it to the quarter end if the rhythm is
        /// quarterly. The result is cached per mandant and year.
        /// </summary>
        private short GetNaechsteMonatUStVA(long mdId, short year)
        {
            var dict = naechsteMonatUStVA ?? (naechsteMonatUStVA = new Dictionary<(long mdId, short year), short>());
            if (dict.TryGetValue((mdId, year), out var nextMonth))
            {
                return nextMonth;
            }

            cancellationToken.ThrowIfCancellationRequested();

            #region Query

            // zeitraum encodes year * 100 + month, so for year Y the range Y*100 to Y*100+12
            // covers the year and modulo 100 recovers the month.
            string sql = $@"
SELECT zeitraum FROM ustvaabgabe 
WHERE mandantid = {mdId} AND zeitraum >= {year * 100} AND zeitraum <= {year * 100 + 12} AND geloescht = false 
AND formularart = {(int)UStVAFormularArt.UStVA} AND konsolidiert = false
AND COALESCE(abgabeart, 0) <> 0
ORDER BY zeitraum DESC
LIMIT 1
";

            #endregion Query

            // With no submission found, the next month is 1. A latest month of 5 gives 6, and 12
            // stays 12 because there is no later month in the year.
            nextMonth = 1;
            using (var reader = VallaliaDataConnector.ExecuteReader(Pool.Connection, sql))
            {
                if (reader.Read())
                {
                    nextMonth = (short)(VallaliaSQLValues.GetInt(reader, "Zeitraum") % 100);
                    if (nextMonth < 12)
                    {
                        nextMonth++;
                    }
                    else
                    {
                        nextMonth = 12;
                    }
                }
            }

            // Anpassung auf Quartale ...
            if (GetAktuellenUStVAZMRhytmus(mdId, UStVAFormularArt.UStVA, year, nextMonth) == UStVARhythmus.Quatual)
            {
                // Under a quarterly rhythm at the computed month, the month rounds up to the
                // quarter's last month, e.g. 1 becomes 3 and 5 becomes 6.
                if (nextMonth >= 1 && nextMonth <= 3)
                {
                    nextMonth = 3;
                }
                else if (nextMonth >= 4 && nextMonth <= 6)
                {
                    nextMonth = 6;
                }
                else if (nextMonth >= 7 && nextMonth <= 9)
                {
                    nextMonth = 9;
                }
                else if (nextMonth >= 10 && nextMonth <= 12)
                {
                    nextMonth = 12;
                }
            }

            dict.Add((mdId, year), nextMonth);

            return nextMonth;
        }

        /// <summary>
        /// Id 0 means no tax key. Live keys are searched first, then archived ones, and null is
        /// returned if neither holds the id.
        /// </summary>
        private Steuerschluessel GetSteuerschluessel(long stsId)
        {
            if (stsId == 0)
            {
                return null;
            }

            if (!GetSteuerschluessel(ArchivKennzeichnen.Live).TryGetValue(stsId, out var key))
            {
                GetSteuerschluessel(ArchivKennzeichnen.Archiv).TryGetValue(stsId, out key);
            }

            return key;
        }

        private ReadOnlyDictionary<long, Steuerschluessel> GetSteuerschluessel(ArchivKennzeichnen archiv)
        {
            var dict = steuerschluessel ?? (steuerschluessel = new Dictionary<ArchivKennzeichnen, ReadOnlyDictionary<long, Steuerschluessel>>());
            if (!dict.TryGetValue(archiv, out var schluessel))
            {
                // Each archive flag's keys are loaded once and re-keyed by the key's own Id;
                // ToDictionary throws if two loaded keys share an Id.
                dict.Add(archiv, schluessel = new ReadOnlyDictionary<long, Steuerschluessel>(Pool.GetManager<SteuerschluesselManager>().LoadSteuerschluessel(archiv).ToDictionary(x => x.Value.Id, x => x.Value)));
            }

            return schluessel;
        }

        private Konto GetKonto(long kontoId)
        {
            // Account id 0 returns null without caching; other ids are cached including null
            // results, so each account loads at most once.
            if (kontoId == 0)
            {
                return null;
            }

            var dict = konten ?? (konten = new Dictionary<long, Konto>());
            if (!dict.TryGetValue(kontoId, out var konto))
            {
                dict.Add(kontoId, konto = Pool.GetManager<BuchungBilanzBaseManager>().CacheLoadKonto(kontoId));
            }

            return konto;
        }

        /// <summary>
        /// Membership is checked against the set of account ids of type SachkonteKlasse_0, loaded
        /// once per mandant; id 0 is always false.
        /// </summary>
        private bool GetIsSachkonto(long mandantId, long kontoId)
        {
            if (kontoId == 0)
            {
                return false;
            }

            var dict = isSachkonto ?? (isSachkonto = new Dictionary<long, HashSet<long>>());
            if (!dict.TryGetValue(mandantId, out var konten))
            {
                dict.Add(mandantId, konten = Pool.GetManager<KontoManager>().LoadKontenIds(mandantId, KontenTypen.SachkonteKlasse_0, cancellationToken).ToHashSet());
            }

            return konten.Contains(kontoId);
        }

        private Dictionary<long, long> GetMandantenArchivKonten(long mandantId)
        {
            // Mandant id 0 gets a new empty dictionary that is not cached.
            if (mandantId == 0)
            {
                return new Dictionary<long, long>();
            }

            var mdDict = mandantenArchivKonten ?? (mandantenArchivKonten = new Dictionary<long, Dictionary<long, long>>());
            if (!mdDict.TryGetValue(mandantId, out var mandantenDict))
            {
                mdDict.Add(mandantId, mandantenDict = Pool.GetManager<SachkontenManager>().LoadMandantenArchivKonten(mandantId, false, cancellationToken));
            }

            return mandantenDict;
        }

        /// <summary>
        /// Reads stored values for months 1 to 12 of the year, i.e. zeitraum jahr*100+1 through
        /// jahr*100+12, filtered by form type and the consolidation flag. For ZM only rows with
        /// kennzahl above 0 are kept.
        /// </summary>
        private List<UStVAWerte> LesenAbgegebeneWerte(long mandantId, int jahr, UStVAFormularArt formularArt, bool konsolidiert)
        {
            var sql = $"SELECT {UStVAWerteManager.StandardFieldList} FROM {UStVAWerteManager.StandardFromList} WHERE mandantid = {mandantId} AND zeitraum >= {jahr * 100 + 1} and zeitraum <= {jahr * 100 + 12} AND geloescht = false AND formularart = {(int)formularArt} AND konsolidiert = {konsolidiert}";

            if (formularArt == UStVAFormularArt.ZM)
            {
                sql += " AND kennzahl > 0";
            }

            var result = new List<UStVAWerte>();
            using var reader = VallaliaDataConnector.ExecuteReader(Pool.Connection, sql);
            while (reader.Read())
            {
                var item = new UStVAWerte();
                ((ISupportInitialize)item).BeginInit();
                // The reader load is bracketed by ISupportInitialize BeginInit and EndInit so the
                // item is in initialization mode while its fields are filled.
                UStVAWerteManager.LoadFromReader(reader, item, 0);
                ((ISupportInitialize)item).EndInit();

                result.Add(item);
            }

            return result;
        }

        private void SetStatus(string statusText, bool add3DotsAtEnd)
        {
            // Appends " ..." only when requested and the text does not already end with "..."; a
            // null text with the flag set gives " ...".
            OnStatusChanged(new StatusChangedEventArgs($"{statusText}{(add3DotsAtEnd && statusText?.EndsWith("...") != true ? " ..." : string.Empty)}", -2));
        }
    }
}
