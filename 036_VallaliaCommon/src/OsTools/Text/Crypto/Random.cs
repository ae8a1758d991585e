using System;
using System.Security.Cryptography;

namespace Vallalia.Common.OsTools.Text.Crypto
{
    /// <summary>
    /// Random numbers from the cryptographic generator, safe to use from several threads at once.
    /// </summary>
    public static class Random
    {
        private static readonly RandomNumberGenerator Generator = RandomNumberGenerator.Create();

        /// <summary>
        /// A number from 0 up to, not including, maxValue.
        /// </summary>
        public static int Next(int maxValue) => Next(0, maxValue);

        /// <summary>
        /// A number from minValue up to, not including, maxValue (minValue when the range is empty).
        /// </summary>
        public static int Next(int minValue, int maxValue)
        {
            if (maxValue < minValue)
                throw new ArgumentOutOfRangeException(nameof(maxValue));
            long range = (long)maxValue - minValue;
            if (range <= 1)
                return minValue;

            var bytes = new byte[4];
            uint limit = uint.MaxValue - (uint)(((long)uint.MaxValue + 1) % range);
            uint value;
            do
            {
                lock (Generator)
                    Generator.GetBytes(bytes);
                value = BitConverter.ToUInt32(bytes, 0);
            } while (value > limit);
            return (int)(minValue + value % range);
        }
    }
}
