/*
 * Wraps one GliederungKontoKommentar for display and adds a changeable First flag that notifies
 * listeners. Every other property reads straight from the wrapped object on each access, so those
 * values are always current but raise no change events of their own.
 */
using Vallalia.Common.OsTools.Annotations;
using System;
using System.ComponentModel;
using System.Drawing;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    public sealed class KontoKommentar : INotifyPropertyChanged
    {
        private bool _first;

        /// <summary>
        /// The argument is not checked, so a null comment only fails later, when a forwarded
        /// property is read.
        /// </summary>
        public KontoKommentar(GliederungKontoKommentar kommentar, bool first)
        {
            First = first;
            GliederungKontoKommentar = kommentar;
        }

        public bool InfoBrief => GliederungKontoKommentar.InfoBrief;
        public string Kommentar => GliederungKontoKommentar.Kommentar;
        public Color ForeColor => GliederungKontoKommentar.ForeColor;
        public string KommentarSchrift => GliederungKontoKommentar.KommentarSchrift;
        public DateTime GeaendertOderErstelltAm => GliederungKontoKommentar.GeaendertOderErstelltAm;
        public long Id => GliederungKontoKommentar.Id;

        /// <summary>
        /// Set only in the constructor; the forwarding properties all read through it.
        /// </summary>
        public GliederungKontoKommentar GliederungKontoKommentar { get; }

        public bool First
        {
            get { return _first; }
            set
            {
                // Only an actual change of value raises PropertyChanged.
                if (value == _first)
                {
                    return;
                }
                _first = value;
                OnPropertyChanged(nameof(First));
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
