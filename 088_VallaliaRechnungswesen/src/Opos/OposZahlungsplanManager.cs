using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>Verwaltet die Zahlungspläne der offenen Posten (Tabelle oposzahlungsplan).</summary>
    /// <remarks>Gebraucht vom <see cref="OposBuchungManager"/>.</remarks>
    public class OposZahlungsplanManager : ManagerBase<OposZahlungsplan>
    {
        public OposZahlungsplanManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public OposZahlungsplanManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Die offenen Posten des Mandanten je Konto (Schlüssel: Id des Kontos) für die OP-Liste: je Beleg und
        /// Zahlungsplan ein <see cref="OposZahlungsbeleg"/> mit den Summen seiner Buchungen bis zum Stichtag, mit
        /// <paramref name="loadBuchungen"/> auch die Buchungen selbst (Gegenkonto und Text aus der Buchung). Ohne
        /// <paramref name="loadBelege"/> tragen die Konten nur ihre Summen. Aufrufer: 025 ReportDataManager.FibuOpos.
        /// </summary>
        public Dictionary<long, OposKonto> GetZahlungsbelege(long mandantId, long kontenplanId, ZahlungsbelegSearchParameters parameters,
            bool loadBelege, bool loadBuchungen)
        {
            DateTime stichtag = parameters.Stichtag ?? DateTime.MaxValue.Date;
            string sql = "SELECT ob.id, ob.kontoid, k.typ, k.nummer, kd.bezeichnungfibu, ob.belegnummer, ozp.id, ozp.rechnungsdatum, "
                + "ozp.faelligkeitsdatum, ozp.skontoziel, ozp.mahnzaehler, ob.ismahnsperre, ob.iszahlungssperre, "
                + "obu.id, obu.buchungid, obu.belegdatum, obu.rechnungsbetrag, obu.zahlungsbetrag, obu.skontobetrag "
                + "FROM " + OposBelegManager.StandardFromList + " ob "
                + "INNER JOIN " + StandardFromList + " ozp ON ozp.geloescht = FALSE AND ozp.oposbelegid = ob.id "
                + "INNER JOIN " + OposBuchungManager.StandardFromList + " obu ON obu.geloescht = FALSE AND obu.oposzahlungsplanid = ozp.id "
                + "INNER JOIN konto k ON k.geloescht = FALSE AND k.id = ob.kontoid "
                + "LEFT JOIN kontodaten kd ON kd.id = (SELECT d.id FROM kontodaten d WHERE d.geloescht = FALSE AND d.kontoid = k.id "
                + "AND d.gueltigab <= @Stichtag ORDER BY d.gueltigab DESC LIMIT 1) "
                + "WHERE ob.geloescht = FALSE AND ob.mandantid = @MandantId AND (obu.belegdatum <= @Stichtag2 OR obu.belegdatum IS NULL) "
                + "ORDER BY ob.kontoid, ob.id, ozp.id, obu.id";

            KontenTypen[] typen = parameters.KontoTypen ?? new KontenTypen[0];
            var konten = new Dictionary<long, OposKonto>();
            var belege = new Dictionary<long, OposZahlungsbeleg>();
            var buchungen = new List<KeyValuePair<OposBuchungReportInfo, long>>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql, stichtag, mandantId, stichtag))
            {
                while (reader.Read())
                {
                    long kontoId = Convert.ToInt64(reader.GetValue(1));
                    KontenTypen typ = reader.IsDBNull(2) ? KontenTypen.Sachkonto : (KontenTypen)Convert.ToInt32(reader.GetValue(2));
                    string nummer = reader.IsDBNull(3) ? string.Empty : Convert.ToString(reader.GetValue(3));
                    if (parameters.KontoId.HasValue && parameters.KontoId.Value != kontoId)
                        continue;
                    if (typen.Length > 0 && !typen.Contains(typ))
                        continue;
                    if (!IsInRange(nummer, parameters.KontoVon, parameters.KontoBis))
                        continue;

                    if (!konten.TryGetValue(kontoId, out OposKonto konto))
                    {
                        konto = new OposKonto { Id = kontoId, Nummer = nummer, Name = reader.IsDBNull(4) ? string.Empty : reader.GetString(4) };
                        konten.Add(kontoId, konto);
                    }
                    long planId = Convert.ToInt64(reader.GetValue(6));
                    if (!belege.TryGetValue(planId, out OposZahlungsbeleg beleg))
                    {
                        beleg = new OposZahlungsbeleg
                        {
                            BelegId = Convert.ToInt64(reader.GetValue(0)),
                            ZahlungsplanId = planId,
                            KontoId = kontoId,
                            KontoTyp = typ,
                            Kontonummer = nummer,
                            KontoName = konto.Name,
                            Belegnummer = reader.IsDBNull(5) ? string.Empty : reader.GetString(5),
                            Rechnungsdatum = reader.IsDBNull(7) ? DateTime.MinValue : reader.GetDateTime(7),
                            Faelligkeitsdatum = reader.IsDBNull(8) ? (DateTime?)null : reader.GetDateTime(8),
                            Skontodatum = reader.IsDBNull(9) ? (DateTime?)null : reader.GetDateTime(9),
                            Mahnzaehler = reader.IsDBNull(10) ? 0 : Convert.ToInt32(reader.GetValue(10)),
                            IsMahnsperre = !reader.IsDBNull(11) && Convert.ToBoolean(reader.GetValue(11)),
                            IsZahlungssperre = !reader.IsDBNull(12) && Convert.ToBoolean(reader.GetValue(12)),
                        };
                        belege.Add(planId, beleg);
                        konto.Zahlungsbelege.Add(beleg);
                    }
                    decimal rechnung = reader.IsDBNull(16) ? 0m : Convert.ToDecimal(reader.GetValue(16));
                    decimal zahlung = reader.IsDBNull(17) ? 0m : Convert.ToDecimal(reader.GetValue(17));
                    decimal skonto = reader.IsDBNull(18) ? 0m : Convert.ToDecimal(reader.GetValue(18));
                    beleg.SummeRechnungsbetrag += rechnung;
                    beleg.SummeZahlungsbetrag += zahlung;
                    beleg.SummeSkontobetrag += skonto;
                    if (loadBuchungen)
                    {
                        var buchung = new OposBuchungReportInfo
                        {
                            Id = Convert.ToInt64(reader.GetValue(13)),
                            OposZahlungsplanId = planId,
                            BuchungId = reader.IsDBNull(14) ? 0 : Convert.ToInt64(reader.GetValue(14)),
                            Belegdatum = reader.IsDBNull(15) ? DateTime.MinValue : reader.GetDateTime(15),
                            Rechnungsbetrag = rechnung,
                            Zahlungsbetrag = zahlung,
                            Skontobetrag = skonto,
                        };
                        beleg.OposBuchungen.Add(buchung);
                        buchungen.Add(new KeyValuePair<OposBuchungReportInfo, long>(buchung, buchung.BuchungId));
                    }
                }
            }

            // Ausgeglichene Belege nur auf Wunsch
            if (parameters.PaymentState == OposPaymentState.OnlyOpen)
            {
                foreach (OposKonto konto in konten.Values)
                    konto.Zahlungsbelege.RemoveAll(b => b.SummeOffen == 0);
                foreach (long id in konten.Where(k => k.Value.Zahlungsbelege.Count == 0).Select(k => k.Key).ToList())
                    konten.Remove(id);
            }

            if (buchungen.Count > 0)
            {
                Dictionary<long, BuchungBilanzBase> gebucht = GetManager<BuchungBilanzManager>().LoadList(buchungen.Select(b => b.Value).Where(id => id > 0).Distinct());
                foreach (var pair in buchungen)
                {
                    if (!gebucht.TryGetValue(pair.Value, out BuchungBilanzBase b))
                        continue;
                    pair.Key.GegenkontoId = b.GKontoId;
                    pair.Key.Erfassungsnummer = b.Nummer.ToString();
                    if (parameters.LoadErfassungsText)
                        pair.Key.Erfassungstext = b.Zusatztext; // guess: the posting's text is its Zusatztext
                }
            }

            if (!loadBelege)
            {
                // nur die Summen des Kontos
                foreach (OposKonto konto in konten.Values)
                {
                    konto.SummeRechnungsbetrag = konto.SummeRechnungsbetrag;
                    konto.SummeZahlungsbetrag = konto.SummeZahlungsbetrag;
                    konto.SummeSkontobetrag = konto.SummeSkontobetrag;
                    konto.Zahlungsbelege.Clear();
                }
            }
            return konten;
        }

        /// <summary>Die Kontonummer liegt zwischen von und bis (leer: offen); Zahlen werden als Zahlen verglichen.</summary>
        private static bool IsInRange(string nummer, string von, string bis)
        {
            if (!string.IsNullOrWhiteSpace(von) && new TextNumberComparable(nummer).CompareTo(new TextNumberComparable(von.Trim())) < 0)
                return false;
            if (!string.IsNullOrWhiteSpace(bis) && new TextNumberComparable(nummer).CompareTo(new TextNumberComparable(bis.Trim())) > 0)
                return false;
            return true;
        }

        /// <summary>Die Zahlungspläne des Belegs, nach Id geordnet.</summary>
        public List<OposZahlungsplan> LoadByBeleg(long oposBelegId)
        {
            return LoadWhere("oposbelegid = @OposBelegId", oposBelegId).Values.OrderBy(z => z.Id).ToList();
        }
    }
}
