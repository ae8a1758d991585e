using System;


namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Implementierung der Tabelle Db nach dem StBVV §45.3.2.1 Fortfall des Mindestbuchführungsumfanges nach 
    /// StBVV Anlage 1 Teil I in der Fassung vom 01.03.2004
    /// </summary>
    /// <remarks>Klasse ist Internal weil die Logik von der StGebLib genutzt wird.</remarks>
	[Serializable]
	internal class StBVVTabelleDb : StBVVTabelle
    {
        // Fortfall des Mindestumfangs auf Grundlage des Jahresumsatzes
        private static readonly int[] grenzwerte;
        private static readonly int[] gebuehren;

        static StBVVTabelleDb()
        {
            // These thresholds have no length check against gebuehren, unlike the other tables;
            // both lists must keep matching lengths when edited.
            grenzwerte = new int[] {40000, 42500, 45000, 47500, 50000, 55000, 60000, 65000, 70000, 75000, 80000, 85000,  
                90000, 95000, 100000, 105000, 110000, 115000, 120000, 125000,  130000, 135000, 140000, 145000, 150000,  
                155000, 160000, 165000, 170000, 175000, 180000, 185000, 190000, 195000, 200000, 205000, 210000, 215000,  
                220000, 225000, 230000, 235000, 240000, 245000, 250000, 255000, 260000, 265000, 270000, 275000, 280000, 285000,  
                290000, 295000, 300000, 305000, 310000, 315000, 320000, 325000, 330000, 335000, 340000, 345000, 350000, 355000,  
                360000, 365000, 370000, 375000, 380000, 385000, 390000, 395000, 400000, 410000, 420000, 430000, 440000, 450000,  
                460000, 470000, 480000, 490000, 500000};
            gebuehren = new int[] {323, 339, 355, 372, 387, 419, 449, 481, 510, 541, 571, 601, 630, 659, 688, 716, 744, 
                773, 801, 828, 856, 883, 911, 938, 965, 992, 1019, 1046, 1072, 1098, 1125, 1151, 1177, 1203, 1229, 1255, 
                1280, 1305, 1331, 1357, 1381, 1406, 1431, 1455, 1479, 1504, 1529, 1552, 1576, 1599, 1622, 1645, 1668, 1691, 
                1713, 1735, 1757, 1778, 1799, 1820, 1841, 1861, 1881, 1901, 1919, 1939, 1958, 1976, 1995, 2013, 2025, 2049, 
                2065, 2082, 2099, 2132, 2164, 2197, 2228, 2259, 2289, 2318, 2347, 2373, 2399};
        }

        /// <summary>
        /// interner Konstruktor (Lib)
        /// </summary>
        internal StBVVTabelleDb()
            : base("Db", "LuF Jahresumsatz")
        {
        }

        /// <summary>
        /// Gibt die volle Gebühr für den Betriebsumsatz zurück (Fortfall Mindestumfang StBVV)
        /// </summary>
        /// <param name="jahresumsatz">Gegenstandswert lt. StBVV.</param>
        /// <returns>volle Gebühr</returns>
        /// <remarks>lt. StBVV §33 Abs. 5 Satz 4.</remarks>
        public override decimal GetFullGebuehr(decimal jahresumsatz)
        {
            if (jahresumsatz < 0)
                throw new ArgumentOutOfRangeException("gegenstandswert", jahresumsatz, "Der Gegenstandswert darf nicht negativ sein.");
            // Bis 500 TEUR Tabellarische Liste.
            if (jahresumsatz <= grenzwerte[grenzwerte.Length -1])
            {
                // Cents are rounded up to the next whole euro; values up to 500000 fit easily.
                int i = StBVVTabelle.FindGrenzIndex(grenzwerte, (int)Math.Ceiling(jahresumsatz));
                if (i > -1)
                    return gebuehren[i];
            }
            // Über 500 TEUR je 50 TEUR 139 EUR Aufschlag, aufgerundet
            return gebuehren[gebuehren.Length - 1] + (139m * Math.Ceiling((jahresumsatz - 500000m) / 50000m));
        }
    }
}
