/*
 * Models one grouped revenue booking as a change-tracked entity: a kind value, a required main
 * BuchungBilanzBase, optional links to a second booking, a Dauerbuchung, a Rechnungsabgrenzung and
 * two UStVAAbgabe records, and one flag. Each link is held twice, as an object and as a numeric
 * id. The object setters push the new Id into the Id setters, the Id setters drop an object whose
 * Id no longer matches, and the Set methods write both fields without marking the record changed.
 * Public setters that alter a value set Changed and raise PropertyChanged. BaseObjectEquals
 * compares two records by values and ids, not by identity.
 */
using System;
using System.ComponentModel;
using Vallalia.DataManipulation;
using ValueType = System.Int32;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using DrariRia;
namespace Vallalia.Rechnungswesen
{
    // Enthaelt die gruppierten Erloesbuchungen
    [Serializable]
    public class BuchungMultiBase : BaseObject
    {
        /// <summary>
        /// An object field may be null while its matching id field below still holds a number, so a
        /// null here does not by itself mean the link is empty; read the Id properties to tell.
        /// </summary>
        private   BuchungMultiArt    _art;
        private   BuchungBilanzBase  _buchungHaupt;
        private   BuchungBilanzBase  _buchungUnter;
        private   Dauerbuchung       _dauerbuchung;
        private   Rechnungsabgrenzung  _rechnungsabgrenzung;
        private   UStVAAbgabe        _uStVAAbgabe;
        private   UStVAAbgabe        _zMAbgabe;
        /// <summary>
        /// Defaults to false; only the IstGKontoVerrechnungskonto setter writes it.
        /// </summary>
        private   bool               _istGKontoVerrechnungskonto;

        /// <summary>
        /// Backing ids and Loaded flags for the six links. An id of 0 means no link: the object
        /// setters store 0 for null, and the Set methods do the same.
        /// </summary>
        private   bool  _buchungHauptLoaded;
        private   long  _buchungHauptId;
        private   bool  _buchungUnterLoaded;
        private   long  _buchungUnterId;
        private   bool  _dauerbuchungLoaded;
        private   long  _dauerbuchungId;
        private   bool  _rechnungsabgrenzungLoaded;
        private   long  _rechnungsabgrenzungId;
        private   bool  _uStVAAbgabeLoaded;
        private   long  _uStVAAbgabeId;
        private   bool  _zMAbgabeLoaded;
        private   long  _zMAbgabeId;


        /// <summary>
        /// Leaves every link null with id 0, and every Loaded flag and IstGKontoVerrechnungskonto
        /// false, so a new record has no BuchungHaupt even though that link is marked Required.
        /// </summary>
        public BuchungMultiBase()
        {
        }

        // Haupt- oder Unterbuchung
        [Required(true)]
        public virtual BuchungMultiArt Art
        {

            get                         { return this._art; }

            set
            {
                // Assigning the value already held is a no-op: Changed stays as it was and no
                // event fires.
                if(this._art != value)
                {
                    this._art = value;
                    // Changed is set before the event is raised, so a PropertyChanged handler
                    // already sees the record as modified.
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Art"));
                }
            }
        }

        // Erste Buchung, Haupterloesbuchung
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual BuchungBilanzBase BuchungHaupt {

            get                         { return this._buchungHaupt; }

            set
            {
                // Identity, not Equals, decides here: a different instance carrying the same Id
                // still counts as a change and is stored.
                if(!object.ReferenceEquals(this._buchungHaupt, value))
                {
                    // The field is written before BuchungHauptId is set. The Id setter compares
                    // the held object's Id with the new number, and because the held object is
                    // already the new one, its clear-on-mismatch branch does not fire.
                    this._buchungHaupt = value;
                    Changed = true;
                    // Null maps to 0. Example: assigning an object with Id 12 while the stored id
                    // is 0 runs the Id setter, which stores 12 and raises BuchungHauptId before
                    // this setter raises BuchungHaupt. If the stored id was already 12, the Id
                    // setter returns early and only BuchungHaupt is raised.
                    BuchungHauptId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BuchungHaupt"));
                }
            }
        }

        // Zweite Buchung
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual BuchungBilanzBase BuchungUnter {

            get                         { return this._buchungUnter; }

            set
            {
                if(!object.ReferenceEquals(this._buchungUnter, value))
                {
                    this._buchungUnter = value;
                    Changed = true;
                    // BuchungUnter carries no Required attribute, so clearing it to null is an
                    // expected state and leaves BuchungUnterId at 0.
                    BuchungUnterId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BuchungUnter"));
                }
            }
        }

        // Dauerbuchung / Vollmacht
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual Dauerbuchung Dauerbuchung {

            get                         { return this._dauerbuchung; }

            set
            {
                if(!object.ReferenceEquals(this._dauerbuchung, value))
                {
                    this._dauerbuchung = value;
                    Changed = true;
                    // A Dauerbuchung whose Id is still 0 yields DauerbuchungId 0, the same number
                    // as no link at all. The Id getter then follows the object's own Id for as
                    // long as the object stays assigned.
                    DauerbuchungId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Dauerbuchung"));
                }
            }
        }

        // Rechnungsabgrenzung
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual Rechnungsabgrenzung Rechnungsabgrenzung {

            get                         { return this._rechnungsabgrenzung; }

            set
            {
                if(!object.ReferenceEquals(this._rechnungsabgrenzung, value))
                {
                    this._rechnungsabgrenzung = value;
                    Changed = true;
                    RechnungsabgrenzungId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Rechnungsabgrenzung"));
                }
            }
        }

        // Abgabedaten der Buchung, die Berechnungsgrundlagen sind dafuer
        [System.ComponentModel.Description("Abgabedaten der Buchung")]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual UStVAAbgabe UStVAAbgabe {

            get                         { return this._uStVAAbgabe; }

            set
            {
                if(!object.ReferenceEquals(this._uStVAAbgabe, value))
                {
                    this._uStVAAbgabe = value;
                    Changed = true;
                    UStVAAbgabeId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UStVAAbgabe"));
                }
            }
        }

        /// <summary>
        /// A second UStVAAbgabe link, separate from UStVAAbgabe, with its own id and Loaded flag;
        /// nothing here stops both links from naming the same record.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual UStVAAbgabe ZMAbgabe {

            get                         { return this._zMAbgabe; }

            set
            {
                if(!object.ReferenceEquals(this._zMAbgabe, value))
                {
                    this._zMAbgabe = value;
                    Changed = true;
                    ZMAbgabeId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ZMAbgabe"));
                }
            }
        }

        // Buchung in G-Konto Verrechnungkonto
        [System.ComponentModel.TypeConverter(typeof(JaNeinConverter))]
        public virtual bool IstGKontoVerrechnungskonto {

            get                         { return this._istGKontoVerrechnungskonto; }

            set
            {
                if(this._istGKontoVerrechnungskonto != value)
                {
                    this._istGKontoVerrechnungskonto = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IstGKontoVerrechnungskonto"));
                }
            }
        }


        /// <summary>
        /// Browsable(false) keeps the flag out of property grids. Inside this class only the
        /// BuchungHauptId setter writes it, and only to false, when it discards an object whose Id
        /// no longer matches.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool BuchungHauptLoaded    { get { return this._buchungHauptLoaded; } set { this._buchungHauptLoaded = value; } }

        /// <summary>
        /// Id view of the BuchungHaupt link, usable whether or not the object itself is held.
        /// </summary>
        public virtual long              BuchungHauptId
        {
            get
            {
                // The held object wins over the stored number. Example: assign an object with Id
                // 42, then that object's Id becomes 43; the getter returns 43 while
                // _buchungHauptId still holds 42 until the link is set again.
                BuchungBilanzBase __cachedObject = this.BuchungHaupt;
                if ((__cachedObject != null))
                {
                    return __cachedObject.Id;
                }
                else
                {
                    return _buchungHauptId;
                }
            }
            set
            {
                // The guard checks the backing field, not the getter, so a value equal to the
                // stored number returns early even if the held object's Id differs from it.
                if ((this._buchungHauptId == value))
                {
                    return;
                }
                // The number is stored and announced before the held object is checked, so
                // listeners see BuchungHauptId change even when the branch below then discards the
                // object.
                this._buchungHauptId = value;
                this.OnPropertyChanged("BuchungHauptId");
                this.Changed = true;
                // A held object with a different Id is dropped. Trace with an object of Id 5 and
                // value 7: the field becomes 7, the object is cleared, the field is put back to 7,
                // and BuchungHaupt ends null with BuchungHauptLoaded false.
                if (((this._buchungHaupt != null) 
                            && (this._buchungHaupt.Id != value)))
                {
                    // Clearing through the property, not the field, re-enters this setter with 0.
                    // That call zeroes _buchungHauptId and raises BuchungHauptId, and then
                    // BuchungHaupt is raised; the next lines undo that zeroing.
                    this.BuchungHaupt = null;
                    this._buchungHauptLoaded = false;
                    // Restores the requested number after the nested call set it to 0, and raises
                    // the event again so listeners end on the right value.
                    this._buchungHauptId = value;
                    this.OnPropertyChanged("BuchungHauptId");
                }
            }
        }

        /// <summary>
        /// Writes object and id together without touching Changed or BuchungHauptLoaded and without
        /// raising BuchungHauptId, so the record is not flagged as modified. Null stores id 0.
        /// </summary>
        protected internal void SetBuchungHaupt(BuchungBilanzBase value, bool raisePropertyChanged)
        {
            this._buchungHaupt = value;
            if ((value == null))
            {
                this._buchungHauptId = 0;
            }
            else
            {
                this._buchungHauptId = value.Id;
            }
            // When raisePropertyChanged is true, only BuchungHaupt is announced; listeners bound
            // to BuchungHauptId get no event from this method.
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("BuchungHaupt");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool BuchungUnterLoaded    { get { return this._buchungUnterLoaded; } set { this._buchungUnterLoaded = value; } }

        /// <summary>
        /// Returns the held BuchungUnter's Id, else the stored number, which is 0 when neither an
        /// object nor a number was set.
        /// </summary>
        public virtual long              BuchungUnterId
        {
            get
            {
                BuchungBilanzBase __cachedObject = this.BuchungUnter;
                if ((__cachedObject != null))
                {
                    return __cachedObject.Id;
                }
                else
                {
                    return _buchungUnterId;
                }
            }
            set
            {
                if ((this._buchungUnterId == value))
                {
                    return;
                }
                this._buchungUnterId = value;
                this.OnPropertyChanged("BuchungUnterId");
                this.Changed = true;
                if (((this._buchungUnter != null) 
                            && (this._buchungUnter.Id != value)))
                {
                    // The same re-entry happens as for BuchungHaupt: BuchungUnter = null briefly
                    // sets BuchungUnterId to 0, which is why the number is written back right
                    // after.
                    this.BuchungUnter = null;
                    this._buchungUnterLoaded = false;
                    this._buchungUnterId = value;
                    this.OnPropertyChanged("BuchungUnterId");
                }
            }
        }

        protected internal void SetBuchungUnter(BuchungBilanzBase value, bool raisePropertyChanged)
        {
            // There is no check that value differs from the held object; even the same instance is
            // written again and, with raisePropertyChanged true, announced again.
            this._buchungUnter = value;
            if ((value == null))
            {
                this._buchungUnterId = 0;
            }
            else
            {
                this._buchungUnterId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("BuchungUnter");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool DauerbuchungLoaded    { get { return this._dauerbuchungLoaded; } set { this._dauerbuchungLoaded = value; } }

        /// <summary>
        /// Event order on a mismatch: with a held Dauerbuchung of Id 3 and a new value of 8,
        /// listeners get DauerbuchungId for 8, then for 0, then Dauerbuchung, then DauerbuchungId
        /// for 8 again.
        /// </summary>
        public virtual long              DauerbuchungId
        {
            get
            {
                Dauerbuchung __cachedObject = this.Dauerbuchung;
                if ((__cachedObject != null))
                {
                    return __cachedObject.Id;
                }
                else
                {
                    return _dauerbuchungId;
                }
            }
            set
            {
                if ((this._dauerbuchungId == value))
                {
                    return;
                }
                this._dauerbuchungId = value;
                this.OnPropertyChanged("DauerbuchungId");
                this.Changed = true;
                if (((this._dauerbuchung != null) 
                            && (this._dauerbuchung.Id != value)))
                {
                    this.Dauerbuchung = null;
                    this._dauerbuchungLoaded = false;
                    this._dauerbuchungId = value;
                    this.OnPropertyChanged("DauerbuchungId");
                }
            }
        }

        /// <summary>
        /// Passing null clears the object field and sets the id to 0, but leaves DauerbuchungLoaded
        /// as it was.
        /// </summary>
        protected internal void SetDauerbuchung(Dauerbuchung value, bool raisePropertyChanged)
        {
            this._dauerbuchung = value;
            if ((value == null))
            {
                this._dauerbuchungId = 0;
            }
            else
            {
                this._dauerbuchungId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Dauerbuchung");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool RechnungsabgrenzungLoaded    { get { return this._rechnungsabgrenzungLoaded; } set { this._rechnungsabgrenzungLoaded = value; } }

        /// <summary>
        /// Setting a nonzero number while no Rechnungsabgrenzung object is held only stores the
        /// number; the object stays null until one is assigned.
        /// </summary>
        public virtual long              RechnungsabgrenzungId
        {
            get
            {
                Rechnungsabgrenzung __cachedObject = this.Rechnungsabgrenzung;
                if ((__cachedObject != null))
                {
                    return __cachedObject.Id;
                }
                else
                {
                    return _rechnungsabgrenzungId;
                }
            }
            set
            {
                if ((this._rechnungsabgrenzungId == value))
                {
                    return;
                }
                this._rechnungsabgrenzungId = value;
                this.OnPropertyChanged("RechnungsabgrenzungId");
                this.Changed = true;
                if (((this._rechnungsabgrenzung != null) 
                            && (this._rechnungsabgrenzung.Id != value)))
                {
                    this.Rechnungsabgrenzung = null;
                    this._rechnungsabgrenzungLoaded = false;
                    this._rechnungsabgrenzungId = value;
                    this.OnPropertyChanged("RechnungsabgrenzungId");
                }
            }
        }

        protected internal void SetRechnungsabgrenzung(Rechnungsabgrenzung value, bool raisePropertyChanged)
        {
            this._rechnungsabgrenzung = value;
            if ((value == null))
            {
                this._rechnungsabgrenzungId = 0;
            }
            else
            {
                this._rechnungsabgrenzungId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Rechnungsabgrenzung");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool UStVAAbgabeLoaded    { get { return this._uStVAAbgabeLoaded; } set { this._uStVAAbgabeLoaded = value; } }

        /// <summary>
        /// UStVAAbgabeId and ZMAbgabeId are independent; changing one never touches the other's
        /// field or flag.
        /// </summary>
        public virtual long              UStVAAbgabeId
        {
            get
            {
                UStVAAbgabe __cachedObject = this.UStVAAbgabe;
                if ((__cachedObject != null))
                {
                    return __cachedObject.Id;
                }
                else
                {
                    return _uStVAAbgabeId;
                }
            }
            set
            {
                if ((this._uStVAAbgabeId == value))
                {
                    return;
                }
                this._uStVAAbgabeId = value;
                this.OnPropertyChanged("UStVAAbgabeId");
                this.Changed = true;
                if (((this._uStVAAbgabe != null) 
                            && (this._uStVAAbgabe.Id != value)))
                {
                    this.UStVAAbgabe = null;
                    this._uStVAAbgabeLoaded = false;
                    this._uStVAAbgabeId = value;
                    this.OnPropertyChanged("UStVAAbgabeId");
                }
            }
        }

        protected internal void SetUStVAAbgabe(UStVAAbgabe value, bool raisePropertyChanged)
        {
            this._uStVAAbgabe = value;
            if ((value == null))
            {
                this._uStVAAbgabeId = 0;
            }
            else
            {
                this._uStVAAbgabeId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("UStVAAbgabe");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool ZMAbgabeLoaded    { get { return this._zMAbgabeLoaded; } set { this._zMAbgabeLoaded = value; } }

        public virtual long              ZMAbgabeId
        {
            get
            {
                UStVAAbgabe __cachedObject = this.ZMAbgabe;
                if ((__cachedObject != null))
                {
                    return __cachedObject.Id;
                }
                else
                {
                    return _zMAbgabeId;
                }
            }
            set
            {
                if ((this._zMAbgabeId == value))
                {
                    return;
                }
                this._zMAbgabeId = value;
                this.OnPropertyChanged("ZMAbgabeId");
                this.Changed = true;
                if (((this._zMAbgabe != null) 
                            && (this._zMAbgabe.Id != value)))
                {
                    this.ZMAbgabe = null;
                    this._zMAbgabeLoaded = false;
                    this._zMAbgabeId = value;
                    this.OnPropertyChanged("ZMAbgabeId");
                }
            }
        }

        protected internal void SetZMAbgabe(UStVAAbgabe value, bool raisePropertyChanged)
        {
            this._zMAbgabe = value;
            if ((value == null))
            {
                this._zMAbgabeId = 0;
            }
            else
            {
                this._zMAbgabeId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("ZMAbgabe");
            }
        }



        /// <summary>
        /// Full comparison: passes true for the array option and no predicate, so every listed
        /// property is checked.
        /// </summary>
        public static bool BaseObjectEquals(BuchungMultiBase x, BuchungMultiBase y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Walks the properties in a fixed order and returns false at the first mismatch.
        /// ignoreProperty receives a property name, and returning true skips that check; a null
        /// predicate skips nothing.
        /// </summary>
        public static bool BaseObjectEquals(BuchungMultiBase x, BuchungMultiBase y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            // The same instance, or both null, counts as equal.
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }
            // Exactly one null is unequal.
            if ((object.ReferenceEquals(x, null) 
                        || object.ReferenceEquals(y, null)))
            {
                return false;
            }
            if ((((ignoreProperty != null) 
                        && ignoreProperty("Art")) 
                        || (x.Art == y.Art)))
            {
                // Links are compared through the Id getters, so a record holding the object equals
                // one holding only the number when the numbers match. Example: x holds a
                // BuchungHaupt with Id 9, and y holds none but has _buchungHauptId 9; both read 9.
                if ((((ignoreProperty != null) 
                            && ignoreProperty("BuchungHauptId")) 
                            || (x.BuchungHauptId == y.BuchungHauptId)))
                {
                    if ((((ignoreProperty != null) 
                                && ignoreProperty("BuchungUnterId")) 
                                || (x.BuchungUnterId == y.BuchungUnterId)))
                    {
                        if ((((ignoreProperty != null) 
                                    && ignoreProperty("DauerbuchungId")) 
                                    || (x.DauerbuchungId == y.DauerbuchungId)))
                        {
                            if ((((ignoreProperty != null) 
                                        && ignoreProperty("RechnungsabgrenzungId")) 
                                        || (x.RechnungsabgrenzungId == y.RechnungsabgrenzungId)))
                            {
                                if ((((ignoreProperty != null) 
                                            && ignoreProperty("UStVAAbgabeId")) 
                                            || (x.UStVAAbgabeId == y.UStVAAbgabeId)))
                                {
                                    if ((((ignoreProperty != null) 
                                                && ignoreProperty("ZMAbgabeId")) 
                                                || (x.ZMAbgabeId == y.ZMAbgabeId)))
                                    {
                                        // This is the last checked property; Changed and the
                                        // Loaded flags are never compared.
                                        if ((((ignoreProperty != null) 
                                                    && ignoreProperty("IstGKontoVerrechnungskonto")) 
                                                    || (x.IstGKontoVerrechnungskonto == y.IstGKontoVerrechnungskonto)))
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached from any failed check.
            return false;
        }

    }
}
