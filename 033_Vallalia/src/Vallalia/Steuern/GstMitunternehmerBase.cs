/*
 * Holds a change-tracked record: name strings, entry and exit dates, two integer ordering numbers,
 * a set of decimal amounts, a Guid, a flag and a link to a GstVerlustBase record. Each property
 * setter first compares the new value with the stored one. Only when they differ does it store the
 * value, set the inherited Changed flag and raise PropertyChanged with the property's name. The
 * link is kept twice, as the loaded object and as its numeric Id, and Verlust, VerlustId and
 * SetVerlust keep those two in step. BaseObjectEquals compares two instances value by value and
 * takes the link by its Id rather than by object.
 */
using Vallalia.Core;
using Vallalia.Core.Contracts;
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Serializable means formatters that honor the attribute write every field shown here,
    /// including the referenced GstVerlustBase object and the _verlustLoaded flag.
    /// </summary>
    [System.Serializable]
    public class GstMitunternehmerBase : BaseObject
    {
        #region Member Variables
        /// <summary>
        /// May be null while _verlustId still holds a nonzero Id, so code that needs the link's Id
        /// should read VerlustId rather than Verlust.Id.
        /// </summary>
        private GstVerlustBase _verlust;
        private string _name;
        private int _nummerAnlageFB;
        private int _orderKennung;
        /// <summary>
        /// This field and the decimal fields after it back plain amount properties. Each starts at
        /// 0, and no setter limits sign or range.
        /// </summary>
        private decimal _gewinnanteillfdJahr;
        private decimal _anteilVerlustVortrag;
        private decimal _anteilVerlustRechtsformwechsel;
        private decimal _anteilVerlustEinbringung;
        private decimal _anteilVerlust8cVorjahres;
        private decimal _anteilAusgGesellschafter;
        private decimal _anteilGewerbeverlustAusgGes;
        private decimal _anteilGewerbeverlust8cBetrag;
        private decimal _anteilGewerbeverlust8cProzent;
        private decimal _anteilGewerbeverlustTeilbetrieb;
        private decimal _anteilVerlustvortragTeilbetrieb;
        private decimal _anteilGewerbeverlust8c;
        /// <summary>
        /// Starts as Guid.Empty until assigned, and nothing in this class generates a value.
        /// </summary>
        private System.Guid _guid;
        private string _titelGrad;
        private string _vorname;
        private string _nameBetrieb;
        /// <summary>
        /// Both date fields start at DateTime.MinValue, so an unset date cannot be told apart from
        /// that value.
        /// </summary>
        private System.DateTime _eintritt;
        private System.DateTime _austritt;
        private bool _rundungAnrechnen;
        #endregion

        #region Constructors
            /// <summary>
            /// Leaves every field at its default (null link and strings, zeros, Guid.Empty,
            /// DateTime.MinValue, false) and does not touch Changed or raise any event.
            /// </summary>
            public GstMitunternehmerBase() {
            }
        #endregion

        #region Properties

        /// <summary>
        /// verluste
        /// </summary>
        [Required(true)]
        [DefaultValue((string)null)]
        public virtual GstVerlustBase Verlust
        {
            get { return this._verlust; }
            set { 
                    // Compares references, so assigning a different instance with the same Id
                    // still counts as a change, while reassigning the same instance does nothing.
                    if( !ReferenceEquals(_verlust, value))
                    {
                        _verlust = value;
                        Changed = true;
                        // Goes through the VerlustId setter rather than the field. Example: with
                        // _verlustId 0, assigning an object with Id 7 stores 7 there; because
                        // _verlust already is that object and its Id matches, the setter does not
                        // clear the link again. Assigning null yields Id 0.
                        VerlustId = (value == null ? (long)0 : value.Id);
                        // Raised only after the Id has been synchronised, so handlers reading
                        // VerlustId see the new value.
                        OnPropertyChanged(new PropertyChangedEventArgs("Verlust"));
                    }
            }
        }


        public virtual string Name
        {
            get { return this._name; }
            set { 
                    // String inequality compares content ordinally, so a new string with the same
                    // text raises no event, while null and empty count as different values.
                    if( _name != value)
                    {
                        _name = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("Name"));
                    }
            }
        }


        /// <summary>
        /// Nummer in der AnlageFB
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual int NummerAnlageFB
        {
            get { return this._nummerAnlageFB; }
            set { 
                    // Same guard as every setter here: an equal value leaves Changed alone and
                    // raises no event.
                    if( _nummerAnlageFB != value)
                    {
                        _nummerAnlageFB = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("NummerAnlageFB"));
                    }
            }
        }


        /// <summary>
        /// Sortierung der FB-Anlage Gesellschafter
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual int OrderKennung
        {
            get { return this._orderKennung; }
            set { 
                    if( _orderKennung != value)
                    {
                        _orderKennung = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("OrderKennung"));
                    }
            }
        }


        /// <summary>
        /// Höhe des anteiligen Gewinns in €
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual decimal GewinnanteillfdJahr
        {
            get { return this._gewinnanteillfdJahr; }
            set { 
                    // Decimal inequality compares numeric value, so replacing 1.0 with 1.00 counts
                    // as no change and the stored scale stays that of 1.0.
                    if( _gewinnanteillfdJahr != value)
                    {
                        _gewinnanteillfdJahr = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("GewinnanteillfdJahr"));
                    }
            }
        }


        /// <summary>
        /// Höhe des anteiligen Verlustvortrags
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual decimal AnteilVerlustVortrag
        {
            get { return this._anteilVerlustVortrag; }
            set { 
                    if( _anteilVerlustVortrag != value)
                    {
                        _anteilVerlustVortrag = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("AnteilVerlustVortrag"));
                    }
            }
        }


        /// <summary>
        /// Anteil Verlustabzug aus vorher.Rechtsformwechsel
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual decimal AnteilVerlustRechtsformwechsel
        {
            get { return this._anteilVerlustRechtsformwechsel; }
            set { 
                    if( _anteilVerlustRechtsformwechsel != value)
                    {
                        _anteilVerlustRechtsformwechsel = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("AnteilVerlustRechtsformwechsel"));
                    }
            }
        }


        /// <summary>
        /// Anteil Verlustabzug aus vorher.Einbringung
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual decimal AnteilVerlustEinbringung
        {
            get { return this._anteilVerlustEinbringung; }
            set { 
                    if( _anteilVerlustEinbringung != value)
                    {
                        _anteilVerlustEinbringung = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("AnteilVerlustEinbringung"));
                    }
            }
        }


        /// <summary>
        /// Anteil Verlustabzug aus vorher.8c Regelung
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual decimal AnteilVerlust8cVorjahres
        {
            get { return this._anteilVerlust8cVorjahres; }
            set { 
                    if( _anteilVerlust8cVorjahres != value)
                    {
                        _anteilVerlust8cVorjahres = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("AnteilVerlust8cVorjahres"));
                    }
            }
        }


        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual decimal AnteilAusgGesellschafter
        {
            get { return this._anteilAusgGesellschafter; }
            set { 
                    if( _anteilAusgGesellschafter != value)
                    {
                        _anteilAusgGesellschafter = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("AnteilAusgGesellschafter"));
                    }
            }
        }


        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual decimal AnteilGewerbeverlustAusgGes
        {
            get { return this._anteilGewerbeverlustAusgGes; }
            set { 
                    if( _anteilGewerbeverlustAusgGes != value)
                    {
                        _anteilGewerbeverlustAusgGes = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("AnteilGewerbeverlustAusgGes"));
                    }
            }
        }


        /// <summary>
        /// Angabe des Teilbetrage für wegen § 8c SolmeRexG verfallene Verluste.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual decimal AnteilGewerbeverlust8cBetrag
        {
            get { return this._anteilGewerbeverlust8cBetrag; }
            set { 
                    if( _anteilGewerbeverlust8cBetrag != value)
                    {
                        _anteilGewerbeverlust8cBetrag = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("AnteilGewerbeverlust8cBetrag"));
                    }
            }
        }


        /// <summary>
        /// The format attribute only affects display; the setter stores any decimal, with no bound
        /// on percentage range.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual decimal AnteilGewerbeverlust8cProzent
        {
            get { return this._anteilGewerbeverlust8cProzent; }
            set { 
                    if( _anteilGewerbeverlust8cProzent != value)
                    {
                        _anteilGewerbeverlust8cProzent = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("AnteilGewerbeverlust8cProzent"));
                    }
            }
        }


        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual decimal AnteilGewerbeverlustTeilbetrieb
        {
            get { return this._anteilGewerbeverlustTeilbetrieb; }
            set { 
                    if( _anteilGewerbeverlustTeilbetrieb != value)
                    {
                        _anteilGewerbeverlustTeilbetrieb = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("AnteilGewerbeverlustTeilbetrieb"));
                    }
            }
        }


        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual decimal AnteilVerlustvortragTeilbetrieb
        {
            get { return this._anteilVerlustvortragTeilbetrieb; }
            set { 
                    if( _anteilVerlustvortragTeilbetrieb != value)
                    {
                        _anteilVerlustvortragTeilbetrieb = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("AnteilVerlustvortragTeilbetrieb"));
                    }
            }
        }


        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual decimal AnteilGewerbeverlust8c
        {
            get { return this._anteilGewerbeverlust8c; }
            set { 
                    if( _anteilGewerbeverlust8c != value)
                    {
                        _anteilGewerbeverlust8c = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("AnteilGewerbeverlust8c"));
                    }
            }
        }


        /// <summary>
        /// Guid
        /// </summary>
        public virtual System.Guid Guid
        {
            get { return this._guid; }
            set { 
                    // Guid values compare by content, so assigning an equal Guid raises nothing.
                    if( _guid != value)
                    {
                        _guid = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("Guid"));
                    }
            }
        }


        /// <summary>
        /// Titel / Grad
        /// </summary>
        public virtual string TitelGrad
        {
            get { return this._titelGrad; }
            set { 
                    if( _titelGrad != value)
                    {
                        _titelGrad = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("TitelGrad"));
                    }
            }
        }


        /// <summary>
        /// Vorname (nur wenn Natürliche Person)
        /// </summary>
        public virtual string Vorname
        {
            get { return this._vorname; }
            set { 
                    if( _vorname != value)
                    {
                        _vorname = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("Vorname"));
                    }
            }
        }


        /// <summary>
        /// Name des Gesellschafters/Beteiligungsbetriebs
        /// </summary>
        public virtual string NameBetrieb
        {
            get { return this._nameBetrieb; }
            set { 
                    if( _nameBetrieb != value)
                    {
                        _nameBetrieb = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("NameBetrieb"));
                    }
            }
        }


        /// <summary>
        /// Gesellschafter/Mitunternehmer seit eingetreten.
        /// </summary>
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
        public virtual System.DateTime Eintritt
        {
            get { return this._eintritt; }
            set { 
                    // DateTime inequality compares ticks only, so a value that differs only in
                    // Kind (local versus UTC) is not a change, and the old Kind is kept.
                    if( _eintritt != value)
                    {
                        _eintritt = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("Eintritt"));
                    }
            }
        }


        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
        public virtual System.DateTime Austritt
        {
            get { return this._austritt; }
            set { 
                    if( _austritt != value)
                    {
                        _austritt = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("Austritt"));
                    }
            }
        }


        /// <summary>
        /// Rundungsdifferenz
        /// </summary>
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool RundungAnrechnen
        {
            get { return this._rundungAnrechnen; }
            set { 
                    // The converter attribute only governs how the bool is shown or parsed; the
                    // setter follows the same compare-then-notify pattern.
                    if( _rundungAnrechnen != value)
                    {
                        _rundungAnrechnen = value;
                        Changed = true;
                        
                        OnPropertyChanged(new PropertyChangedEventArgs("RundungAnrechnen"));
                    }
            }
        }


        #endregion

        /// <summary>
        /// Cleared only by the VerlustId setter when the new Id no longer matches the loaded
        /// object. Nothing in this class sets it to true; that is left to code with internal or
        /// derived access through the protected internal setter.
        /// </summary>
        private bool _verlustLoaded;
        /// <summary>
        /// Indicates if Verlust is Loaded
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool VerlustLoaded
        {
            get { return _verlustLoaded; }
            protected internal set { _verlustLoaded = value; }
        }

        private long _verlustId;

        /// <summary>
        /// The getter prefers the loaded object's Id and falls back to the stored _verlustId only
        /// while Verlust is null.
        /// </summary>
        public long VerlustId
        {
            get
            {
                if (Verlust == null)
                    return this._verlustId;
                return Verlust.Id;
            }            
            set
            {
                // An equal Id leaves everything alone, including a loaded object that matches it.
                if( this._verlustId != value )
                {
                    this._verlustId = value;
                    // Changed is set here, but no PropertyChanged is raised for VerlustId itself.
                    this.Changed = true;

                    // A loaded object whose Id differs from the new one is dropped so that Verlust
                    // and VerlustId cannot disagree. A null or matching object stays as it is.
                    if (_verlust != null && _verlust.Id != value)
                    {
                        // Clearing through the Verlust setter re-enters this setter with 0, which
                        // zeroes _verlustId and raises PropertyChanged for Verlust. Example: with
                        // _verlustId 5 and a loaded Verlust of Id 5, setting 9 stores 9, this line
                        // resets the field to 0, and the line after restores 9.
                        Verlust = null;
                        _verlustLoaded = false;
                        // Needed after the reset above; without it the Id would end as 0 instead
                        // of the requested value.
                        this._verlustId = value;
                    }
                }
            }
        }

        /// <summary>
        /// Writes both fields directly instead of using the setters, so Changed is not set,
        /// _verlustLoaded is left as is, and PropertyChanged fires only when requested. A null
        /// value stores Id 0.
        /// </summary>
        protected internal void SetVerlust( GstVerlustBase value, bool raisePropertyChanged )
        {
            _verlust = value;
            if (value == null)
                _verlustId = 0;
            else
                _verlustId = value.Id;

            // Raise PropertyChanged Event
            if (raisePropertyChanged)
                OnPropertyChanged(new PropertyChangedEventArgs("Verlust"));
        }

        /// <summary>
        /// Compares every persisted property by value. It throws ArgumentNullException when either
        /// argument is null instead of treating two nulls as equal.
        /// </summary>
        public static bool BaseObjectEquals( GstMitunternehmerBase x, GstMitunternehmerBase y )
        {
            if (x == null)
                throw new System.ArgumentNullException("x");
            if (y == null)
                throw new System.ArgumentNullException("y");

            // The link is compared through VerlustId, so two instances pointing at the same Id are
            // equal even if only one has the object loaded. Strings compare ordinally, decimals by
            // numeric value and dates by ticks. _verlustLoaded is not part of the comparison.
            return x.VerlustId == y.VerlustId
                && x.Name == y.Name
                && x.NummerAnlageFB == y.NummerAnlageFB
                && x.OrderKennung == y.OrderKennung
                && x.GewinnanteillfdJahr == y.GewinnanteillfdJahr
                && x.AnteilVerlustVortrag == y.AnteilVerlustVortrag
                && x.AnteilVerlustRechtsformwechsel == y.AnteilVerlustRechtsformwechsel
                && x.AnteilVerlustEinbringung == y.AnteilVerlustEinbringung
                && x.AnteilVerlust8cVorjahres == y.AnteilVerlust8cVorjahres
                && x.AnteilAusgGesellschafter == y.AnteilAusgGesellschafter
                && x.AnteilGewerbeverlustAusgGes == y.AnteilGewerbeverlustAusgGes
                && x.AnteilGewerbeverlust8cBetrag == y.AnteilGewerbeverlust8cBetrag
                && x.AnteilGewerbeverlust8cProzent == y.AnteilGewerbeverlust8cProzent
                && x.AnteilGewerbeverlustTeilbetrieb == y.AnteilGewerbeverlustTeilbetrieb
                && x.AnteilVerlustvortragTeilbetrieb == y.AnteilVerlustvortragTeilbetrieb
                && x.AnteilGewerbeverlust8c == y.AnteilGewerbeverlust8c
                && x.Guid == y.Guid
                && x.TitelGrad == y.TitelGrad
                && x.Vorname == y.Vorname
                && x.NameBetrieb == y.NameBetrieb
                && x.Eintritt == y.Eintritt
                && x.Austritt == y.Austritt
                && x.RundungAnrechnen == y.RundungAnrechnen;
        }

    }
}
