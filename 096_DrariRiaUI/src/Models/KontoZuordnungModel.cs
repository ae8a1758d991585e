/*
 * Edits how one Sachkonto is assigned in one Kontenplan: its account number and four kinds of
 * description text. It raises PropertyChanged and validates the number through IDataErrorInfo.
 * Every property reads and writes the Sachkonto directly, keyed by the Kontenplan number, and
 * nothing is buffered. The description setters go through SetBezeichnungen, which creates a
 * missing assignment first. SetArchivValues copies values from another Sachkonto through the same
 * setters.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Vallalia.Rechnungswesen;

namespace DrariRia.UI.Models
{
    internal class KontoZuordnungModel : INotifyPropertyChanged, IDataErrorInfo
    {
        private readonly Sachkonto _konto;
        private readonly Kontenplan _kontenplan;

        /// <summary>
        /// Both arguments are required. The constructor throws ArgumentNullException for either one
        /// being null.
        /// </summary>
        public KontoZuordnungModel(Sachkonto konto, Kontenplan kontenplan)
        {
            this._konto = konto ?? throw new ArgumentNullException(nameof(konto));
            this._kontenplan = kontenplan ?? throw new ArgumentNullException(nameof(kontenplan));
        }

        public long KontenplanId => _kontenplan.Id;

        public long KontenplanNummer => _kontenplan.Nummer;

        public string KontenplanName => _kontenplan.Bezeichnung;

        /// <summary>
        /// The setter does nothing when the value is unchanged. Otherwise it writes through
        /// SetKontonummer with the whole Kontenplan and raises the event under this property's
        /// name.
        /// </summary>
        public string KontoNummer
        {
            get => this._konto.GetKontonummer(this._kontenplan.Nummer);
            set
            {
                if (this.KontoNummer == value)
                {
                    return;
                }
                this._konto.SetKontonummer(_kontenplan, value);

                OnPropertyChanged();
            }
        }
        /// <summary>
        /// SetBezeichnungen always writes all four texts, so each description setter passes its new
        /// value together with the current values of the other three. The event is raised only when
        /// an assignment exists or could be created.
        /// </summary>
        public string BezeichnungFibu
        {
            get => this._konto.GetKontoBezeichnungFibu(this._kontenplan.Nummer, true);
            set
            {
                if (this.BezeichnungFibu == value)
                {
                    return;
                }
                if (this.SetBezeichnungen(value, this.BezeichnungBilanz, this.BezeichnungFremdFibu, this.BezeichnungFremdBilanz))
                {
                    OnPropertyChanged();
                }
            }
        }

        public string BezeichnungBilanz
        {
            get => this._konto.GetKontoBezeichnungJAB(this._kontenplan.Nummer, true);
            set
            {
                if (this.BezeichnungBilanz == value)
                {
                    return;
                }
                if (this.SetBezeichnungen(this.BezeichnungFibu, value, this.BezeichnungFremdFibu, this.BezeichnungFremdBilanz))
                {
                    OnPropertyChanged();
                }
            }
        }

        public string BezeichnungFremdFibu
        {
            get => this._konto.GetKontoBezeichnungFremd(this._kontenplan.Nummer, true);
            set
            {
                if (this.BezeichnungFremdFibu == value)
                {
                    return;
                }
                if (this.SetBezeichnungen(this.BezeichnungFibu, this.BezeichnungBilanz, value, this.BezeichnungFremdBilanz))
                {
                    OnPropertyChanged();
                }
            }
        }

        public string BezeichnungFremdBilanz
        {
            get => this._konto.GetKontoBezeichnungFremdJAB(this._kontenplan.Nummer, true);
            set
            {
                if (this.BezeichnungFremdBilanz == value)
                {
                    return;
                }
                if (this.SetBezeichnungen(this.BezeichnungFibu, this.BezeichnungBilanz, this.BezeichnungFremdFibu, value))
                {
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Looks the assignment up a second time because SetKontonummer may have created it.
        /// Returns false without writing anything when no assignment exists even after that, for
        /// example if the empty number is rejected.
        /// </summary>
        private bool SetBezeichnungen(string bezeichnungFibu, string bezeichnungJab, string bezeichnungFremd, string bezeichnungFremdJab)
        {
            var zuordnung = this._konto.FindKontozuordnung(this._kontenplan.Nummer);
            if (zuordnung == null)
            {
                //Ist noch keine Kontozuordnung für den Kontenplan vorhanden so wird diese erstellt!
                this._konto.SetKontonummer(_kontenplan, string.Empty);
            }
            zuordnung = this._konto.FindKontozuordnung(this._kontenplan.Nummer);
            if (zuordnung == null)
            {
                return false;
            }
            zuordnung.BezeichnungFibu = bezeichnungFibu;
            zuordnung.BezeichnungJAB = bezeichnungJab;
            zuordnung.BezeichnungFremd = bezeichnungFremd;
            zuordnung.BezeichnungFremdJAB = bezeichnungFremdJab;
            return true;
        }

        /// <summary>
        /// Reads the archive values through a temporary model on the same Kontenplan. The account
        /// number is always copied. The descriptions are copied only when the edited account's
        /// MandantId is zero or less. Each value passes through a setter, so a value that is
        /// already equal raises no event.
        /// </summary>
        public void SetArchivValues(Sachkonto archiv)
        {
            if (archiv == null) throw new ArgumentNullException(nameof(archiv));
            var model = new KontoZuordnungModel(archiv, _kontenplan);
            this.KontoNummer = model.KontoNummer;
            if (this._konto.MandantId > 0)
            {
                return;
            }
            this.BezeichnungFibu = model.BezeichnungFibu;
            this.BezeichnungBilanz = model.BezeichnungBilanz;
            this.BezeichnungFremdFibu = model.BezeichnungFremdFibu;
            this.BezeichnungFremdBilanz = model.BezeichnungFremdBilanz;
        }

        /// <summary>
        /// An empty or whitespace account number counts as valid. Otherwise the format check's
        /// message gets a prefix, for example "Kontenplan 3: " followed by the error text.
        /// </summary>
        public bool IsValid(out string message)
        {
            message = null;
            if (string.IsNullOrWhiteSpace(this.KontoNummer))
            {
                return true;
            }
            if (!SachkontoFormatNummer.CheckFormatKontonummer(this._kontenplan, this.KontoNummer, out var errorMessage))
            {
                message = $"Kontenplan {this._kontenplan.Nummer}: {errorMessage}";
                return false;
            }
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Only KontoNummer is validated. Every other column name, and a valid number, returns
        /// null, which means no error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == nameof(this.KontoNummer))
                {
                    if (!this.IsValid(out var message))
                    {
                        return message;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// There is never an object-level error, only the per-column one.
        /// </summary>
        public string Error => null;
    }
}
