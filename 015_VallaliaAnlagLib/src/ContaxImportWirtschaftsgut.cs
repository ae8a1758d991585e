using Vallalia.Stamm;
using System;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Repräsentiert ein eindeutiges Wirtschaftsgut aus der ContaxImport Datei.
    /// Kann für die Steuerbilanz und die Handelsbilanz Buchungen besitzen. 
    /// </summary>
    [System.Serializable]
    public class ContaxImportWirtschaftsgut
    {
        private ContaxBuchungCollection buchungen;
        /// <summary>
        /// Sammlung der ContaxBuchungen für die Steuerbilanz 
        /// und die Handelsbilanz zu diesem Wirtschaftsgut.
        /// </summary>
        public ContaxBuchungCollection Buchungen
        {
            get { return buchungen; }
        }

        ContaxWirtschaftsjahr wj;
        /// <summary>
        /// WirtschaftsJahr aus dem die Daten übernommen werden
        /// </summary>
        public ContaxWirtschaftsjahr UebernahmeAusWirtschaftsjahr
        {
            get { return wj; }
        }

        public ContaxAfaArt VerknuepfungAfaArt { get; set; }

        /// <summary>
        /// gibt an ob ein afaArtWechsel durchgeführt werden sollte
        /// </summary>
        public bool WechselAfaArt { get; set; }

        /// <summary>
        /// Übernahmedatum
        /// </summary>
        public DateTime UebernahmeDatum { get; set; }

        /// <summary>
        /// Berater aus ContaxImport
        /// </summary>
        public int Berater { get; set; }

        /// <summary>
        /// Mandant aus ContaxImport
        /// </summary>
        public int Mandant { get; set; }

        /// <summary>
        /// Filiale aus ContaxImport
        /// </summary>
        public int Filiale { get; set; }

        /// <summary>
        /// Buchungsjahr aus ContaxImport
        /// </summary>
        public int Buchungsjahr { get; set; }

        /// <summary>
        /// Eindeutige Inventarnummer - Kriterium des 
        /// Wirtscaftsgutes
        /// </summary>
        public int Inventarnummer { get; set; }

        /// <summary>
        /// Gruppennummer / AfaArt aus ContaxImport
        /// </summary>
        public int Gruppennummer { get; set; }

        /// <summary>
        /// Satzart aus ContaxImport
        /// </summary>
        public ContaxSatzart Satzart { get; set; }

        /// <summary>
        /// Bezeichnung des Wirtschaftsgutes aus ContaxImport
        /// </summary>
        public string Bezeichnung { get; set; }

        /// <summary>
        /// Zusatztext für das Wirtschaftsgut aus ContaxImport
        /// </summary>
        public string Zusatztext { get; set; }

        /// <summary>
        /// Konto aus ContaxImport
        /// </summary>
        public int Konto { get; set; }

        /// <summary>
        /// Gegenkonto aus ContaxImport
        /// </summary>
        public int Gegenkonto { get; set; }

        /// <summary>
        /// ermittelte Kontonummer aus der Kontenzuordnungstabelle 
        /// anhand der Gruppenummer aus dem Contaximport. Wenn
        /// nichts gefunden worden ist, wird die Kontonummer als 
        /// Nullkonto angelegt.
        /// </summary>
        public int KontoVallalia { get; set; }

        /// <summary>
        /// ermittelte Gegenkontonummer aus der Kontenzuordnungstabelle 
        /// anhand der Gruppenummer aus dem Contaximport. Wenn
        /// nichts gefunden worden ist, so ist die Gegenkontonummer auch das
        /// Nullkonto
        /// </summary>
        public int GegenkontoVallalia { get; set; }

        /// <summary>
        /// Kostenstelle
        /// </summary>
        public int Kostenstelle { get; set; }

        /// <summary>
        /// Kostenstelle_Bab
        /// </summary>
        public int Kostenstelle_Bab { get; set; }

        /// <summary>
        /// Kostenträger
        /// </summary>
        public int Kostentraeger { get; set; }

        /// <summary>
        /// Kostenträger_Bab
        /// </summary>
        public int Kostentraeger_Bab { get; set; }

        /// <summary>
        /// NutzungsdauerJahre aus Contax
        /// </summary>
        public int NutzungsdauerJahre { get; set; }

        /// <summary>
        /// Nutzungsdauer Monate aus Contax
        /// </summary>
        public int NutzungsdauerMonate { get; set; }

        /// <summary>
        /// Restnutzungsdauer Jahre aus Contax
        /// </summary>
        public int RestnutzungsdauerJahre { get; set; }

        /// <summary>
        /// Restnutzungsdauer Monate aus Contax
        /// </summary>
        public int RestnutzungsdauerMonate { get; set; }

        /// <summary>
        /// Afabeginn bzw. Aktiviert am aus Contax
        /// </summary>
        public DateTime AfaBeginn { get; set; }

        /// <summary>
        /// Methode zur Berechnung der Monate, bei denen Restnutzungsdauer Monate geliefert werden
        /// abzüglich des aktuellen Geschäftsjahres anhandder Monate aus dem Beginndatum des Wj
        /// bis zum Afabeginndatum des WG.
        /// </summary>
        /// <returns></returns>
        public int GetMonaterestnutzung()
        {
            // Total remaining life in months, for example 3 years and 5 months gives 41.
            int resNutzMon = RestnutzungsdauerJahre * 12 + RestnutzungsdauerMonate;
            // Both ends are inclusive. Throws NullReferenceException if the asset was built
            // without a fiscal year.
            if (wj.Beginn <= AfaBeginn && wj.Ende >= AfaBeginn)
            {
                // Months are counted up to the end of the fiscal year, which need not be December.
                // For example, a start in October with a fiscal year ending in June takes off 9 months.
                int monthDiff = (wj.Ende.Year - AfaBeginn.Year) * 12 + wj.Ende.Month - AfaBeginn.Month;
                // Berechnung der Monate des laufenden Wirtschaftsjahres
                // ist die Inputnummer ((als Monate) immer genau 12 Monate
                // Beispiel: Afabeginn ist 01.01.2004 dann resNutzMon: 12-1 ergibt 11 + 1 = 12 ergibt die 
                // restlichen Monate des WJ 2004
                monthDiff++;
                resNutzMon -= monthDiff;
            }
            else
            {
                // restliche Nutzungsdauer für das angelegte WJ ist immer genau ein Jahr
                resNutzMon -= 12;
            }

            // Clamped to 0, so an asset whose remaining life ends within the current year never
            // gives a negative result.
            if (resNutzMon < 0) resNutzMon = 0;

            return resNutzMon;
        }
        #region Contaxdaten

        /// <summary>
        /// Afa - Art aus Contax
        /// </summary>
        public int AfaArt { get; set; }
        /// <summary>
        ///  aAfa aus Contax
        /// </summary>
        public char AAfa { get; set; }
        /// <summary>
        /// aAfaPlan
        /// </summary>
        public decimal AAfaPlan { get; set; }

        /// <summary>
        /// erinnerungswert aus Contax
        /// </summary>
        public int Erinnerungswert { get; set; }
        /// <summary>
        /// Schrottwert aus Contax
        /// </summary>
        public decimal Schrottwert { get; set; }
        /// <summary>
        /// Einheitswert aus Contax
        /// </summary>
        public decimal Einheitswert { get; set; }
        /// <summary>
        /// Einheitswertdatum
        /// </summary>
        public DateTime EinheitswertDatum { get; set; }
        /// <summary>
        /// Vollabgangsflag
        /// </summary>
        public char Vollabgang { get; set; }
        /// <summary>
        ///  Abgangswert
        /// </summary>
        public decimal Abgangswert { get; set; }
        /// <summary>
        /// Kosntonummer für die Buchung Minderung der AnschaffungsHerstellungskosten (AHK)
        /// bei der Nichttaufnahme eines Wirtschaftsgutes in das Anlagevermögen
        /// </summary>
        public int KontoAhkMinderung { get; set; }
        /// <summary>
        /// Kontonummer für die Sonderafa
        /// </summary>
        public int KontoSAfa { get; set; }

        #endregion

        /// <summary>
        /// Konstruktor
        /// Benötigt ein Wirtschaftsjahr aus dem die Daten übernommen werden
        /// und regelt auch die Buchungen
        /// </summary>
        /// <param name="wirtschaftsjahr"></param>
        public ContaxImportWirtschaftsgut(ContaxWirtschaftsjahr wirtschaftsjahr)
        {
            // Each asset owns its own posting collection; it is never replaced, so Buchungen is
            // never null.
            buchungen = new ContaxBuchungCollection();
            // The fiscal year is fixed at construction and has no setter; GetMonaterestnutzung
            // depends on it.
            wj = wirtschaftsjahr;
        }

    }
}
