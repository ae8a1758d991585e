/*
 * Stores one text entry of an Anlage: year, Steuerart, MaskenId, mask row and column,
 * MerfachIndex, UebernahmeZelle, Verwendung, Bezeichnung, ArchivId, an Exclude flag, FullKeyName
 * and Indices, plus links to a Mandant and a Dokument. Each data setter changes its field only
 * when the new value differs, then marks Changed and raises PropertyChanged with the property
 * name. Both links are kept as an object and as an id. The object setter feeds its Id to the id
 * setter, and the id setter drops the object when the numbers disagree. BaseObjectEquals compares
 * fifteen properties and takes the links by id.
 */
namespace Vallalia.Steuern
{
	#region Usings
	using System;
	using System.ComponentModel;
	using Vallalia.ComponentModel;
	using Vallalia.BusinessObjects;
	using Vallalia.ApplicationServices;
	#endregion
	
	/// <summary>
	/// Names its activator type as an assembly-qualified string, so no compile-time reference to
	/// that type or its assembly is needed here.
	/// </summary>
	[ComponentModel.DokumentActivator("Vallalia.Kanzlei.TextAnlageDokumentActivator, Vallalia.KanzleiLib, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
	[global::System.SerializableAttribute()]
	public class TextAnlageBase:BaseObject
	{
		
		private int _jahr;
		
		private Vallalia.Steuerarten _steuerart;
		
		private int _maskenId;
		
		private int _merfachIndex;
		
		private int _maskRow;
		
		private int _maskColumn;
		
		private DrariRia.Mandant _mandant;
		
		private String _uebernahmeZelle;
		
		private Vallalia.Kanzlei.DokBase _dokument;
		
		private Vallalia.TextanlageVerwendung _verwendung;
		
		private String _bezeichnung;
		
		private int _archivId;
		
		private bool _exclude;
		
		private String _fullKeyName;
		
		private String _indices;
		
		private bool _mandantLoaded;
		
		private long _mandantId;
		
		private bool _dokumentLoaded;
		
		private long _dokumentId;
		
		#region Public Properties
		
		/// <summary>
		/// Jahr der Anlage
		/// </summary>
		[RequiredAttribute(true)]
		[DisplayFormatAttribute("0.")]
		public virtual int Jahr
		{
			get { return _jahr; }
			set
			{
				#region Property Changed Handling
				// Jahr, like the other int properties, has no range check, so 0 or a negative year
				// is accepted and marked as a change.
				if((_jahr != value)) 
				{
					_jahr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Jahr"));
				}
				#endregion
			}
		}
		
		/// <summary>
		/// Steuerart der Anlage
		/// </summary>
		[RequiredAttribute(true)]
		public virtual Vallalia.Steuerarten Steuerart
		{
			get { return _steuerart; }
			set
			{
				#region Property Changed Handling
				if((_steuerart != value)) 
				{
					_steuerart = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Steuerart"));
				}
				#endregion
			}
		}
		
		[RequiredAttribute(true)]
		[DisplayFormatAttribute("0.")]
		public virtual int MaskenId
		{
			get { return _maskenId; }
			set
			{
				#region Property Changed Handling
				if((_maskenId != value)) 
				{
					_maskenId = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MaskenId"));
				}
				#endregion
			}
		}
		
		[DisplayFormatAttribute("0.")]
		public virtual int MerfachIndex
		{
			get { return _merfachIndex; }
			set
			{
				#region Property Changed Handling
				if((_merfachIndex != value)) 
				{
					_merfachIndex = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MerfachIndex"));
				}
				#endregion
			}
		}
		
		[DisplayFormatAttribute("0.")]
		public virtual int MaskRow
		{
			get { return _maskRow; }
			set
			{
				#region Property Changed Handling
				if((_maskRow != value)) 
				{
					_maskRow = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MaskRow"));
				}
				#endregion
			}
		}
		
		[DisplayFormatAttribute("0.")]
		public virtual int MaskColumn
		{
			get { return _maskColumn; }
			set
			{
				#region Property Changed Handling
				if((_maskColumn != value)) 
				{
					_maskColumn = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MaskColumn"));
				}
				#endregion
			}
		}
		
		/// <summary>
		/// Referenz zum Mandanten
		/// </summary>
		[OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual DrariRia.Mandant Mandant
		{
			get { return _mandant; }
			set
			{
				#region Property Changed Handling
				if(((object)_mandant != (object)value)) 
				{
					_mandant = value;
					Changed = true;
					// This runs after _mandant holds the new object, so the MandantId setter sees
					// matching ids and keeps the link; for a Mandant with Id 9 it just stores 9
					// and raises MandantId.
					MandantId = (value == null) ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
				#endregion
			}
		}
		
		/// <summary>
		/// &quot;Startzelle&quot; der Datenübernahme
		/// </summary>
		public virtual String UebernahmeZelle
		{
			get { return _uebernahmeZelle; }
			set
			{
				#region Property Changed Handling
				// String != compares contents, so an equal string raises nothing; null and an
				// empty string count as different and do trigger a change.
				if((_uebernahmeZelle != value)) 
				{
					_uebernahmeZelle = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("UebernahmeZelle"));
				}
				#endregion
			}
		}
		
		/// <summary>
		/// Die Anlage
		/// </summary>
		[FullDisplayNameAttribute("Textanlage Einkommensteuer")]
		[RequiredAttribute(true)]
		[OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
		[OnReferrerDeletedAttribute(DeleteReferredAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual Vallalia.Kanzlei.DokBase Dokument
		{
			get { return _dokument; }
			set
			{
				#region Property Changed Handling
				// Casting to object makes this a reference check, so a different DokBase instance
				// with the same Id still counts as a change and goes through the id sync below.
				if(((object)_dokument != (object)value)) 
				{
					_dokument = value;
					Changed = true;
					DokumentId = (value == null) ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
				}
				#endregion
			}
		}
		
		/// <summary>
		/// Verwendungsart des Textes
		/// </summary>
		public virtual Vallalia.TextanlageVerwendung Verwendung
		{
			get { return _verwendung; }
			set
			{
				#region Property Changed Handling
				if((_verwendung != value)) 
				{
					_verwendung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Verwendung"));
				}
				#endregion
			}
		}
		
		/// <summary>
		/// Bezeichnung der Textanlage
		/// </summary>
		public virtual String Bezeichnung
		{
			get { return _bezeichnung; }
			set
			{
				#region Property Changed Handling
				if((_bezeichnung != value)) 
				{
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
				#endregion
			}
		}
		
		[DisplayFormatAttribute("0.")]
		public virtual int ArchivId
		{
			get { return _archivId; }
			set
			{
				#region Property Changed Handling
				if((_archivId != value)) 
				{
					_archivId = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ArchivId"));
				}
				#endregion
			}
		}
		
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Exclude
		{
			get { return _exclude; }
			set
			{
				#region Property Changed Handling
				if((_exclude != value)) 
				{
					_exclude = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Exclude"));
				}
				#endregion
			}
		}
		
		public virtual String FullKeyName
		{
			get { return _fullKeyName; }
			set
			{
				#region Property Changed Handling
				if((_fullKeyName != value)) 
				{
					_fullKeyName = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FullKeyName"));
				}
				#endregion
			}
		}
		
		public virtual String Indices
		{
			get { return _indices; }
			set
			{
				#region Property Changed Handling
				if((_indices != value)) 
				{
					_indices = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Indices"));
				}
				#endregion
			}
		}
		
		#region Lazy-Loading Support
		/// <summary>
		/// This flag is hidden from property grids and raises no event when set. The MandantId
		/// setter sets it back to false when it drops the link.
		/// </summary>
		[BrowsableAttribute(false)]
		public bool MandantLoaded 
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}
		
		public virtual long MandantId 
		{
			// The linked Mandant's Id comes first and the stored number second: no Mandant and
			// _mandantId 12 gives 12, while a Mandant with Id 4 gives 4 whatever the field holds.
			get { return Mandant?.Id ?? _mandantId; }
			set 
			{
				if(_mandantId != value) 
				{
					_mandantId = value;
					OnPropertyChanged("MandantId");
					Changed = true;
					// A disagreeing id clears the Mandant. That call re-enters this setter with 0,
					// so _mandantId is written again, for example 7, then 0, then 7.
					if(_mandant != null && _mandant.Id != value) 
					{
						Mandant = null;
						_mandantLoaded = false;
						_mandantId = value;
						OnPropertyChanged("MandantId");
					}
				}
			}
		}
		
		/// <summary>
		/// Sets object and id at once without setting Changed or MandantLoaded and without a
		/// MandantId event; raising the Mandant event is up to the caller.
		/// </summary>
		protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged) 
		{
			_mandant = value;
			if(value == null) 
			{
				_mandantId = 0;
			}
			else 
			{
				_mandantId = value.Id;
			}
			if(raisePropertyChanged) 
			{
				OnPropertyChanged("Mandant");
			}
		}
		#endregion
		
		#region Lazy-Loading Support
		[BrowsableAttribute(false)]
		public bool DokumentLoaded 
		{
			get { return _dokumentLoaded; }
			set { _dokumentLoaded = value; }
		}
		
		public virtual long DokumentId 
		{
			// The document link works the same way: a held DokBase's Id wins over _dokumentId.
			get { return Dokument?.Id ?? _dokumentId; }
			set 
			{
				if(_dokumentId != value) 
				{
					_dokumentId = value;
					OnPropertyChanged("DokumentId");
					Changed = true;
					// When the new id disagrees with the held document, the reference is cleared
					// and DokumentLoaded is reset. The nested Dokument setter writes 0 into
					// _dokumentId, so the next line puts back the requested id.
					if(_dokument != null && _dokument.Id != value) 
					{
						Dokument = null;
						_dokumentLoaded = false;
						_dokumentId = value;
						OnPropertyChanged("DokumentId");
					}
				}
			}
		}
		/// <summary>
		/// Writes the document link directly, as SetMandant does for its link: no Changed, no
		/// DokumentId event, and DokumentLoaded is left untouched.
		/// </summary>
		protected internal void SetDokument(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged) 
		{
			_dokument = value;
			if(value == null) 
			{
				_dokumentId = 0;
			}
			else 
			{
				_dokumentId = value.Id;
			}
			if(raisePropertyChanged) 
			{
				OnPropertyChanged("Dokument");
			}
		}
		#endregion
		#endregion

		public static bool BaseObjectEquals(TextAnlageBase x, TextAnlageBase y)
		{
			// Passes true and no predicate, so all fifteen listed properties take part.
			return BaseObjectEquals(x,y, true);
		}
		

		public static bool BaseObjectEquals(TextAnlageBase x, TextAnlageBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// The same reference is equal, including two nulls; a single null is not.
			if((object)x == (object)y)
			{
				return true;
			}
			if(x == null || y == null)
			{
				return false;
			}

			// && binds tighter than ||, so each clause passes when the predicate names the
			// property or the values match. Links are compared by MandantId and DokumentId, not by
			// object, and the Loaded flags are left out. For example, two entries that differ only
			// in Exclude match only if the predicate returns true for "Exclude". Checking stops at
			// the first failing clause.
			if(     (ignoreProperty != null && ignoreProperty("Jahr") || x.Jahr == y.Jahr)

					&&     (ignoreProperty != null && ignoreProperty("Steuerart") || x.Steuerart == y.Steuerart)

					&&     (ignoreProperty != null && ignoreProperty("MaskenId") || x.MaskenId == y.MaskenId)

					&&     (ignoreProperty != null && ignoreProperty("MerfachIndex") || x.MerfachIndex == y.MerfachIndex)

					&&     (ignoreProperty != null && ignoreProperty("MaskRow") || x.MaskRow == y.MaskRow)

					&&     (ignoreProperty != null && ignoreProperty("MaskColumn") || x.MaskColumn == y.MaskColumn)

					&&     (ignoreProperty != null && ignoreProperty("MandantId") || x.MandantId == y.MandantId)

					&&     (ignoreProperty != null && ignoreProperty("UebernahmeZelle") || x.UebernahmeZelle == y.UebernahmeZelle)

					&&     (ignoreProperty != null && ignoreProperty("DokumentId") || x.DokumentId == y.DokumentId)

					&&     (ignoreProperty != null && ignoreProperty("Verwendung") || x.Verwendung == y.Verwendung)

					&&     (ignoreProperty != null && ignoreProperty("Bezeichnung") || x.Bezeichnung == y.Bezeichnung)

					&&     (ignoreProperty != null && ignoreProperty("ArchivId") || x.ArchivId == y.ArchivId)

					&&     (ignoreProperty != null && ignoreProperty("Exclude") || x.Exclude == y.Exclude)

					&&     (ignoreProperty != null && ignoreProperty("FullKeyName") || x.FullKeyName == y.FullKeyName)

					&&     (ignoreProperty != null && ignoreProperty("Indices") || x.Indices == y.Indices)
					)
				return true;
			return false;
		}
	} // END class
} // EndNamespace
