/*
 * Stores one change-tracked entity made of scalar settings and four references: Mandant,
 * Wirtschaftsjahr and two DokBase documents. Each reference is kept twice, as the loaded object
 * and as a long Id, and setters on either side keep the two in step. Every public setter ignores a
 * value that compares equal to the current one; otherwise it stores the value, sets Changed and
 * raises PropertyChanged. The protected internal Set* methods write a reference and its Id without
 * touching Changed. BaseObjectEquals compares two instances field by field, using the Ids in place
 * of the referenced objects.
 */
using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

using Vallalia.ComponentModel;

using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Class Bundesanzeiger
	/// 
	/// Entity: Bundesanzeiger
	/// </summary>
	[Serializable]
	public class Bundesanzeiger : BaseObject
	{ 
		#region private members

		private DrariRia.Mandant _mandant;

		private DrariRia.Wirtschaftsjahr _wirtschaftsjahr;

		private RechtsformGroessenklassen _groessenklasse;

		private RechtsformGroessenklassen _groessenklasseCalculated;

		private Vallalia.Kanzlei.DokBase _xmlDatei;

		private Int16 _artBilanzierung;

		private DateTime _exportZeitpunkt;

		private Vallalia.Kanzlei.DokBase _pdfDatei;

		private DateTime _stichtag;

		private Boolean _showVorjahr;

		private Boolean _showDavonPositionen;

		private Boolean _showDavonPositionenGuV;

		private Boolean _showRohergebnisVerdichtet;

		private Boolean _usePara327;

		private String _exportPfad;

		private Boolean _formatUnterstrichenToKursiv;

		/// <summary>
		/// Null means no ticket Id is stored; the setter and BaseObjectEquals treat two nulls as
		/// equal.
		/// </summary>
		private Guid? _lastBundesanzeigerTicketId;

		private String _bundesanzeigerOrdernumber;

		private DateTime? _bundesanzeigerLastStatusRefresh;

		private String _bundesanzeigerOrderEntry;

		/// <summary>
		/// Each reference has a backing Id and a Loaded flag. The Id field holds the key when no
		/// object is attached, and the Id getters prefer the attached object's Id over it.
		/// </summary>
		private bool _mandantLoaded; 
		private long _mandantId;
		private bool _wirtschaftsjahrLoaded; 
		private long _wirtschaftsjahrId;
		private bool _xmlDateiLoaded; 
		private long _xmlDateiId;
		private bool _pdfDateiLoaded; 
		private long _pdfDateiId;

		#endregion
	    
        #region public members


		/// <summary>
		/// Leaves every field at its default: references null, Ids 0, flags false, strings and
		/// nullables null, and the DateTime fields at DateTime.MinValue.
		/// </summary>
		public Bundesanzeiger()
		{
		}

		[@RequiredAttribute(true)]
		[OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
		[DefaultValue((String)null)]
		public virtual DrariRia.Mandant Mandant
		{
			get { return _mandant; } 
			set
			{
				// A value that compares equal to the current one returns here, so Changed stays as
				// it was and no event fires. The other setters in this class use the same guard.
				if (_mandant != value)
				{
					// The field must be written before MandantId is synced. The MandantId setter
					// clears _mandant when its Id differs from the new key, so an old object still
					// in the field would be dropped and the new assignment lost.
					_mandant = value;
					
					this.Changed = true;
					
					// Null maps to key 0. Assigning a Mandant with Id 5 sets MandantId to 5. If
					// _mandantId was already 5, the Id setter returns early and raises no
					// "MandantId" event.
					this.MandantId = value != null ? value.Id : 0;
					
					// Raised after the Id sync, so handlers already see a matching MandantId.
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
					
				}
			}
		}

		[@RequiredAttribute(true)]
		[OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
		[DefaultValue((String)null)]
		public virtual DrariRia.Wirtschaftsjahr Wirtschaftsjahr
		{
			get { return _wirtschaftsjahr; } 
			set
			{
				if (_wirtschaftsjahr != value)
				{
					_wirtschaftsjahr = value;
					
					this.Changed = true;
					
					this.WirtschaftsjahrId = value != null ? value.Id : 0;
					
					OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsjahr"));
					
				}
			}
		}

		/// <summary>
		/// Stored independently of GroessenklasseCalculated. Neither setter derives or updates the
		/// other.
		/// </summary>
		public virtual RechtsformGroessenklassen Groessenklasse
		{
			get { return _groessenklasse; } 
			set
			{
				if (_groessenklasse != value)
				{
					_groessenklasse = value;
					
					this.Changed = true;
					
					OnPropertyChanged(new PropertyChangedEventArgs("Groessenklasse"));
					
				}
			}
		}

		public virtual RechtsformGroessenklassen GroessenklasseCalculated
		{
			get { return _groessenklasseCalculated; } 
			set
			{
				if (_groessenklasseCalculated != value)
				{
					_groessenklasseCalculated = value;
					
					this.Changed = true;
					
					OnPropertyChanged(new PropertyChangedEventArgs("GroessenklasseCalculated"));
					
				}
			}
		}

		[FullDisplayName("Bundesanzeiger XML-Datei")]
		[OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
		[OnReferrerDeletedAttribute(DeleteReferredAction.Cascade)]
		[DefaultValue((String)null)]
		public virtual Vallalia.Kanzlei.DokBase XmlDatei
		{
			get { return _xmlDatei; } 
			set
			{
				if (_xmlDatei != value)
				{
					_xmlDatei = value;
					
					this.Changed = true;
					
					this.XmlDateiId = value != null ? value.Id : 0;
					
					OnPropertyChanged(new PropertyChangedEventArgs("XmlDatei"));
					
				}
			}
		}

		/// <summary>
		/// Any Int16 value is accepted. The "0." attribute affects display only.
		/// </summary>
		[DisplayFormatAttribute("0.")]
		public virtual Int16 ArtBilanzierung
		{
			get { return _artBilanzierung; } 
			set
			{
				if (_artBilanzierung != value)
				{
					_artBilanzierung = value;
					
					this.Changed = true;
					
					OnPropertyChanged(new PropertyChangedEventArgs("ArtBilanzierung"));
					
				}
			}
		}

		public virtual DateTime ExportZeitpunkt
		{
			get { return _exportZeitpunkt; } 
			set
			{
				if (_exportZeitpunkt != value)
				{
					_exportZeitpunkt = value;
					
					this.Changed = true;
					
					OnPropertyChanged(new PropertyChangedEventArgs("ExportZeitpunkt"));
					
				}
			}
		}

		[FullDisplayName("Bundesanzeiger")]
		[OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
		[OnReferrerDeletedAttribute(DeleteReferredAction.Cascade)]
		[DefaultValue((String)null)]
		public virtual Vallalia.Kanzlei.DokBase PdfDatei
		{
			get { return _pdfDatei; } 
			set
			{
				if (_pdfDatei != value)
				{
					_pdfDatei = value;
					
					this.Changed = true;
					
					this.PdfDateiId = value != null ? value.Id : 0;
					
					OnPropertyChanged(new PropertyChangedEventArgs("PdfDatei"));
					
				}
			}
		}

		/// <summary>
		/// The whole DateTime is stored, so a time part counts in the setter's comparison and in
		/// BaseObjectEquals even though the display format shows only the date.
		/// </summary>
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormatAttribute("dd.MM.yyyy")]
		public virtual DateTime Stichtag
		{
			get { return _stichtag; } 
			set
			{
				if (_stichtag != value)
				{
					_stichtag = value;
					
					this.Changed = true;
					
					OnPropertyChanged(new PropertyChangedEventArgs("Stichtag"));
					
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean ShowVorjahr
		{
			get { return _showVorjahr; } 
			set
			{
				if (_showVorjahr != value)
				{
					_showVorjahr = value;
					
					this.Changed = true;
					
					OnPropertyChanged(new PropertyChangedEventArgs("ShowVorjahr"));
					
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean ShowDavonPositionen
		{
			get { return _showDavonPositionen; } 
			set
			{
				if (_showDavonPositionen != value)
				{
					_showDavonPositionen = value;
					
					this.Changed = true;
					
					OnPropertyChanged(new PropertyChangedEventArgs("ShowDavonPositionen"));
					
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean ShowDavonPositionenGuV
		{
			get { return _showDavonPositionenGuV; } 
			set
			{
				if (_showDavonPositionenGuV != value)
				{
					_showDavonPositionenGuV = value;
					
					this.Changed = true;
					
					OnPropertyChanged(new PropertyChangedEventArgs("ShowDavonPositionenGuV"));
					
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean ShowRohergebnisVerdichtet
		{
			get { return _showRohergebnisVerdichtet; } 
			set
			{
				if (_showRohergebnisVerdichtet != value)
				{
					_showRohergebnisVerdichtet = value;
					
					this.Changed = true;
					
					OnPropertyChanged(new PropertyChangedEventArgs("ShowRohergebnisVerdichtet"));
					
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean UsePara327
		{
			get { return _usePara327; } 
			set
			{
				if (_usePara327 != value)
				{
					_usePara327 = value;
					
					this.Changed = true;
					
					OnPropertyChanged(new PropertyChangedEventArgs("UsePara327"));
					
				}
			}
		}

		/// <summary>
		/// Not validated. String != compares ordinally, so null and "" count as different values
		/// and as a change.
		/// </summary>
		public virtual String ExportPfad
		{
			get { return _exportPfad; } 
			set
			{
				if (_exportPfad != value)
				{
					_exportPfad = value;
					
					this.Changed = true;
					
					OnPropertyChanged(new PropertyChangedEventArgs("ExportPfad"));
					
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean FormatUnterstrichenToKursiv
		{
			get { return _formatUnterstrichenToKursiv; } 
			set
			{
				if (_formatUnterstrichenToKursiv != value)
				{
					_formatUnterstrichenToKursiv = value;
					
					this.Changed = true;
					
					OnPropertyChanged(new PropertyChangedEventArgs("FormatUnterstrichenToKursiv"));
					
				}
			}
		}

		/// <summary>
		/// Uses lifted Guid? comparison: null to null is no change, while null to a Guid or a Guid
		/// to null is a change.
		/// </summary>
		public virtual Guid? LastBundesanzeigerTicketId
		{
			get { return _lastBundesanzeigerTicketId; } 
			set
			{
				if (_lastBundesanzeigerTicketId != value)
				{
					_lastBundesanzeigerTicketId = value;
					
					this.Changed = true;
					
					OnPropertyChanged(new PropertyChangedEventArgs("LastBundesanzeigerTicketId"));
					
				}
			}
		}

		public virtual String BundesanzeigerOrdernumber
		{
			get { return _bundesanzeigerOrdernumber; } 
			set
			{
				if (_bundesanzeigerOrdernumber != value)
				{
					_bundesanzeigerOrdernumber = value;
					
					this.Changed = true;
					
					OnPropertyChanged(new PropertyChangedEventArgs("BundesanzeigerOrdernumber"));
					
				}
			}
		}

		public virtual DateTime? BundesanzeigerLastStatusRefresh
		{
			get { return _bundesanzeigerLastStatusRefresh; } 
			set
			{
				if (_bundesanzeigerLastStatusRefresh != value)
				{
					_bundesanzeigerLastStatusRefresh = value;
					
					this.Changed = true;
					
					OnPropertyChanged(new PropertyChangedEventArgs("BundesanzeigerLastStatusRefresh"));
					
				}
			}
		}

		public virtual String BundesanzeigerOrderEntry
		{
			get { return _bundesanzeigerOrderEntry; } 
			set
			{
				if (_bundesanzeigerOrderEntry != value)
				{
					_bundesanzeigerOrderEntry = value;
					
					this.Changed = true;
					
					OnPropertyChanged(new PropertyChangedEventArgs("BundesanzeigerOrderEntry"));
					
				}
			}
		}

		/// <summary>
		/// Plain flag with no change tracking and no event. In this class only the MandantId setter
		/// writes it, setting it to false; nothing here sets it to true.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public Boolean MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}

		public virtual long MandantId
		{
			// Returns the attached Mandant's Id when one is set, otherwise the stored key. A
			// record whose Mandant is not attached therefore still reports its key.
			get { return Mandant?.Id ?? _mandantId; }
			set
			{
				// Compares against the stored key, not the getter. If an attached Mandant's Id
				// differs from _mandantId, setting that same stored key again does nothing.
				if (_mandantId == value)
				{
					return;
				}

				_mandantId = value;
				// This notification fires before Changed is set, unlike the object setters, which
				// set Changed first.
				OnPropertyChanged("MandantId");
				
				this.Changed = true;
				
				// A key that no longer matches the attached object detaches it. Example: Mandant
				// Id 5 attached, MandantId = 7. _mandantId becomes 7, 5 != 7, and this branch
				// runs.
				if (_mandant != null && _mandant.Id != value)
				{
					// Goes through the Mandant setter, which sets MandantId to 0 in turn. That
					// nested call overwrites _mandantId with 0 and raises "MandantId" and
					// "Mandant".
					this.Mandant = null;
					this._mandantLoaded = false;
					// Restores the requested key after the nested setter zeroed it. In the example
					// above, the object ends up null, _mandantId is 7, MandantLoaded is false, and
					// "MandantId" has been raised three times.
					_mandantId = value;
					OnPropertyChanged("MandantId");
				}
			}
		}
		
		/// <summary>
		/// Writes the object and its key together (null gives 0) without the equality guard,
		/// without setting Changed and without the mismatch logic. It never raises "MandantId", and
		/// "Mandant" only when raisePropertyChanged is true. MandantLoaded is left unchanged.
		/// </summary>
		protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
		{
			_mandant= value;
			if (value == null)
			{	
				_mandantId = 0;
			}
			else
			{
				
				_mandantId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Mandant");
			}
		}

		[System.ComponentModel.Browsable(false)]
		public Boolean WirtschaftsjahrLoaded
		{
			get { return _wirtschaftsjahrLoaded; }
			set { _wirtschaftsjahrLoaded = value; }
		}

		/// <summary>
		/// Same scheme as MandantId. Returns the attached object's Id first, and on a mismatch
		/// detaches the object, clears the flag and keeps the new key.
		/// </summary>
		public virtual long WirtschaftsjahrId
		{
			get { return Wirtschaftsjahr?.Id ?? _wirtschaftsjahrId; }
			set
			{
				if (_wirtschaftsjahrId == value)
				{
					return;
				}

				_wirtschaftsjahrId = value;
				OnPropertyChanged("WirtschaftsjahrId");
				
				this.Changed = true;
				
				if (_wirtschaftsjahr != null && _wirtschaftsjahr.Id != value)
				{
					this.Wirtschaftsjahr = null;
					this._wirtschaftsjahrLoaded = false;
					_wirtschaftsjahrId = value;
					OnPropertyChanged("WirtschaftsjahrId");
				}
			}
		}
		
		/// <summary>
		/// Same as SetMandant: writes the field and key directly, leaves Changed alone, and
		/// optionally raises "Wirtschaftsjahr".
		/// </summary>
		protected internal void SetWirtschaftsjahr(DrariRia.Wirtschaftsjahr value, bool raisePropertyChanged)
		{
			_wirtschaftsjahr= value;
			if (value == null)
			{	
				_wirtschaftsjahrId = 0;
			}
			else
			{
				
				_wirtschaftsjahrId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Wirtschaftsjahr");
			}
		}

		[System.ComponentModel.Browsable(false)]
		public Boolean XmlDateiLoaded
		{
			get { return _xmlDateiLoaded; }
			set { _xmlDateiLoaded = value; }
		}

		/// <summary>
		/// Same scheme as MandantId, applied to the XML document reference.
		/// </summary>
		public virtual long XmlDateiId
		{
			get { return XmlDatei?.Id ?? _xmlDateiId; }
			set
			{
				if (_xmlDateiId == value)
				{
					return;
				}

				_xmlDateiId = value;
				OnPropertyChanged("XmlDateiId");
				
				this.Changed = true;
				
				if (_xmlDatei != null && _xmlDatei.Id != value)
				{
					this.XmlDatei = null;
					this._xmlDateiLoaded = false;
					_xmlDateiId = value;
					OnPropertyChanged("XmlDateiId");
				}
			}
		}
		
		/// <summary>
		/// Writes the document and its key directly (null gives 0), without the equality guard or
		/// Changed.
		/// </summary>
		protected internal void SetXmlDatei(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged)
		{
			_xmlDatei= value;
			if (value == null)
			{	
				_xmlDateiId = 0;
			}
			else
			{
				
				_xmlDateiId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("XmlDatei");
			}
		}

		[System.ComponentModel.Browsable(false)]
		public Boolean PdfDateiLoaded
		{
			get { return _pdfDateiLoaded; }
			set { _pdfDateiLoaded = value; }
		}

		/// <summary>
		/// Same scheme as MandantId, applied to the PDF document reference.
		/// </summary>
		public virtual long PdfDateiId
		{
			get { return PdfDatei?.Id ?? _pdfDateiId; }
			set
			{
				if (_pdfDateiId == value)
				{
					return;
				}

				_pdfDateiId = value;
				OnPropertyChanged("PdfDateiId");
				
				this.Changed = true;
				
				if (_pdfDatei != null && _pdfDatei.Id != value)
				{
					this.PdfDatei = null;
					this._pdfDateiLoaded = false;
					_pdfDateiId = value;
					OnPropertyChanged("PdfDateiId");
				}
			}
		}
		
		/// <summary>
		/// Writes the document and its key directly (null gives 0), without the equality guard or
		/// Changed.
		/// </summary>
		protected internal void SetPdfDatei(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged)
		{
			_pdfDatei= value;
			if (value == null)
			{	
				_pdfDateiId = 0;
			}
			else
			{
				
				_pdfDateiId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("PdfDatei");
			}
		}
	

		/// <summary>
		/// Returns true if the two given instances of Bundesanzeiger
		/// are semantically equal.
		/// </summary>
		/// <param name="x">first Bundesanzeiger instance</param>
		/// <param name="y">second Bundesanzeiger instance</param>
		public static bool BaseObjectEquals(Bundesanzeiger x, Bundesanzeiger y)
		{
			// Compares every listed property, with no ignore predicate.
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Returns true if the two given instances of Bundesanzeiger
		/// are semantically equal.
		/// If the parameter ignoreProperty is specified, the values of each property
		/// it accepts will not be compared and will be assumed as "equal".
		/// </summary>
		/// <param name="x">first Bundesanzeiger instance</param>
		/// <param name="y">second Bundesanzeiger instance</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">
		/// Default is <b>true</b>.
		/// </param>
		/// <param name="ignoreProperty">selects the properties that are not compared</param>
		public static bool BaseObjectEquals(Bundesanzeiger x, Bundesanzeiger y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// The same instance, or two nulls, counts as equal. Exactly one null returns false on
			// the next check.
			if (object.ReferenceEquals(x, y))
				return true;
			if ((null == x) || (null == y))
				return false;
			// References are compared by key through the Id getters. An instance with an attached
			// Mandant of Id 5 equals one holding only key 5. An ignoreProperty that returns true
			// for a name skips that comparison.
			if ((null == ignoreProperty || !ignoreProperty("MandantId")) && (x.MandantId != y.MandantId))
				return false;
			if ((null == ignoreProperty || !ignoreProperty("WirtschaftsjahrId")) && (x.WirtschaftsjahrId != y.WirtschaftsjahrId))
				return false;
			if ((null == ignoreProperty || !ignoreProperty("Groessenklasse")) && (x.Groessenklasse != y.Groessenklasse))
				return false;
			if ((null == ignoreProperty || !ignoreProperty("GroessenklasseCalculated")) && (x.GroessenklasseCalculated != y.GroessenklasseCalculated))
				return false;
			if ((null == ignoreProperty || !ignoreProperty("XmlDateiId")) && (x.XmlDateiId != y.XmlDateiId))
				return false;
			if ((null == ignoreProperty || !ignoreProperty("ArtBilanzierung")) && (x.ArtBilanzierung != y.ArtBilanzierung))
				return false;
			// DateTime comparison includes the time part, so the same day at different times is
			// unequal.
			if ((null == ignoreProperty || !ignoreProperty("ExportZeitpunkt")) && (x.ExportZeitpunkt != y.ExportZeitpunkt))
				return false;
			if ((null == ignoreProperty || !ignoreProperty("PdfDateiId")) && (x.PdfDateiId != y.PdfDateiId))
				return false;
			if ((null == ignoreProperty || !ignoreProperty("Stichtag")) && (x.Stichtag != y.Stichtag))
				return false;
			if ((null == ignoreProperty || !ignoreProperty("ShowVorjahr")) && (x.ShowVorjahr != y.ShowVorjahr))
				return false;
			if ((null == ignoreProperty || !ignoreProperty("ShowDavonPositionen")) && (x.ShowDavonPositionen != y.ShowDavonPositionen))
				return false;
			if ((null == ignoreProperty || !ignoreProperty("ShowDavonPositionenGuV")) && (x.ShowDavonPositionenGuV != y.ShowDavonPositionenGuV))
				return false;
			if ((null == ignoreProperty || !ignoreProperty("ShowRohergebnisVerdichtet")) && (x.ShowRohergebnisVerdichtet != y.ShowRohergebnisVerdichtet))
				return false;
			if ((null == ignoreProperty || !ignoreProperty("UsePara327")) && (x.UsePara327 != y.UsePara327))
				return false;
			// Ordinal string comparison: null and "" are unequal.
			if ((null == ignoreProperty || !ignoreProperty("ExportPfad")) && (x.ExportPfad != y.ExportPfad))
				return false;
			if ((null == ignoreProperty || !ignoreProperty("FormatUnterstrichenToKursiv")) && (x.FormatUnterstrichenToKursiv != y.FormatUnterstrichenToKursiv))
				return false;
			if ((null == ignoreProperty || !ignoreProperty("LastBundesanzeigerTicketId")) && (x.LastBundesanzeigerTicketId != y.LastBundesanzeigerTicketId))
				return false;
			if ((null == ignoreProperty || !ignoreProperty("BundesanzeigerOrdernumber")) && (x.BundesanzeigerOrdernumber != y.BundesanzeigerOrdernumber))
				return false;
			// Two null refresh times are equal; null against a value is not.
			if ((null == ignoreProperty || !ignoreProperty("BundesanzeigerLastStatusRefresh")) && (x.BundesanzeigerLastStatusRefresh != y.BundesanzeigerLastStatusRefresh))
				return false;
			if ((null == ignoreProperty || !ignoreProperty("BundesanzeigerOrderEntry")) && (x.BundesanzeigerOrderEntry != y.BundesanzeigerOrderEntry))
				return false;
			// Reached only when every compared property matched. The instances' own Id, Changed
			// and the Loaded flags are never compared.
			return true;
		}
		#endregion
	}
}
