/*
 * Fee table E maps an object value to a full fee through paired threshold and fee arrays. Beyond
 * the last threshold it extends the scale linearly.
 */
namespace Vallalia.Stamm.Kanzlei
{
    using System;

    [Serializable]
    internal class StBVVTabelleE : StBVVTabelle
    {
        /// <summary>
        /// Paired with gebuehren index by index: an index found here is used to read gebuehren, so
        /// both arrays must keep the same length.
        /// </summary>
        private static readonly int[] grenzwerte = new int[] { 300, 600, 900, 1200, 1500, 2000, 2500, 
            3000, 3500, 4000, 4500, 5000, 6000, 7000, 8000, 9000, 10000, 13000, 16000, 19000, 22000, 25000, 30000, 35000, 
            40000, 45000, 50000, 65000, 80000, 95000, 110000, 125000, 140000, 155000, 170000, 185000, 200000, 230000, 
            260000, 290000, 320000, 350000, 380000, 410000, 440000, 470000, 500000 };
        private static readonly int[] gebuehren = new int[] { 26, 47, 68, 89, 110, 140, 169, 198, 228, 257, 287, 
            316, 355, 394, 433, 471, 510, 552, 594, 636, 678, 720, 796, 872, 947, 1023, 1098, 1179, 1260, 1341, 1422, 
            1503, 1583, 1664, 1745, 1826, 1907, 2031, 2155, 2279, 2402, 2526, 2650, 2774, 2898, 3022, 3146 };

        internal StBVVTabelleE() : base("E", "Rechtsbehelf")
        {
        }

        public override decimal GetFullGebuehr(decimal gegenstandswert)
        {
            if (gegenstandswert < decimal.Zero)
            {
                throw new ArgumentOutOfRangeException("gegenstandswert", gegenstandswert, "Der Gegenstandswert darf nicht negativ sein.");
            }
            if (gegenstandswert <= grenzwerte[grenzwerte.Length - 1])
            {
                // Any cents are rounded up to the next whole euro before the threshold lookup.
                int index = FindGrenzIndex(grenzwerte, (int) Math.Ceiling(gegenstandswert));
                if (index > -1)
                {
                    return gebuehren[index];
                }
            }
            // Above the last threshold, each started 50000 adds 158: 520000 gives 3146 + 158 ×
            // ceiling(0.4) = 3304.
            return (gebuehren[gebuehren.Length - 1] + (158M * Math.Ceiling((decimal) ((gegenstandswert - 500000M) / 50000M))));
        }
    }
}
