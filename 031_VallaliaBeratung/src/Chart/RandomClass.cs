using System;

namespace Vallalia.Beratung.Chart
{
    /// <summary>
    /// Random value
    /// </summary>
    internal static class RandomClass
    {
        /// <summary>
        /// A random value from 0 to 199 as a decimal
        /// </summary>
        public static decimal RandomValue { get { return (decimal)rnd.Next(0, 200); } }
        /// <summary>
        /// Random instance
        /// </summary>
        static Random rnd = new Random();
    }
}
