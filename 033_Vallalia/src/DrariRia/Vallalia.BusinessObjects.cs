/*
 * Models an abstract institution record with a name, three single references (street address, post
 * box, federal state) and three date-ranged assignment collections, plus a passport type that
 * derives from Urkunde. Each single reference is kept twice, as an object field and as a long id,
 * and the reference setter and the id setter keep the two in step. The protected internal Set*
 * methods assign a reference without marking the object changed. BeginInitialize and EndInitialize
 * bracket the three collections inside the base class's initialization. The static
 * BaseObjectEquals helpers compare the name and the three reference ids, and Pass defers its
 * comparison entirely to Urkunde.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.DirectoryServices;
using System.Security;

namespace DrariRia
{
	/// <summary>
	/// base class for any public, health care, edv, outsource or other company, school or kindergarden or something similar
	/// </summary>
	[Serializable]
	[Vallalia.ComponentModel.ArchivStammsatz()]
	public abstract class OeffEinrichtung : Vallalia.BaseObject
	{
		private string _name;
		private global::DrariRia.StrassenAnschrift _strAnschrift;
		private global::DrariRia.PostfachAnschrift _postfach;
		private global::DrariRia.Bundesland _bundesland;
		/// <summary>
		/// The three collections are readonly and created with the instance, so their properties
		/// never return null; entries are added only through the Add* methods further down.
		/// </summary>
		private readonly global::Vallalia.StichtagZuordnungCollection<global::DrariRia.Bankverbindung> _bankverbindungen = new global::Vallalia.StichtagZuordnungCollection<global::DrariRia.Bankverbindung>();
		private readonly global::Vallalia.StichtagZuordnungCollection<global::DrariRia.Aussenstelle> _aussenstellen = new global::Vallalia.StichtagZuordnungCollection<global::DrariRia.Aussenstelle>();
		private readonly global::Vallalia.StichtagZuordnungCollection<global::DrariRia.Kontakt> _kontakte = new global::Vallalia.StichtagZuordnungCollection<global::DrariRia.Kontakt>();
		/// <summary>
		/// Each reference has an id field that holds its key when no object is attached, and a
		/// Loaded flag that is only read and written through the *Loaded properties, except that
		/// the id setters clear it when they discard an object whose Id does not match.
		/// </summary>
		private bool _strAnschriftLoaded;
		private long _strAnschriftId;
		private bool _postfachLoaded;
		private long _postfachId;
		private bool _bundeslandLoaded;
		private long _bundeslandId;
		private bool _bankverbindungenLoaded;
		private bool _aussenstellenLoaded;
		private bool _kontakteLoaded;

		[global::System.ComponentModel.DisplayName("Name")]
		[global::Vallalia.ComponentModel.Required(true)]
		public virtual string Name
		{
		    get { return _name; }
		    set 
			{
			    // Assigning an equal string does nothing, so Changed stays as it was and no
			    // PropertyChanged is raised; the comparison is by value, not by reference.
			    if (_name != value)
				{
				    _name = value;
				    Changed = true;
					OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Name"));
					}
			}
		}

		[global::System.ComponentModel.DisplayName("Straßenanschrift")]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        [global::Vallalia.ComponentModel.OnReferredDeleted(global::Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [global::System.ComponentModel.DefaultValue(null)]
		public virtual global::DrariRia.StrassenAnschrift StrAnschrift
		{
		    get { return _strAnschrift; }
		    set 
			{
			    // The test is reference identity, so a different instance carrying the same data
			    // still counts as a change and marks the object Changed.
			    if (!object.ReferenceEquals(_strAnschrift, value))
				{
				    _strAnschrift = value;
				    Changed = true;
                    // The field is assigned before the id setter runs, so the setter's mismatch
                    // check sees the new object and does not clear it again. For a value with Id 5
                    // and an old id of 3, the id becomes 5 and StrAnschriftId is raised. For null,
                    // the id becomes 0.
                    StrAnschriftId = value != null ? value.Id : 0L;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("StrAnschrift"));
					}
			}
		}

		[global::System.ComponentModel.DisplayName("Postfachanschrift")]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        [global::Vallalia.ComponentModel.OnReferredDeleted(global::Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [global::System.ComponentModel.DefaultValue(null)]
		public virtual global::DrariRia.PostfachAnschrift Postfach
		{
		    get { return _postfach; }
		    set 
			{
			    if (!object.ReferenceEquals(_postfach, value))
				{
				    _postfach = value;
				    Changed = true;
                    // This follows the same order as StrAnschrift: the field first, then the id
                    // through its setter, so the new object is not discarded as a mismatch.
                    PostfachId = value != null ? value.Id : 0L;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Postfach"));
					}
			}
		}

		[global::System.ComponentModel.DisplayName("Bundesland")]
        [global::Vallalia.ComponentModel.ListBrowsable(false)]
        [global::Vallalia.ComponentModel.OnReferredDeleted(global::Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [global::System.ComponentModel.DefaultValue(null)]
		public virtual global::DrariRia.Bundesland Bundesland
		{
		    get { return _bundesland; }
		    set 
			{
			    if (!object.ReferenceEquals(_bundesland, value))
				{
				    _bundesland = value;
				    Changed = true;
                    // This follows the same field-then-id order as StrAnschrift, so assigning null
                    // leaves BundeslandId at 0.
                    BundeslandId = value != null ? value.Id : 0L;
                    OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Bundesland"));
					}
			}
		}

		[global::System.ComponentModel.DisplayName("Bankverbindungen")]
		[global::Vallalia.ComponentModel.ListBrowsable(false)]
		public virtual global::Vallalia.StichtagZuordnungCollection<global::DrariRia.Bankverbindung> Bankverbindungen
		{
                    get { return _bankverbindungen; }
		}

		[global::System.ComponentModel.DisplayName("Aussenstellen")]
		[global::Vallalia.ComponentModel.ListBrowsable(false)]
		public virtual global::Vallalia.StichtagZuordnungCollection<global::DrariRia.Aussenstelle> Aussenstellen
		{
                    get { return _aussenstellen; }
		}

		public virtual global::Vallalia.StichtagZuordnungCollection<global::DrariRia.Kontakt> Kontakte
		{
                    get { return _kontakte; }
		}

        [global::System.ComponentModel.Browsable(false)]
        public bool StrAnschriftLoaded
        {
            get { return _strAnschriftLoaded; }
            set { _strAnschriftLoaded = value; }
        }

        public virtual long StrAnschriftId
        {
            // An attached object's Id takes precedence, so if that object's Id changes after it is
            // assigned, the getter reports the new value. The stored id is used only when no
            // object is attached.
            get { return StrAnschrift?.Id ?? _strAnschriftId; }
            set
            {
                if (_strAnschriftId != value)
                {
                    _strAnschriftId = value; OnPropertyChanged(nameof(StrAnschriftId)); Changed = true;
                    // An attached object whose Id differs is dropped. For example, with an object
                    // of Id 5 and a new value of 7: StrAnschrift = null runs the reference setter,
                    // which pushes the id to 0 through this setter. The loaded flag is then
                    // cleared, the id is restored to 7 and StrAnschriftId is raised again. The
                    // result is no object, id 7 and not loaded.
                    if (_strAnschrift != null && _strAnschrift.Id != value)
                    {
                        StrAnschrift = null; _strAnschriftLoaded = false; _strAnschriftId = value; OnPropertyChanged(nameof(StrAnschriftId));
                    }
                }
            }
        }

        /// <summary>
        /// This bypasses both setters, so Changed is not touched, the Loaded flag is left alone and
        /// the id follows the object (0 for null). PropertyChanged for StrAnschrift is raised only
        /// when raisePropertyChanged is true.
        /// </summary>
        protected internal void SetStrAnschrift(global::DrariRia.StrassenAnschrift value, bool raisePropertyChanged)
        {
            _strAnschrift = value;
            if (value == null) _strAnschriftId = 0L; else _strAnschriftId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged(nameof(StrAnschrift));
        }

        [global::System.ComponentModel.Browsable(false)]
        public bool PostfachLoaded
        {
            get { return _postfachLoaded; }
            set { _postfachLoaded = value; }
        }

        public virtual long PostfachId
        {
            // This works like StrAnschriftId: an attached Postfach's Id wins over the stored
            // _postfachId.
            get { return Postfach?.Id ?? _postfachId; }
            set
            {
                if (_postfachId != value)
                {
                    _postfachId = value; OnPropertyChanged(nameof(PostfachId)); Changed = true;
                    // A mismatching Postfach is dropped the same way as StrAnschrift, ending with
                    // no object, the new id and PostfachLoaded false.
                    if (_postfach != null && _postfach.Id != value)
                    {
                        Postfach = null; _postfachLoaded = false; _postfachId = value; OnPropertyChanged(nameof(PostfachId));
                    }
                }
            }
        }

        /// <summary>
        /// This assigns without setting Changed, and the id follows the object (0 for null).
        /// </summary>
        protected internal void SetPostfach(global::DrariRia.PostfachAnschrift value, bool raisePropertyChanged)
        {
            _postfach = value;
            if (value == null) _postfachId = 0L; else _postfachId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged(nameof(Postfach));
        }

        [global::System.ComponentModel.Browsable(false)]
        public bool BundeslandLoaded
        {
            get { return _bundeslandLoaded; }
            set { _bundeslandLoaded = value; }
        }

        public virtual long BundeslandId
        {
            // This works like StrAnschriftId: an attached Bundesland's Id wins over the stored
            // _bundeslandId.
            get { return Bundesland?.Id ?? _bundeslandId; }
            set
            {
                if (_bundeslandId != value)
                {
                    _bundeslandId = value; OnPropertyChanged(nameof(BundeslandId)); Changed = true;
                    // A mismatching Bundesland is dropped the same way as StrAnschrift, ending
                    // with no object, the new id and BundeslandLoaded false.
                    if (_bundesland != null && _bundesland.Id != value)
                    {
                        Bundesland = null; _bundeslandLoaded = false; _bundeslandId = value; OnPropertyChanged(nameof(BundeslandId));
                    }
                }
            }
        }

        protected internal void SetBundesland(global::DrariRia.Bundesland value, bool raisePropertyChanged)
        {
            _bundesland = value;
            if (value == null) _bundeslandId = 0L; else _bundeslandId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged(nameof(Bundesland));
        }

        [global::System.ComponentModel.Browsable(false)]
        public bool BankverbindungenLoaded
        {
            get { return _bankverbindungenLoaded; }
            set { _bankverbindungenLoaded = value; }
        }

        [global::System.ComponentModel.Browsable(false)]
        public bool AussenstellenLoaded
        {
            get { return _aussenstellenLoaded; }
            set { _aussenstellenLoaded = value; }
        }

        [global::System.ComponentModel.Browsable(false)]
        public bool KontakteLoaded
        {
            get { return _kontakteLoaded; }
            set { _kontakteLoaded = value; }
        }

        /// <summary>
        /// This overload adds an already built assignment as it is. The public overload below wraps
        /// a plain item and delegates to it.
        /// </summary>
        protected internal void AddBankverbindungen(global::Vallalia.StichtagZuordnung<global::DrariRia.Bankverbindung> item)
        {
            _bankverbindungen.Add(item);
        }

        public global::Vallalia.StichtagZuordnung<global::DrariRia.Bankverbindung> AddBankverbindungen(global::DrariRia.Bankverbindung item, global::System.DateTime gueltigAb, global::System.DateTime gueltigBis)
        {
            // The validity range is passed unchanged to the StichtagZuordnung constructor. The
            // wrapper is returned so the caller can keep a handle on the exact entry that was
            // added.
            var stichtagItem = new global::Vallalia.StichtagZuordnung<global::DrariRia.Bankverbindung>(item, gueltigAb, gueltigBis);
            AddBankverbindungen(stichtagItem);
            return stichtagItem;
        }

        protected internal void AddAussenstellen(global::Vallalia.StichtagZuordnung<global::DrariRia.Aussenstelle> item)
        {
            _aussenstellen.Add(item);
        }

        public global::Vallalia.StichtagZuordnung<global::DrariRia.Aussenstelle> AddAussenstellen(global::DrariRia.Aussenstelle item, global::System.DateTime gueltigAb, global::System.DateTime gueltigBis)
        {
            // This wraps the Aussenstelle with its validity range and adds it through the
            // protected internal overload, in the same way as Bankverbindungen.
            var stichtagItem = new global::Vallalia.StichtagZuordnung<global::DrariRia.Aussenstelle>(item, gueltigAb, gueltigBis);
            AddAussenstellen(stichtagItem);
            return stichtagItem;
        }

        protected internal void AddKontakte(global::Vallalia.StichtagZuordnung<global::DrariRia.Kontakt> item)
        {
            _kontakte.Add(item);
        }

        public global::Vallalia.StichtagZuordnung<global::DrariRia.Kontakt> AddKontakte(global::DrariRia.Kontakt item, global::System.DateTime gueltigAb, global::System.DateTime gueltigBis)
        {
            // This wraps the Kontakt with its validity range and adds it through the protected
            // internal overload, in the same way as Bankverbindungen.
            var stichtagItem = new global::Vallalia.StichtagZuordnung<global::DrariRia.Kontakt>(item, gueltigAb, gueltigBis);
            AddKontakte(stichtagItem);
            return stichtagItem;
        }

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void BeginInitialize()
		{
        	((ISupportInitialize)(_bankverbindungen)).BeginInit();
        	((ISupportInitialize)(_aussenstellen)).BeginInit();
        	((ISupportInitialize)(_kontakte)).BeginInit();
			// The collections enter initialization before the base class does, so all three are
			// already in init mode while the base starts initializing.
			base.BeginInitialize();
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void EndInitialize()
		{
        	((ISupportInitialize)(_bankverbindungen)).EndInit();
        	((ISupportInitialize)(_aussenstellen)).EndInit();
        	((ISupportInitialize)(_kontakte)).EndInit();
			// The collections leave init mode before base.EndInitialize runs, so whatever the base
			// does at the end of initialization sees them finished.
			base.EndInitialize();
		}

		public static OeffEinrichtung GetInvalid()
		{
			// Each call returns a new placeholder instance flagged IsInvalid rather than null; its
			// ToString reports the type and Id followed by "nicht gefunden".
			return new InvalidOeffEinrichtung();
		}

		[Serializable] private class InvalidOeffEinrichtung : OeffEinrichtung
		{
            internal InvalidOeffEinrichtung()
            {
                // IsInvalid is set in the only constructor, so every InvalidOeffEinrichtung
                // carries the flag from creation.
                IsInvalid = true;
            }

			public override string ToString()
            {
                return string.Concat(this.GetType()?.ToString(), " Id ", Id, " nicht gefunden.");
            }
		}

		public static bool BaseObjectEquals(OeffEinrichtung x, OeffEinrichtung y)
		{
			// This uses the default comparison: null and empty collections are treated as equal
			// and no property is ignored.
			return OeffEinrichtung.BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Tests for equality of two instances of type OeffEinrichtung refering to the mandatory and value all properties.
		/// </summary>
		/// <param name="x"> the first instance to test for equality</param>
		/// <param name="y"> the second instance to test for equality</param>
		/// <param name="ignoreProperty">Callback method to test if the give property should be ignored</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Should null and an empty collection be handeld as equal or not</param>
		/// <returns>True if the two instances are equal in the value of all properties, otherwise false.</returns>
		public static bool BaseObjectEquals(OeffEinrichtung x, OeffEinrichtung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// The same instance, including both arguments being null, is equal.
			if (object.ReferenceEquals(x, y))
			{	// If it is the same instance
				return true;
			}

			if (x == null || y == null)
			{   // If only one of either is null
				return false;
			}
			// Compare all mandatory and value properties
			if (((ignoreProperty != null && ignoreProperty("Name")) || x.Name == y.Name)
				&& ((ignoreProperty != null && ignoreProperty("StrAnschriftId")) || x.StrAnschriftId == y.StrAnschriftId)
				&& ((ignoreProperty != null && ignoreProperty("PostfachId")) || x.PostfachId == y.PostfachId)
				&& ((ignoreProperty != null && ignoreProperty("BundeslandId")) || x.BundeslandId == y.BundeslandId)
				)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	/// <summary>
	/// Reisepass, Bankomatkarte, Personalausweis, jegliche Ausweise (Bundesheer, Bundespolizei, Landespolizei, Diplomatenausweis, ...)
	/// </summary>
	[Serializable]
    [Vallalia.ComponentModel.PropertyDisplayOrder("Nummer|Behoerde|Ausstellungsdatum|GueltigBis")]
	public class Pass : global::DrariRia.Urkunde
	{
		public Pass() 
		{
		}

		/// <summary>
		/// string.Concat with a single argument yields an empty string when Nummer is null, so
		/// ToString never returns null.
		/// </summary>
		public override string ToString()
        {
            return string.Concat(Nummer);
        }

		public static bool BaseObjectEquals(global::DrariRia.Pass x, global::DrariRia.Pass y)
		{
			// This uses the default comparison: null and empty collections are treated as equal
			// and no property is ignored.
			return global::DrariRia.Pass.BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Tests for equality of two instances of type Pass refering to the mandatory and value all properties.
		/// </summary>
		/// <param name="x"> the first instance to test for equality</param>
		/// <param name="y"> the second instance to test for equality</param>
		/// <param name="ignoreProperty">Callback method to test if the give property should be ignored</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Should null and an empty collection be handeld as equal or not</param>
		/// <returns>True if the two instances are equal in the value of all properties, otherwise false.</returns>
		public static bool BaseObjectEquals(global::DrariRia.Pass x, global::DrariRia.Pass y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y))
			{	// Wenn es sich um die selbe Instanz handelt
				return true;
			}

			if (x == null || y == null)
			{   // Wenn null
				return false;
			}
			// Alle Pflicht und Wert Eigenschaften vergleichen

            if (!DrariRia.Urkunde.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty)) return false;
			return true;
		}
	}	
}
