/*
 * Keeps one BuchenExtern object per accounting period and Buchungsart for a fixed Laufwerk and
 * Mandantennummer, creating each one the first time it is needed. Buchen and Loeschen fetch or
 * create the matching object and pass the call on to it, so later calls for the same pair reuse
 * the same instance. Dispose disposes every cached object and empties the cache. A static helper
 * maps the associationmap Buchungsarten onto the Fibu Buchungsarten used as cache keys.
 */
using System;
using System.Collections.Generic;

using Vallalia.Interop.Fibu;
using Vallalia.Util;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Hält Instanzen der Klasse <see cref="BuchenExtern"/> auf den verwendeten Fibu-Datenbanken.
    /// </summary>
    internal sealed class AFaBuchenExternManager : IDisposable
    {
        private readonly string laufwerk;
        private readonly uint mandantNr;
        /// <summary>
        /// The outer key is the period (zeitraum) and the inner key is the Buchungsart, so the same
        /// Buchungsart can hold a different object in each period.
        /// </summary>
        private readonly Dictionary<uint, Dictionary<Buchungsarten, BuchenExtern>> buchenExterns;

        /// <summary>
        /// Rejects a null or empty Laufwerk and a Mandantennummer of 0 with an ArgumentException,
        /// because every BuchenExtern created later is built from these two values.
        /// </summary>
        internal AFaBuchenExternManager(string laufwerk, uint mandantNr)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            }

            if (mandantNr == 0)
            {
                throw new ArgumentException("Keine Mandantennummer angegeben.", nameof(mandantNr));
            }

            this.buchenExterns = new Dictionary<uint, Dictionary<Buchungsarten, BuchenExtern>>();
            this.laufwerk = laufwerk;
            this.mandantNr = mandantNr;
        }

        /// <summary>
        /// Collects each Buchungsart that has an object in at least one period, once only, in the
        /// order it is first met while walking the cache.
        /// </summary>
        public List<Buchungsarten> UsedBuchungsarten()
        {
            List<Buchungsarten> list = new List<Buchungsarten>();
            foreach (var buchenExternesZeitraum in this.buchenExterns.Values)
            {
                foreach (Buchungsarten art in buchenExternesZeitraum.Keys)
                {
                    if (!list.Contains(art))
                    {
                        list.Add(art);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Creates the period dictionary and then the BuchenExtern on first use. The Buchungsart is
        /// passed as short and the period as int, so the period has to fit in an int.
        /// </summary>
        private BuchenExtern GetBuchenExtern(uint zeitraum, Buchungsarten buchungsart)
        {
            if (!this.buchenExterns.TryGetValue(zeitraum, out Dictionary<Buchungsarten, BuchenExtern> buchenExternesZeitraum))
            {
                buchenExternesZeitraum = new Dictionary<Buchungsarten, BuchenExtern>();
                this.buchenExterns.Add(zeitraum, buchenExternesZeitraum);
            }

            if (!buchenExternesZeitraum.TryGetValue(buchungsart, out BuchenExtern externObject))
            {
                externObject = new BuchenExtern(this.laufwerk, this.mandantNr, (short)buchungsart, (int)zeitraum);
                buchenExternesZeitraum.Add(buchungsart, externObject);
            }

            return externObject;
        }

        private void CloseBuchenExtern(uint zeitraum, Buchungsarten buchungsart)
        {
        }

        /// <summary>
        /// The Erfassungsnummer returned by the BuchenExtern is passed straight through, and any
        /// error texts come back through the ref array.
        /// </summary>
        internal int Buchen(uint zeitraum, Buchungsarten buchungsart, string param, short kzHerkunft, ref string[] errors)
        {
            int erfNr = this.GetBuchenExtern(zeitraum, buchungsart).Buchen(param, kzHerkunft, ref errors);
            this.CloseBuchenExtern(zeitraum, buchungsart);
            return erfNr;
        }

        /// <summary>
        /// Deletes the entry with the given Erfassungsnummer through the object cached for the
        /// period and Buchungsart, creating that object first if none exists yet.
        /// </summary>
        internal bool Loeschen(uint zeitraum, Buchungsarten buchungsart, int erfNr)
        {
            bool result = this.GetBuchenExtern(zeitraum, buchungsart).Loeschen(erfNr);
            this.CloseBuchenExtern(zeitraum, buchungsart);
            return result;
        }

        /// <summary>
        /// After disposal the cache is empty, so a later Buchen call would create fresh objects.
        /// </summary>
        public void Dispose()
        {
            foreach (var buchenExternesZeitraum in this.buchenExterns.Values)
            {
                foreach (BuchenExtern buchenExtern in buchenExternesZeitraum.Values)
                {
                    buchenExtern.Dispose();
                }
            }

            this.buchenExterns.Clear();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Debitoren, Kassa, Personal and Sachkonten map to the value of the same name; any other
        /// input, for example a Kreditoren value if that enum has one, gives Undefiniert.
        /// </summary>
        internal static Buchungsarten GetBuchungsart(Kanzlei.associationmap.Buchungsarten herkunft)
        {
            switch (herkunft)
            {
                case Kanzlei.associationmap.Buchungsarten.Debitoren:
                    return Buchungsarten.Debitoren;
                case Kanzlei.associationmap.Buchungsarten.Kassa:
                    return Buchungsarten.Kassa;
                case Kanzlei.associationmap.Buchungsarten.Personal:
                    return Buchungsarten.Personal;
                case Kanzlei.associationmap.Buchungsarten.Sachkonten:
                    return Buchungsarten.Sachkonten;
                default:
                    return Buchungsarten.Undefiniert;
            }
        }
    }
}
