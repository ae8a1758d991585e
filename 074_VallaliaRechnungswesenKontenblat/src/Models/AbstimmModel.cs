using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    /// <summary>
    /// The reconciliation of one sheet: its groups (postings marked with the same number), the
    /// current group, and loading and saving the marks as KontenAbstimmung rows of the account and
    /// year. Not in the first commit; written from its callers.
    /// </summary>
    internal sealed class AbstimmModel : INotifyPropertyChanged
    {
        private AbstimmKreis _currentAbstimmKreis;
        private List<KontenAbstimmung> _geladen = new List<KontenAbstimmung>();

        public AbstimmModel(KontoDisplayModel konto)
        {
            Konto = konto;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public KontoDisplayModel Konto { get; }

        public ObservableCollection<AbstimmKreis> AbstimmKreise { get; } = new ObservableCollection<AbstimmKreis>();

        public bool AbstimmKreiseLoaded { get; private set; }

        /// <summary>Marks were changed since the last load or save.</summary>
        public bool IsDirty { get; private set; }

        /// <summary>The window of the reconciliation (the main window in the compact mode).</summary>
        public Window Dialog { get; set; }

        /// <summary>The postings selected in the reconciliation grid.</summary>
        public IList SelectedItems { get; set; }

        public AbstimmKreis CurrentAbstimmKreis
        {
            get => _currentAbstimmKreis;
            set
            {
                if (Equals(value, _currentAbstimmKreis))
                {
                    return;
                }
                _currentAbstimmKreis = value;
                OnPropertyChanged(nameof(CurrentAbstimmKreis));
            }
        }

        /// <summary>
        /// Reads the stored marks of the account and year, puts the loaded postings into their
        /// groups and then calls loaded.
        /// </summary>
        public void LoadAbstimmKreise(Action loaded)
        {
            var jahr = Konto.WirtschaftsJahr;
            _geladen = Konto.Kontoblatt.DataModel.LoadAbstimmungen(jahr.Wirtschaftsjahr, Konto.Id)?.Values.ToList() ?? new List<KontenAbstimmung>();
            AbstimmKreise.Clear();
            // A posting can stand in more than one line of the sheet (its separated parts), so
            // every line of the posting takes the mark.
            var buchungen = (Konto.Allbuchungen ?? new List<Buchung>()).ToLookup(b => b.Id);
            foreach (var abstimmung in _geladen.OrderBy(a => a.Kennzeichen))
            foreach (var buchung in buchungen[abstimmung.BuchungId])
            {
                buchung.AbstimmKennzeichen = abstimmung.Kennzeichen;
                buchung.AbstimmKommentar = abstimmung.Kommentar;
                buchung.AbstimmArt = abstimmung.AbstimmArt;
                buchung.AbstimmBereich = abstimmung.Typ;
                buchung.AbstimmBuchungsquelle = abstimmung.Quelle;
                buchung.AbstimmDatum = abstimmung.GeaendertAm == DateTime.MinValue ? abstimmung.ErstelltAm : abstimmung.GeaendertAm;
                buchung.AbstimmSb = Konto.Kontoblatt.SystemModel.SbFromDb(abstimmung);
                var kreis = Kreis(abstimmung.Kennzeichen);
                kreis.Kommentar = abstimmung.Kommentar;
                kreis.Buchungen.Add(buchung);
            }
            UpdateEven();
            AbstimmKreiseLoaded = true;
            IsDirty = false;
            CurrentAbstimmKreis = AbstimmKreise.FirstOrDefault();
            loaded?.Invoke();
        }

        private AbstimmKreis Kreis(int nummer)
        {
            var kreis = AbstimmKreise.FirstOrDefault(k => k.Nummer == nummer);
            if (kreis == null)
            {
                kreis = new AbstimmKreis(nummer);
                AbstimmKreise.Add(kreis);
            }
            return kreis;
        }

        private void UpdateEven()
        {
            foreach (var kreis in AbstimmKreise)
            {
                var even = kreis.IsEven;
                kreis.Buchungen.ForEach(b => b.AbstimmKreisEven = even);
            }
        }

        private void Changed()
        {
            IsDirty = true;
            UpdateEven();
            Konto.AbstimmungChanged();
        }

        /// <summary>Puts the posting into the current group (a new one when there is none).</summary>
        public void AddBuchung(Buchung buchung)
        {
            if (buchung == null || buchung.HasTeilBuchung || buchung.AbstimmKennzeichen != null)
            {
                return;
            }
            if (CurrentAbstimmKreis == null)
            {
                NeuerAbstimmkreis(null);
            }
            buchung.AbstimmKennzeichen = CurrentAbstimmKreis.Nummer;
            buchung.AbstimmKommentar = CurrentAbstimmKreis.Kommentar;
            buchung.AbstimmDatum = DateTime.Now;
            buchung.AbstimmSb = Konto.Kontoblatt.DataModel.LoggedInSbName;
            buchung.AbstimmBuchungsquelle = Buchungsquellen.Kontoblatt;
            CurrentAbstimmKreis.Buchungen.Add(buchung);
            Changed();
        }

        /// <summary>Takes the posting out of its group; an emptied group goes unless force keeps... it is dropped either way.</summary>
        public void RemoveBuchung(Buchung buchung, bool force)
        {
            if (buchung?.AbstimmKennzeichen == null)
            {
                return;
            }
            var kreis = AbstimmKreise.FirstOrDefault(k => k.Nummer == buchung.AbstimmKennzeichen.Value);
            kreis?.Buchungen.Remove(buchung);
            buchung.AbstimmKennzeichen = null;
            buchung.AbstimmKommentar = null;
            buchung.AbstimmDatum = null;
            buchung.AbstimmSb = null;
            buchung.AbstimmKreisEven = false;
            if (kreis != null && kreis.Buchungen.Count == 0 && force && !Equals(kreis, CurrentAbstimmKreis))
            {
                AbstimmKreise.Remove(kreis);
            }
            Changed();
        }

        /// <summary>Starts a group with the next free number and makes it current.</summary>
        public void NeuerAbstimmkreis(object obj)
        {
            var kreis = new AbstimmKreis(AbstimmKreise.Count == 0 ? 1 : AbstimmKreise.Max(k => k.Nummer) + 1);
            AbstimmKreise.Add(kreis);
            CurrentAbstimmKreis = kreis;
        }

        /// <summary>Makes the group with that number current (the posting's group when it has one).</summary>
        public void SetAbstimmkreis(int? nummer, Buchung buchung)
        {
            nummer = nummer ?? buchung?.AbstimmKennzeichen;
            if (nummer.HasValue)
            {
                CurrentAbstimmKreis = AbstimmKreise.FirstOrDefault(k => k.Nummer == nummer.Value) ?? CurrentAbstimmKreis;
            }
        }

        public void SetKommentar(AbstimmKreis kreis, string kommentar)
        {
            kreis.Kommentar = kommentar;
            kreis.Buchungen.ForEach(b => b.AbstimmKommentar = kommentar);
            IsDirty = true;
        }

        /// <summary>Writes the marks of the account and year (one row a posting): the stored rows are replaced by the current ones.</summary>
        public void Save(object obj)
        {
            if (!IsDirty)
            {
                return;
            }
            var dataModel = Konto.Kontoblatt.DataModel;
            var jahr = Konto.WirtschaftsJahr.Wirtschaftsjahr;
            if (_geladen.Count > 0)
            {
                dataModel.DeleteAbstimmungen(_geladen);
            }
            _geladen = AbstimmKreise.SelectMany(k => k.Buchungen.GroupBy(b => b.Id).Select(g => g.First()).Select(b => new KontenAbstimmung
            {
                MandantId = jahr.MandantId,
                KontoId = Konto.Id,
                WirtschaftsjahrId = jahr.Id,
                BuchungId = b.Id,
                Kennzeichen = k.Nummer,
                Kommentar = k.Kommentar,
                AbstimmArt = b.AbstimmArt,
                Typ = b.BuchungsTyp,
                AbstimmHerkunft = b.BuchungsTyp,
                Quelle = Buchungsquellen.Kontoblatt
            })).ToList();
            if (_geladen.Count > 0)
            {
                dataModel.SaveAbstimmungen(_geladen);
            }
            IsDirty = false;
        }

        public void EnsureRowSelected()
        {
            if (CurrentAbstimmKreis == null)
            {
                CurrentAbstimmKreis = AbstimmKreise.FirstOrDefault();
            }
        }

        public void GotoNextYear(object obj) => Konto.NextYearCommand?.Execute(obj);

        public void GotoPrevYear(object obj) => Konto.PrevYearCommand?.Execute(obj);

        /// <summary>Delete takes the selected postings out of their group.</summary>
        public bool ProcessKey(KeyEventArgs eventArgs)
        {
            if (eventArgs.Key != Key.Delete)
            {
                return false;
            }
            foreach (var buchung in (SelectedItems ?? new List<object>()).OfType<Buchung>().ToList())
            {
                RemoveBuchung(buchung, false);
            }
            return true;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
