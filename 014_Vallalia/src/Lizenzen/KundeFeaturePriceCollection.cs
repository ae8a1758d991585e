/*
 * Per-customer set of KundeFeaturePrice entries keyed by feature id. It is filled in one go
 * through SetItems and read through GetCustomPrice, enumeration and GetTimeStamp. Until SetItems
 * runs, the dictionary is null: IsEmpty and GetCustomPrice treat that as empty, while enumeration
 * and GetTimeStamp need it to be set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Vallalia.Lizenzen
{
    [Serializable]
    [DataContract]
    public class KundeFeaturePriceCollection : IEnumerable<KundeFeaturePrice>
    {
        [DataMember]
        private Dictionary<int, KundeFeaturePrice> customPrices;

        public KundeFeaturePriceCollection(Kunde kunde)
        {
            Kunde = kunde ?? throw new ArgumentNullException(nameof(kunde));
        }

        [DataMember]
        public Kunde Kunde { get; private set; }

        public bool IsEmpty
        {
            get
            {
                if (customPrices == null)
                    return true;
                foreach (var item in customPrices.Values)
                    if (!item.IsEmpty)
                        return false;
                return true;
            }
        }

        /// <summary>
        /// Replaces any earlier contents, while a null argument keeps them. Each item's FeatureId
        /// becomes its key at this point, so two items for the same feature make Dictionary.Add
        /// throw ArgumentException.
        /// </summary>
        public void SetItems(IEnumerable<KundeFeaturePrice> items)
        {
            if (items == null)
                return;
            customPrices = new Dictionary<int, KundeFeaturePrice>();
            foreach (var item in items)
                customPrices.Add(item.FeatureId, item);
        }

        public KundeFeaturePrice GetCustomPrice(int featureId)
        {
            if (customPrices == null)
                return null;
            if (customPrices.TryGetValue(featureId, out KundeFeaturePrice price))
                return price;
            return null;
        }

        public IEnumerator<KundeFeaturePrice> GetEnumerator()
        {
            return customPrices.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Latest change over all entries, using GeaendertAm where it is set and ErstelltAm
        /// otherwise. One entry changed at 10:00 and one only created at 11:00 give 11:00; no
        /// entries give DateTime.MinValue.
        /// </summary>
        public DateTime GetTimeStamp()
        {
            var timeStamp = DateTime.MinValue;
            foreach (var item in customPrices.Values)
            {
                var stamp = item.GeaendertAm;
                if (stamp > DateTime.MinValue)
                {
                    if (stamp > timeStamp)
                        timeStamp = stamp;
                }
                else
                {
                    stamp = item.ErstelltAm;
                    if (stamp > timeStamp)
                        timeStamp = stamp;
                }
            }

            return timeStamp;
        }
    }
}
