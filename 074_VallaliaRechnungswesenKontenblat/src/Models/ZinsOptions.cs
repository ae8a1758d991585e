/*
 * Holds the interest settings of one account and tracks whether they were edited since IsChanged
 * was last cleared. Each setter except KontoId compares the new value with the stored one and,
 * only on a difference, stores it and sets IsChanged. IsChanged is the only property that raises
 * PropertyChanged, so listeners get one notification each time the flag flips rather than one per
 * edited setting.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Zinsrechnung;
using Newtonsoft.Json;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    using Vallalia.Common.OsTools.Annotations;

    internal sealed class ZinsOptions : INotifyPropertyChanged
    {
        /// <summary>
        /// Leaves every field at its default, so ZinsSaetze starts as null and each enum at its
        /// zero value, unlike the account constructor.
        /// </summary>
        [UsedImplicitly]
        public ZinsOptions()
        {
            
        }
        /// <summary>
        /// Starts with an empty rate list, counter account 0, yearly periods, the cumulative method
        /// and the German interest type. Assigning the fields directly keeps IsChanged false.
        /// </summary>
        public ZinsOptions(long kontoId)
        {
            KontoId = kontoId;
            _zinsSaetze = new List<ZinsSatz>();
            _gegenKontoId = 0;
            _zinsPeriodenTyp = ZinsPeriodenTyp.Jaehrlich;
            _berechnungsMethode = BerechnungsMethoden.Kumuliert;
            _verzinsungsTyp = VerzinsungsTyp.Deutsch;
        }

        private long _gegenKontoId;
        private List<ZinsSatz> _zinsSaetze;
        private ZinsPeriodenTyp _zinsPeriodenTyp;
        private BerechnungsMethoden _berechnungsMethode;
        private VerzinsungsTyp _verzinsungsTyp;

        private bool _isChanged;
        [JsonIgnore]
        public bool IsChanged
        {
            get => _isChanged;
            set
            {
                // Without this guard, setting true again would raise another PropertyChanged for
                // an unchanged flag.
                if (value == _isChanged) return;
                _isChanged = value;
                OnPropertyChanged(nameof(IsChanged));
            }
        }
        /// <summary>
        /// Plain auto-property: changing the account id never marks the options as changed.
        /// </summary>
        public long KontoId { get; set; }
        public long GegenKontoId
        {
            get => _gegenKontoId;
            set
            {
                if (value == _gegenKontoId) return;
                _gegenKontoId = value;
                IsChanged = true;
            }
        }
        public List<ZinsSatz> ZinsSaetze
        {
            get => _zinsSaetze;
            set
            {
                // Two nulls are no change, while a null replacing a list, or the reverse, counts
                // as a change.
                if (value == null && _zinsSaetze == null) return;
                // Order is ignored: equal counts with every element occurring equally often in both
                // lists count as no change, so only a different count or element marks the list changed.
                if (value != null && _zinsSaetze != null && value.Count == _zinsSaetze.Count && value.GroupBy(z => z).All(g => g.Count() == _zinsSaetze.Count(z => EqualityComparer<ZinsSatz>.Default.Equals(z, g.Key)))) return;
                // The caller's list itself is stored, so later Add or Remove calls on it bypass
                // this setter and leave IsChanged untouched.
                _zinsSaetze = value;
                IsChanged = true;
            }
        }
        public ZinsPeriodenTyp ZinsPeriodenTyp
        {
            get => _zinsPeriodenTyp;
            set
            {
                if (value == _zinsPeriodenTyp) return;
                _zinsPeriodenTyp = value;
                IsChanged = true;
            }
        }
        public BerechnungsMethoden BerechnungsMethode
        {
            get => _berechnungsMethode;
            set
            {
                if (value == _berechnungsMethode) return;
                _berechnungsMethode = value;
                IsChanged = true;
            }
        }
        
        public VerzinsungsTyp VerzinsungsTyp
        {
            get => _verzinsungsTyp;
            set
            {
                if (value == _verzinsungsTyp) return;
                _verzinsungsTyp = value;
                IsChanged = true;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        
    }
}
