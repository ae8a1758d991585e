using Vallalia.Archiv.Kontenzuordnung;
using Vallalia.Config;
using Vallalia.Context;
using Vallalia.Data;
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Kreditlimit auf dem Mandanten
    /// </summary>
    [Serializable]
    public class MandKreditlimit
    {
        /// <summary>
        /// When set, results are cached per period number and account and are only discarded by
        /// Clear or reloading.
        /// </summary>
        private bool cacheKreditInfos;
        private bool krediteLoaded;
        private readonly Mandant mand;
        private readonly MandKredite kredite;
        private readonly Dictionary<uint, Dictionary<ulong, MandKreditInfo>> cachedInfos;

        /// <summary>
        /// Neue Kreditlimitliste erstellen
        /// </summary>
        /// <param name="mand">Mandant dem diese Liste gehört</param>
        public MandKreditlimit(Mandant mand)
        {
            this.mand = mand;
            this.kredite = new MandKredite();
            this.cachedInfos = new Dictionary<uint, Dictionary<ulong, MandKreditInfo>>();
        }

        /// <summary>
        /// Gibt an ob die Liste geladen wurde oder nicht
        /// </summary>
        public bool KrediteLoaded => this.krediteLoaded;

        public bool CacheKreditInfos
        {
            get => this.cacheKreditInfos;
            set => this.cacheKreditInfos = value;
        }

        /// <summary>
        /// Lädt Kreditlimite mit Standardlaufwerk.
        /// </summary>
        [System.Obsolete("Überladung mit Laufwerk verwenden.")]
        public void LoadKredite()
        {
            this.LoadKredite(Winmenue.ZentralesLaufwerk);
        }

        /// <summary>
        /// Lädt Kreditlimite aus der MandantenDB
        /// </summary>
        /// <param name="laufwerk">Laufwerk auf dem die Daten stehen</param>
        public void LoadKredite(string laufwerk)
        {
            using VallaliaDbConnection mandRew = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Rechnungswesen, mand.Nummer, true);
            LoadKredite(mandRew);
        }

        /// <summary>
        /// Lädt die Kreditlimite aus der REW-Datenbank des Mandanten
        /// </summary>
        /// <param name="mandRew">REW-Datenbank des Mandanten</param>
        public void LoadKredite(VallaliaDbConnection mandRew)
        {
            // Clear also empties the info cache, so results computed from earlier limits are not
            // reused.
            this.Clear();
            foreach (MandKredit mk in LoadKreditLimits(mandRew))
                this.kredite.Add(mk);
            this.krediteLoaded = true;
        }

        /// <summary>
        /// Lädt die Kreditlimite aus der REW-Datenbank des Mandanten
        /// </summary>
        /// <param name="mand">REW-Datenbank des Mandanten</param>        
        [CLSCompliant(false)]
        public static Kreditlimite LoadKreditLimite(VallaliaDbConnection mand)
        {
            // Reads the limits without storing them in this instance.
            return new Kreditlimite(LoadKreditLimits(mand));
        }

        /// <summary>
        /// Löscht die geladenen Kredite
        /// </summary>
        public void Clear()
        {
            this.kredite.Clear();
            this.cachedInfos.Clear();
            this.krediteLoaded = false;
        }

        /// <summary>
        /// Gibt Informationen über die Anzahl der Tage in denen das Konto auf Grund der mit 
        /// Zinsen verbundenen Belegungen im Min und Max liegt.
        /// </summary>
        /// <param name="stichtag">StichTag für den die Zinsen zum Stichtag ermittelt werden müssen</param>
        /// <param name="konto">Kontonummer</param>
        /// <returns>Informationen über die Anzahl der Tage in denen das Konto auf Grund der mit Zinsen verbundenen Belegungen im Min und Max liegt.</returns>
		[System.Obsolete("Überladung mit Laufwerk verwenden.")]
		[CLSCompliant(false)]
        public MandKreditInfo GetKreditInfo(System.DateTime stichtag, ulong konto)
        {
            return GetKreditInfo(Winmenue.ZentralesLaufwerk, stichtag, konto);
        }

        /// <summary>
        /// Gibt Informationen über die Anzahl der Tage in denen das Konto auf Grund der mit 
        /// Zinsen verbundenen Belegungen im Min und Max liegt.
        /// </summary>
        /// <param name="laufwerk">Laufwerk auf dem die Daten stehen</param>
        /// <param name="stichtag">StichTag für den die Zinsen zum Stichtag ermittelt werden müssen</param>
        /// <param name="konto">Kontonummer</param>
        /// <returns>Informationen über die Anzahl der Tage in denen das Konto auf Grund der mit Zinsen verbundenen Belegungen im Min und Max liegt.</returns>
		[CLSCompliant(false)]
        public MandKreditInfo GetKreditInfo(string laufwerk, System.DateTime stichtag, ulong konto)
        {
            using VallaliaDbConnection mandRew = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Rechnungswesen, mand.Nummer, true);
            return GetKreditInfo(mandRew, stichtag, konto);
        }

        /// <summary>
        /// Gibt Informationen über die Anzahl der Tage in denen das Konto auf Grund der mit 
        /// Zinsen verbundenen Belegungen im Min und Max liegt.
        /// </summary>
        /// <param name="mandRew">REW-Datenbank des Mandanten</param>                                
        /// <param name="stichtag">StichTag für den die Zinsen zum Stichtag ermittelt werden müssen</param>
        /// <param name="konto">Kontonummer</param>
        /// <returns>Informationen über die Anzahl der Tage in denen das Konto auf Grund der mit Zinsen verbundenen Belegungen im Min und Max liegt.</returns>
		[CLSCompliant(false)]
        public MandKreditInfo GetKreditInfo(VallaliaDbConnection mandRew, System.DateTime stichtag, ulong konto)
        {
            if (!mand.Rechnungswesen.ZeitraeumeGeladen)
                MandantenManager.LoadZeitraeume(mandRew, mand);

            // Throws if the key date lies in no fiscal year of the client.
            Zeitraum zeitraum = mand.Rechnungswesen.Wirtschaftsjahre.GetZeitraumByDate(stichtag);
            if (zeitraum == null)
                throw new System.ApplicationException("Zeitraum für " + stichtag.ToString("dd.MM.yyyy") + " beim Mandanten nicht gefunden.");

            return GetKreditInfo(mandRew, zeitraum, konto);
        }

        /// <summary>
        /// Gibt Informationen über die Anzahl der Tage in denen das Konto auf Grund der mit 
        /// Zinsen verbundenen Belegungen im Min und Max liegt.
        /// </summary>
        /// <param name="zr">Zeitraum</param>
        /// <param name="konto">Kontonummer</param>
        /// <returns>Informationen über die Anzahl der Tage in denen das Konto auf Grund der mit Zinsen verbundenen Belegungen im Min und Max liegt.</returns>
		[System.Obsolete("Überladung mit Laufwerk verwenden.")]
		[CLSCompliant(false)]
        public MandKreditInfo GetKreditInfo(Zeitraum zr, ulong konto)
        {
            return GetKreditInfo(Winmenue.ZentralesLaufwerk, zr, konto);
        }

        /// <summary>
        /// Gibt Informationen über die Anzahl der Tage in denen das Konto auf Grund der mit 
        /// Zinsen verbundenen Belegungen im Min und Max liegt.
        /// </summary>
        /// <param name="laufwerk">Laufwerk auf dem die Daten stehen</param>
        /// <param name="zr">Zeitraum</param>
        /// <param name="konto">Kontonummer</param>
        /// <returns>Informationen über die Anzahl der Tage in denen das Konto auf Grund der mit Zinsen verbundenen Belegungen im Min und Max liegt.</returns>
		[CLSCompliant(false)]
        public MandKreditInfo GetKreditInfo(string laufwerk, Zeitraum zr, ulong konto)
        {
            using VallaliaDbConnection mandRew = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Rechnungswesen, mand.Nummer, true);
            return GetKreditInfo(mandRew, zr, konto);
        }

        /// <summary>
        /// Gibt Informationen über die Anzahl der Tage in denen das Konto auf Grund der mit 
        /// Zinsen verbundenen Belegungen im Min und Max liegt.
        /// </summary>
        /// <param name="mandRew">REW-Datenbank des Mandanten</param>        
        /// <param name="zr">Zeitraum</param>
        /// <param name="konto">Kontonummer</param>
        /// <returns>Informationen über die Anzahl der Tage in denen das Konto auf Grund der mit Zinsen verbundenen Belegungen im Min und Max liegt.</returns>
		[CLSCompliant(false)]
        public MandKreditInfo GetKreditInfo(VallaliaDbConnection mandRew, Zeitraum zr, ulong konto)
        {
            MandKreditSalden salden = new MandKreditSalden();
            // Fetched before loading as well, because the loaded limits replace this list; it is
            // fetched again after LoadKredite.
            MandKredite kredite = this.Kredite.GetKonto(konto);

            // A cached result is returned before the limits are loaded or the bookings read.
            if (this.CacheKreditInfos && this.cachedInfos.ContainsKey(zr.Nummer) && this.cachedInfos[zr.Nummer].ContainsKey(konto))
                return this.cachedInfos[zr.Nummer][konto];

            if (!this.KrediteLoaded)
            {
                this.LoadKredite(mandRew);
                kredite = this.Kredite.GetKonto(konto);
            }

            string tabName = "Erfassungen" + zr.Nummer.ToString("0000");
            // The table check always uses the central drive, whatever drive the connection points
            // to.
            if (DbChecker.CheckTables(Winmenue.ZentralesLaufwerk, VallaliaDbTypEnum.Rechnungswesen, mand.Nummer,
                new string[] { tabName }, new string[] { "Erfassungen" }, "rew.tdf", false))
            {
                string sql = "SELECT Datum1, Konto, Gegenkonto, SUM(Kontobetrag), SUM(Gegenkontobetrag) FROM " +
                    tabName + " WHERE Konto=@Konto OR Gegenkonto=@Gegenkonto GROUP BY Datum1, Konto, Gegenkonto";
                using DbDataReader reader = VallaliaDataConnector.ExecuteReader(mandRew, sql, (uint)konto, (uint)konto);
                while (reader.Read())
                {
                    DateTime datum1 = VallaliaSQLValues.GetDateTime(reader, 0);
                    ulong konto1 = VallaliaSQLValues.GetULong(reader, 1);
                    ulong gegenkonto1 = VallaliaSQLValues.GetULong(reader, 2);
                    decimal betrag = 0;

                    // A row counts the booking amount when the account is on the debit side and
                    // the contra amount otherwise; a row where both sides are the account uses
                    // only the first.
                    if (konto1 == konto)
                        betrag = VallaliaSQLValues.GetDecimal(reader, 3);
                    else
                        betrag = VallaliaSQLValues.GetDecimal(reader, 4);

                    if (!salden.ExistsSaldo(konto, datum1))
                        salden.Add(new MandKreditSaldo(konto, datum1, 0));
                    salden[konto, datum1].Betrag += betrag;
                }
            }
            else
                throw new System.ApplicationException("Prüfung der Tabelle '" + tabName + "' bei Mandant '" + mand.Nummer.ToString() + "' war nicht erfolgreich.");

            // Gives every day of the period a balance and a limit entry, so the daily lookup below
            // always finds element 0.
            for (DateTime date = zr.Beginn; date <= zr.Ende; date = date.AddDays(1))
            {
                if (!salden.ExistsSaldo(konto, date))
                    salden.Add(new MandKreditSaldo(konto, date, 0));

                if (!kredite.ExistsStichtag(date))
                    kredite.Add(new MandKredit(konto, date, 0, 0, 0, 0, 0));
            }

            decimal saldo = 0;
            salden.SortASCDatum1();
            // Turns daily movements into running balances; e.g. movements 100, -30, 0 on three
            // days become 100, 70, 70.
            foreach (MandKreditSaldo s in salden)
            {
                saldo += s.Betrag;
                s.Betrag = saldo;
            }

            MandKredit currentKredit = null;
            // Must be ascending so that each placeholder day takes the last real limit before it;
            // days before the first limit keep zero.
            kredite.SortASCStichtag();
            foreach (MandKredit k in kredite)
            {
                if (k.Betrag != 0 || k.BetragUeberziehung != 0 || k.ZinsSatz != 0 || k.ZinsSatzGuthaben != 0 || k.ZinsSatzUeberziehung != 0)
                    currentKredit = k;
                else if (currentKredit != null)
                {
                    k.Betrag = currentKredit.Betrag;
                    k.BetragUeberziehung = currentKredit.BetragUeberziehung;
                    k.ZinsSatz = currentKredit.ZinsSatz;
                    k.ZinsSatzGuthaben = currentKredit.ZinsSatzGuthaben;
                    k.ZinsSatzUeberziehung = currentKredit.ZinsSatzUeberziehung;
                }
                else
                {
                    k.Betrag = 0;
                    k.BetragUeberziehung = 0;
                    k.ZinsSatz = 0;
                    k.ZinsSatzGuthaben = 0;
                    k.ZinsSatzUeberziehung = 0;
                }
            }

            ushort ueberLaufend = 0;
            ushort nichtLaufend = 0;
            ushort ueberTage = 0;
            ushort ueberZusammenhaengendeTage = 0;
            ushort ueberZusammenhaengendeIntervall = 0;
            ushort nichtTage = 0;
            ushort nichtZusammenhaengendeTage = 0;
            ushort nichtZusammenhaengendeIntervall = 0;
            for (DateTime date = zr.Beginn; date <= zr.Ende; date = date.AddDays(1))
            {
                // Limit plus running balance; e.g. a limit of 5000 and a balance of -6000 give
                // -1000, which counts as a day over the limit.
                saldo = kredite.GetStichtag(date)[0].Betrag + salden[konto, date].Betrag;

                if (saldo < 0)
                {
                    ++ueberTage;
                    ++ueberLaufend;
                }
                else
                {
                    if (ueberLaufend > ueberZusammenhaengendeTage)
                    {
                        ueberZusammenhaengendeTage = ueberLaufend;
                        ++ueberZusammenhaengendeIntervall;
                    }
                    ueberLaufend = 0;
                }

                if (saldo > 0)
                {
                    ++nichtTage;
                    ++nichtLaufend;
                }
                else
                {
                    if (nichtLaufend > nichtZusammenhaengendeTage)
                    {
                        nichtZusammenhaengendeTage = nichtLaufend;
                        ++nichtZusammenhaengendeIntervall;
                    }
                    nichtLaufend = 0;
                }
            }

            // Closes a run that lasts to the end of the period.
            if (ueberLaufend > ueberZusammenhaengendeTage)
            {
                ueberZusammenhaengendeTage = ueberLaufend;
                ++ueberZusammenhaengendeIntervall;
            }

            if (nichtLaufend > nichtZusammenhaengendeTage)
            {
                nichtZusammenhaengendeTage = nichtLaufend;
                ++nichtZusammenhaengendeIntervall;
            }

            var mandKreditInfo = new MandKreditInfo(konto, ueberTage, ueberZusammenhaengendeTage, ueberZusammenhaengendeIntervall,
                nichtTage, nichtZusammenhaengendeTage, nichtZusammenhaengendeIntervall);

            // Stores only when caching is on; the lookup at the start needs the same flag.
            if (CacheKreditInfos)
            {
                if (!this.cachedInfos.ContainsKey(zr.Nummer))
                    this.cachedInfos[zr.Nummer] = new Dictionary<ulong, MandKreditInfo>();
                this.cachedInfos[zr.Nummer][konto] = mandKreditInfo;
            }

            return mandKreditInfo;
        }

        /// <summary>
        /// Alle geladenen Kreditlimite
        /// </summary>
        public MandKredite Kredite => this.kredite;

        /// <summary>
        /// Ladet Kreditlimite aus der REW-Datenbank
        /// </summary>
        /// <param name="mand">REW-Datenbank des Mandanten</param>      
        /// <returns>Alle Kreditlimite des Mandanten</returns>
        private static IEnumerable<MandKredit> LoadKreditLimits(VallaliaDbConnection mand)
        {
            using DbDataReader reader = VallaliaDataConnector.ExecuteReader(mand, "SELECT Kontonummer, Stichtag, Betrag, ZinsSatz, ZinsSatzGuthaben, ZinsSatzUeberziehung, BetragUeberziehung FROM Kreditlimit ORDER BY Stichtag DESC");
            while (reader.Read())
                yield return new MandKredit(
                    VallaliaSQLValues.GetULong(reader, 0),
                    VallaliaSQLValues.GetDateTime(reader, 1),
                    VallaliaSQLValues.GetDecimal(reader, 2),
                    VallaliaSQLValues.GetDecimal(reader, 3),
                    VallaliaSQLValues.GetDecimal(reader, 4),
                    VallaliaSQLValues.GetDecimal(reader, 5),
                    VallaliaSQLValues.GetDecimal(reader, 6)
                );
        }
    }
}
