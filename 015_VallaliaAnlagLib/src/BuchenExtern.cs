using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Vallalia.Data;
using Vallalia.Rechnungswesen;

namespace Vallalia.Interop.Fibu
{
    /// <summary>
    /// Bucht in die Finanzbuchhaltung eines Mandanten von außen (Anlagenbuchhaltung, Zahlungsverkehr): eine Buchung wird als
    /// Parameterzeile <c>schluessel=wert</c> übergeben (Werte mit Leerzeichen in einfachen Hochkommas) und als
    /// <see cref="BuchungBilanz"/> in der Mandantendatenbank gespeichert, wie die Finanzbuchhaltung bucht: als Jahresverkehrszahl
    /// im Wirtschaftsjahr des Belegdatums, die gespeicherten Kontenwerte nachgeführt. Konten, Steuerschlüssel, Kostenstellen und
    /// Kostenträger werden über ihre Nummer gefunden. Die Erfassungsnummer ist die Nummer der Buchung.
    /// </summary>
    public sealed class BuchenExtern : IDisposable
    {
        private readonly VallaliaDbConnection connection;
        private readonly bool ownConnection;
        private readonly ManagerPool pool;
        private readonly long mandantId;
        private readonly short buchungsart;
        private readonly int zeitraum;

        public BuchenExtern(string laufwerk, uint mandantNr, short buchungsart, int zeitraum)
            : this(laufwerk, new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, mandantNr), true, mandantNr, buchungsart, zeitraum)
        {
        }

        /// <summary>Bucht in den Zeitraum, in dem <paramref name="datum"/> liegt (der Monat als Jahr*100+Monat).</summary>
        public BuchenExtern(string laufwerk, uint mandantNr, short buchungsart, DateTime datum)
            : this(laufwerk, mandantNr, buchungsart, datum.Year * 100 + datum.Month)
        {
        }

        /// <summary>Bucht über eine schon geöffnete Verbindung zur Mandantendatenbank.</summary>
        public BuchenExtern(string laufwerk, VallaliaDbConnection connection, uint mandantNr, short buchungsart, int zeitraum)
            : this(laufwerk, connection, false, mandantNr, buchungsart, zeitraum)
        {
        }

        private BuchenExtern(string laufwerk, VallaliaDbConnection connection, bool ownConnection, uint mandantNr, short buchungsart, int zeitraum)
        {
            this.connection = connection ?? throw new ArgumentNullException(nameof(connection));
            this.ownConnection = ownConnection;
            this.pool = new ManagerPool(laufwerk, connection);
            // die Buchungen gehören dem Mandanten mit der Nummer: seine Datenbank-Id
            this.mandantId = FibuAktivChecker.LoadMandantId(this.pool, (int)mandantNr);
            this.buchungsart = buchungsart;
            this.zeitraum = zeitraum;
        }

        public short Buchungsart
        {
            get { return this.buchungsart; }
        }

        /// <summary>
        /// The client's connection the bookings go through (063's clearing records are written beside them).
        /// </summary>
        public VallaliaDbConnection Connection
        {
            get { return this.connection; }
        }

        public int Zeitraum
        {
            get { return this.zeitraum; }
        }

        /// <summary>
        /// Speichert die Buchung der Parameterzeile.
        /// </summary>
        /// <param name="parameter">z. B. <c>betrag=12,50 sh=H sts=99 konto=0410 gegenkonto=4830 datum=31.12.2026 text='AfA'</c></param>
        /// <param name="kzHerkunft">Herkunftskennzeichen der buchenden Anwendung (90 = Anlagenbuchhaltung).</param>
        /// <param name="fehler">Die Fehler, wenn nicht gebucht wurde; sonst leer.</param>
        /// <param name="erfassungsnummer">Die Erfassungsnummer, unter der gebucht wird (eine gelöschte wird wieder belegt); 0 vergibt die nächste.</param>
        /// <returns>Die Erfassungsnummer der Buchung, 0 bei Fehlern.</returns>
        public int Buchen(string parameter, short kzHerkunft, ref string[] fehler, int erfassungsnummer = 0)
        {
            var errors = new List<string>();
            Dictionary<string, string> werte = Parse(parameter ?? string.Empty);

            var buchung = new BuchungBilanz
            {
                MandantId = this.mandantId,
                // der Buchungstyp, unter dem AccessDataManager die Buchungen der Buchungsart liest (BA 4 Handelsbilanz, 5 Steuerbilanz)
                Typ = Vallalia.Anlag.Lib.AccessDataManager.GetTypen(this.buchungsart)?.First() ?? BuchungBilanzTypen.Finanzbuchhaltung,
                BetragTyp = BuchungswertKennzeichen.JVZ,
                Quelle = kzHerkunft == 90 ? Buchungsquellen.Anlag : Buchungsquellen.Unbekannt,
            };

            if (!werte.TryGetValue("betrag", out string betrag) || !TryParseBetrag(betrag, out decimal wert))
                errors.Add("Kein gültiger Betrag: " + betrag);
            else
                buchung.Betrag = wert;

            werte.TryGetValue("sh", out string sh);
            if (string.Equals(sh, "S", StringComparison.OrdinalIgnoreCase))
                buchung.SollHaben = SollHabenKennzeichen.Soll;
            else if (string.Equals(sh, "H", StringComparison.OrdinalIgnoreCase))
                buchung.SollHaben = SollHabenKennzeichen.Haben;
            else
                errors.Add("Kein gültiges Soll/Haben-Kennzeichen: " + sh);

            if (!werte.TryGetValue("datum", out string datum) || !TryParseDatum(datum, out DateTime belegdatum))
                errors.Add("Kein gültiges Datum: " + datum);
            else
            {
                buchung.Belegdatum = belegdatum;
                // das Wirtschaftsjahr des Mandanten, in dem das Belegdatum liegt (ohne eines bleibt die Buchung ohne Wirtschaftsjahr)
                buchung.WirtschaftsjahrId = this.pool.GetManager<DrariRia.WirtschaftsjahrManager>()
                    .LoadWirtschaftsjahrIds(this.mandantId, belegdatum, belegdatum).FirstOrDefault();
            }

            buchung.KontoId = FindId("konto", "Konto", werte, errors, true);
            buchung.GKontoId = FindId("gegenkonto", "Konto", werte, errors, true);
            if (werte.TryGetValue("sts", out string sts) && sts != "99" && sts.Length > 0)
                buchung.SteuerschluesselId = FindId("sts", "Steuerschluessel", werte, errors, false);
            buchung.KostenstelleId = FindId("solmerex", "Kostenstelle", werte, errors, false);
            buchung.KostentraegerId = FindId("ktr", "Kostenstelle", werte, errors, false);

            if (werte.TryGetValue("text", out string text))
                buchung.Zusatztext = text;
            if (werte.TryGetValue("beleg", out string beleg))
                buchung.Belegnummer = beleg;

            if (errors.Count > 0)
            {
                fehler = errors.ToArray();
                return 0;
            }

            this.pool.GetManager<BuchungBilanzBaseManager>().LoadList(new[] { -1L });
            buchung.Nummer = erfassungsnummer != 0
                ? erfassungsnummer
                : VallaliaDataConnector.ExecuteScalarLong(this.connection,
                    "SELECT COALESCE(MAX(nummer), 0) + 1 FROM " + BuchungBilanzBaseManager.StandardFromList + " WHERE mandantid = @MandantId",
                    this.mandantId);
            this.pool.GetManager<BuchungBilanzBaseManager>().Save(buchung);
            BerechneKontenwerte(new[] { buchung });
            fehler = new string[0];
            return (int)buchung.Nummer;
        }

        /// <summary>Löscht die Buchungen mit der Erfassungsnummer.</summary>
        /// <returns><c>true</c>, wenn es eine nicht gelöschte Buchung mit der Nummer gab.</returns>
        public bool Loeschen(int erfassungsnummer)
        {
            var manager = this.pool.GetManager<BuchungBilanzBaseManager>();
            manager.LoadList(new[] { -1L });
            object[] ids = ReadIds("SELECT id FROM " + BuchungBilanzBaseManager.StandardFromList
                + " WHERE mandantid = @MandantId AND nummer = @Nummer AND geloescht = FALSE", this.mandantId, (long)erfassungsnummer);
            List<BuchungBilanz> buchungen = ids.Length == 0 ? new List<BuchungBilanz>()
                : this.pool.GetManager<BuchungBilanzManager>().LoadBuchungenBilanz<BuchungBilanz>(ids.Select(Convert.ToInt64)).Values.ToList();
            bool removed = false;
            foreach (object id in ids)
                removed |= manager.RemoveExisting(Convert.ToInt64(id));
            BerechneKontenwerte(buchungen);
            return removed;
        }

        /// <summary>
        /// Führt die gespeicherten Kontenwerte der Konten und Monate der Buchungen nach, wie der BuchungBilanzManager beim
        /// Speichern einer Buchung (<see cref="BuchungBilanzManager.CheckDoCalculateKontenwerte"/>).
        /// </summary>
        private void BerechneKontenwerte(ICollection<BuchungBilanz> buchungen)
        {
            this.pool.GetManager<BuchungBilanzManager>().CheckDoCalculateKontenwerte(buchungen,
                buchungen.SelectMany(b => b.GetAllKontenIds()).Distinct().ToList(),
                buchungen.SelectMany(b => KontenwertManager.WjYearMonth.GetKontenwertYearMonth(b, true)).Distinct().ToList());
        }

        public void Dispose()
        {
            if (this.ownConnection)
                this.connection.Dispose();
        }

        /// <summary>Zerlegt die Parameterzeile in Schlüssel (klein geschrieben) und Werte.</summary>
        internal static Dictionary<string, string> Parse(string parameter)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            int i = 0;
            while (i < parameter.Length)
            {
                while (i < parameter.Length && char.IsWhiteSpace(parameter[i]))
                    i++;
                int gleich = parameter.IndexOf('=', i);
                if (i >= parameter.Length || gleich < 0)
                    break;
                string key = parameter.Substring(i, gleich - i).Trim();
                i = gleich + 1;
                var value = new StringBuilder();
                if (i < parameter.Length && parameter[i] == '\'')
                {
                    int ende = parameter.IndexOf('\'', i + 1);
                    if (ende < 0)
                        ende = parameter.Length;
                    value.Append(parameter, i + 1, ende - i - 1);
                    i = ende + 1;
                }
                else
                {
                    while (i < parameter.Length && !char.IsWhiteSpace(parameter[i]))
                        value.Append(parameter[i++]);
                }
                result[key] = value.ToString();
            }
            return result;
        }

        private static bool TryParseBetrag(string text, out decimal betrag)
        {
            return decimal.TryParse((text ?? string.Empty).Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out betrag);
        }

        private static bool TryParseDatum(string text, out DateTime datum)
        {
            return DateTime.TryParseExact(text, new[] { "dd.MM.yyyy", "d.M.yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out datum)
                || DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out datum);
        }

        /// <summary>Die Id des Stammsatzes (Konto, Steuerschlüssel, Kostenstelle), dessen Nummer der Parameter nennt; 0 ohne Parameter.</summary>
        private long FindId(string key, string tabelle, Dictionary<string, string> werte, List<string> errors, bool required)
        {
            if (!werte.TryGetValue(key, out string nummer) || nummer.Length == 0 || nummer == "0")
            {
                if (required)
                    errors.Add("Parameter " + key + " fehlt.");
                return 0;
            }

            object wert = nummer;
            if (tabelle != "Konto")
            {
                if (!long.TryParse(nummer, out long zahl))
                {
                    errors.Add(tabelle + " " + nummer + " ist keine Nummer.");
                    return 0;
                }
                wert = tabelle == "Steuerschluessel" ? (object)(int)zahl : zahl;
            }

            object[] ids;
            try
            {
                // ein Konto des Mandanten vor einem gleich nummerierten des Archivs; die Nummer ohne führende Nullen, wie die
                // Anlagenbuchhaltung sie als Zahl übergibt (0490 als 490)
                ids = tabelle == "Konto"
                    ? ReadIds("SELECT id FROM konto WHERE TRIM(LEADING '0' FROM nummer) = @Nummer AND geloescht = FALSE ORDER BY mandantid = @MandantId DESC, id", nummer.TrimStart('0'), this.mandantId)
                    : ReadIds("SELECT id FROM " + tabelle.ToLowerInvariant() + " WHERE nummer = @Nummer AND geloescht = FALSE ORDER BY id", wert);
            }
            catch (Exception ex) when (ex is System.Data.Common.DbException || ex is VallaliaDbException)
            {
                ids = new object[0];
            }
            if (ids.Length == 0)
            {
                errors.Add(tabelle + " " + nummer + " ist nicht angelegt.");
                return 0;
            }
            return Convert.ToInt64(ids[0]);
        }

        private object[] ReadIds(string sql, params object[] values)
        {
            var ids = new List<object>();
            using (var reader = VallaliaDataConnector.ExecuteReader(this.connection, sql, values))
            {
                while (reader.Read())
                    ids.Add(reader.GetValue(0));
            }
            return ids.ToArray();
        }
    }
}
