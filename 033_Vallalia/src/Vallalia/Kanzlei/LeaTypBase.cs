using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using Vallalia.AuthLib;
using Vallalia.ComponentModel;
using Vallalia.Diagnostics;
using Vallalia.Interfaces;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// LeaTyp.
    /// </summary>
    [Serializable]
    [Firmenbezogen]
    public class LeaTypBase : BaseObject
    {

        #region PrivateMember

        /// <summary>
        /// Backing fields for a billable work type. The attribute Firmenbezogen is on the class
        /// itself, not on these fields.
        /// </summary>
        private string _bezeichnung;
        private int _bereichNr;
        private int _oldLeaNr;

        #endregion

        #region ctor

        /// <summary>
        /// Der Konstruktor der Klasse LeaTypBase
        /// wird implizit aufgerufen.
        /// </summary>
        public LeaTypBase()
        {

        }
        #endregion
        #region Properties
        /// <summary>
        /// Feld Bezeichnung [Nvarchar].
        /// </summary>
        [Required(true)]
        public virtual string Bezeichnung
        {
            get { return _bezeichnung; }
            set
            {
                // The equality guard keeps a repeated assignment from marking the object changed
                // or raising an event.
                if (_bezeichnung != value)
                {
                    _bezeichnung = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));

                }
            }
        }
        /// <summary>
        /// Feld BereichNr [Int].
        /// </summary>
        [DisplayFormat("0.")]
        public virtual int BereichNr
        {
            get { return _bereichNr; }
            set
            {
                if (_bereichNr != value)
                {
                    _bereichNr = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs("BereichNr"));

                }
            }
        }
        /// <summary>
        /// Feld OldLeaNr [Int].
        /// </summary>
        [DisplayFormat("0.")]
        public virtual int OldLeaNr
        {
            get { return _oldLeaNr; }
            set
            {
                if (_oldLeaNr != value)
                {
                    _oldLeaNr = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs("OldLeaNr"));

                }
            }
        }
        #endregion
        /// <summary>
        /// Vergleicht die Instanzeigenschaften eines LeaTypBase-Objektes
        /// und dessen aller DbObject-abgeleiteter Referenzobjekte auf Gleichheit.
        /// </summary>
        /// <param name="x">Vergleichsobjekt</param>
        /// <param name="y">Vergleichsobjekt</param>
        /// <returns>True wenn die Objekte übereinstimmen.</returns>
        public static bool BaseObjectEquals(LeaTypBase x, LeaTypBase y)
        {
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Vergleicht die Instanzeigenschaften eines LeaTypBase-Objektes
        /// und dessen aller DbObject-abgeleiteter Referenzobjekte auf Gleichheit.
        /// </summary>
        /// <param name="x">Vergleichsobjekt</param>
        /// <param name="y">Vergleichsobjekt</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">True wenn eine Array-Property vom Wert null ist und
        /// die Vergleichsperoperty vom Wert Array.Empty i  ist diese als
        /// gleich gewertet werden sollen.</param>
        /// <param name="ignoreProperty">Optionaler Prädikat-Delegat für die Prüfung der Property. True wenn
        /// Property bei Gleichheitsprüfung ignoriert werden soll. false wenn
        /// die Property ausgewertet werden soll.</param>
        /// <returns>True wenn die Objekte übereinstimmen.</returns>
        public static bool BaseObjectEquals(LeaTypBase x, LeaTypBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            // All three fields are compared by value. Bezeichnung uses an ordinal, case-sensitive
            // string comparison.
            if ((ignoreProperty == null || !ignoreProperty(nameof(x.Bezeichnung))) && x.Bezeichnung != y.Bezeichnung) return false;
            if ((ignoreProperty == null || !ignoreProperty(nameof(x.BereichNr))) && x.BereichNr != y.BereichNr) return false;
            if ((ignoreProperty == null || !ignoreProperty(nameof(x.OldLeaNr))) && x.OldLeaNr != y.OldLeaNr) return false;
            return true;
        }
    }
}
