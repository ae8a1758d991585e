/*
 * Records that one natural person may act for another from a given date, with yes/no flags for a
 * patient directive and a precautionary directive and an optional document for each. Each of the
 * four references is held twice, as the loaded object and as its numeric Id. Object setters push
 * the Id, Id setters drop a loaded object whose Id no longer matches, and the Set* methods install
 * an object without marking the record changed. Equality compares Ids, the date and the flags.
 * Separate path properties return a file path only while that file exists.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia.ComponentModel;
using Vallalia.ObjectModel;
using Vallalia;
using Kanzlei = Vallalia.Kanzlei;


namespace DrariRia
{
	/// <summary>
	/// Vertretungsberechtigung für eine Person
	/// </summary>
	[Serializable()] 
	public class Vertretungsberechtigung : BaseObject
	{
		
		/// <summary>
		/// Each of these object fields has a matching Id field and Loaded flag further down, and
		/// the Id getters prefer the object when it is set.
		/// </summary>
		private NatuerlichePerson _person;
		private NatuerlichePerson _vetretungsberechtigter;
		private DateTime _gueltigAb;
        private bool _patientenverfuegung;
		private Kanzlei.DokBase _dokumentPatientenVerfuegung;
        private bool _vorsorgeverfuegung;
		private Kanzlei.DokBase _dokumentVorsorgeVerfuegung;
		

		public Vertretungsberechtigung()
		{

		}

        
        [RequiredAttribute(true), OnReferredDeleted(DeleteReferrerAction.Cascade), DefaultValue((string)null)]
        public virtual NatuerlichePerson Person
        {
            get
            {
                return _person;
            }
            // The object is stored before PersonId is assigned, so the PersonId setter sees a
            // matching Id and keeps the object.
            set
            {
                if (_person != value)
                {
                    _person = value;
                    Changed = true;
                    // Example: assigning a person with Id 12 while _personId is 0 stores 12,
                    // raises PersonId and then Person, and leaves Changed true; assigning null
                    // resets the Id to 0.
                    PersonId = (value == null ? 0L : value.Id);
                    OnPropertyChanged(new PropertyChangedEventArgs("Person"));
                }
            }
        }

        
        [RequiredAttribute(true), OnReferredDeleted(DeleteReferrerAction.Cascade), DefaultValue((string)null)]
        public virtual NatuerlichePerson Vetretungsberechtigter
        {
            get
            {
                return _vetretungsberechtigter;
            }
            // Same order as Person: store the object, sync the Id, then raise the event.
            set
            {
                if (_vetretungsberechtigter != value)
                {
                    _vetretungsberechtigter = value;
                    Changed = true;
                    VetretungsberechtigterId = (value == null ? 0L : value.Id);
                    OnPropertyChanged(new PropertyChangedEventArgs("Vetretungsberechtigter"));
                }
            }
        }

        
        [TypeConverter(typeof(DateConverter)), DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime GueltigAb
        {
            get
            {
                return _gueltigAb;
            }
            set
            {
                // Only a real change notifies listeners and marks the record changed.
                if (_gueltigAb != value)
                {
                    _gueltigAb = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GueltigAb"));
                }
            }
        }

        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Patientenverfuegung
        {
            get
            {
                return _patientenverfuegung;
            }
            set
            {
                // The flag and DokumentPatientenVerfuegung are independent; setting one does not
                // touch the other.
                if (_patientenverfuegung != value)
                {
                    _patientenverfuegung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Patientenverfuegung"));
                }
            }
        }

        [FullDisplayName("Patientenverfügung"), OnReferredDeleted(DeleteReferrerAction.SetNull), OnReferrerDeleted(DeleteReferredAction.Cascade), DefaultValue((string)null)]
        public virtual Kanzlei.DokBase DokumentPatientenVerfuegung
        {
            get
            {
                return _dokumentPatientenVerfuegung;
            }
            set
            {
                if (_dokumentPatientenVerfuegung != value)
                {
                    _dokumentPatientenVerfuegung = value;
                    Changed = true;
                    // A null document sets the Id to 0 through the Id setter; the object is
                    // already stored, so that setter keeps it.
                    DokumentPatientenVerfuegungId = (value == null ? 0L : value.Id);
                    OnPropertyChanged(new PropertyChangedEventArgs("DokumentPatientenVerfuegung"));
                }
            }
        }

        
        /// <summary>
        /// Independent of DokumentVorsorgeVerfuegung, as with the patient directive pair.
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Vorsorgeverfuegung
        {
            get
            {
                return _vorsorgeverfuegung;
            }
            set
            {
                if (_vorsorgeverfuegung != value)
                {
                    _vorsorgeverfuegung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Vorsorgeverfuegung"));
                }
            }
        }

        [FullDisplayName("Vorsorgeverfügung"), OnReferredDeleted(DeleteReferrerAction.SetNull), OnReferrerDeleted(DeleteReferredAction.Cascade), DefaultValue((string)null)]
        public virtual Kanzlei.DokBase DokumentVorsorgeVerfuegung
        {
            get
            {
                return _dokumentVorsorgeVerfuegung;
            }
            set
            {
                // Same store-then-sync order as the person setters, so the Id setter finds a
                // matching document and leaves it in place.
                if (_dokumentVorsorgeVerfuegung != value)
                {
                    _dokumentVorsorgeVerfuegung = value;
                    Changed = true;
                    DokumentVorsorgeVerfuegungId = (value == null ? 0L : value.Id);
                    OnPropertyChanged(new PropertyChangedEventArgs("DokumentVorsorgeVerfuegung"));
                }
            }
        }
        
        /// <summary>
        /// Loaded flags raise nothing when set. The Id setters clear them when they drop a
        /// mismatching object, and the Set* methods leave them as they are.
        /// </summary>
        private bool _personLoaded;
        [Browsable(false)]
        public bool PersonLoaded
        {
            get { return _personLoaded; }
            set { _personLoaded = value; }
        }
        
        private long _personId;
        public virtual long PersonId
        {
            get
            {
                // A loaded Person wins over the stored Id, so if that person's Id changes after
                // assignment, the getter reports the new value while _personId still holds the old
                // one.
                NatuerlichePerson tmp = Person;
                return tmp == null ? _personId : tmp.Id;
            }
            set
            {
                // The early return keeps repeated assignment from raising events or setting
                // Changed.
                if (_personId == value)
                {
                    return;
                }
                _personId = value;
                OnPropertyChanged("PersonId");
                Changed = true;
                NatuerlichePerson tmpPerson = _person;
                //Check whether the previous value is null or if it is different than the new value
                if ((tmpPerson != null) && (tmpPerson.Id != value))
                {
                    // Trace with a loaded person of Id 5 and value 7: _personId becomes 7. Person
                    // = null then runs the Person setter, which sets PersonId to 0 and so stores
                    // 0. The next lines write 7 back, clear the loaded flag and raise PersonId
                    // again. Without that write the record would end with Id 0.
                    Person = null;
                    _personLoaded = false;
                    _personId = value;
                    OnPropertyChanged("PersonId");
                }
            }
        }

        /// <summary>
        /// Installs the object and its Id together without going through the Person setter: Changed
        /// keeps its value, _personLoaded is not touched, PersonId is not notified, and a Person
        /// notification is raised only when requested.
        /// </summary>
        protected internal void SetPerson(NatuerlichePerson value, bool raisePropertyChanged)
        {
            _person = value;

            if (value == null)
            {
                _personId = 0;
            }
            else
            {
                _personId = value.Id;
            }

           if (raisePropertyChanged ) OnPropertyChanged("Person"); 
        }
        
        
        private bool _vetretungsberechtigterLoaded;
        [Browsable(false)]
        public bool VetretungsberechtigterLoaded
        {
            get { return _vetretungsberechtigterLoaded; }
            set { _vetretungsberechtigterLoaded = value; }
        }
        
        private long _vetretungsberechtigterId;
        public virtual long VetretungsberechtigterId
        {
            get
            {
                // Like PersonId, a loaded representative's own Id takes precedence over the stored
                // field.
                NatuerlichePerson tmp = Vetretungsberechtigter;
                return tmp == null ? _vetretungsberechtigterId : tmp.Id;
            }
            set
            {
                if (_vetretungsberechtigterId == value)
                {
                    return;
                }
                _vetretungsberechtigterId = value;
                OnPropertyChanged("VetretungsberechtigterId");
                Changed = true;
                NatuerlichePerson tmpVetretungsberechtigter = _vetretungsberechtigter;
                //Check whether the previous value is null or if it is different than the new value
                if ((tmpVetretungsberechtigter != null) && (tmpVetretungsberechtigter.Id != value))
                {
                    // Mirrors PersonId: dropping a representative with another Id briefly sets the
                    // Id to 0 through the object setter before the new value is written back.
                    Vetretungsberechtigter = null;
                    _vetretungsberechtigterLoaded = false;
                    _vetretungsberechtigterId = value;
                    OnPropertyChanged("VetretungsberechtigterId");
                }
            }
        }

        /// <summary>
        /// Same as SetPerson, for the representative: no Changed flag and no Loaded flag change.
        /// </summary>
        protected internal void SetVetretungsberechtigter(NatuerlichePerson value, bool raisePropertyChanged)
        {
            _vetretungsberechtigter = value;

            if (value == null)
            {
                _vetretungsberechtigterId = 0;
            }
            else
            {
                _vetretungsberechtigterId = value.Id;
            }

           if (raisePropertyChanged ) OnPropertyChanged("Vetretungsberechtigter"); 
        }
        
        
        private bool _dokumentPatientenVerfuegungLoaded;
        [Browsable(false)]
        public bool DokumentPatientenVerfuegungLoaded
        {
            get { return _dokumentPatientenVerfuegungLoaded; }
            set { _dokumentPatientenVerfuegungLoaded = value; }
        }
        
        private long _dokumentPatientenVerfuegungId;
        public virtual long DokumentPatientenVerfuegungId
        {
            get
            {
                // A set document's Id takes precedence over the stored field.
                Kanzlei.DokBase tmp = DokumentPatientenVerfuegung;
                return tmp == null ? _dokumentPatientenVerfuegungId : tmp.Id;
            }
            set
            {
                if (_dokumentPatientenVerfuegungId == value)
                {
                    return;
                }
                _dokumentPatientenVerfuegungId = value;
                OnPropertyChanged("DokumentPatientenVerfuegungId");
                Changed = true;
                Kanzlei.DokBase tmpKanzlei = _dokumentPatientenVerfuegung;
                //Check whether the previous value is null or if it is different than the new value
                if ((tmpKanzlei != null) && (tmpKanzlei.Id != value))
                {
                    // As with PersonId, dropping the mismatching document runs its setter, which
                    // zeroes the Id; the next line restores the requested value.
                    DokumentPatientenVerfuegung = null;
                    _dokumentPatientenVerfuegungLoaded = false;
                    _dokumentPatientenVerfuegungId = value;
                    OnPropertyChanged("DokumentPatientenVerfuegungId");
                }
            }
        }

        /// <summary>
        /// Installs the document and its Id without setting Changed; a notification is raised only
        /// on request.
        /// </summary>
        protected internal void SetDokumentPatientenVerfuegung(Kanzlei.DokBase value, bool raisePropertyChanged)
        {
            _dokumentPatientenVerfuegung = value;

            if (value == null)
            {
                _dokumentPatientenVerfuegungId = 0;
            }
            else
            {
                _dokumentPatientenVerfuegungId = value.Id;
            }

           if (raisePropertyChanged ) OnPropertyChanged("DokumentPatientenVerfuegung"); 
        }
        
        
        private bool _dokumentVorsorgeVerfuegungLoaded;
        [Browsable(false)]
        public bool DokumentVorsorgeVerfuegungLoaded
        {
            get { return _dokumentVorsorgeVerfuegungLoaded; }
            set { _dokumentVorsorgeVerfuegungLoaded = value; }
        }
        
        private long _dokumentVorsorgeVerfuegungId;
        public virtual long DokumentVorsorgeVerfuegungId
        {
            get
            {
                Kanzlei.DokBase tmp = DokumentVorsorgeVerfuegung;
                return tmp == null ? _dokumentVorsorgeVerfuegungId : tmp.Id;
            }
            set
            {
                if (_dokumentVorsorgeVerfuegungId == value)
                {
                    return;
                }
                _dokumentVorsorgeVerfuegungId = value;
                OnPropertyChanged("DokumentVorsorgeVerfuegungId");
                Changed = true;
                Kanzlei.DokBase tmpKanzlei = _dokumentVorsorgeVerfuegung;
                //Check whether the previous value is null or if it is different than the new value
                if ((tmpKanzlei != null) && (tmpKanzlei.Id != value))
                {
                    // Same drop-and-restore sequence as for the patient directive document.
                    DokumentVorsorgeVerfuegung = null;
                    _dokumentVorsorgeVerfuegungLoaded = false;
                    _dokumentVorsorgeVerfuegungId = value;
                    OnPropertyChanged("DokumentVorsorgeVerfuegungId");
                }
            }
        }

        /// <summary>
        /// Same as SetDokumentPatientenVerfuegung, for the precautionary directive document.
        /// </summary>
        protected internal void SetDokumentVorsorgeVerfuegung(Kanzlei.DokBase value, bool raisePropertyChanged)
        {
            _dokumentVorsorgeVerfuegung = value;

            if (value == null)
            {
                _dokumentVorsorgeVerfuegungId = 0;
            }
            else
            {
                _dokumentVorsorgeVerfuegungId = value.Id;
            }

           if (raisePropertyChanged ) OnPropertyChanged("DokumentVorsorgeVerfuegung"); 
        }
		

		#region IAggregatable Member

		/// <summary>
		/// Überprüft die Gleichheit zweier Vertretungsberechtigung Objekte.
		/// </summary>
		/// <param name="x">Das erste Vertretungsberechtigung Objekt.</param>
		/// <param name="y">Das zweite Vertretungsberechtigung Objekt.</param>
		/// <returns>True wenn gleich, sonst false.</returns>
        public static bool BaseObjectEquals(Vertretungsberechtigung x, Vertretungsberechtigung y)
		{
			// Short form: passes true for treatNullAndEmptyArrayAsEqual and no ignore predicate.
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Überprüft die Gleichheit zweier Vertretungsberechtigung Objekte.
		/// </summary>
		/// <param name="x">Das erste Vertretungsberechtigung Objekt.</param>
		/// <param name="y">Das zweite Vertretungsberechtigung Objekt.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">
		/// True, wenn Arrays und Listen die null sind, als gleich und leere Arrays und Listen als ungleich gesehen werden sollen, sonst false.
		/// </param>
		/// <param name="ignoreProperty">
		/// Ausdruck zur entscheidung ob ein Attribut bei dem Vergleich ignoriert werden soll.
		/// </param>
		/// <returns>True wenn gleich, sonst false.</returns>
        public static bool BaseObjectEquals(Vertretungsberechtigung x, Vertretungsberechtigung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y))
			{
				return true;
			}

			// x.IsAnyNull ?? y.IsAnyNull
			if ((x == null) || (y == null))
			{
				return false;
			}

            // No base-class comparison is made, and the path properties and Loaded flags are not
            // compared. Ids are read through the getters, so a loaded object's current Id counts.
            // Because && binds tighter than ||, each test reads (ignored) || (equal), and the
            // first unequal field falls through to return false.
            if ((ignoreProperty != null && ignoreProperty("PersonId") || x.PersonId == y.PersonId))
			{
				if ((ignoreProperty != null && ignoreProperty("VetretungsberechtigterId") || x.VetretungsberechtigterId == y.VetretungsberechtigterId))
				{
					if ((ignoreProperty != null && ignoreProperty("GueltigAb") || x.GueltigAb == y.GueltigAb))
					{
                        if ((ignoreProperty != null && ignoreProperty("Patientenverfuegung") || x.Patientenverfuegung == y.Patientenverfuegung))
						{
							if ((ignoreProperty != null && ignoreProperty("DokumentPatientenVerfuegungId") || x.DokumentPatientenVerfuegungId == y.DokumentPatientenVerfuegungId))
							{
                                if ((ignoreProperty != null && ignoreProperty("Vorsorgeverfuegung") || x.Vorsorgeverfuegung == y.Vorsorgeverfuegung))
								{
									if ((ignoreProperty != null && ignoreProperty("DokumentVorsorgeVerfuegungId") || x.DokumentVorsorgeVerfuegungId == y.DokumentVorsorgeVerfuegungId))
									{
                                        return true;
									}
								}
							}
						}
					}
				}
			}

			return false;
		}

		#endregion

        public string DokumentPatientenverfuegungFullName
        {
            get
            {
                // A null path also gives "": null passes the != "" test, but File.Exists(null)
                // returns false. The file system is queried on every read, so a file removed after
                // assignment makes this return "" while the stored path stays.
                if (
                    (this.dokumentPatientenverfuegungFullName != "") &&
                    (System.IO.File.Exists(this.dokumentPatientenverfuegungFullName))
                    )
                {
                    return this.dokumentPatientenverfuegungFullName;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                // The setter stores any value as given; the existence check happens only on read.
                this.dokumentPatientenverfuegungFullName = value;
            }
        }

        public string DokumentVorsorgeverfuegungFullName
        {
            get
            {
                // Same existence check as DokumentPatientenverfuegungFullName.
                if (
                    (this.dokumentVorsorgeverfuegungFullName != "") &&
                    (System.IO.File.Exists(this.dokumentVorsorgeverfuegungFullName))
                    )
                {
                    return this.dokumentVorsorgeverfuegungFullName;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                this.dokumentVorsorgeverfuegungFullName = value;
            }
        }
        /// <summary>
        /// These paths are kept apart from the DokBase references and their Ids; nothing in this
        /// class links the two.
        /// </summary>
        private string dokumentPatientenverfuegungFullName;
        private string dokumentVorsorgeverfuegungFullName;

    }
}
