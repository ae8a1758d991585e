/*
 * Holds the master data of one personal account and reports edits through INotifyPropertyChanged.
 * Most setters raise PropertyChanged only when the value really changes, and raising it also sets
 * the PersKontoChanged flag. Up to five discount entries and five bank connection entries are
 * exposed as flat numbered properties such as TageSkonto3 or IBAN2. These are stored in sparse
 * arrays that are allocated, grown and emptied on demand by private helpers. Two lookup methods
 * pick the first numbered bank connection that is usable, and three boolean flags are packed into
 * one byte. SavePersKontoException builds an error message that names the account.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;

using Vallalia.Messaging;
using Vallalia.Utility;
using Vallalia.BusinessObjects.Formatters;
using Vallalia.StammDALC;

namespace Vallalia.Stamm
{
    [Serializable]
    public class PersKonto : INotifyPropertyChanged
    {
        /// <summary>
        /// Each member is a single bit, so the flags can be combined in one byte; None (0) means
        /// all three are false.
        /// </summary>
        [Serializable]
        [Flags]
        private enum PersKtoBooleanProperties : byte
        {
            None = 0x00,
            PersKontoChanged = 0x01,
            OposFreigabe = 0x02,
            IsAbstimmen = 0x04,
        }

        /// <summary>
        /// The three flag properties PersKontoChanged, OposFreigabe and IsAbstimmen are stored here
        /// and accessed only through GetFieldValue and SetFieldValue. The field is serialized with
        /// the object, so the changed flag survives serialization.
        /// </summary>
        private PersKtoBooleanProperties booleanProperty;

        /// <summary>
        ///  Feld 2
        /// </summary>
        private uint _sammelkonto;
        /// <summary>
        /// Feld 3
        /// </summary>
        private ulong _nummer;
        /// <summary>
        /// Feld 15 / 25
        /// </summary>
        private string _bezeichnung;

        /// <summary>
        /// Feld 204 
        /// </summary>
        private string _adresscode;
        /// <summary>
        /// Feld 210 
        /// </summary>
        private string _selektion;
        /// <summary>
        /// Suchname (-48) 
        /// </summary>
        private string _suchname;

        /// <summary>
        /// Feld 36
        /// </summary>
        private string _idNummer;
        /// <summary>
        /// Feld 19
        /// </summary>
        private string _land;
        /// <summary>
        /// Feld 185
        /// </summary>
        private int _nettotage;

        /// <summary>
        /// Adresse des Personenkontos
        /// </summary>
        private Adresse _mAdresse;
        /// <summary>
        /// Skontenangaben des Personenkonto
        /// </summary>
        [Serializable]
        private sealed class InternalSkonto
        {
            internal int TageSkonto { get; set; }
            internal Decimal ProzentSkonto { get; set; }

            /// <summary>
            /// An entry counts as empty when both days and percentage are zero. The setters use
            /// this to drop such entries from _skonto again.
            /// </summary>
            internal bool HasValues { get { return (TageSkonto != 0 || ProzentSkonto != 0); } }
        }
        /// <summary>
        /// Indexed directly by the discount number 1 to 5 passed by the public properties, so slot
        /// 0 is never used by them. The array stays null until a non-zero value is first written
        /// and grows only as far as the highest number written. A null slot reads as zero.
        /// </summary>
        private InternalSkonto[] _skonto;
        /// <summary>
        /// Bankverbindungen des Personenkontos
        /// </summary>
        [Serializable]
        private sealed class InternalBv
        {
            internal int Bankleitzahl { get; set; }
            internal long Kontonummer { get; set; }
            internal string IBAN { get; set; }
            internal string BIC { get; set; }

            /// <summary>
            /// Empty only when both numbers are zero and both strings are null or empty. An empty
            /// IBAN or BIC counts the same as null.
            /// </summary>
            internal bool HasValues { get { return (Bankleitzahl != 0 || Kontonummer != 0 || !string.IsNullOrEmpty(IBAN) || !string.IsNullOrEmpty(BIC)); } }
        }
        /// <summary>
        /// Indexed by the bank connection number 1 to 5, allocated lazily and grown like _skonto. A
        /// missing or null slot reads as 0 or string.Empty through the getters.
        /// </summary>
        private InternalBv[] _bankverbindungen;

        private PersKontenTyp _typ;
        private DebitorDaten _debitorDaten;
        private KreditorDaten _kreditorDaten;

        private long _textbausteinId;
        private ulong _konzern;
        private DateTime _erstanlage;
        private string _sachbearbeiterErstanlage;
        private DateTime _aenderung;
        private string _sachbearbeiterAenderung;

        // von Sachkonto
        private uint _konsolidierungskonto;
        private long _sachkonto;

        /// <summary>
        /// These auto-properties, like the plain setters further down, raise no PropertyChanged and
        /// so never set PersKontoChanged.
        /// </summary>
        public string Konteninfo { get; set; }
        public DateTime BeginnKonto { get; set; }
        public DateTime EndeKonto { get; set; }

        public PersKonto()
        {
        }

        [CLSCompliant(false)]
        public PersKonto(ulong nummer)
        {
            // Assigns the field directly, so constructing with a number raises no event and leaves
            // PersKontoChanged false.
            _nummer = nummer;
        }

        [CLSCompliant(false)]
        public ulong Nummer
        {
            get { return _nummer; }
            // Only code in this assembly can renumber an existing account; the public surface can
            // only read the number.
            internal set
            {
                if (value != _nummer)
                {
                    _nummer = value;
                    // As in the other notifying setters, an unchanged value raises nothing, while
                    // a change goes through OnPropertyChanged, which also marks PersKontoChanged.
                    OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
                }
            }
        }

        public PersKontenTyp Typ
        {
            get { return _typ; }
            set
            {
                if (_typ != value)
                {
                    _typ = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Typ"));
                }
            }
        }

        public string Bezeichnung
        {
            get { return _bezeichnung; }
            set
            {
                if (_bezeichnung != value)
                {
                    _bezeichnung = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }

        [CLSCompliant(false)]
        public uint Sammelkonto
        {
            get { return _sammelkonto; }
            set
            {
                if (_sammelkonto != value)
                {
                    _sammelkonto = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Sammelkonto"));
                }
            }
        }

        public string Adresscode
        {
            get { return _adresscode; }
            set
            {
                if (_adresscode != value)
                {
                    _adresscode = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Adresscode"));
                }
            }
        }

        public string Selektion
        {
            get { return _selektion; }
            set
            {
                if (_selektion != value)
                {
                    _selektion = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Selektion"));
                }
            }
        }

        public string Suchname
        {
            get { return _suchname; }
            // Stores without comparing and without notification, so editing the search name does
            // not mark the account as changed.
            set { _suchname = value; }
        }

        public string IdNummer
        {
            get { return _idNummer; }
            set
            {
                if (_idNummer != value)
                {
                    _idNummer = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IdNummer"));
                }
            }
        }

        public string Land
        {
            get { return _land; }
            set
            {
                if (_land != value)
                {
                    _land = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Land"));
                }
            }
        }

        public int Nettotage
        {
            get { return _nettotage; }
            set
            {
                if (_nettotage != value)
                {
                    _nettotage = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Nettotage"));
                }
            }
        }

        public Adresse Adresse
        {
            get { return _mAdresse; }
            // Replaces the reference without notification; changes made inside the Adresse object
            // are not tracked here either.
            set { _mAdresse = value; }
        }

       

        public DebitorDaten DebitorDaten
        {
            get { return _debitorDaten; }
            // Internal and without notification, unlike KreditorDaten below, so assigning debtor
            // data never sets PersKontoChanged.
            internal set { _debitorDaten = value; }
        }

        public KreditorDaten KreditorDaten
        {
            get { return _kreditorDaten; }
            set
            {
                // Reassigning the same instance raises nothing; only assigning a different object
                // notifies.
                if (_kreditorDaten != value)
                {
                    _kreditorDaten = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("KreditorDaten"));
                }
            }
        }

        public bool PersKontoChanged
        {
            get { return GetFieldValue(PersKtoBooleanProperties.PersKontoChanged); }
            // Private, and set only by OnPropertyChanged; nothing in this class ever sets it back
            // to false.
            private set { SetFieldValue(PersKtoBooleanProperties.PersKontoChanged, value); }
        }

        #region Logische Properties für Skonto/Bankverbindungen

        //--> FIELD SKONTO NUMBERS
        // Skonto
        public Int32 TageSkonto1
        {
            // Returns 0 when entry 1 does not exist, so an unset discount and an explicit zero
            // read the same.
            get { return GetInternalSkontoTageSkonto(1); }
            set
            {
                // The event fires only when the helper reports a real change. Setting 0 on a
                // number with no entry returns false without allocating anything.
                if (SetInternalSkontoTageSkonto(1, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("TageSkonto1"));
            }
        }

        public Int32 TageSkonto2
        {
            get { return GetInternalSkontoTageSkonto(2); }
            set
            {
                if (SetInternalSkontoTageSkonto(2, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("TageSkonto2"));
            }
        }

        public Int32 TageSkonto3
        {
            get { return GetInternalSkontoTageSkonto(3); }
            set
            {
                if (SetInternalSkontoTageSkonto(3, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("TageSkonto3"));
            }
        }

        public Int32 TageSkonto4
        {
            get { return GetInternalSkontoTageSkonto(4); }
            set
            {
                if (SetInternalSkontoTageSkonto(4, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("TageSkonto4"));
            }
        }

        public Int32 TageSkonto5
        {
            get { return GetInternalSkontoTageSkonto(5); }
            set
            {
                if (SetInternalSkontoTageSkonto(5, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("TageSkonto5"));
            }
        }

        public Decimal ProzentSkonto1
        {
            // Reads 0 when the entry is missing, matching the zero that empties an entry.
            get { return GetInternalSkontoProzentSkonto(1); }
            set
            {
                // Decimal comparison is by value, so for example 2.0 and 2.00 count as equal and
                // raise no event.
                if (SetInternalSkontoProzentSkonto(1, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("ProzentSkonto1"));
            }
        }

        public Decimal ProzentSkonto2
        {
            get { return GetInternalSkontoProzentSkonto(2); }
            set
            {
                if (SetInternalSkontoProzentSkonto(2, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("ProzentSkonto2"));
            }
        }

        public Decimal ProzentSkonto3
        {
            get { return GetInternalSkontoProzentSkonto(3); }
            set
            {
                if (SetInternalSkontoProzentSkonto(3, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("ProzentSkonto3"));
            }
        }

        public Decimal ProzentSkonto4
        {
            get { return GetInternalSkontoProzentSkonto(4); }
            set
            {
                if (SetInternalSkontoProzentSkonto(4, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("ProzentSkonto4"));
            }
        }

        public Decimal ProzentSkonto5
        {
            get { return GetInternalSkontoProzentSkonto(5); }
            set
            {
                if (SetInternalSkontoProzentSkonto(5, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("ProzentSkonto5"));
            }
        }

        //<-- FIELD SKONTO NUMBERS

        //--> Field Bankverbindung Numbers
        public Int32 Bankleitzahl1
        {
            // Reads 0 when bank connection 1 has no entry.
            get { return GetInternalBvBankleitzahl(1); }
            set
            {
                // Setting 0 can remove the whole entry if its Kontonummer, IBAN and BIC are also
                // empty.
                if (SetInternalBvBankleitzahl(1, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("Bankleitzahl1"));
            }
        }

        public Int32 Bankleitzahl2
        {
            get { return GetInternalBvBankleitzahl(2); }
            set
            {
                if (SetInternalBvBankleitzahl(2, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("Bankleitzahl2"));
            }
        }

        public Int32 Bankleitzahl3
        {
            get { return GetInternalBvBankleitzahl(3); }
            set
            {
                if (SetInternalBvBankleitzahl(3, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("Bankleitzahl3"));
            }
        }

        public Int32 Bankleitzahl4
        {
            get { return GetInternalBvBankleitzahl(4); }
            set
            {
                if (SetInternalBvBankleitzahl(4, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("Bankleitzahl4"));
            }
        }

        public Int32 Bankleitzahl5
        {
            get { return GetInternalBvBankleitzahl(5); }
            set
            {
                if (SetInternalBvBankleitzahl(5, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("Bankleitzahl5"));
            }
        }

        public Int64 Kontonummer1
        {
            // Reads 0L when bank connection 1 has no entry.
            get { return GetInternalBvKontonummer(1); }
            set
            {
                if (SetInternalBvKontonummer(1, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("Kontonummer1"));
            }
        }

        public Int64 Kontonummer2
        {
            get { return GetInternalBvKontonummer(2); }
            set
            {
                if (SetInternalBvKontonummer(2, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("Kontonummer2"));
            }
        }

        public Int64 Kontonummer3
        {
            get { return GetInternalBvKontonummer(3); }
            set
            {
                if (SetInternalBvKontonummer(3, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("Kontonummer3"));
            }
        }

        public Int64 Kontonummer4
        {
            get { return GetInternalBvKontonummer(4); }
            set
            {
                if (SetInternalBvKontonummer(4, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("Kontonummer4"));
            }
        }

        public Int64 Kontonummer5
        {
            get { return GetInternalBvKontonummer(5); }
            set
            {
                if (SetInternalBvKontonummer(5, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("Kontonummer5"));
            }
        }

        public string IBAN1
        {
            // Returns string.Empty, never null, when no IBAN is stored for this number.
            get { return GetInternalBvIBANOrBIC(true, 1); }
            set
            {
                // Assigning null or an empty string to a number without an entry raises nothing
                // and allocates nothing.
                if (SetInternalBvIBANOrBIC(true, 1, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("IBAN1"));
            }
        }

        public string IBAN2
        {
            get { return GetInternalBvIBANOrBIC(true, 2); }
            set
            {
                if (SetInternalBvIBANOrBIC(true, 2, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("IBAN2"));
            }
        }

        public string IBAN3
        {
            get { return GetInternalBvIBANOrBIC(true, 3); }
            set
            {
                if (SetInternalBvIBANOrBIC(true, 3, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("IBAN3"));
            }
        }

        public string IBAN4
        {
            get { return GetInternalBvIBANOrBIC(true, 4); }
            set
            {
                if (SetInternalBvIBANOrBIC(true, 4, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("IBAN4"));
            }
        }

        public string IBAN5
        {
            get { return GetInternalBvIBANOrBIC(true, 5); }
            set
            {
                if (SetInternalBvIBANOrBIC(true, 5, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("IBAN5"));
            }
        }

        public string BIC1
        {
            // Same storage as the IBAN properties; the false flag selects the BIC field of the
            // shared entry.
            get { return GetInternalBvIBANOrBIC(false, 1); }
            set
            {
                if (SetInternalBvIBANOrBIC(false, 1, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("BIC1"));
            }
        }

        public string BIC2
        {
            get { return GetInternalBvIBANOrBIC(false, 2); }
            set
            {
                if (SetInternalBvIBANOrBIC(false, 2, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("BIC2"));
            }
        }

        public string BIC3
        {
            get { return GetInternalBvIBANOrBIC(false, 3); }
            set
            {
                if (SetInternalBvIBANOrBIC(false, 3, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("BIC3"));
            }
        }

        public string BIC4
        {
            get { return GetInternalBvIBANOrBIC(false, 4); }
            set
            {
                if (SetInternalBvIBANOrBIC(false, 4, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("BIC4"));
            }
        }

        public string BIC5
        {
            get { return GetInternalBvIBANOrBIC(false, 5); }
            set
            {
                if (SetInternalBvIBANOrBIC(false, 5, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("BIC5"));
            }
        }
        //<-- Field Bankverbindung Numbers

        // from Sachkonto

        [CLSCompliant(false)]
        public long TextbausteinId
        {
            get { return _textbausteinId; }
            // This and the following plain setters store directly without notification, so they
            // never set PersKontoChanged.
            set { _textbausteinId = value; }
        }

        [CLSCompliant(false)]
        public ulong Konzern
        {
            get { return _konzern; }
            set { _konzern = value; }
        }

        public bool OposFreigabe
        {
            get { return GetFieldValue(PersKtoBooleanProperties.OposFreigabe); }
            // Stored as one bit of booleanProperty; changing it raises no event.
            set { SetFieldValue(PersKtoBooleanProperties.OposFreigabe, value); }
        }

        public DateTime Erstanlage
        {
            get { return _erstanlage; }
            set { _erstanlage = value; }
        }

        public string SachbearbeiterErstanlage
        {
            get { return _sachbearbeiterErstanlage; }
            set { _sachbearbeiterErstanlage = value; }
        }

        public DateTime Aenderung
        {
            get { return _aenderung; }
            set { _aenderung = value; }
        }

        public string SachbearbeiterAenderung
        {
            get { return _sachbearbeiterAenderung; }
            set { _sachbearbeiterAenderung = value; }
        }

        [CLSCompliant(false)]
        public uint Konsolidierungskonto
        {
            get { return _konsolidierungskonto; }
            set { _konsolidierungskonto = value; }
        }

        public long Sachkonto
        {
            get { return _sachkonto; }
            set { _sachkonto = value; }
        }

        public bool IsAbstimmen
        {
            get { return GetFieldValue(PersKtoBooleanProperties.IsAbstimmen); }
            // Same bit storage as OposFreigabe, also without notification.
            set { SetFieldValue(PersKtoBooleanProperties.IsAbstimmen, value); }
        }
        #endregion //Logische Properties für Skonto/Bankverbindungen


        #region Business Logik

        /// <summary>
        /// Returns the first bank connection, in order 1 to 5, whose Bankleitzahl and Kontonummer
        /// are both non-zero. For example, if entry 1 has a Bankleitzahl but Kontonummer 0 and
        /// entry 2 has both, the method returns entry 2's values and true. When none of the five
        /// qualifies, both outputs are zero and the result is false.
        /// </summary>
        public bool GetValidBankverbindungen(out int bankleitzahl, out long kontonummer)
        {
            if (Bankleitzahl1 == 0 || Kontonummer1 == 0)
            {
                // Each nested level is reached only when the previous number lacks either value; a
                // connection with just one of the two is skipped.
                if (Bankleitzahl2 == 0 || Kontonummer2 == 0)
                {
                    if (Bankleitzahl3 == 0 || Kontonummer3 == 0)
                    {
                        if (Bankleitzahl4 == 0 || Kontonummer4 == 0)
                        {
                            if (Bankleitzahl5 == 0 || Kontonummer5 == 0)
                            {
                                bankleitzahl = 0;
                                kontonummer = 0L;
                                return false;
                            }
                            else
                            {
                                bankleitzahl = Bankleitzahl5;
                                kontonummer = Kontonummer5;
                                return true;
                            }
                        }
                        else
                        {
                            bankleitzahl = Bankleitzahl4;
                            kontonummer = Kontonummer4;
                        }
                        return true;
                    }
                    else
                    {
                        bankleitzahl = Bankleitzahl3;
                        kontonummer = Kontonummer3;
                    }
                    return true;
                }
                else
                {
                    bankleitzahl = Bankleitzahl2;
                    kontonummer = Kontonummer2;
                }
                return true;
            }
            else
            {
                bankleitzahl = Bankleitzahl1;
                kontonummer = Kontonummer1;
            }
            // Every branch that assigns a connection returns true; only the innermost all-empty
            // case returns false.
            return true;
        }

        /// <summary>
        /// Same search order as the other overload, but a connection qualifies when its
        /// Bankleitzahl is non-zero and its IBAN is neither null nor empty; Kontonummer is not
        /// checked. For example, entry 1 with IBAN only and entry 3 with Bankleitzahl and IBAN
        /// yields entry 3.
        /// </summary>
        public bool GetValidBankverbindungen(out int bankleitzahl, out string iban)
        {
            if (Bankleitzahl1 == 0 || String.IsNullOrEmpty(IBAN1))
            {
                if (Bankleitzahl2 == 0 || String.IsNullOrEmpty(IBAN2))
                {
                    if (Bankleitzahl3 == 0 || String.IsNullOrEmpty(IBAN3))
                    {
                        if (Bankleitzahl4 == 0 || String.IsNullOrEmpty(IBAN4))
                        {
                            if (Bankleitzahl5 == 0 || String.IsNullOrEmpty(IBAN5))
                            {
                                // On failure the IBAN output is string.Empty rather than null, so
                                // callers can use it without a null check.
                                bankleitzahl = 0;
                                iban = String.Empty;
                                return false;
                            }
                            else
                            {
                                bankleitzahl = Bankleitzahl5;
                                iban = IBAN5;
                                return true;
                            }
                        }
                        else
                        {
                            bankleitzahl = Bankleitzahl4;
                            iban = IBAN4;
                        }
                        return true;
                    }
                    else
                    {
                        bankleitzahl = Bankleitzahl3;
                        iban = IBAN3;
                    }
                    return true;
                }
                else
                {
                    bankleitzahl = Bankleitzahl2;
                    iban = IBAN2;
                }
                return true;
            }
            else
            {
                bankleitzahl = Bankleitzahl1;
                iban = IBAN1;
            }
            return true;
        }
        #endregion //Business Logik

        #region INotifyPropertyChanged Members

        /// <summary>
        /// The attribute targets the compiler-generated delegate field, so subscribers are not
        /// serialized and a deserialized instance starts with no handlers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// PersKontoChanged is set only when at least one handler is attached. With no subscribers,
        /// a notifying setter still stores the value but leaves the flag as it was.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                // Set before the handlers run, so a handler already sees the account marked as
                // changed.
                PersKontoChanged = true;
                PropertyChanged(this, e);
            }
        }

        #endregion //INotifyPropertyChanged Members

        #region InternalSkonto

        /// <summary>
        /// Returns whether the stored Bankleitzahl actually changed. For example, if entry 2 holds
        /// only Bankleitzahl 12345, setting 0 makes the entry empty. The entry's slot is then
        /// nulled, and the method returns true.
        /// </summary>
        private bool SetInternalBvBankleitzahl(int bvNr, Int32 bankleitzahl)
        {
            // Avoids creating the array or an entry just to store a zero that would read as zero
            // anyway.
            if (bankleitzahl == 0 && GetInternalBv(bvNr, false) == null) return false;

            InternalBv ib = GetInternalBv(bvNr, true);
            // Computed before the assignment, because afterwards the old value is gone.
            bool retval = ib.Bankleitzahl != bankleitzahl;
            ib.Bankleitzahl = bankleitzahl;
            // Keeps the rule that stored entries always hold at least one value; an emptied entry
            // is dropped rather than kept as all zeros.
            if (!ib.HasValues)
            {
                RemoveInternalBv(bvNr);
            }
            return retval;
        }

        private Int32 GetInternalBvBankleitzahl(int bvNr)
        {
            InternalBv ib = GetInternalBv(bvNr, false);
            return (ib != null ? ib.Bankleitzahl : 0);
        }

        /// <summary>
        /// Same pattern as SetInternalBvBankleitzahl for the account number: skip zero on a missing
        /// entry, report real change, drop the entry if it became empty.
        /// </summary>
        private bool SetInternalBvKontonummer(int bvNr, Int64 kontonummer)
        {
            if (kontonummer == 0 && GetInternalBv(bvNr, false) == null) return false;

            InternalBv ib = GetInternalBv(bvNr, true);
            bool retval = ib.Kontonummer != kontonummer;
            ib.Kontonummer = kontonummer;
            if (!ib.HasValues)
            {
                RemoveInternalBv(bvNr);
            }
            return retval;
        }

        private Int64 GetInternalBvKontonummer(int bvNr)
        {
            InternalBv ib = GetInternalBv(bvNr, false);
            return (ib != null ? ib.Kontonummer : 0);
        }

        /// <summary>
        /// One helper serves both strings; isIBAN selects which field of the shared entry is
        /// compared and written.
        /// </summary>
        private bool SetInternalBvIBANOrBIC(bool isIBAN, int bvNr, string ibanOrBic)
        {
            if (string.IsNullOrEmpty(ibanOrBic) && GetInternalBv(bvNr, false) == null) return false;

            InternalBv ib = GetInternalBv(bvNr, true);
            bool retval = false;
            if (isIBAN)
            {
                // String comparison by content means null and an empty string differ here, so
                // replacing null with an empty string reports a change even though the getter
                // returns string.Empty for both.
                retval = ib.IBAN != ibanOrBic;
                ib.IBAN = ibanOrBic;
            }
            else
            {
                retval = ib.BIC != ibanOrBic;
                ib.BIC = ibanOrBic;
            }
            if (!ib.HasValues)
            {
                RemoveInternalBv(bvNr);
            }
            return retval;
        }

        private string GetInternalBvIBANOrBIC(bool isIBAN, int bvNr)
        {
            // The null-conditional operators turn a missing entry into null, and the coalescing
            // fallback turns that or a null field into string.Empty.
            return (isIBAN ? GetInternalBv(bvNr, false)?.IBAN : GetInternalBv(bvNr, false)?.BIC) ?? string.Empty;
        }

        /// <summary>
        /// With createIfNotExists false this is a pure lookup that may return null and never
        /// changes the array. With true it makes sure the array is long enough for index bvNr and
        /// that the slot holds an entry, then returns that entry.
        /// </summary>
        private InternalBv GetInternalBv(int bvNr, bool createIfNotExists)
        {
            // The null check must come first because the next line reads Length, which would throw
            // on a null array.
            if (!createIfNotExists && _bankverbindungen == null) return null;
            if (!createIfNotExists && _bankverbindungen.Length < (bvNr + 1)) return null;

            if (_bankverbindungen == null)
            {
                // Sized bvNr + 1 so that index bvNr is valid; a first write to connection 3
                // allocates length 4, leaving slots 0 to 2 null.
                _bankverbindungen = new InternalBv[bvNr + 1];
            }
            if (_bankverbindungen.Length < (bvNr + 1))
            {
                // Growth copies into a new array exactly one longer than the requested index; for
                // example a length-4 array and a write to connection 5 give length 6 with the four
                // old slots copied.
                InternalBv[] tmpArray = _bankverbindungen;
                _bankverbindungen = new InternalBv[bvNr + 1];
                for (int i = 0; i < tmpArray.Length; i++)
                {
                    _bankverbindungen[i] = tmpArray[i];
                }
            }
            // Only the creating path allocates an entry; the lookup path returns whatever the slot
            // holds, possibly null.
            if (createIfNotExists && _bankverbindungen[bvNr] == null)
            {
                _bankverbindungen[bvNr] = new InternalBv();
            }
            return _bankverbindungen[bvNr];
        }

        /// <summary>
        /// Nulls the slot but keeps the array length; a number beyond the array or a null array is
        /// a no-op.
        /// </summary>
        private void RemoveInternalBv(int bvNr)
        {
            if (_bankverbindungen == null || _bankverbindungen.Length < (bvNr + 1))
            {
                return;
            } 
            _bankverbindungen[bvNr] = null;
        }


        /// <summary>
        /// Returns whether the days value changed. For example, if entry 2 holds 14 days and 0
        /// percent, setting TageSkonto2 to 0 empties the entry. Its slot is then nulled, and the
        /// method returns true.
        /// </summary>
        private bool SetInternalSkontoTageSkonto(int skontoNr, Int32 tageSkonto)
        {
            if (tageSkonto == 0 && GetInternalSkonto(skontoNr, false) == null) return false;

            InternalSkonto islt = GetInternalSkonto(skontoNr, true);
            bool retval = islt.TageSkonto != tageSkonto;
            islt.TageSkonto = tageSkonto;
            if (!islt.HasValues)
            {
                RemoveInternalSkonto(skontoNr);
            }
            return retval;
        }

        private Int32 GetInternalSkontoTageSkonto(int skontoNr)
        {
            InternalSkonto islt = GetInternalSkonto(skontoNr, false);
            return (islt != null ? islt.TageSkonto : 0);
        }

        private bool SetInternalSkontoProzentSkonto(int skontoNr, Decimal prozentSkonto)
        {
            // 0m is compared by value, so any zero decimal on a missing entry returns false
            // without allocating.
            if (prozentSkonto == 0m && GetInternalSkonto(skontoNr, false) == null) return false;

            InternalSkonto islt = GetInternalSkonto(skontoNr, true);
            bool retval = islt.ProzentSkonto != prozentSkonto;
            islt.ProzentSkonto = prozentSkonto;
            if (!islt.HasValues)
            {
                RemoveInternalSkonto(skontoNr);
            }
            return retval;
        }

        private Decimal GetInternalSkontoProzentSkonto(int skontoNr)
        {
            InternalSkonto islt = GetInternalSkonto(skontoNr, false);
            return (islt != null ? islt.ProzentSkonto : 0.0m);
        }

        /// <summary>
        /// Same lookup, allocation and growth rules as GetInternalBv, applied to _skonto: pure
        /// lookup when createIfNotExists is false, array sized skontoNr + 1 when created, copy into
        /// a longer array when grown.
        /// </summary>
        private InternalSkonto GetInternalSkonto(int skontoNr, bool createIfNotExists)
        {
            if (!createIfNotExists && _skonto == null) return null;
            if (!createIfNotExists && _skonto.Length < (skontoNr + 1)) return null;

            if (_skonto == null)
            {
                _skonto = new InternalSkonto[skontoNr + 1];
            }
            if (_skonto.Length < (skontoNr + 1))
            {
                InternalSkonto[] tmpArray = _skonto;
                _skonto = new InternalSkonto[skontoNr + 1];
                for (int i = 0; i < tmpArray.Length; i++)
                {
                    _skonto[i] = tmpArray[i];
                }
            }
            if (createIfNotExists && _skonto[skontoNr] == null)
            {
                _skonto[skontoNr] = new InternalSkonto();
            }
            return _skonto[skontoNr];
        }

        /// <summary>
        /// Nulls the slot without shrinking _skonto; out-of-range numbers and a null array are
        /// ignored.
        /// </summary>
        private void RemoveInternalSkonto(int skontoNr)
        {
            if (_skonto == null || _skonto.Length < (skontoNr + 1))
            {
                return;
            }
            _skonto[skontoNr] = null;
        }
        #endregion //InternalSkonto

        /// <summary>
        /// True when the flag's bit is set. Passing a combination would return true if any one of
        /// its bits is set.
        /// </summary>
        private bool GetFieldValue(PersKtoBooleanProperties fieldFlag)
        {
            return (booleanProperty & fieldFlag) != 0;
        }

        private void SetFieldValue(PersKtoBooleanProperties fieldFlag, bool value)
        {
            if (value == true)
            {
                booleanProperty |= fieldFlag;
            }
            else
            {
                // Clears only the given bit; for example with 0x05 set, clearing IsAbstimmen
                // (0x04) ands with 0xFB and leaves 0x01.
                booleanProperty &= (PersKtoBooleanProperties)~(byte)fieldFlag;
            }
        }
    }

    /// <summary>
    /// Derives from ArgumentException. Its message combines a fixed prefix, the account name, a
    /// line break and the caller's detail text.
    /// </summary>
    [Serializable]
    public class SavePersKontoException : ArgumentException
    {
        /// <summary>
        /// pk must not be null, because its Bezeichnung is read before the other constructor runs.
        /// </summary>
        public SavePersKontoException(PersKonto pk, String message)
            : this(pk.Bezeichnung, message)
        {
        }

        /// <summary>
        /// With name "ABC" and message "x", the result is the prefix followed by "ABC", then
        /// Environment.NewLine, then "x".
        /// </summary>
        public SavePersKontoException(String kreditorenname, String message)
            : base(String.Format("Fehler beim Speichern des Kreditors {0}{1}{2}", kreditorenname, Environment.NewLine, message))
        {
        }
    }
}
