/*
 * Exposes the cash book to COM clients as three steps. LoadKassen finds the cash accounts that
 * have final-printed, unexported bookings not yet linked to a Fibu entry within a date range.
 * LoadKasseBuchungen turns one such account's bookings into flat ComKasseBuchung records.
 * SetKasseBuchungenExportiert or SetKasseBuchungenExportiertEinzel then stamps ExportiertAm, so
 * both queries skip those bookings afterwards. Both load methods resolve the Mandant and the
 * fiscal year containing bis, whose Kontenplan formats every account number. They return an empty
 * array rather than throwing when no DB server is configured, the Mandant is unknown, or no fiscal
 * year fits.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Vallalia.Config;
using Vallalia.Data;
using VallaliaCfg = Vallalia.Data.VallaliaCfg;
using DrariRia;
using DrariRia.Models;
using Vallalia.STOS;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    /// <summary>Management für Kasse für COM.</summary>
    [ComVisible(true)]
    [Guid("DEA82899-6EF8-4EE0-9F77-F14375D7D59D")]
    [ProgId("Vallalia.Rechnungswesen.Kassenbuch.ComKasseManagement")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ComKasseManagement : IComKasseManagement
    {
        /// <summary>
        /// Returns one ComKasse per cash account with at least one qualifying booking between von
        /// and bis, paired with the account number of its transit account; von is not validated.
        /// </summary>
        public IComKasse[] LoadKassen(string laufwerk, Int32 mandant, DateTime von, DateTime bis)
        {
            if (String.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Laufwerk übergeben.", nameof(laufwerk));
            }

            if (mandant <= 0)
            {
                throw new ArgumentException("Kein Mandant übergeben.", nameof(mandant));
            }

            if (bis == DateTime.MinValue)
            {
                throw new ArgumentException("Kein Stichtag übergeben.", nameof(bis));
            }

            var kassen = new System.Collections.Generic.List<IComKasse>();

            // Without a configured database server there is nothing to read, so an empty array is
            // the result, not an exception.
            if (!((VallaliaCfg)VallaliaCfgCache.GetCfg(laufwerk)).DbServerConfigured)
            {
                return kassen.ToArray();
            }

            using (var pool = new ManagerPool(laufwerk))
            {
                var mgMandant = pool.GetManager<MandantManager>();

                // FindMandant maps the external Mandant number to the internal id; 0 is its "not
                // found" value.
                var mid = mgMandant.FindMandant(mandant);
                if (mid == 0L)
                {
                    return kassen.ToArray();
                }

                var md = mgMandant.LoadMandantDict<Mandant>(new[] { mid })[mid];
                mgMandant.LoadWirtschaftsjahre(md);

                // Only bis selects the fiscal year: the first non-deleted year whose begin and end
                // dates include bis. A von in an earlier year still reads its bookings, but
                // account numbers are formatted with this year's Kontenplan.
                var wj = md.Wirtschaftsjahre.FirstOrDefault(i => !i.Geloescht && bis >= i.Beginndatum && bis <= i.Endedatum);
                if (wj == null)
                {
                    return kassen.ToArray();
                }

                var mgWj = pool.GetManager<WirtschaftsjahrManager>();
                // The Kontenplan must be loaded here because wj.Kontenplan.Nummer is read when
                // formatting account numbers below.
                mgWj.LoadKontenplan(wj, false);

                // Alle Kassenkonten aus Kassenbuchungen lesen
                var sqlKb = "SELECT kb.kontoid, k.kontodurchlaufendepostenid FROM kassenbuchung AS kb " +
                            "JOIN kasse as k ON (kb.kontoid = k.kontoid AND k.geloescht = FALSE) " +
                            "WHERE kb.mandantid = @mandantid AND kb.datum >= @von AND kb.datum <= @bis AND kb.druckendgueltig = true " +
                            "AND (kb.fibuerfassungid = 0 OR kb.fibuerfassungId IS NULL) AND kb.exportiertam IS NULL AND kb.geloescht = false " +
                            "GROUP BY kb.kontoid, k.kontodurchlaufendepostenid";

                // Maps cash account id to transit account id. Should a kontoid come back in
                // several rows with different transit accounts, the ContainsKey check keeps the
                // first row read.
                var kassenKonten = new System.Collections.Generic.Dictionary<long, long>();
                // The .Date calls drop the time of day from both bounds.
                using (var rdr = VallaliaDataConnector.ExecuteReader(pool.Connection, sqlKb, mid, von.Date, bis.Date))
                {
                    while (rdr.Read())
                    {
                        var kontoId = VallaliaSQLValues.GetLong(rdr, 0);
                        if (!kassenKonten.ContainsKey(kontoId))
                        {
                            kassenKonten.Add(kontoId, VallaliaSQLValues.GetLong(rdr, 1));
                        }
                    }
                }

                if (kassenKonten.Count == 0)
                {
                    return kassen.ToArray();
                }

                var mgSk = pool.GetManager<SachkontenManager>();
                // Cash and transit accounts are loaded in one call, so a single dictionary serves
                // both lookups.
                var skDict = mgSk.LoadSachkonten(kassenKonten.Keys.Union(kassenKonten.Values).Distinct());
                mgSk.LoadKontenzuordnungen(skDict.Values);
                foreach (var konto in kassenKonten)
                {
                    Sachkonto konto1;
                    Sachkonto konto2;
                    // A pair is left out of the result if either its cash or its transit account
                    // could not be loaded.
                    if (skDict.TryGetValue(konto.Key, out konto1) && skDict.TryGetValue(konto.Value, out konto2))
                    {
                        kassen.Add(new ComKasse
                        {
                            Mandant = mandant,
                            Kassenkonto = konto1.GetKontonummer(wj.Kontenplan.Nummer),
                            KontoDurchlaufendePosten = konto2.GetKontonummer(wj.Kontenplan.Nummer)
                        });
                    }
                }
            }

            return kassen.ToArray();
        }

        /// <summary>
        /// kassenkonto is expected as a formatted account number in the Kontenplan of the fiscal
        /// year that contains bis, as LoadKassen returns it.
        /// </summary>
        public IComKasseBuchung[] LoadKasseBuchungen(string laufwerk, Int32 mandant, string kassenkonto, DateTime von, DateTime bis)
        {
            if (String.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Laufwerk übergeben.", nameof(laufwerk));
            }

            if (mandant <= 0)
            {
                throw new ArgumentException("Kein Mandant übergeben.", nameof(mandant));
            }

            if (String.IsNullOrEmpty(kassenkonto))
            {
                throw new ArgumentException("Kein Kassenkonto übergeben.", nameof(kassenkonto));
            }

            if (bis == DateTime.MinValue)
            {
                throw new ArgumentException("Kein Stichtag übergeben.", nameof(bis));
            }

            var kbListe = new System.Collections.Generic.List<IComKasseBuchung>();

            if (!((VallaliaCfg)VallaliaCfgCache.GetCfg(laufwerk)).DbServerConfigured)
            {
                return kbListe.ToArray();
            }

            using (var pool = new ManagerPool(laufwerk))
            {
                var mgMandant = pool.GetManager<MandantManager>();

                var mid = mgMandant.FindMandant(mandant);
                if (mid == 0L)
                {
                    return kbListe.ToArray();
                }

                var md = mgMandant.LoadMandantDict<Mandant>(new[] { mid })[mid];
                mgMandant.LoadWirtschaftsjahre(md);

                var wj = md.Wirtschaftsjahre.FirstOrDefault(i => !i.Geloescht && bis >= i.Beginndatum && bis <= i.Endedatum);
                if (wj == null)
                {
                    return kbListe.ToArray();
                }

                var mgWj = pool.GetManager<WirtschaftsjahrManager>();
                mgWj.LoadKontenplan(wj, false);

                var mgSk = pool.GetManager<SachkontenManager>();
                // Turns the account number back into the internal account id; if the number is
                // unknown, TryGetValue leaves kontoId at 0 and the method returns an empty array.
                mgSk.FindKontoIdWithKontonummer(mid, wj.Kontenplan.Nummer, ArchivKennzeichnen.VerarbeitedeArchivDatenMit,
                    new System.Collections.Generic.List<string> { kassenkonto })
                .TryGetValue(kassenkonto, out var kontoId);

                if (kontoId == 0L)
                {
                    return kbListe.ToArray();
                }

                // Main and partial bookings arrive from the same query and share this dictionary
                // keyed by booking id; Add throws if an id appears twice.
                var dic = new System.Collections.Generic.Dictionary<long, KassenBuchung>();

                // Buchungen von Kasse lesen
                var sqlBuchung = "SELECT " + KassenBuchungManager.StandardFieldList + " FROM " + KassenBuchungManager.StandardFromList +
                                 " WHERE mandantid = @mandantid AND kontoid = @kontoid AND datum >= @von AND datum <= @bis AND druckendgueltig = true" +
                                 " AND (fibuerfassungid = 0 OR fibuerfassungId IS NULL) AND exportiertam IS NULL" +
                                 " AND geloescht = false" +
                                 " ORDER BY datum, beleg";
                using (var rdr = VallaliaDataConnector.ExecuteReader(pool.Connection, sqlBuchung, mid, kontoId, von.Date, bis.Date))
                {
                    while (rdr.Read())
                    {
                        var kb = new KassenBuchung();
                        KassenBuchungManager.LoadFromReader(rdr, kb, 0);
                        dic.Add(kb.Id, kb);
                    }
                }

                if (dic.Count == 0)
                {
                    return kbListe.ToArray();
                }

                // Attaches each partial booking to its main booking. A partial whose main booking
                // is not in the result stays unattached and is dropped later, because partials are
                // skipped in the output loop.
                foreach (var tb in dic.Values)
                {
                    KassenBuchung buchung;
                    if (tb.IsTeilbuchung && dic.TryGetValue(tb.HauptBuchungId, out buchung))
                    {
                        buchung.AddTeilbuchung(tb);
                    }
                }

                // Counter accounts and tax keys are loaded once for all bookings, so the loop
                // below only does dictionary lookups.
                var kontoliste = pool.GetManager<KontoManager>().LoadKonten(dic.Values.Select(i => i.KontoId).Union(dic.Values.Select(i => i.GegenkontoId)).Distinct(), true);
                var steuerschluessel = pool.GetManager<SteuerschluesselManager>().LoadList(dic.Values.Select(i => i.SteuerschluesselId));

                var kostenstellen = pool.GetManager<KostenstelleManager>().LoadKostenstellenMandant(mid);
                var kostentraeger = pool.GetManager<KostenstelleManager>().LoadKostentraegerMandant(mid);
                // Only main bookings are walked; their partials reach the output through
                // Einzelbuchungen.
                foreach (var kassenBuchung in dic.Values)
                {
                    if (kassenBuchung.IsTeilbuchung)
                    {
                        continue;
                    }

                    // A booking with partials yields one record per partial, otherwise one record
                    // for itself. For example, main Beleg "K12" with partials "1" and "2" gives
                    // two records with Beleg "K12 / 1" and "K12 / 2".
                    foreach (var buchung in Einzelbuchungen(kassenBuchung))
                    {
                        Konto konto = null;
                        if (buchung.GegenkontoId > 0L)
                        {
                            kontoliste.TryGetValue(buchung.GegenkontoId, out konto);
                        }

                        // Cost centres and cost units are found by scanning for a matching Id; an
                        // id of 0 or no match leaves the number at 0.
                        var kostenstelle = buchung.KostenstelleId > 0L ? kostenstellen.Values.FirstOrDefault(i => ((BaseObject)i).Id == buchung.KostenstelleId) : null;
                        var kostentraeger1 = buchung.KostentraegerId > 0L ? kostentraeger.Values.FirstOrDefault(i => ((BaseObject)i).Id == buchung.KostentraegerId) : null;
                        // Id is that of the emitted booking, which is the partial when the booking
                        // is split. Gegenkonto is null without a counter account. A Sachkonto is
                        // formatted through the fiscal year's Kontenplan, any other Konto through
                        // its own number. Convert.ToInt32 throws if a cost centre or cost unit
                        // number is not numeric.
                        var kasseBuchung = new ComKasseBuchung
                        {
                            Id = buchung.Id.ToString(),
                            Mandant = mandant,
                            Kassenkonto = kassenkonto,
                            Gegenkonto = konto == null ? null : (konto is Sachkonto sachkonto ? sachkonto.GetKontonummer(wj.Kontenplan.Nummer) : konto.GetKontonummer()),
                            Kostenstelle = kostenstelle != null ? Convert.ToInt32(kostenstelle.Nummer) : 0,
                            Kostentraeger = kostentraeger1 != null ? Convert.ToInt32(kostentraeger1.Nummer) : 0,
                            Steuerschluessel = buchung.SteuerschluesselId > 0L && steuerschluessel.TryGetValue(buchung.SteuerschluesselId, out var steuerschluessel1) ? steuerschluessel1.Nummer : 0,
                            Datum = buchung.Datum,
                            Beleg = buchung.IsTeilbuchung ? $"{kassenBuchung.Beleg} / {buchung.Beleg}" : $"{buchung.Beleg}",
                            Betrag = buchung.Betrag,
                            Einnahme = buchung.Einnahme,
                            Buchungstext = buchung.Buchungstext,
                            OposBeleg = buchung.OposBelegnummer,
                            UStId = buchung.IDNummerBinnenmarkt
                        };
                        kbListe.Add(kasseBuchung);
                    }
                }
            }

            return kbListe.ToArray();
        }

        /// <summary>
        /// Each id must parse as a long, or long.Parse throws before anything is updated. A null
        /// array throws, while an empty one returns without touching the database.
        /// </summary>
        public void SetKasseBuchungenExportiert(string laufwerk, string[] kasseBuchungIds)
        {
            if (String.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Laufwerk übergeben.", nameof(laufwerk));
            }

            if (kasseBuchungIds == null)
            {
                throw new ArgumentNullException(nameof(kasseBuchungIds));
            }

            if (kasseBuchungIds.Length == 0 || !((VallaliaCfg)VallaliaCfgCache.GetCfg(laufwerk)).DbServerConfigured)
            {
                return;
            }

            using (var mgKb = new KassenBuchungManager(laufwerk))
            {
                System.Collections.Generic.List<long> idListe = new System.Collections.Generic.List<long>();
                foreach (var id in kasseBuchungIds)
                {
                    idListe.Add(long.Parse(id));
                }

                // Only bookings that LoadList returns are stamped; the loop does nothing for
                // others.
                var buchungen = mgKb.LoadList(idListe);
                // One timestamp is taken so every booking in this call gets the same ExportiertAm.
                var now = DateTime.Now;
                foreach (var buchung in buchungen.Values)
                {
                    buchung.ExportiertAm = now;
                    // UpdateExisting runs only when the object reports itself changed after
                    // ExportiertAm was set.
                    if (((BaseObject)buchung).Changed)
                    {
                        mgKb.UpdateExisting(buchung);
                    }
                }
            }
        }

        /// <summary>
        /// Single-id form of SetKasseBuchungenExportiert: null throws, an empty string returns
        /// quietly, and a non-numeric id throws in long.Parse.
        /// </summary>
        public void SetKasseBuchungenExportiertEinzel(string laufwerk, string kasseBuchungId)
        {
            if (String.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Laufwerk übergeben.", nameof(laufwerk));
            }

            if (kasseBuchungId == null)
            {
                throw new ArgumentNullException(nameof(kasseBuchungId));
            }

            if (kasseBuchungId.Length == 0 || !((VallaliaCfg)VallaliaCfgCache.GetCfg(laufwerk)).DbServerConfigured)
            {
                return;
            }

            using (var mgKb = new KassenBuchungManager(laufwerk))
            {
                System.Collections.Generic.List<long> idListe = new System.Collections.Generic.List<long>();
                idListe.Add(long.Parse(kasseBuchungId));

                var buchungen = mgKb.LoadList(idListe);
                var now = DateTime.Now;
                foreach (var buchung in buchungen.Values)
                {
                    buchung.ExportiertAm = now;
                    if (((BaseObject)buchung).Changed)
                    {
                        mgKb.UpdateExisting(buchung);
                    }
                }
            }
        }

        /// <summary>
        /// Kassenbuchung Teilbuchungen.
        /// </summary>
        /// <param name="kb">Kassenbuchung.</param>
        /// <returns>Liste der Kassenbuchungen</returns>
        internal static System.Collections.Generic.IEnumerable<KassenBuchung> Einzelbuchungen(KassenBuchung kb)
        {
            // This is a lazy iterator, so nothing runs until the caller enumerates it. With
            // partials attached, only the partials are yielded and the main booking itself is not.
            if (kb.ContainsTeilbuchungen)
            {
                foreach (var teilbuchung in kb.Teilbuchungen)
                {
                    yield return teilbuchung;
                }
            }
            else
            {
                yield return kb;
            }
        }
    }

    /// <summary>Kasse für COM.</summary>
    [ComVisible(true)]
    [Guid("E1B8380D-3439-43D4-9A4C-FA4782E2A68E")]
    [ProgId("Vallalia.Rechnungswesen.Kassenbuch.ComKasse")]
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public class ComKasse : IComKasse
    {
        /// <summary>
        /// The internal setters let only this assembly fill the values, so COM clients see
        /// read-only properties.
        /// </summary>
        public Int32 Mandant { get; internal set; }

        public string Kassenkonto { get; internal set; }

        public string KontoDurchlaufendePosten { get; internal set; }
    }

    /// <summary>Kassenbuchung für COM.</summary>
    [ComVisible(true)]
    [Guid("8EDEE30C-F94F-4B21-B858-8E621EAF99F0")]
    [ProgId("Vallalia.Rechnungswesen.Kassenbuch.ComKasseBuchung")]
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public class ComKasseBuchung : IComKasseBuchung
    {
        public Int32 Mandant { get; internal set; }

        public string Kassenkonto { get; internal set; }

        public string Gegenkonto { get; internal set; }

        public Int32 Kostenstelle { get; internal set; }

        public Int32 Steuerschluessel { get; internal set; }

        public DateTime Datum { get; internal set; }

        public string Beleg { get; internal set; }

        /// <summary>
        /// Betrag is marshalled as COM Currency, a fixed-point type with four decimal places and a
        /// narrower range than decimal.
        /// </summary>
        public decimal Betrag { [return: MarshalAs(UnmanagedType.Currency)] get; internal set; }

        public bool Einnahme { get; internal set; }

        public string Buchungstext { get; internal set; }

        public string OposBeleg { get; internal set; }

        public string Id { get; internal set; }

        public string UStId { get; internal set; }

        public Int32 Kostentraeger { get; internal set; }
    }
}
