using System;

using System.Diagnostics;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Implementierung der Tabelle Da nach dem StBVV §45.3.2.1 Fortfall des Mindestbuchführungsumfanges nach 
    /// StBVV Anlage 1 Teil I in der Fassung vom 01.03.2004
    /// </summary>
    /// <remarks>Klasse ist Internal weil die Logik von der StGebLib genutzt wird.</remarks>
	[Serializable]
	internal class StBVVTabelleDa : StBVVTabelle
    {
        // Fortfall des Mindestumfangs auf Grundlage der Betriebsfläche
        private static readonly int[] grenzwerte;
        private static readonly int[] gebuehren;

        static StBVVTabelleDa()
        {
            grenzwerte = new int[] {40, 45, 50, 55, 60, 65, 70, 75, 80, 85, 90, 95, 100, 110, 
                120, 130, 140, 150, 160, 170, 180, 190, 200, 210, 220, 230, 240, 250, 260, 
                270, 280, 290, 300, 320, 340, 360, 380, 400, 420, 440, 460, 480, 500, 520, 
                540, 560, 580, 600, 620, 640, 660, 680, 700, 750, 800, 850, 900, 950, 1000};
            gebuehren = new int[] { 311, 333, 354, 374, 394, 412, 428, 444, 459, 473, 485, 496, 506, 531, 555, 579, 602, 
                625, 647, 668, 689, 709, 729, 748, 767, 785, 802, 819, 836, 852, 866, 881, 895, 924, 953, 982, 1009, 
                1036, 1063, 1089, 1114, 1138, 1162, 1187, 1210, 1232, 1254, 1276, 1297, 1317, 1337, 1356, 1374, 1416, 
                1454, 1486, 1513, 1535, 1552 };

            // The tables are indexed in parallel, so both must keep the same length when edited.
            Trace.Assert(grenzwerte.Length == gebuehren.Length);
        }


        /// <summary>
        /// interner Konstruktor (Lib)
        /// </summary>
        internal StBVVTabelleDa() : base("Da", "LuF Betriebsfläche")
        {
        }

        /// <summary>
        /// Gibt die volle Gebühr für die Betriebsfläche zurück
        /// </summary>
        /// <param name="betriebsflaeche">Gegenstandswert lt. StBVV.</param>
        /// <returns>volle Gebühr</returns>
        /// <remarks>lt. StBVV §33 Abs. 5 Satz 3.</remarks>
        public override decimal GetFullGebuehr(decimal betriebsflaeche)
        {
            if (betriebsflaeche < 0)
                throw new ArgumentOutOfRangeException("gegenstandswert", betriebsflaeche, "Die Betriebsfläche darf nicht negativ sein.");
            // Bis 1000 ha Tabellarische Liste.
            if (betriebsflaeche <= grenzwerte[grenzwerte.Length -1])
            {
                // zum niedrigten Grenzwert aufrunden
                int i = StBVVTabelle.FindGrenzIndex(grenzwerte, (int)Math.Ceiling(betriebsflaeche));
                // Fractional hectares are rounded up before the table lookup, so the
                // table is searched by whole hectares.
                if (i > -1)
                    return gebuehren[i];
            }
            // ab 1001 ha je ha 1,42 EUR
            if (betriebsflaeche <= 2000)
                return gebuehren[gebuehren.Length - 1] + 1.42m * Math.Ceiling((betriebsflaeche - 1000m));
            // ab 2001 ha je ha 1,29 EUR
            if (betriebsflaeche <= 3000)
                return GetFullGebuehr(2000m) + 1.29m * Math.Ceiling((betriebsflaeche - 2000m));
            // ab 3001 ha je ha 1,16 EUR
            if (betriebsflaeche <= 4000)
                return GetFullGebuehr(3000m) + 1.16m * Math.Ceiling((betriebsflaeche - 3000m));
            // ab 4001 ha je ha 1,03 EUR
            if (betriebsflaeche <= 5000)
                return GetFullGebuehr(4000m) + 1.03m * Math.Ceiling((betriebsflaeche - 4000m));
            // ab 5001 ha je ha 0,90 EUR
            if (betriebsflaeche <= 6000)
                return GetFullGebuehr(5000m) + 0.9m * Math.Ceiling((betriebsflaeche - 5000m));
            // ab 6001 ha je ha 0,78 EUR
            if (betriebsflaeche <= 7000)
                return GetFullGebuehr(6000m) + 0.78m * Math.Ceiling((betriebsflaeche - 6000m));
            // ab 7001 ha je ha 0,64 EUR
            if (betriebsflaeche <= 8000)
                return GetFullGebuehr(7000m) + 0.64m * Math.Ceiling((betriebsflaeche - 7000m));
            // ab 8001 ha je ha 0,51 EUR
            if (betriebsflaeche <= 9000)
                return GetFullGebuehr(8000m) + 0.51m * Math.Ceiling((betriebsflaeche - 8000m));
            // ab 9001 ha je ha 0,38 EUR
            if (betriebsflaeche <= 10000)
                return GetFullGebuehr(9000m) + 0.38m * Math.Ceiling((betriebsflaeche - 9000m));
            // ab 10001 ha je ha 0,25 EUR
            if (betriebsflaeche <= 11000)
                return GetFullGebuehr(10000m) + 0.25m * Math.Ceiling((betriebsflaeche - 10000m));
            // ab 11001 ha je ha 0,13 EUR
            if (betriebsflaeche <= 12000)
                return GetFullGebuehr(11000m) + 0.13m * Math.Ceiling((betriebsflaeche - 11000m));
            // ab 12001 ha je ha 0,13 EUR
            return GetFullGebuehr(12000m) + 0.13m * Math.Ceiling((betriebsflaeche - 12000m));
        }
    }
}
