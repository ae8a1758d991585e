using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.Common.OsTools.Annotations;
using Newtonsoft.Json;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    [Serializable]
    public sealed class BuchungBilanzModel
        : BuchungBilanz, IBuchungBilanzModel
    {
        /// <summary>
        /// Owner that receives change notifications and answers the OPOS queries; like the next two
        /// fields it is excluded from binary serialization.
        /// </summary>
        [NonSerialized]
        private INotifyBuchung _notifiedBuchung;

        [NonSerialized]
        private Action _onTriedToSave;

        /// <summary>
        /// Backs Changed; being non-serialized, a binary-deserialized instance starts with false.
        /// </summary>
        [NonSerialized]
        private bool _changed;

        [JsonIgnore]
        public INotifyBuchung NotifiedBuchung
        {
            get { return _notifiedBuchung; }
            set { _notifiedBuchung = value; }
        }

        /// <summary>
        /// When true, OnPropertyChanged still clears the OSS report but does not forward the change
        /// to the owner.
        /// </summary>
        [JsonIgnore]
        [PublicAPI]
        public bool IgnorePropertyChanged { get; set; }

        private bool _oposIsAmbiguous;

        [JsonIgnore]
        [PublicAPI]
        public bool OposIsAmbiguous
        {
            get { return _oposIsAmbiguous; }
            set { _oposIsAmbiguous = value; }
        }

        [PublicAPI]
        [JsonIgnore]
        public Action OnTriedToSave
        {
            get { return _onTriedToSave; }
            set { _onTriedToSave = value; }
        }

        private string _zusatztext;

        public override string Zusatztext
        {
            get { return _zusatztext; }
            set
            {
                // Equal strings return early, so an unchanged value neither sets Changed nor
                // notifies.
                if (_zusatztext == value)
                    return;
                _autoZusatztextJson = string.Empty;
                _zusatztext = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Zusatztext)));
            }
        }

        private string _autoZusatztextJson;

        public string AutoZusatztextJson
        {
            get { return _autoZusatztextJson; }
            set { _autoZusatztextJson = value; }
        }

        /// <summary>
        /// Maps a sub-booking's TemporaryGuid to the parent's auto Zusatztext JSON; the getter
        /// hands out this same instance, so callers can modify it.
        /// </summary>
        private readonly Dictionary<Guid, string> _teilbuchungenAutoZusatztextJson =
            new Dictionary<Guid, string>();

        public Dictionary<Guid, string> TeilbuchungenAutoZusatztextJson
        {
            get { return _teilbuchungenAutoZusatztextJson; }
        }

        private string _belegnummer;

        public override string Belegnummer
        {
            get { return _belegnummer; }
            set
            {
                if (_belegnummer == value)
                    return;
                _autoBelegnummerJson = string.Empty;
                _belegnummer = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Belegnummer)));
            }
        }
        
        private string _autoBelegnummerJson;

        public string AutoBelegnummerJson
        {
            get { return _autoBelegnummerJson; }
            set { _autoBelegnummerJson = value; }
        }

        private readonly Dictionary<Guid, string> _teilbuchungenAutoBelegnummerJson =
            new Dictionary<Guid, string>();

        public Dictionary<Guid, string> TeilbuchungenAutoBelegnummerJson
        {
            get { return _teilbuchungenAutoBelegnummerJson; }
        }
        
        /// <summary>
        /// Both queries return null when no owner is set.
        /// </summary>
        public IList<OposZahlungsplan> GetUnsavedOposZahlungsPlaeneForKonto(long kontoId)
        {
            return NotifiedBuchung?.GetUnsavedOposZahlungsPlaeneForKonto(kontoId);
        }

        public IEnumerable<(long BuchungId, BuchungZusatzinfoOpos BuchungZusatzinfoOpos)> GetPayedOposForKonto(long kontoId)
        {
            return NotifiedBuchung?.GetPayedOposForKonto(kontoId);
        }

        [PublicAPI]
        [JsonIgnore]
        public bool IgnoreSave { get; set; }

        [PublicAPI]
        [JsonIgnore]
        public bool FromDump { get; set; }

        /// <summary>
        /// A freshly constructed instance has IgnoreSave set to true.
        /// </summary>
        public BuchungBilanzModel(INotifyBuchung notifiedBuchung)
        {
            _notifiedBuchung = notifiedBuchung;
            IgnoreSave = true;
        }

        [PublicAPI]
        public object Clown()
        {
            return new BuchungBilanzClown(this);
        }

        [PublicAPI]
        public static BuchungBilanzModel UnClown(object obj)
        {
            return (obj as BuchungBilanzClown)?.UnClown();
        }

        [PublicAPI]
        public void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Set by the Zusatztext and Belegnummer setters; nothing here resets it.
        /// </summary>
        [JsonIgnore]
        public override bool Changed
        {
            get { return _changed; }
            set { _changed = value; }
        }

        /// <summary>
        /// The OSS cleanup runs even when IgnorePropertyChanged is true; only the forwarding to the
        /// owner is suppressed.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Example: changing GKontoId while SondermeldungOSS is set clears it, while a
            // Zusatztext change leaves it in place.
            if (ZusatzInfo.SondermeldungOSS != null)
            {
                if (e.PropertyName == nameof(GKontoId)
                    || e.PropertyName == nameof(SteuerschluesselId))
                {
                    ZusatzInfo.SondermeldungOSS = null;
                }
            }
            if (!IgnorePropertyChanged)
                NotifiedBuchung?.OnBuchungChanged(this, e.PropertyName);
        }

        public override BuchungBilanzTeil CreateTeilbuchung()
        {
            // Subscribes the new sub-booking so its edits reach this model, then notifies the
            // owner under the GKonto name.
            var t = base.CreateTeilbuchung();
            t.PropertyChanged += Teilbuchung_PropertyChanged;
            RaisePropertyChanged(nameof(GKonto));
            return t;
        }

        public override bool RemoveTeilbuchung(BuchungBilanzTeil teilu)
        {
            // The handler is detached and GKonto raised only when the base actually removed the
            // sub-booking; otherwise nothing is notified.
            if (base.RemoveTeilbuchung(teilu))
            {
                teilu.PropertyChanged -= Teilbuchung_PropertyChanged;
                RaisePropertyChanged(nameof(GKonto));
                return true;
            }
            return false;
        }

        public override void ClearTeilbuchungen()
        {
            // Handlers are detached while the sub-bookings are still listed in Teilbuchungen;
            // GKonto is raised before the base clears them.
            foreach (BuchungBilanzTeil teilu in Teilbuchungen)
            {
                teilu.PropertyChanged -= Teilbuchung_PropertyChanged;
            }
            RaisePropertyChanged(nameof(GKonto));
            base.ClearTeilbuchungen();
        }

        private void Teilbuchung_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Events from senders that are not BuchungBilanzTeil are ignored.
            var teilu = sender as BuchungBilanzTeil;
            if (teilu == null)
                return;
            if (e.PropertyName == nameof(Zusatztext))
            {
                // Example: parent Zusatztext "Miete" with a non-empty AutoZusatztextJson; a
                // sub-booking set to "Miete" gets that JSON stored under its TemporaryGuid. Set to
                // anything else, an existing entry is blanked and a missing one is not added.
                if (!string.IsNullOrEmpty(AutoZusatztextJson) && Zusatztext == teilu.Zusatztext)
                {
                    if (TeilbuchungenAutoZusatztextJson.ContainsKey(teilu.TemporaryGuid))
                        TeilbuchungenAutoZusatztextJson[teilu.TemporaryGuid] = AutoZusatztextJson;
                    else
                        TeilbuchungenAutoZusatztextJson.Add(teilu.TemporaryGuid, AutoZusatztextJson);
                }
                else
                {
                    if (TeilbuchungenAutoZusatztextJson.ContainsKey(teilu.TemporaryGuid))
                        TeilbuchungenAutoZusatztextJson[teilu.TemporaryGuid] = string.Empty;
                }
            }
            else if (e.PropertyName == nameof(Belegnummer))
            {
                if (!string.IsNullOrEmpty(AutoBelegnummerJson) && Belegnummer == teilu.Belegnummer)
                {
                    if (TeilbuchungenAutoBelegnummerJson.ContainsKey(teilu.TemporaryGuid))
                        TeilbuchungenAutoBelegnummerJson[teilu.TemporaryGuid] = AutoBelegnummerJson;
                    else
                        TeilbuchungenAutoBelegnummerJson.Add(teilu.TemporaryGuid, AutoBelegnummerJson);
                }
                else
                {
                    if (TeilbuchungenAutoBelegnummerJson.ContainsKey(teilu.TemporaryGuid))
                        TeilbuchungenAutoBelegnummerJson[teilu.TemporaryGuid] = string.Empty;
                }
            }
            else if (e.PropertyName == nameof(ZusatzInfo) ||
                e.PropertyName == nameof(ZusatzInfo.OposList))
            {
                RaisePropertyChanged(e.PropertyName);
            }
            else
            {
                // Same OSS cleanup as OnPropertyChanged, but applied to the sub-booking's own
                // ZusatzInfo.
                if (teilu.ZusatzInfo.SondermeldungOSS != null)
                {
                    if (e.PropertyName == nameof(GKontoId)
                        || e.PropertyName == nameof(SteuerschluesselId))
                    {
                        teilu.ZusatzInfo.SondermeldungOSS = null;
                    }
                }

            }
        }
    }
}
