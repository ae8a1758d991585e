using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.Common.OsTools.Text;

namespace Vallalia.Rechnungswesen.View
{
    /// <summary>
    /// Zeile der Kontenfunktionen-Tabellen (Kontenliste, Saldenbilanz, Hauptabschlussübersicht):
    /// eine Kontenfunktion und ob sie in der Liste <see cref="IKontenfunktionenListe.Kontenfunktionen"/>
    /// der Einstellung steht.
    /// </summary>
    internal sealed class SelectableKontenfunktion : INotifyPropertyChanged
    {
        private readonly IKontenfunktionenListe liste;

        public SelectableKontenfunktion(IKontenfunktionenListe liste, Kontenfunktionen kontenfunktion)
        {
            this.liste = liste;
            this.Kontenfunktion = kontenfunktion;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [Browsable(false)]
        public Kontenfunktionen Kontenfunktion { get; }

        [DisplayName("Auswahl")]
        public bool Selected
        {
            get { return this.liste.Kontenfunktionen.Contains(this.Kontenfunktion); }
            set
            {
                if (value == this.Selected) return;
                if (value)
                    this.liste.Kontenfunktionen.Add(this.Kontenfunktion);
                else
                    this.liste.Kontenfunktionen.Remove(this.Kontenfunktion);
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.Selected)));
            }
        }

        [DisplayName("Kontenfunktion")]
        public string Bezeichnung
        {
            get { return this.Kontenfunktion.GetEnumDescription(); }
        }
    }
}
