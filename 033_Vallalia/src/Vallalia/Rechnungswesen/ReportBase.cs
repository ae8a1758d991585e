/*
 * Keeps one report record's stored values as a change-tracked BaseObject: identifier, designation,
 * archive flag, type, setting strings, default page and font values, header and footer references,
 * category and description. Every public setter follows one pattern: it ignores an equal value,
 * and otherwise stores it, sets Changed and raises PropertyChanged with the property name. The
 * header and footer are each held twice, as a loaded HeaderFooterBase object and as a long id. The
 * object setters, the id setters and SetDefaultHeader/SetDefaultFooter keep the two in step. The
 * static BaseObjectEquals overloads compare two instances property by property, using the ids
 * rather than the loaded objects.
 */
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;
using Vallalia.ApplicationServices.BusinessObjectsBaseServices;
using Vallalia.ApplicationServices.Database;
using Vallalia.ComponentModel;
using Vallalia.Interfaces;
using Vallalia.Interfaces.Database;
using DrariRia;
using Vallalia.Tools;

namespace Vallalia.Rechnungswesen
{
	[Serializable()]
	[ArchivStammsatz]
	public class ReportBase : BaseObject
	{
		private Guid _kennung;
		private string _bezeichnung;
		private ArchivKennzeichnen _archivKz;
		private ReportTypes _type;
		private string _separatSettings;
		private string _columnSettings;
		private bool _defaultLandscape;
		private string _defaultFontName;
		private decimal _defaultFontSize;
		private int _defaultPaperKind;
		private string _defaultMargins;
		private HeaderFooterBase _defaultHeader;
		private HeaderFooterBase _defaultFooter;
		private string _defaultInheritedSettings;
		private string _kategorie;
		private string _beschreibung;
		/// <summary>
		/// Only the DefaultHeaderId setter in this class sets this flag, to false, when it drops a
		/// header whose Id no longer matches. It raises no event and does not touch Changed.
		/// Browsable(false) hides it from property grids.
		/// </summary>
		[Browsable(false)] public bool DefaultHeaderLoaded { get; set; }
		[Browsable(false)] public bool DefaultFooterLoaded { get; set; }
		public ReportBase() : base() { }

		[Required(true)] public virtual Guid Kennung
		{
			get { return _kennung; }
			set
			{
				// Reassigning the current value neither marks the object dirty nor raises an
				// event. For strings, == compares content ordinally, so a change between null and
				// an empty string still counts as a change.
				if (_kennung == value)
					return;
				else
				{
					_kennung = value;
					// Changed is set before the event, so a PropertyChanged handler already sees
					// the object as modified.
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Kennung"));
				}
			}
		}

		[Required(true)] public virtual string Bezeichnung
		{
			get { return _bezeichnung; }
			set
			{
				if (_bezeichnung == value)
					return;
				else
				{
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		[Required(true)] public virtual ArchivKennzeichnen ArchivKz
		{
			get { return _archivKz; }
			set
			{
				if (_archivKz == value)
					return;
				else
				{
					_archivKz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ArchivKz"));
				}
			}
		}

		public virtual ReportTypes Type
		{
			get { return _type; }
			set
			{
				if (_type == value)
					return;
				else
				{
					_type = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Type"));
				}
			}
		}

		public virtual string SeparatSettings
		{
			get { return _separatSettings; }
			set
			{
				if (_separatSettings == value)
					return;
				else
				{
					_separatSettings = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SeparatSettings"));
				}
			}
		}

		public virtual string ColumnSettings
		{
			get { return _columnSettings; }
			set
			{
				if (_columnSettings == value)
					return;
				else
				{
					_columnSettings = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ColumnSettings"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))] public virtual bool DefaultLandscape
		{
			get { return _defaultLandscape; }
			set
			{
				if (_defaultLandscape == value)
					return;
				else
				{
					_defaultLandscape = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DefaultLandscape"));
				}
			}
		}

		public virtual string DefaultFontName
		{
			get { return _defaultFontName; }
			set
			{
				if (_defaultFontName == value)
					return;
				else
				{
					_defaultFontName = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DefaultFontName"));
				}
			}
		}

		[DisplayFormat("0.00")] public virtual decimal DefaultFontSize
		{
			get { return _defaultFontSize; }
			set
			{
				// Decimal equality is by value, so setting 10.00 while 10.0 is stored returns here
				// with no event.
				if (_defaultFontSize == value)
					return;
				else
				{
					_defaultFontSize = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DefaultFontSize"));
				}
			}
		}

		[DisplayFormat("0.")] public virtual int DefaultPaperKind
		{
			get { return _defaultPaperKind; }
			set
			{
				if (_defaultPaperKind == value)
					return;
				else
				{
					_defaultPaperKind = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DefaultPaperKind"));
				}
			}
		}

		public virtual string DefaultMargins
		{
			get { return _defaultMargins; }
			set
			{
				if (_defaultMargins == value)
					return;
				else
				{
					_defaultMargins = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DefaultMargins"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual HeaderFooterBase DefaultHeader
		{
			get { return _defaultHeader; }
			set
			{
				if (_defaultHeader == value)
					return;
				else
				{
					_defaultHeader = value;
					Changed = true;
					// The id comes from the new object, or 0 for null, and is written through the
					// DefaultHeaderId setter, which raises DefaultHeaderId as well. Because
					// _defaultHeader already holds the new object, that setter finds matching ids
					// and keeps it.
					DefaultHeaderId = (value == null ? 0 : value.Id);
					OnPropertyChanged(new PropertyChangedEventArgs("DefaultHeader"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual HeaderFooterBase DefaultFooter
		{
			get { return _defaultFooter; }
			set
			{
				if (_defaultFooter == value)
					return;
				else
				{
					_defaultFooter = value;
					Changed = true;
					DefaultFooterId = (value == null ? 0 : value.Id);
					OnPropertyChanged(new PropertyChangedEventArgs("DefaultFooter"));
				}
			}
		}

		public virtual string DefaultInheritedSettings
		{
			get { return _defaultInheritedSettings; }
			set
			{
				if (_defaultInheritedSettings == value)
					return;
				else
				{
					_defaultInheritedSettings = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DefaultInheritedSettings"));
				}
			}
		}

		public virtual string Kategorie
		{
			get { return _kategorie; }
			set
			{
				if (_kategorie == value)
					return;
				else
				{
					_kategorie = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Kategorie"));
				}
			}
		}

		public virtual string Beschreibung
		{
			get { return _beschreibung; }
			set
			{
				if (_beschreibung == value)
					return;
				else
				{
					_beschreibung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Beschreibung"));
				}
			}
		}

		/// <summary>
		/// Holds the header id while no header object is loaded.
		/// </summary>
		private long _defaultHeaderId;
		public virtual long DefaultHeaderId
		{
			get
			{
				// Reads the loaded object's current Id, so an Id the object gets after assignment
				// shows here even if _defaultHeaderId still holds an older value. With no object,
				// the stored id is returned, which is 0 when unset.
				return this.DefaultHeader?.Id ?? _defaultHeaderId;
			}		// lazy object
			set
			{
				if (this._defaultHeaderId == value) return;
				_defaultHeaderId = value;
				OnPropertyChanged("DefaultHeaderId");
				this.Changed = true;
				// A loaded header whose Id differs from the new id no longer belongs to it, so it
				// is dropped and only the id is kept. A matching object stays loaded.
				if (_defaultHeader != null && _defaultHeader.Id != value)
				{	// we change the id => so the loaded object is not valid anymore
					this.DefaultHeader = null;				// unload the object (maybe created and assigned by user)
					this.DefaultHeaderLoaded = false;	// we do not need a load, if the object is transfered
					// Example: stored id 3 with header Id 3 loaded, then set to 5. Assigning
					// DefaultHeader = null runs its setter, which writes DefaultHeaderId = 0. This
					// line puts 5 back, and the next raises DefaultHeaderId again, so listeners
					// see 5, 0, 5 in turn.
					_defaultHeaderId = value;					// so change it back to the current value
					OnPropertyChanged("DefaultHeaderId");
				}
			}
		}
		/// <summary>
		/// Writes the header and its id (0 for null) straight into the fields, bypassing the
		/// setters. Changed and DefaultHeaderLoaded are left as they are, and only DefaultHeader is
		/// raised, and only when raisePropertyChanged is true.
		/// </summary>
		protected internal void SetDefaultHeader(HeaderFooterBase value, Boolean raisePropertyChanged)
		{
			_defaultHeader = value;
			if (value == null)
				_defaultHeaderId = 0;
			else
				_defaultHeaderId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("DefaultHeader");
		}
		private long _defaultFooterId;
		public virtual long DefaultFooterId
		{
			get
			{
				// Same scheme as DefaultHeaderId, applied to the footer. The loaded footer's Id
				// wins in the getter, and the setter drops a footer with another Id and restores
				// the id after the null assignment zeroed it.
				return this.DefaultFooter?.Id ?? _defaultFooterId;
			}		// lazy object
			set
			{
				if (this._defaultFooterId == value) return;
				_defaultFooterId = value;
				OnPropertyChanged("DefaultFooterId");
				this.Changed = true;
				if (_defaultFooter != null && _defaultFooter.Id != value)
				{	// we change the id => so the loaded object is not valid anymore
					this.DefaultFooter = null;				// unload the object (maybe created and assigned by user)
					this.DefaultFooterLoaded = false;	// we do not need a load, if the object is transfered
					_defaultFooterId = value;					// so change it back to the current value
					OnPropertyChanged("DefaultFooterId");
				}
			}
		}
		/// <summary>
		/// Footer counterpart of SetDefaultHeader: direct field writes, with no change marking.
		/// </summary>
		protected internal void SetDefaultFooter(HeaderFooterBase value, Boolean raisePropertyChanged)
		{
			_defaultFooter = value;
			if (value == null)
				_defaultFooterId = 0;
			else
				_defaultFooterId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("DefaultFooter");
		}

		public static bool BaseObjectEquals(ReportBase x, ReportBase y)
		{
			// Passes a null predicate, so every listed property is compared.
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(ReportBase x, ReportBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{

			// The same reference, including two nulls, is equal, and a single null is unequal.
			if (ReferenceEquals(x, y)) return true;

			if ((x == null) || (y == null)) return false;

			// Each check skips a property only when ignoreProperty returns true for its name. A
			// null predicate gives false through ??, and the first difference ends the comparison.
			if ((!(((ignoreProperty?.Invoke("Kennung")) ?? false)) && (!(x.Kennung == y.Kennung)))) return false;
			if ((!(((ignoreProperty?.Invoke("Bezeichnung")) ?? false)) && (!(x.Bezeichnung == y.Bezeichnung)))) return false;
			if ((!(((ignoreProperty?.Invoke("ArchivKz")) ?? false)) && (!(x.ArchivKz == y.ArchivKz)))) return false;
			if ((!(((ignoreProperty?.Invoke("Type")) ?? false)) && (!(x.Type == y.Type)))) return false;
			if ((!(((ignoreProperty?.Invoke("SeparatSettings")) ?? false)) && (!(x.SeparatSettings == y.SeparatSettings)))) return false;
			if ((!(((ignoreProperty?.Invoke("ColumnSettings")) ?? false)) && (!(x.ColumnSettings == y.ColumnSettings)))) return false;
			if ((!(((ignoreProperty?.Invoke("DefaultLandscape")) ?? false)) && (!(x.DefaultLandscape == y.DefaultLandscape)))) return false;
			if ((!(((ignoreProperty?.Invoke("DefaultFontName")) ?? false)) && (!(x.DefaultFontName == y.DefaultFontName)))) return false;
			if ((!(((ignoreProperty?.Invoke("DefaultFontSize")) ?? false)) && (!(x.DefaultFontSize == y.DefaultFontSize)))) return false;
			if ((!(((ignoreProperty?.Invoke("DefaultPaperKind")) ?? false)) && (!(x.DefaultPaperKind == y.DefaultPaperKind)))) return false;
			if ((!(((ignoreProperty?.Invoke("DefaultMargins")) ?? false)) && (!(x.DefaultMargins == y.DefaultMargins)))) return false;
			// Header and footer are compared by id through the getters, so a loaded object and a
			// bare id with the same value count as equal. The base object's Id is not compared.
			if ((!(((ignoreProperty?.Invoke("DefaultHeaderId")) ?? false)) && (!(x.DefaultHeaderId == y.DefaultHeaderId)))) return false;
			if ((!(((ignoreProperty?.Invoke("DefaultFooterId")) ?? false)) && (!(x.DefaultFooterId == y.DefaultFooterId)))) return false;
			if ((!(((ignoreProperty?.Invoke("DefaultInheritedSettings")) ?? false)) && (!(x.DefaultInheritedSettings == y.DefaultInheritedSettings)))) return false;
			if ((!(((ignoreProperty?.Invoke("Kategorie")) ?? false)) && (!(x.Kategorie == y.Kategorie)))) return false;
			if ((!(((ignoreProperty?.Invoke("Beschreibung")) ?? false)) && (!(x.Beschreibung == y.Beschreibung)))) return false;
			return true;

		}	// end of Equals
	} // end of class
}			// end of namespace
