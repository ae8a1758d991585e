using System;
using Vallalia.Anlag.Lib;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Key of the cached summarised bookings of the AfaNet placeholders: period, balance view and
    /// whether the monthly share is linear.
    /// </summary>
    internal struct AfaBerichtsBuchungKey : IEquatable<AfaBerichtsBuchungKey>
    {
        private readonly DateTime beginn;
        private readonly DateTime ende;
        private readonly BetrachtungBilanz betrachtung;
        private readonly bool monatlichLinear;

        public AfaBerichtsBuchungKey(DateTime beginn, DateTime ende, BetrachtungBilanz betrachtung, bool monatlichLinear)
        {
            this.beginn = beginn;
            this.ende = ende;
            this.betrachtung = betrachtung;
            this.monatlichLinear = monatlichLinear;
        }

        public bool Equals(AfaBerichtsBuchungKey other)
        {
            return beginn == other.beginn && ende == other.ende && betrachtung == other.betrachtung && monatlichLinear == other.monatlichLinear;
        }

        public override bool Equals(object obj)
        {
            return obj is AfaBerichtsBuchungKey && Equals((AfaBerichtsBuchungKey)obj);
        }

        public override int GetHashCode()
        {
            return beginn.GetHashCode() ^ (ende.GetHashCode() * 31) ^ ((int)betrachtung << 1) ^ (monatlichLinear ? 1 : 0);
        }
    }
}
