using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Vallalia.Rechnungswesen.Kostenstellen
{
    /// <summary>
    /// enthaelt die Stammdaten einer Auswertung
    /// </summary>
    [Serializable()]
    public class SolmerexBwaSimple : INotifyPropertyChanged
    {

        /// <summary>
        /// enthaelt die BooleanProperties
        /// </summary>
        private SolmerexBwaBooleanProperties booleanProperty = SolmerexBwaBooleanProperties.None;

        #region " Felder "

        /// <summary>
        /// enthält die Anzahl Verwendungen der Auswertung.
        /// </summary>
        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        private int anzahlVerwendung = 0;

        /// <summary>
        /// enthaelt den Datenbank-Key
        /// </summary>
        private long id = 0;

        /// <summary>
        /// enthaelt die Nummer vom BETA
        /// </summary>
        private long nummer = 0;

        /// <summary>
        /// enthaelt die Bezeichnung
        /// </summary>
        private string bezeichnung = null;

        /// <summary>
        /// enthaelt die VB-Nummer
        /// </summary>
        private int vbNummer = 0;

        /// <summary>
        /// enthaelt die Anzahl der Buchungen je Jahr und Monat
        /// </summary>
        private readonly List<SolmeRexJahrMonatAnzahl> anzahlTabellenBuchugen = new List<SolmeRexJahrMonatAnzahl>();

        /// <summary>
        /// Liste der BWA_Positionen
        /// </summary>
        private readonly List<SolmerexBwaPositionSimple> positionen = new List<SolmerexBwaPositionSimple>();

        #endregion

        #region " Konstruktoren und Destruktoren "

        /// <summary>
        /// initialisiert eine neue Instanz der <see cref="SolmerexBwaSimple"/> Klasse.
        /// </summary>
        public SolmerexBwaSimple()
        {
        }

        #endregion

        #region " Properties "

        /// <summary>
        /// liefert die Anzahl der Verwendungen zurück.
        /// </summary>
        public int? AnzahlVerwendung
        {
            // Returns null until a count was assigned, so an explicit count of 0 stays distinct
            // from a count that is unknown.
            get { return this.GetFieldValue(SolmerexBwaBooleanProperties.IsDefinedAnzahlVerwendung, anzahlVerwendung); }
            set
            {
                // Lifted comparison: assigning null to a defined count, or any number to an
                // undefined one, counts as a change and raises the event.
                if (this.AnzahlVerwendung != value)
                {
                    this.SetFieldValue(SolmerexBwaBooleanProperties.IsDefinedAnzahlVerwendung, ref anzahlVerwendung, value);
                    OnPropertyChanged("AnzahlVerwendung");
                }
            }
        }

        /// <summary>
        /// liefert die Anzahl replSummen, die der Nummer zugeordnet sind
        /// </summary>
        /// <remarks>
        /// Auflistung ueber die Bilanzarten und Jahre mit der Anzahl der Datensaetze jeder Tabelle
        /// </remarks>
        public List<SolmeRexJahrMonatAnzahl> AnzahlTabellenBuchungen { get { return anzahlTabellenBuchugen; } }

        /// <summary>
        /// liefert einen booleschen Wert zurück, der angibt, ob die Anzahl der Buchungen in den Tabellen schon geladen ist.
        /// </summary>
        public bool AnzahlTabellenBuchungenLoaded
        {
            // AnzahlTabellenBuchungenGesamt reads this flag but raises no event of its own, so
            // views bound to the total are not told when the flag or the list changes.
            get { return (booleanProperty & SolmerexBwaBooleanProperties.AnzahlTabellenBuchungenLoaded) != 0; }
            set
            {
                if (AnzahlTabellenBuchungenLoaded != value)
                {
                    if (value == true)
                        booleanProperty |= SolmerexBwaBooleanProperties.AnzahlTabellenBuchungenLoaded;
                    else
                        booleanProperty &= ~SolmerexBwaBooleanProperties.AnzahlTabellenBuchungenLoaded;

                    OnPropertyChanged("AnzahlTabellenBuchungenLoaded");
                }
            }
        }

        /// <summary>
        /// liefert die Anzahl replSummen, die der Nummer zugeordnet sind
        /// </summary>
        /// <remarks>
        /// Auflistung ueber die Bilanzarten und Jahre mit der Anzahl der Datensaetze jeder Tabelle
        /// </remarks>
        public int? AnzahlTabellenBuchungenGesamt
        {
            get
            {
                // The total depends on the loaded flag, not on the list contents. It returns null
                // before loading even if entries exist, and 0 when loaded with an empty list.
                // Example: counts 3, 5 and 0 give 8. LINQ Sum is checked, so totals beyond
                // int.MaxValue throw OverflowException.
                if (AnzahlTabellenBuchungenLoaded)
                    return AnzahlTabellenBuchungen.Sum(x => x.Count);
                else
                    return null;
            }
        }

        /// <summary>
        /// liefert die von der Datenbank stammende Id zurück.
        /// </summary>
        public long Id
        {
            get { return id; }
            set
            {
                // Assigning the current value raises no event.
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// liefert die Nummer zurück. (Dieses Attribut muss eindeutig vergeben werden)
        /// </summary>
        public long Nummer
        {
            get { return nummer; }
            set
            {
                if (nummer != value)
                {
                    nummer = value;
                    OnPropertyChanged("Nummer");
                    // Raises a second notification under "Number" alongside "Nummer".
                    OnPropertyChanged("Number");
                }
            }
        }

        /// <summary>
        /// liefert die Bezeichnung des Referenzkontos zurück. Dieses wird vom BETA vorgegeben.
        /// </summary>
        public string Bezeichnung
        {
            get { return bezeichnung; }
            set
            {
                if (bezeichnung != value)
                {
                    bezeichnung = value;
                    OnPropertyChanged("Bezeichnung");
                    // Raises a second notification under "Name" alongside "Bezeichnung".
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// liefert die VB-Nummer zurück.
        /// </summary>
        public int VbNummer
        {
            get { return vbNummer; }
            set
            {
                if (vbNummer != value)
                {
                    vbNummer = value;
                    OnPropertyChanged("VbNummer");
                }
            }
        }

        /// <summary>
        /// liefert die Liste der Auswertungspositionen zurück.
        /// </summary>
        public List<SolmerexBwaPositionSimple> Positionen { get { return positionen; } }

        /// <summary>
        /// liefert einen Wert, der angibt, ob die Auswertungspositionen für diese Kostenstellenauswertung bereits geladn sind.
        /// </summary>
        public bool PositionenLoaded
        {
            // Marks whether Positionen has been filled. An empty Positionen list alone cannot tell
            // whether loading happened.
            get { return (booleanProperty & SolmerexBwaBooleanProperties.PositionenLoaded) != 0; }
            set
            {
                if (PositionenLoaded != value)
                {
                    if (value == true)
                        booleanProperty |= SolmerexBwaBooleanProperties.PositionenLoaded;
                    else
                        booleanProperty &= ~SolmerexBwaBooleanProperties.PositionenLoaded;

                    OnPropertyChanged("PositionenLoaded");
                }
            }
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
        private T? GetFieldValue<T>(SolmerexBwaBooleanProperties fieldFlag, T fieldValue) where T : struct
        {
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
        private void SetFieldValue<T>(SolmerexBwaBooleanProperties fieldFlag, ref T fieldValue, T? value) where T : struct
        {
            if (value.HasValue)
            {
                this.booleanProperty |= fieldFlag;
            }
            else
            {
                // Clears only the IsDefinedAnzahlVerwendung bit. The byte casts are needed because
                // ~ on a byte yields an int. Example: flags 7 with flag 1 gives 7 & ~1 = 6, so
                // both loaded flags stay set.
                this.booleanProperty = (SolmerexBwaBooleanProperties)((byte)this.booleanProperty & ~(byte)fieldFlag);
            }

            // A null assignment resets the backing count to 0, so no old number survives behind an
            // undefined count.
            fieldValue = value.GetValueOrDefault();
        }

        #endregion

        #region " BooleanProperties "

        /// <summary>
        /// aufzaehlt die moeglichen BooleanProperties auf
        /// </summary>
        [Serializable, Flags()]
        private enum SolmerexBwaBooleanProperties : byte
        {
            /// <summary>
            /// kein Wert
            /// </summary>
            None = 0,
            /// <summary>
            /// gibt an, ob der Wert definiert ist
            /// </summary>
            IsDefinedAnzahlVerwendung = 1,
            /// <summary>
            /// gibt an, ob buchungsTabellen ueber die Bilanzart geladen sind
            /// </summary>
            AnzahlTabellenBuchungenLoaded = 2,
            /// <summary>
            /// gibt an, ob BWA-Positionen geladen sind.
            /// </summary>
            PositionenLoaded = 4
        }

        #endregion

        #region " INotifyPropertyChanged "

        /// <summary>
        /// Die Ereignis tritt beim Ändern oder Aktualisieren einer Eigenschaft auf.
        /// </summary>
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
