using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Vallalia.Common;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Stamm;
using StammMandant = Vallalia.Stamm.Mandant;
using Kostenstelle = Vallalia.Stamm.Kostenstelle;
using Zeitraum = Vallalia.Stamm.Zeitraum;
using Konto = Vallalia.Stamm.Konto;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Die Anlagenbuchhaltung sieht die Buchungen der Finanzbuchhaltung im Modell der früheren Access-Mandanten
    /// (<see cref="AfaAccessMandant"/>, <see cref="AfaAccessFibuBuchung"/>: Erfassungsnummer, Zeitraumnummer, Kontonummern).
    /// Die Buchungen stehen in der Tabelle buchungbilanzbase der Mandantendatenbank, wie <see cref="Vallalia.Interop.Fibu.BuchenExtern"/>
    /// sie schreibt: die Erfassungsnummer ist die Nummer der Buchung, der Mandant seine Id (nach seiner Nummer gefunden), der Zeitraum der des Belegdatums.
    /// Die Nummer des Wirtschaftsguts an einer Erfassung steht nur in den Erfassungstabellen der Access-Datenbanken
    /// (erfassungen0007, erfassungenbilanz0007, ...); sie wird dort gepflegt, wo die Tabellen vorhanden sind. Die Verknüpfung
    /// einer Anlagenbuchung mit ihrer Buchung (BilanzBuchungId) pflegen die Aufrufer selbst.
    /// </summary>
    public static class AccessDataManager
    {
        /// <summary>Herkunftskennzeichen der Buchungen der Anlagenbuchhaltung (wie <see cref="Vallalia.Interop.Fibu.BuchenExtern"/>).</summary>
        private const int KzHerkunftAnlag = 90;

        #region Mandant

        /// <summary>
        /// Lädt den Access-Mandanten mit der Nummer; ohne Stammdaten des Mandanten ist <see cref="AfaAccessMandant.Mand"/> null.
        /// </summary>
        /// <param name="neuLaden">Es wird nichts zwischengespeichert; der Mandant wird immer neu gelesen.</param>
        public static AfaAccessMandant LoadAccessMandant(string laufwerk, uint mandantNummer, bool neuLaden)
        {
            StammMandant mandant = MandantenManager.GetMandant(laufwerk, mandantNummer);
            if (mandant == null)
            {
                return new AfaAccessMandant();
            }
            return GetConvertedAccessMandant(mandant, laufwerk, neuLaden);
        }

        /// <summary>
        /// Der Access-Mandant zu den Stammdaten: Zeiträume, Sachkonten des Mandanten, Archivkonten seines Kontenrahmens
        /// und Kostenstellen.
        /// </summary>
        /// <param name="neuLaden">Es wird nichts zwischengespeichert; der Mandant wird immer neu gelesen.</param>
        public static AfaAccessMandant GetConvertedAccessMandant(StammMandant mandant, string laufwerk, bool neuLaden)
        {
            if (mandant == null)
            {
                throw new ArgumentNullException(nameof(mandant));
            }

            var result = new AfaAccessMandant(mandant);
            result.MandZeitraeume = ZeitraumManager.GetZeitraeume(laufwerk, mandant.Nummer);
            result.Sachkonten = KontenManager.GetKontenMandant(laufwerk, mandant.Nummer);
            if (mandant.Rechnungswesen != null && mandant.Rechnungswesen.Kontenrahmen > 0)
            {
                result.ArchivKonten = KontenManager.GetKontenArchiv(laufwerk, mandant.Rechnungswesen.Kontenrahmen);
            }
            result.AddKostenstellenRange(KostenstellenManager.LoadKostenstellen(laufwerk, mandant.Nummer)
                .Select(k => new AfaAccessKostenstelle
                {
                    Nummer = k.Nummer,
                    Bezeichnung = k.Bezeichnung,
                    BeginnKostenstelle = k.BeginnKostenstelle
                }));
            return result;
        }

        /// <summary>
        /// Übernimmt die Konten der Kontoart aus dem Archiv des Kontenrahmens in die Sachkonten des Mandanten (ein schon
        /// vorhandenes Konto bleibt, wie es ist) und nimmt sie in die Sachkonten des Access-Mandanten auf.
        /// </summary>
        public static void ImportKontenFromArchiv(string laufwerk, VallaliaDbConnection conMandWrite, VallaliaDbConnection conRewRead, AfaAccessMandant mandant, KontoArtEnum kontoArt)
        {
            if (mandant == null)
            {
                throw new ArgumentNullException(nameof(mandant));
            }
            uint kontenrahmen = mandant.Mand?.Rechnungswesen?.Kontenrahmen ?? 0;
            Konten archivKonten = mandant.ArchivKonten ?? KontenManager.GetKontenArchiv(conRewRead, kontenrahmen, null);

            var neu = new List<Konto>();
            foreach (Konto konto in archivKonten.GetKonten(kontoArt))
            {
                if (mandant.Sachkonten != null && mandant.Sachkonten.ExistKonto(konto.Nummer))
                {
                    continue;
                }
                if (KontenManager.CopyArchivSachkontoToMandant(laufwerk, conMandWrite, conRewRead, konto.Nummer, konto.Nummer, kontenrahmen, string.Empty))
                {
                    neu.Add(konto);
                }
            }

            if (neu.Count > 0)
            {
                Konten sachkonten = mandant.Sachkonten ?? new Konten();
                foreach (Konto konto in neu)
                {
                    sachkonten.AddKonto(konto);
                }
                // Der Setter ordnet die Anlagen- und Vortragskonten neu zu.
                mandant.Sachkonten = sachkonten;
            }
        }

        /// <summary>
        /// Vermerkt nach dem Buchen der Abschreibungen in die Bilanz, dass sich die Bilanzwerte der Konten im aktuellen
        /// AfA-Zeitraum geändert haben (Zeitraumsdaten des Access-Mandanten: Handelsbilanz und Steuerbilanz).
        /// </summary>
        public static void SaveAnlagBilanzWertDS(string laufwerk, AfaMandant mandant, AfaWgPositionCollection positionen)
        {
            if (mandant == null)
            {
                throw new ArgumentNullException(nameof(mandant));
            }
            if (mandant.AfaAccessMandant == null || mandant.AfaAccessMandant.Mand == null || mandant.AktuellerAfaZeitraum == null)
            {
                return;
            }
            using (var con = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mandant, mandant.AfaAccessMandant.MandNummer, false))
            {
                if (VallaliaDbUtils.IsTableInDatabase(con, "Zeitraumsdaten"))
                {
                    DateTime jetzt = DateTime.Now;
                    VallaliaDataConnector.ExecuteNonQuery(con,
                        "UPDATE Zeitraumsdaten SET LetzteAenderungBilKontenwerte = @Jetzt, LetzteAenderungBilKontenwerteST = @JetztSt WHERE Zeitraumsnummer = @ZrNr",
                        jetzt, jetzt, (long)mandant.AktuellerAfaZeitraum.Nummer);
                }
            }
        }

        /// <summary>Speichert die Kostenstelle in der Mandantendatenbank.</summary>
        public static void SaveKostenstelle(VallaliaDbConnection mandCon, Kostenstelle kostenstelle)
        {
            KostenstellenManager.SaveKostenstelle(mandCon, kostenstelle);
        }

        #endregion

        #region Buchungen lesen

        /// <summary>
        /// Die Buchungen der Zeiträume, deren Konto oder Gegenkonto eine der Kontonummern ist.
        /// </summary>
        /// <param name="buchungsart">Art der Buchungen wie in den Access-Mandanten: 1 Finanzbuchhaltung, 3 Handelsbilanz I
        /// (mit den Buchungen der Finanzbuchhaltung), 4 Handelsbilanz II, 5 Steuerbilanz; jede andere Zahl alle Arten.</param>
        public static List<AfaAccessFibuBuchung> GetAfaFibuBuchungen(VallaliaDbConnection conn, IEnumerable<long> kontoNummern, List<uint> zrNrs, AfaAccessMandant mandant, int buchungsart)
        {
            if (mandant == null)
            {
                throw new ArgumentNullException(nameof(mandant));
            }
            var konten = new HashSet<long>(kontoNummern ?? Enumerable.Empty<long>());
            var result = new List<AfaAccessFibuBuchung>();
            if (konten.Count == 0 || zrNrs == null || zrNrs.Count == 0)
            {
                return result;
            }

            foreach (AfaAccessFibuBuchung buchung in LoadBuchungen(conn, mandant, zrNrs, buchungsart, null, null))
            {
                bool anlageImKonto = konten.Contains(buchung.KontoNummer);
                bool anlageImGegenkonto = konten.Contains(buchung.GegenKontoNummer);
                if (anlageImKonto || anlageImGegenkonto)
                {
                    buchung.AnlageKontoImGegenkonto = !anlageImKonto && anlageImGegenkonto;
                    result.Add(buchung);
                }
            }
            return result;
        }

        /// <summary>
        /// Die Buchungen der Zeiträume auf dem Anlagenkonto.
        /// </summary>
        public static List<AfaAccessFibuBuchung> GetAfaFibuBuchung(VallaliaDbConnection conn, AfaMandant mandant, List<uint> zrNrs, AfaWgKonto konto, Buchungsherkunft herkunft)
        {
            if (mandant == null)
            {
                throw new ArgumentNullException(nameof(mandant));
            }
            if (konto == null)
            {
                throw new ArgumentNullException(nameof(konto));
            }
            if (mandant.AfaAccessMandant == null || !long.TryParse(konto.KontoNummer, out long kontoNummer))
            {
                return new List<AfaAccessFibuBuchung>();
            }
            return GetAfaFibuBuchungen(conn, new[] { kontoNummer }, zrNrs, mandant.AfaAccessMandant, (int)herkunft);
        }

        /// <summary>
        /// Die Buchung mit der Erfassungsnummer im Zeitraum; null, wenn es sie nicht gibt.
        /// </summary>
        /// <param name="buchungsart">Art der Buchung wie bei <see cref="GetAfaFibuBuchungen"/>.</param>
        public static AfaAccessFibuBuchung GetAfaFibuBuchung(VallaliaDbConnection conn, AfaAccessMandant mandant, ulong erfassungsnummer, uint zrNr, int buchungsart)
        {
            if (mandant == null)
            {
                throw new ArgumentNullException(nameof(mandant));
            }
            return LoadBuchungen(conn, mandant, new List<uint> { zrNr }, buchungsart, (long)erfassungsnummer, null).FirstOrDefault();
        }

        /// <summary>
        /// Die Buchungen einer buchenden Anwendung (Herkunftskennzeichen, 90 = Anlagenbuchhaltung) ab dem Datum.
        /// </summary>
        public static List<AfaAccessFibuBuchung> GetFibuAbschreibungsBuchungenAbDatum(VallaliaDbConnection mandCon, AfaMandant mandant, int buchungsart, int kzHerkunft, DateTime abDatum)
        {
            if (mandant == null)
            {
                throw new ArgumentNullException(nameof(mandant));
            }
            AfaAccessMandant accessMandant = mandant.AfaAccessMandant ?? new AfaAccessMandant();
            uint mandantNummer = (uint)mandant.Nummer;
            return LoadBuchungen(mandCon, accessMandant, null, buchungsart, null, abDatum, mandantNummer)
                .Where(b => b.KzHerkunft == kzHerkunft)
                .ToList();
        }

        internal static IEnumerable<BuchungBilanzTypen> GetTypen(int buchungsart)
        {
            switch (buchungsart)
            {
                case 1:
                    return new[] { BuchungBilanzTypen.Finanzbuchhaltung };
                case 3:
                    return new[] { BuchungBilanzTypen.Finanzbuchhaltung, BuchungBilanzTypen.Handelsbilanz };
                case 4:
                    return new[] { BuchungBilanzTypen.Handelsbilanz };
                case 5:
                    return new[] { BuchungBilanzTypen.Steuerbilanz };
                default:
                    return null;
            }
        }

        private static List<AfaAccessFibuBuchung> LoadBuchungen(VallaliaDbConnection conn, AfaAccessMandant mandant, List<uint> zrNrs, int buchungsart, long? erfassungsnummer, DateTime? abDatum)
        {
            return LoadBuchungen(conn, mandant, zrNrs, buchungsart, erfassungsnummer, abDatum, mandant.Mand != null ? mandant.MandNummer : 0U);
        }

        /// <summary>
        /// Liest die nicht gelöschten Buchungen des Mandanten (in den Zeiträumen, ab dem Datum, mit der Nummer) samt den
        /// Nummern ihrer Konten.
        /// </summary>
        private static List<AfaAccessFibuBuchung> LoadBuchungen(VallaliaDbConnection conn, AfaAccessMandant mandant, List<uint> zrNrs, int buchungsart, long? erfassungsnummer, DateTime? abDatum, uint mandantNummer)
        {
            if (conn == null)
            {
                throw new ArgumentNullException(nameof(conn));
            }
            var result = new List<AfaAccessFibuBuchung>();
            // buchungbilanzbase selbst nicht: ihre Historie (Schema history) trägt denselben Namen, und IsTableInDatabase meldet
            // einen Namen in zwei Schemata nicht; wo Konten und Mandanten angelegt sind, sind es auch die Buchungen
            if (!VallaliaDbUtils.IsTableInDatabase(conn, "konto") || !VallaliaDbUtils.IsTableInDatabase(conn, "mandant"))
            {
                return result;
            }

            // die Buchungen tragen die Id des Mandanten: die kleinste des nicht gelöschten Mandanten mit der Nummer, wie
            // FibuAktivChecker.LoadMandantId sie für BuchenExtern findet
            var values = new List<object> { (long)mandantNummer };
            string sql = "SELECT b.id, b.nummer, b.belegdatum, b.betrag, b.sollhaben, b.typ, b.quelle, b.keinanlag, k.nummer, g.nummer"
                + " FROM buchungbilanzbase b LEFT JOIN konto k ON k.id = b.kontoid LEFT JOIN konto g ON g.id = b.gkontoid"
                + " WHERE b.mandantid = (SELECT MIN(m.id) FROM mandant m WHERE m.nummer = @MandantNr AND m.geloescht = FALSE) AND b.geloescht = FALSE";

            List<Zeitraum> zeitraeume = null;
            // Zeitraum 0 (ohne Zeitraumsdaten, wie auf einem Server) schränkt nicht nach dem Datum ein
            if (zrNrs != null && zrNrs.Any(nr => nr != 0))
            {
                zeitraeume = zrNrs.Distinct().Select(nr => mandant.MandZeitraeume?[nr]).Where(z => z != null).ToList();
                if (zeitraeume.Count == 0)
                {
                    return result;
                }
                sql += " AND b.belegdatum >= @Beginn AND b.belegdatum <= @Ende";
                values.Add(zeitraeume.Min(z => z.Beginn));
                values.Add(zeitraeume.Max(z => z.Ende));
            }
            if (abDatum.HasValue)
            {
                sql += " AND b.belegdatum >= @AbDatum";
                values.Add(abDatum.Value);
            }
            if (erfassungsnummer.HasValue)
            {
                sql += " AND b.nummer = @Nummer";
                values.Add(erfassungsnummer.Value);
            }
            sql += " ORDER BY b.belegdatum, b.nummer";

            var typen = GetTypen(buchungsart)?.ToList();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(conn, sql, values.ToArray()))
            {
                while (reader.Read())
                {
                    var typ = (BuchungBilanzTypen)Convert.ToInt32(reader.GetValue(5));
                    if (typen != null && !typen.Contains(typ))
                    {
                        continue;
                    }

                    DateTime datum = reader.GetDateTime(2);
                    Zeitraum zeitraum = zeitraeume != null
                        ? zeitraeume.FirstOrDefault(z => z.Beginn <= datum && datum <= z.Ende)
                        : mandant.MandZeitraeume?.GetZeitraumByDate(datum);
                    if (zeitraeume != null && zeitraum == null)
                    {
                        continue;
                    }

                    string konto = reader.IsDBNull(8) ? string.Empty : reader.GetString(8);
                    string gegenkonto = reader.IsDBNull(9) ? string.Empty : reader.GetString(9);
                    long.TryParse(konto, out long kontoNummer);
                    long.TryParse(gegenkonto, out long gegenkontoNummer);
                    var sollHaben = (SollHabenKennzeichen)Convert.ToInt32(reader.GetValue(4));
                    decimal betrag = Convert.ToDecimal(reader.GetValue(3));
                    var anlagenKonten = new HashSet<long>(mandant.AnlageKontenNummern);

                    result.Add(new AfaAccessFibuBuchung
                    {
                        BuchungsId = Convert.ToInt64(reader.GetValue(0)),
                        Erfassungsnummer = Convert.ToInt64(reader.GetValue(1)),
                        Datum = datum,
                        Betrag = betrag,
                        KontoBetrag = betrag,
                        GegenkontoBetrag = betrag,
                        KzSollHaben = sollHaben == SollHabenKennzeichen.Soll ? "S" : sollHaben == SollHabenKennzeichen.Haben ? "H" : string.Empty,
                        BuchungsArt = typ == BuchungBilanzTypen.Finanzbuchhaltung ? Buchungsarten.Fibu
                            : typ == BuchungBilanzTypen.Steuerbilanz ? Buchungsarten.Steuerbilanz : Buchungsarten.Handelsbilanz,
                        BuchungHbSb = typ == BuchungBilanzTypen.Steuerbilanz ? BetrachtungBilanz.Steuerbilanz : BetrachtungBilanz.Handelsbilanz,
                        KzHerkunft = Convert.ToInt32(reader.GetValue(6)) == (int)Buchungsquellen.Anlag ? KzHerkunftAnlag : 0,
                        KeineAnlagVerknuepfung = Convert.ToBoolean(reader.GetValue(7)),
                        ZrNr = zeitraum?.Nummer ?? 0U,
                        StrKontoNummer = konto,
                        StrGegenKontoNummer = gegenkonto,
                        KontoNummer = kontoNummer,
                        GegenKontoNummer = gegenkontoNummer,
                        HasAnlageKonto = anlagenKonten.Contains(kontoNummer) || anlagenKonten.Contains(gegenkontoNummer),
                        AnlageKontoImGegenkonto = !anlagenKonten.Contains(kontoNummer) && anlagenKonten.Contains(gegenkontoNummer),
                    });
                }
            }
            return result;
        }

        #endregion

        #region Wirtschaftsgutnummern der Access-Erfassungen

        /// <summary>Nimmt die Nummer des Wirtschaftsguts von der Erfassung des Access-Mandanten.</summary>
        public static void RemoveWgNummer(string laufwerk, AfaAccessMandant mandant, int zrNr, Buchungsarten herkunft, long erfassungsnummer)
        {
            if (mandant == null)
            {
                throw new ArgumentNullException(nameof(mandant));
            }
            using (var con = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, mandant.MandNummer, false))
            {
                RemoveWgNummer(con, zrNr, herkunft, erfassungsnummer);
            }
        }

        /// <summary>Nimmt die Nummer des Wirtschaftsguts von der Erfassung; ohne die Erfassungstabelle gibt es nichts zu tun.</summary>
        public static void RemoveWgNummer(VallaliaDbConnection mandCon, int zrNr, Buchungsarten herkunft, long erfassungsnummer)
        {
            string tabelle = GetErfassungsTabelle((uint)zrNr, herkunft);
            if (tabelle != null && VallaliaDbUtils.IsTableInDatabase(mandCon, tabelle))
            {
                VallaliaDataConnector.ExecuteNonQuery(mandCon, "UPDATE " + tabelle + " SET afawgnummer = 0 WHERE erfassungsnummer = @ErfNr", erfassungsnummer);
            }
        }

        /// <summary>Nimmt die Nummern der Wirtschaftsgüter von den Erfassungen (nach Zeitraum) der Herkunft.</summary>
        public static void RemoveWgNummern(VallaliaDbConnection mandCon, Buchungsarten herkunft, Dictionary<uint, List<int>> erfassungenJeZeitraum)
        {
            if (erfassungenJeZeitraum == null)
            {
                return;
            }
            foreach (KeyValuePair<uint, List<int>> zeitraum in erfassungenJeZeitraum)
            {
                foreach (int erfassungsnummer in zeitraum.Value)
                {
                    RemoveWgNummer(mandCon, (int)zeitraum.Key, herkunft, erfassungsnummer);
                }
            }
        }

        /// <summary>Schreibt die neue Nummer des Wirtschaftsguts an alle Erfassungen des Access-Mandanten, die die alte tragen.</summary>
        public static void UpdateWgNummer(string laufwerk, AfaAccessMandant mandant, long wgNummerAlt, long wgNummerNeu, ProgressChangedDelegate progressChanged, CancelDelegate cancellationPending)
        {
            if (mandant == null)
            {
                throw new ArgumentNullException(nameof(mandant));
            }
            if (mandant.MandZeitraeume == null || wgNummerAlt == wgNummerNeu)
            {
                return;
            }
            List<Zeitraum> zeitraeume = mandant.MandZeitraeume.Cast<Zeitraum>().ToList();
            using (var con = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, mandant.MandNummer, false))
            {
                for (int i = 0; i < zeitraeume.Count; i++)
                {
                    if (cancellationPending != null && cancellationPending())
                    {
                        return;
                    }
                    progressChanged?.Invoke("Wirtschaftsgutnummer in den Erfassungen ändern...", i * 100 / zeitraeume.Count);
                    foreach (Buchungsarten art in new[] { Buchungsarten.Fibu, Buchungsarten.Handelsbilanz, Buchungsarten.JVZ, Buchungsarten.Steuerbilanz })
                    {
                        string tabelle = GetErfassungsTabelle(zeitraeume[i].Nummer, art);
                        if (VallaliaDbUtils.IsTableInDatabase(con, tabelle))
                        {
                            VallaliaDataConnector.ExecuteNonQuery(con, "UPDATE " + tabelle + " SET afawgnummer = @Neu WHERE afawgnummer = @Alt", wgNummerNeu, wgNummerAlt);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Nimmt die Buchung aus den Erfassungen ohne Wirtschaftsgut (Tabelle erfassungenohnewg der Access-Mandanten), damit
        /// sie wieder einem Wirtschaftsgut zugeordnet werden kann.
        /// </summary>
        public static void DeleteAusErfassungenohnewg(VallaliaDbConnection mandCon, AfaAccessFibuBuchung buchung)
        {
            if (buchung == null)
            {
                throw new ArgumentNullException(nameof(buchung));
            }
            if (VallaliaDbUtils.IsTableInDatabase(mandCon, "erfassungenohnewg"))
            {
                VallaliaDataConnector.ExecuteNonQuery(mandCon, "DELETE FROM erfassungenohnewg WHERE erfnr = @ErfNr AND zrnr = @ZrNr AND buchungsart = @Buchungsart",
                    buchung.Erfassungsnummer, (long)buchung.ZrNr, GetAccessBuchungsart(buchung.BuchungsArt));
            }
        }

        /// <summary>Nummer der Buchungsart in den Access-Mandanten: 1 Finanzbuchhaltung, 3 Handelsbilanz, 4 JVZ, 5 Steuerbilanz; 0 sonst.</summary>
        private static int GetAccessBuchungsart(Buchungsarten herkunft)
        {
            switch (herkunft)
            {
                case Buchungsarten.Fibu:
                case Buchungsarten.Vollbuchfuehrung:
                    return 1;
                case Buchungsarten.Handelsbilanz:
                case Buchungsarten.Bilanzbuchung:
                    return 3;
                case Buchungsarten.JVZ:
                    return 4;
                case Buchungsarten.Steuerbilanz:
                case Buchungsarten.Sonderbilanzbuchung:
                    return 5;
                default:
                    return 0;
            }
        }

        /// <summary>Name der Erfassungstabelle des Zeitraums (z. B. erfassungenbilanz0007); null für andere Herkünfte.</summary>
        private static string GetErfassungsTabelle(uint zrNr, Buchungsarten herkunft)
        {
            switch (GetAccessBuchungsart(herkunft))
            {
                case 1:
                    return $"erfassungen{zrNr:0000}";
                case 3:
                    return $"erfassungenbilanz{zrNr:0000}";
                case 4:
                    return $"erfassungenbilanzjvz{zrNr:0000}";
                case 5:
                    return $"erfassungenbilanzst{zrNr:0000}";
                default:
                    return null;
            }
        }

        #endregion
    }
}
