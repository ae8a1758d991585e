using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.KKE
{
    /// <summary>
    /// Gemeinsame Basis der Kapitalkontenentwicklung (Eigen- und Fremdkapital) einer Kontenart
    /// in einem Container (Gesellschafter oder unverteilt). Hält die zugeordneten Sachkonten mit
    /// ihren Kontenwerten, die Markierung der manuellen Korrekturen und die Bearbeitbarkeit.
    /// </summary>
    [Serializable]
    public abstract class KKEWertKapitalBase : INotifyPropertyChanged
    {
        private readonly KKEWertContainer container;
        private readonly KKEKontenarten kontenart;
        // Zugeordnete Sachkonten in der Reihenfolge der Zuordnung, je Sachkonto-ID einmal.
        private readonly List<KeyValuePair<Sachkonto, Kontowert>> konten = new List<KeyValuePair<Sachkonto, Kontowert>>();
        private bool isEditable;
        private bool changeUserChanges = true;
        private bool raisePropertyChangedEvent = true;
        private KKEEntwicklungsarten userChanges = KKEEntwicklungsarten.None;
        private KKEEntwicklungsarten betraegeAusStammdaten = KKEEntwicklungsarten.None;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected KKEWertKapitalBase(KKEWertContainer container, KKEKontenarten kontenart)
        {
            this.container = container;
            this.kontenart = kontenart;
        }

        /// <summary>
        /// Ruft den Container (Gesellschafter oder unverteilt) ab, zu dem die Entwicklung gehört.
        /// </summary>
        public KKEWertContainer Container
        {
            get { return this.container; }
        }

        /// <summary>
        /// Ruft die Kontenart ab (<see cref="KKEKontenarten.Invalid"/> bei Summen).
        /// </summary>
        public KKEKontenarten Kontenart
        {
            get { return this.kontenart; }
        }

        /// <summary>
        /// Gibt den Endbestand als Ergebnis aus allen Kapitalentwicklungen aus.
        /// </summary>
        public abstract Decimal? Endbestand { get; }

        /// <summary>
        /// Gibt einen Wert zu einer Kapitalentwicklung zurück.
        /// </summary>
        public abstract Boolean GetValue(KKEEntwicklungsarten art, out Decimal? value);

        /// <summary>
        /// Legt einen Wert zu einer Kapitalentwicklung fest.
        /// </summary>
        public abstract Boolean SetValue(KKEEntwicklungsarten art, Decimal? value);

        /// <summary>
        /// Ruft ab oder legt fest, ob die Werte geändert werden dürfen.
        /// </summary>
        public bool IsEditable
        {
            get { return this.isEditable; }
            set
            {
                if (this.isEditable == value)
                    return;
                this.isEditable = value;
                this.OnPropertyChanged("IsEditable");
            }
        }

        /// <summary>
        /// Ruft ab oder legt fest, ob Änderungen der Werte als manuelle Korrektur
        /// (<see cref="UserChanges"/>) vermerkt werden.
        /// </summary>
        public bool ChangeUserChanges
        {
            get { return this.changeUserChanges; }
            set { this.changeUserChanges = value; }
        }

        /// <summary>
        /// Ruft ab oder legt fest, ob <see cref="PropertyChanged"/> ausgelöst wird.
        /// </summary>
        public bool RaisePropertyChangedEvent
        {
            get { return this.raisePropertyChangedEvent; }
            set { this.raisePropertyChangedEvent = value; }
        }

        /// <summary>
        /// Ruft die manuell korrigierten Entwicklungsarten ab oder legt sie fest.
        /// Solange <see cref="ChangeUserChanges"/> false ist, bleibt der Wert unverändert.
        /// </summary>
        public KKEEntwicklungsarten UserChanges
        {
            get { return this.userChanges; }
            set
            {
                if (!this.changeUserChanges || this.userChanges == value)
                    return;
                this.userChanges = value;
                this.OnPropertyChanged("UserChanges");
            }
        }

        /// <summary>
        /// Ruft die Entwicklungsarten ab, deren Beträge aus den Stammdaten übernommen wurden, oder legt sie fest.
        /// </summary>
        public KKEEntwicklungsarten BetraegeAusStammdaten
        {
            get { return this.betraegeAusStammdaten; }
            set { this.betraegeAusStammdaten = value; }
        }

        /// <summary>
        /// Ruft die zugeordneten Sachkonten mit ihren Kontenwerten ab (Kontenwert null, wenn keine Werte vorliegen).
        /// </summary>
        public IEnumerable<KeyValuePair<Sachkonto, Kontowert>> Konten
        {
            get { return this.konten.AsReadOnly(); }
        }

        /// <summary>
        /// Können Sachkonten hinzugefügt oder entfernt werden? Nur bei Gesellschafter-Entwicklungen
        /// einer gültigen Kontenart; unverteilte Konten folgen den Kontenzuordnungen des Mandanten.
        /// </summary>
        public bool CanAddRemoveKonten
        {
            get { return this.container is KKEWertContainerGesellschafter && this.kontenart.IsValid; }
        }

        /// <summary>
        /// Ordnet ein Sachkonto zu.
        /// </summary>
        /// <param name="konto">Sachkonto.</param>
        /// <param name="wert">Kontenwert des Sachkontos oder null.</param>
        /// <param name="recalc">Werte aus den Konten neu berechnen?</param>
        /// <returns>True, wenn das Sachkonto neu zugeordnet wurde.</returns>
        public bool AddKonto(Sachkonto konto, Kontowert wert, bool recalc)
        {
            if (konto == null)
                throw new ArgumentNullException(nameof(konto));
            if (this.konten.Exists(x => x.Key != null && x.Key.Id == konto.Id))
                return false;
            this.konten.Add(new KeyValuePair<Sachkonto, Kontowert>(konto, wert));
            if (recalc)
                this.RecalcValues();
            return true;
        }

        /// <summary>
        /// Entfernt die Zuordnung eines Sachkontos.
        /// </summary>
        /// <param name="kontoId">Sachkonto-ID.</param>
        /// <param name="recalc">Werte aus den Konten neu berechnen?</param>
        /// <returns>True, wenn das Sachkonto zugeordnet war.</returns>
        public bool RemoveKonto(long kontoId, bool recalc)
        {
            if (this.konten.RemoveAll(x => x.Key != null && x.Key.Id == kontoId) == 0)
                return false;
            if (recalc)
                this.RecalcValues();
            return true;
        }

        /// <summary>
        /// Berechnet den Wert einer Entwicklungsart aus den zugeordneten Konten neu und hebt
        /// die Markierung der manuellen Korrektur auf.
        /// </summary>
        public void RecalcValue(KKEEntwicklungsarten art)
        {
            this.SetCalculatedValue(art, this.CalcKontenwert(art));
            if ((this.userChanges & art) != 0)
            {
                this.userChanges &= ~art;
                this.OnPropertyChanged("UserChanges");
            }
        }

        /// <summary>
        /// Übernimmt das eingezahlte Kapital des Gesellschafters zum Stichtag aus den Stammdaten
        /// als Einlage.
        /// </summary>
        public void SetStammdatenwert()
        {
            var ges = this.container as KKEWertContainerGesellschafter;
            if (ges == null)
                return;
            var kapital = ges.Gesellschafter.FindKapital(ges.Mandant.Stichtag);
            if (kapital == null)
                return;
            if (this.SetValue(KKEEntwicklungsarten.EinlagenErhoehung, kapital.Eigenschaft.EingezahltesKapital))
                this.BetraegeAusStammdaten |= KKEEntwicklungsarten.EinlagenErhoehung;
        }

        /// <summary>
        /// Wirft eine Ausnahme, wenn die Werte nicht geändert werden dürfen.
        /// </summary>
        protected void CheckEditable()
        {
            if (!this.isEditable)
                throw new InvalidOperationException("Die Werte der Kapitalkontenentwicklung dürfen nicht geändert werden.");
        }

        /// <summary>
        /// Löst <see cref="PropertyChanged"/> aus, sofern <see cref="RaisePropertyChangedEvent"/> gesetzt ist.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (this.raisePropertyChangedEvent)
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Berechnet alle nicht manuell korrigierten Werte aus den Konten.
        /// </summary>
        private void RecalcValues()
        {
            foreach (KKEEntwicklungsarten art in new[] { KKEEntwicklungsarten.Anfangsbestand, KKEEntwicklungsarten.EinlagenErhoehung, KKEEntwicklungsarten.EntnahmenVerminderung })
            {
                if ((this.userChanges & art) != 0)
                    continue;
                Decimal? old;
                if (this.GetValue(art, out old))
                    this.SetCalculatedValue(art, this.CalcKontenwert(art));
            }
        }

        /// <summary>
        /// Setzt einen berechneten Wert ohne Bearbeitungsprüfung und ohne ihn als manuelle Korrektur zu vermerken.
        /// </summary>
        private void SetCalculatedValue(KKEEntwicklungsarten art, Decimal? value)
        {
            bool oldEdit = this.isEditable;
            bool oldChange = this.changeUserChanges;
            this.isEditable = true;
            this.changeUserChanges = false;
            try
            {
                this.SetValue(art, value);
            }
            finally
            {
                this.isEditable = oldEdit;
                this.changeUserChanges = oldChange;
            }
        }

        /// <summary>
        /// Summiert den Wert einer Entwicklungsart über die Kontenwerte der Konten (Kapitalkonten im Haben positiv):
        /// Anfangsbestand = -EB, Einlagen/Erhöhung = Haben (JVZ und Umbuchung), Entnahmen/Verminderung = Soll.
        /// Andere Arten ergeben sich nicht aus den Konten. Null, wenn kein Konto einen Wert hat.
        /// </summary>
        private Decimal? CalcKontenwert(KKEEntwicklungsarten art)
        {
            Decimal? result = null;
            foreach (var kvp in this.konten)
            {
                Kontowert kw = kvp.Value;
                if (kw == null)
                    continue;
                switch (art)
                {
                    case KKEEntwicklungsarten.Anfangsbestand:
                        result = result.GetValueOrDefault() - kw.EB;
                        break;
                    case KKEEntwicklungsarten.EinlagenErhoehung:
                        result = result.GetValueOrDefault() + kw.JvzHaben + kw.UmbHaben;
                        break;
                    case KKEEntwicklungsarten.EntnahmenVerminderung:
                        result = result.GetValueOrDefault() + kw.JvzSoll + kw.UmbSoll;
                        break;
                    default:
                        return null;
                }
            }
            return result;
        }
    }
}
