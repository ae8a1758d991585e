using Vallalia.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Kostenstellen
{
    /// <summary>
    /// enthaelt eine Position einer Auswertung
    /// </summary>
    [Serializable()]
    public class SolmerexBwaPositionSimple : ISearchResult, INotifyPropertyChanged
    {

        /// <summary>
        /// enthaelt die BooleanProperties
        /// </summary>
        private SolmerexBwaPosBooleanProperties booleanProperty = SolmerexBwaPosBooleanProperties.None;

        #region " Felder "

        /// <summary>
        /// enthält die Datenbank-Id der Zeile
        /// </summary>
        private long id = 0;
        /// <summary>
        /// enthält die Nummer der Gliedrungsposition
        /// </summary>
        private int nummer = 0;
        /// <summary>
        /// enthält die Gliedrungstext
        /// </summary>
        private string gliederungstext = null;
        /// <summary>
        /// enthält die Ebene der Position
        /// </summary>
        private int ebene = 0;
        /// <summary>
        /// enthält den Positionstyp
        /// </summary>
        private GliederungPositionstyp positionstyp = GliederungPositionstyp.Leerzeile;

        /// <summary>
        /// enthält den Datenbank-Identifier aus VB, wenn die Anwendung für mehrere Mandanten konfiguriert ist
        /// </summary>
        private int vbId = 0;

        /// <summary>
        /// enthält Wert 1
        /// </summary>
        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        private decimal wert1 = 0;

        /// <summary>
        /// enthält Wert 2
        /// </summary>
        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        private decimal wert2 = 0;

        /// <summary>
        /// enthält Wert 3
        /// </summary>
        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        private decimal wert3 = 0;

        /// <summary>
        /// Liste der Konten
        /// </summary>
        private readonly List<SolmerexBwaKontoSimple> konten = new List<SolmerexBwaKontoSimple>();

        #endregion

        #region " Konstruktoren und Destruktoren "

        /// <summary>
        /// initialisiert eine neue Instanz der <see cref="SolmerexBwaPositionSimple"/> Klasse.
        /// </summary>
        public SolmerexBwaPositionSimple()
        {
        }

        #endregion

        #region " Properties "

        /// <summary>
        /// liefert die von der Datenbank stammende Id zurück.
        /// </summary>
        public long Id
        {
            get { return id; }
            set
            {
                // Assigning the current value raises no event, which keeps bound views from
                // refreshing needlessly.
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// liefert die Nummer der Gliederungsposition zurück.
        /// </summary>
        public int Nummer
        {
            get { return nummer; }
            set
            {
                if (nummer != value)
                {
                    nummer = value;
                    OnPropertyChanged("Nummer");
                    // Number is derived from Nummer, so bound views displaying Number are notified
                    // as well.
                    OnPropertyChanged("Number");
                }
            }
        }

        /// <summary>
        /// liefert den Gliederungstext zurück.
        /// </summary>
        public string Gliederungstext
        {
            get { return gliederungstext; }
            set
            {
                if (gliederungstext != value)
                {
                    gliederungstext = value;
                    OnPropertyChanged("Gliederungstext");
                    // Name returns Gliederungstext, so it gets its own change notification here.
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// liefert die Ebene der Position zurück.
        /// </summary>
        public int Ebene
        {
            get { return ebene; }
            set
            {
                if (ebene != value)
                {
                    ebene = value;
                    OnPropertyChanged("Ebene");
                }
            }
        }

        /// <summary>
        /// liefert einen booleschen Wert zurück, der angibt, ob die Berechnung mit Rechenformel erlaubt ist oder nicht.
        /// </summary>
        public bool FormelErlauben
        {
            // FormelErlauben, Selected, KontenLoaded and the three IsDefined flags share one byte.
            // Each property reads and writes only its own bit. Six flags use bits 1 to 32, so the
            // byte has room for just two more (64 and 128).
            get { return (booleanProperty & SolmerexBwaPosBooleanProperties.FormelErlauben) != 0; }
            set
            {
                // Compares against the current bit, so the event fires only when the bit actually
                // flips, not on a repeated assignment of the same value.
                if (FormelErlauben != value)
                {
                    if (value == true)
                        booleanProperty |= SolmerexBwaPosBooleanProperties.FormelErlauben;
                    else
                        booleanProperty &= ~SolmerexBwaPosBooleanProperties.FormelErlauben;

                    OnPropertyChanged("FormelErlauben");
                }
            }
        }

        /// <summary>
        /// liefert den Positionstyp zurück
        /// </summary>
        public GliederungPositionstyp Positionstyp
        {
            get { return positionstyp; }
            set
            {
                if (positionstyp != value)
                {
                    positionstyp = value;
                    OnPropertyChanged("Positionstyp");
                }
            }
        }

        /// <summary>
        /// liefert den Laengenkuerzel fuer Positionstyp
        /// </summary>
        public string DisplayPositionstypKurz
        {
            get
            {
                // Every Summe variant from Summe through Summe13 maps to the same code "S".
                // Summenposition, Zwischenposition and any value not listed map to an empty
                // string.
                switch (Positionstyp)
                {
                    case GliederungPositionstyp.Summe:
                    case GliederungPositionstyp.Summe1:
                    case GliederungPositionstyp.Summe2:
                    case GliederungPositionstyp.Summe3:
                    case GliederungPositionstyp.Summe4:
                    case GliederungPositionstyp.Summe5:
                    case GliederungPositionstyp.Summe6:
                    case GliederungPositionstyp.Summe7:
                    case GliederungPositionstyp.Summe8:
                    case GliederungPositionstyp.Summe9:
                    case GliederungPositionstyp.Summe10:
                    case GliederungPositionstyp.Summe11:
                    case GliederungPositionstyp.Summe12:
                    case GliederungPositionstyp.Summe13:
                        return "S";
                    case GliederungPositionstyp.Textzeile:
                        return "T";
                    case GliederungPositionstyp.Summenposition:
                    case GliederungPositionstyp.Zwischenposition:
                        return string.Empty;
                    case GliederungPositionstyp.Leerzeile:
                        // An empty line counts as a formula line only while FormelErlauben is set;
                        // otherwise it shows no short code, like a summary or intermediate
                        // position.
                        if (FormelErlauben)
                            return "R";
                        else
                            return string.Empty;
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// liefert den Langnamen fuer Positionstyp
        /// </summary>
        public string DisplayPositionstypLang
        {
            get
            {
                // Uses the same mapping as DisplayPositionstypKurz, returning the long name
                // instead of the letter, so both switches must list the same cases.
                switch (Positionstyp)
                {
                    case GliederungPositionstyp.Summe:
                    case GliederungPositionstyp.Summe1:
                    case GliederungPositionstyp.Summe2:
                    case GliederungPositionstyp.Summe3:
                    case GliederungPositionstyp.Summe4:
                    case GliederungPositionstyp.Summe5:
                    case GliederungPositionstyp.Summe6:
                    case GliederungPositionstyp.Summe7:
                    case GliederungPositionstyp.Summe8:
                    case GliederungPositionstyp.Summe9:
                    case GliederungPositionstyp.Summe10:
                    case GliederungPositionstyp.Summe11:
                    case GliederungPositionstyp.Summe12:
                    case GliederungPositionstyp.Summe13:
                        return "Summenzeile";
                    case GliederungPositionstyp.Textzeile:
                        return "Textzeile";
                    case GliederungPositionstyp.Summenposition:
                    case GliederungPositionstyp.Zwischenposition:
                        return string.Empty;
                    case GliederungPositionstyp.Leerzeile:
                        if (FormelErlauben)
                            return "Rechenformel";
                        else
                            return string.Empty;
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// liefert den Datenbank-Identifier aus dem VB
        /// </summary>
        public int VbId
        {
            get { return vbId; }
            set
            {
                if (vbId != value)
                {
                    vbId = value;
                    OnPropertyChanged("VbId");
                }
            }
        }

        /// <summary>
        /// liefert die Liste der der Auswertungsposition zugeordneten Konten
        /// </summary>
        public List<SolmerexBwaKontoSimple> Konten { get { return konten; } }

        /// <summary>
        /// liefert einen Wert, der angibt, ob die Buchungen für diese Position bereits geladen sind
        /// </summary>
        public bool KontenLoaded
        {
            // This flag is kept apart from the Konten list. An empty list therefore does not show
            // whether accounts were loaded and none exist, or were never loaded.
            get { return (booleanProperty & SolmerexBwaPosBooleanProperties.KontenLoaded) != 0; }
            set
            {
                if (KontenLoaded != value)
                {
                    if (value == true)
                        booleanProperty |= SolmerexBwaPosBooleanProperties.KontenLoaded;
                    else
                        booleanProperty &= ~SolmerexBwaPosBooleanProperties.KontenLoaded;

                    OnPropertyChanged("KontenLoaded");
                }
            }
        }

        /// <summary>
        /// liefert einen booleschen Wert zurück, der angibt ob die Position in der Listenansicht markiert wurde.
        /// </summary>
        public bool Selected
        {
            // The list selection is stored in the same byte as the data flags, so it is serialized
            // and copied along with the position.
            get { return (booleanProperty & SolmerexBwaPosBooleanProperties.Selected) != 0; }
            set
            {
                if (Selected != value)
                {
                    if (value == true)
                        booleanProperty |= SolmerexBwaPosBooleanProperties.Selected;
                    else
                        booleanProperty &= ~SolmerexBwaPosBooleanProperties.Selected;

                    OnPropertyChanged("Selected");
                }
            }
        }

        /// <summary>
        /// liefert den Wert 1 zurück.
        /// </summary>
        public decimal? Wert1
        {
            // A new instance has all three values undefined, so Wert1, Wert2 and Wert3 start as
            // null, not 0.
            get { return GetFieldValue(SolmerexBwaPosBooleanProperties.IsDefinedWert1, wert1); }
            set
            {
                // Comparing against the nullable getter means assigning 0 to an undefined value
                // counts as a change: null != 0, so the flag gets set. Decimal equality ignores
                // scale, so replacing 1.0m with 1.00m is treated as no change and the stored scale
                // stays 1.0m.
                if (this.Wert1 != value)
                {
                    SetFieldValue(SolmerexBwaPosBooleanProperties.IsDefinedWert1, ref wert1, value);
                    OnPropertyChanged("Wert1");
                }
            }
        }

        /// <summary>
        /// liefert den Wert 2 zurück.
        /// </summary>
        public decimal? Wert2
        {
            get { return this.GetFieldValue(SolmerexBwaPosBooleanProperties.IsDefinedWert2, wert2); }
            set
            {
                if (this.Wert2 != value)
                {
                    this.SetFieldValue<decimal>(SolmerexBwaPosBooleanProperties.IsDefinedWert2, ref wert2, value);
                    OnPropertyChanged("Wert2");
                }
            }
        }

        /// <summary>
        /// liefert den Wert 3 zurück.
        /// </summary>
        public decimal? Wert3
        {
            get { return this.GetFieldValue(SolmerexBwaPosBooleanProperties.IsDefinedWert3, wert3); }
            set
            {
                if (this.Wert3 != value)
                {
                    SetFieldValue(SolmerexBwaPosBooleanProperties.IsDefinedWert3, ref wert3, value);
                    OnPropertyChanged("Wert3");
                }
            }
        }

        #endregion

        #region " Number; Name "

        /// <summary>
        /// liefert die Nummer der Gliederungsposition als string zurück.
        /// </summary>
        public string Number
        {
            // Text form of Nummer, formatted with the current culture.
            get { return this.Nummer.ToString(); }
        }

        /// <summary>
        /// liefert den Gliederungstext zurück.
        /// </summary>
        public string Name
        {
            get { return this.Gliederungstext; }
        }

        #endregion

        #region " Hilfsmethoden für Felder "

        /// <summary>
        /// ruft den Wert eines Feldes anhand eines Flags ab.
        /// </summary>
        /// <typeparam name="T">der Typ, der das Feld kennzeichnet.</typeparam>
        /// <param name="fieldFlag">gibt das Flag an, das das Feld kennzeichnet.</param>
        /// <param name="fieldValue">gibt den Wert der im Eigenschaftsspeicher gespeichert ist.</param>
        /// <returns>
        /// Der Feldwert oder NULL, wenn das Feld kein Wert zugewiesen ist.
        /// </returns>
        private T? GetFieldValue<T>(SolmerexBwaPosBooleanProperties fieldFlag, T fieldValue) where T : struct
        {
            // The definedness flag alone decides the result, so an assigned 0 reads back as 0
            // while a value that was never set reads back as null.
            if ((this.booleanProperty & fieldFlag) != 0)
            {
                return fieldValue;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// weist einem Feld einen Wert zu, der durch ein Flag angegeben wird.
        /// </summary>
        /// <typeparam name="T">der Typ, der das Feld kennzeichnet.</typeparam>
        /// <param name="fieldFlag">gibt das Flag an, das das Feld kennzeichnet.</param>
        /// <param name="fieldValue">speichert den Wert des Feldes ab.</param>
        /// <param name="value">der Wert des Feldes.</param>
        private void SetFieldValue<T>(SolmerexBwaPosBooleanProperties fieldFlag, ref T fieldValue, T? value) where T : struct
        {
            if (value.HasValue)
            {
                this.booleanProperty |= fieldFlag;
            }
            else
            {
                // Clears only this flag's bit. The byte casts are needed because ~ on a byte
                // yields an int. Example: flags 13 (Wert1, Wert3, FormelErlauben) with
                // IsDefinedWert3 = 4 gives 13 & ~4 = 9, so Wert1 and FormelErlauben stay set.
                this.booleanProperty = (SolmerexBwaPosBooleanProperties)((byte)this.booleanProperty & ~(byte)fieldFlag);
            }

            // When value is null the backing field is reset to 0. An undefined value therefore
            // never keeps a stale number, and the getter still reports null because the flag is
            // cleared.
            fieldValue = value.GetValueOrDefault();
        }

        #endregion

        #region " BooleanProperties "

        /// <summary>
        /// aufzaehlt die moeglichen BooleanProperties auf
        /// </summary>
        [Serializable, Flags()]
        private enum SolmerexBwaPosBooleanProperties : byte
        {
            /// <summary>
            /// kein Wert
            /// </summary>
            None = 0,
            /// <summary>
            /// gibt an, ob der Wert definiert ist
            /// </summary>
            IsDefinedWert1 = 1,
            /// <summary>
            /// gibt an, ob der Wert definiert ist
            /// </summary>
            IsDefinedWert2 = 2,
            /// <summary>
            /// gibt an, ob der Wert definiert ist
            /// </summary>
            IsDefinedWert3 = 4,
            /// <summary>
            /// gibt an, ob mit Rechenformel berechnet werden darf
            /// </summary>
            FormelErlauben = 8,
            /// <summary>
            /// gibt an, ob die Position in der Listenansicht markiert wurde.
            /// </summary>
            Selected = 16,
            /// <summary>
            /// gibt an, ob die Buchungen für die Positionen geladen sind.
            /// </summary>
            KontenLoaded = 32
        }

        #endregion

        #region " ISearchResult "

        /// <summary>
        /// Dieses Ereignis wird ausgelöst, wenn der Wert einer Eigenschaft geändert wird.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Löst das PropertyChanged-Ereignis aus.
        /// </summary>
        /// <param name="propertyName">gibt den Namen der Eigenschaft an, die geändert wird.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Does nothing when no handler is attached.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

    }
}
