/*
 * Holds one customer's price overrides for a single WebFeature: four base prices (PreisA to
 * PreisD) and four additional ones (ZusatzPreisA to ZusatzPreisD). A null override means the
 * feature's own price applies. The Resolved properties read the override or fall back to the
 * feature price, and their setters store null whenever the value equals that price, so only real
 * deviations are kept and IsEmpty tells whether any remain. GetPrice picks among the resolved
 * values by category and by the firstMand flag.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Vallalia.Lizenzen
{
    [Serializable]
    [DataContract(IsReference = true)]
    [DebuggerDisplay("{FeatureName} IsEmpty: {IsEmpty}")]
    public class KundeFeaturePrice : INotifyPropertyChanged
    {
        /// <summary>
        /// These fields are data members, so data contract serialization carries the feature
        /// reference and id directly; IsReference on the class lets one price object appear more
        /// than once in a graph.
        /// </summary>
        [DataMember]
        private WebFeature feature;
        [DataMember]
        private int featureId;

        /// <summary>
        /// NonSerialized on the backing field keeps event subscribers out of binary serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public KundeFeaturePrice()
        { }

        public WebFeature Feature
        {
            get
            {
                return feature;
            }
            set
            {
                feature = value;
            }
        }

        /// <summary>
        /// Returns the attached feature's Id and falls back to the stored featureId only when no
        /// feature is set, so setting FeatureId has no visible effect while a feature is attached.
        /// </summary>
        public int FeatureId
        {
            get
            {
                if (feature != null)
                    return feature.Id;
                return featureId;
            }
            set
            {
                featureId = value;
            }
        }

        /// <summary>
        /// ErstelltAm to GeaendertVon carry no DataMember, so data contract deserialization leaves
        /// them at their defaults.
        /// </summary>
        public DateTime ErstelltAm { get; set; }

        public string ErstelltVon { get; set; }

        public DateTime GeaendertAm { get; set; }

        public string GeaendertVon { get; set; }

        /// <summary>
        /// These raw overrides, not the resolved values, are what IsEmpty checks and what gets
        /// serialized.
        /// </summary>
        [DataMember]
        public decimal? PreisA { get; set; }

        [DataMember]
        public decimal? PreisB { get; set; }

        [DataMember]
        public decimal? PreisC { get; set; }

        [DataMember]
        public decimal? PreisD { get; set; }

        [DataMember]
        public decimal? ZusatzPreisA { get; set; }

        [DataMember]
        public decimal? ZusatzPreisB { get; set; }

        [DataMember]
        public decimal? ZusatzPreisC { get; set; }

        [DataMember]
        public decimal? ZusatzPreisD { get; set; }

        /// <summary>
        /// Needs Feature to be set; this and every Resolved property read the feature without a
        /// null check.
        /// </summary>
        public string FeatureName => feature.Name;

        /// <summary>
        /// The getter returns the override if there is one, otherwise feature.PreisA. With a
        /// feature price of 10, the setter leaves PreisA null for input 10 and stores 12 for input
        /// 12; null clears the override.
        /// </summary>
        public decimal? ResolvedPreisA
        {
            get
            {
                if (PreisA.HasValue)
                    return PreisA.Value;
                return feature.PreisA;
            }
            set
            {
                if (value.HasValue && value == feature.PreisA)
                    PreisA = null;
                else
                    PreisA = value;
                OnPropertyChanged(nameof(ResolvedPreisA));
            }
        }

        /// <summary>
        /// Same override pattern as ResolvedPreisA, but only for CountLimit features; otherwise the
        /// getter yields null and the setter drops the value without raising PropertyChanged.
        /// ResolvedPreisC and ResolvedPreisD follow the same rule.
        /// </summary>
        public decimal? ResolvedPreisB
        {
            get
            {
                if (!feature.CountLimit)
                    return null;
                if (PreisB.HasValue)
                    return PreisB.Value;
                return feature.PreisB;
            }
            set
            {
                if (!feature.CountLimit)
                    return;
                if (value.HasValue && value == feature.PreisB)
                    PreisB = null;
                else
                    PreisB = value;
                OnPropertyChanged(nameof(ResolvedPreisB));
            }
        }

        public decimal? ResolvedPreisC
        {
            get
            {
                if (!feature.CountLimit)
                    return null;
                if (PreisC.HasValue)
                    return PreisC.Value;
                return feature.PreisC;
            }
            set
            {
                if (!feature.CountLimit)
                    return;
                if (value.HasValue && value == feature.PreisC)
                    PreisC = null;
                else
                    PreisC = value;
                OnPropertyChanged(nameof(ResolvedPreisC));
            }
        }

        public decimal? ResolvedPreisD
        {
            get
            {
                if (!feature.CountLimit)
                    return null;
                if (PreisD.HasValue)
                    return PreisD.Value;
                return feature.PreisD;
            }
            set
            {
                if (!feature.CountLimit)
                    return;
                if (value.HasValue && value == feature.PreisD)
                    PreisD = null;
                else
                    PreisD = value;
                OnPropertyChanged(nameof(ResolvedPreisD));
            }
        }

        /// <summary>
        /// The additional price A depends only on Mandantenbezogen, not on CountLimit; without it,
        /// reads give null and writes are ignored.
        /// </summary>
        public decimal? ResolvedZusatzPreisA
        {
            get
            {
                if (!feature.Mandantenbezogen)
                    return null;
                if (ZusatzPreisA.HasValue)
                    return ZusatzPreisA.Value;
                return feature.ZusatzPreisA;
            }
            set
            {
                if (!feature.Mandantenbezogen)
                    return;
                if (value.HasValue && value == feature.ZusatzPreisA)
                    ZusatzPreisA = null;
                else
                    ZusatzPreisA = value;
                OnPropertyChanged(nameof(ResolvedZusatzPreisA));
            }
        }

        /// <summary>
        /// Additional prices B to D need both Mandantenbezogen and CountLimit: the gate of the base
        /// B to D prices plus the one for additional prices.
        /// </summary>
        public decimal? ResolvedZusatzPreisB
        {
            get
            {
                if (!feature.Mandantenbezogen || !feature.CountLimit)
                    return null;
                if (ZusatzPreisB.HasValue)
                    return ZusatzPreisB.Value;
                return feature.ZusatzPreisB;
            }
            set
            {
                if (!feature.Mandantenbezogen || !feature.CountLimit)
                    return;
                if (value.HasValue && value == feature.ZusatzPreisB)
                    ZusatzPreisB = null;
                else
                    ZusatzPreisB = value;
                OnPropertyChanged(nameof(ResolvedZusatzPreisB));
            }
        }

        public decimal? ResolvedZusatzPreisC
        {
            get
            {
                if (!feature.Mandantenbezogen || !feature.CountLimit)
                    return null;
                if (ZusatzPreisC.HasValue)
                    return ZusatzPreisC.Value;
                return feature.ZusatzPreisC;
            }
            set
            {
                if (!feature.Mandantenbezogen || !feature.CountLimit)
                    return;
                if (value.HasValue && value == feature.ZusatzPreisC)
                    ZusatzPreisC = null;
                else
                    ZusatzPreisC = value;
                OnPropertyChanged(nameof(ResolvedZusatzPreisC));
            }
        }

        public decimal? ResolvedZusatzPreisD
        {
            get
            {
                if (!feature.Mandantenbezogen || !feature.CountLimit)
                    return null;
                if (ZusatzPreisD.HasValue)
                    return ZusatzPreisD.Value;
                return feature.ZusatzPreisD;
            }
            set
            {
                if (!feature.Mandantenbezogen || !feature.CountLimit)
                    return;
                if (value.HasValue && value == feature.ZusatzPreisD)
                    ZusatzPreisD = null;
                else
                    ZusatzPreisD = value;
                OnPropertyChanged(nameof(ResolvedZusatzPreisD));
            }
        }

        /// <summary>
        /// True means every price equals the feature's own, because equal values are stored as
        /// null; the collection's IsEmpty relies on this per item.
        /// </summary>
        public bool IsEmpty => PreisA == null && PreisB == null && PreisC == null && PreisD == null
            && ZusatzPreisA == null && ZusatzPreisB == null && ZusatzPreisC == null && ZusatzPreisD == null;

        /// <summary>
        /// With CountLimit, the category letter picks the tier. With firstMand it returns the base
        /// price; otherwise it returns the additional price if the feature is Mandantenbezogen,
        /// else 0. A missing resolved price counts as 0. An invalid letter throws only on this
        /// CountLimit path.
        /// </summary>
        public decimal GetPrice(char category, bool firstMand)
        {
            if (Feature.CountLimit)
            {
                switch (category)
                {
                    case 'A':
                        if (firstMand)
                            return ResolvedPreisA.GetValueOrDefault();
                        if (Feature.Mandantenbezogen)
                            return ResolvedZusatzPreisA.GetValueOrDefault();
                        return 0;

                    case 'B':
                        if (firstMand)
                            return ResolvedPreisB.GetValueOrDefault();
                        if (Feature.Mandantenbezogen)
                            return ResolvedZusatzPreisB.GetValueOrDefault();
                        return 0;

                    case 'C':
                        if (firstMand)
                            return ResolvedPreisC.GetValueOrDefault();
                        if (Feature.Mandantenbezogen)
                            return ResolvedZusatzPreisC.GetValueOrDefault();
                        return 0;

                    case 'D':
                        if (firstMand)
                            return ResolvedPreisD.GetValueOrDefault();
                        if (Feature.Mandantenbezogen)
                            return ResolvedZusatzPreisD.GetValueOrDefault();
                        return 0;

                    default: throw new ArgumentException("Die Kategorie eines Mandanten kann nur A B C oder D sein.", nameof(category));
                }
            }

            // Without CountLimit the category is ignored. For example, firstMand false gives 0 on
            // a feature that is not Mandantenbezogen and ResolvedZusatzPreisA on one that is.
            if (!firstMand) // Mandantenfeature, ZusatzPreisA
            {
                if (!Feature.Mandantenbezogen)
                    return 0;
                return ResolvedZusatzPreisA.GetValueOrDefault();
            }

            return ResolvedPreisA.GetValueOrDefault();
        }

        /// <summary>
        /// Raised only by the Resolved setters and named after the Resolved property; direct writes
        /// to PreisA and the others raise nothing.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
