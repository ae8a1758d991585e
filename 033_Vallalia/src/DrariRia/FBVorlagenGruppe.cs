/*
 * Serializable group record holding Bezeichnung, an int SortIndex, a VorlagenArt value, a Guid and
 * a Boolean Gesperrt. It can sit under a parent of its own type and under a Fachbereiche entry.
 * Parent and Fachbereich are each kept as a reference plus numeric Id: the reference setter copies
 * the Id, the Id setter drops a reference whose Id disagrees, and the Set methods link without
 * marking a change. Every setter stores only a differing value, then sets Changed and raises
 * PropertyChanged. ToString shows Bezeichnung, and BaseObjectEquals compares all seven stored
 * values.
 */
using System;
using Vallalia.Utils;
using System.ComponentModel;
using System.Data.Common;
using IBase.ComponentModel;
using IBase.BusinessObjects;
using Vallalia.DataDictionary;
using Vallalia.ComponentModel;
using Vallalia.Framework.BusinessObjects.DataDictionary;
using IBase.BusinessObjects.Acl;
using Vallalia.BusinessObjects;
using Vallalia.Framework.BusinessObjects;
using Vallalia.Kanzlei;
using Vallalia;

namespace DrariRia
{	
	[Serializable()]
	[ArchivStammsatz()]
	public class FBVorlagenGruppe : Vallalia.BaseObject
	{	
		
		#region Members
		
		private string _bezeichnung ;
		private int _sortIndex ;
		private Vallalia.FBVorlagenArt _vorlagenArt;
		private DrariRia.FBVorlagenGruppe _hauptgruppe;
		private DrariRia.Fachbereiche _fachbereich;
		private Guid _gruppenGuid;
		private Boolean _gesperrt;

		private bool _hauptgruppeLoaded;
		private long _hauptgruppeId;
		private bool _fachbereichLoaded;
		private long _fachbereichId;

		#endregion //Members
		#region Constructor
		
		public FBVorlagenGruppe() : base()
		{
		}
		
	
		#endregion //Constructor

		#region Declarations
		[RequiredAttribute(true)]
		public virtual string Bezeichnung
		{
			get { return this._bezeichnung; }
			set
			{
				if (this._bezeichnung != value)
				{
					this._bezeichnung= value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		[DisplayFormatAttribute("0.")]
		public virtual int SortIndex
		{
			get { return this._sortIndex; }
			set
			{
				if (this._sortIndex != value)
				{
					this._sortIndex= value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("SortIndex"));
				}
			}
		}

		public virtual Vallalia.FBVorlagenArt VorlagenArt
		{
			get { return this._vorlagenArt; }
			set
			{
				if (this._vorlagenArt != value)
				{
					this._vorlagenArt= value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("VorlagenArt"));
				}
			}
		}

		/// <summary>
		/// The parent is of the same type, so groups can nest. Unlike Gruppe in the records that
		/// point here, it carries no RequiredAttribute; its delete rule is Cascade.
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual DrariRia.FBVorlagenGruppe Hauptgruppe
		{
			get { return _hauptgruppe; }
			set 
			{
				if(! Object.ReferenceEquals(_hauptgruppe , value))
				{
					_hauptgruppe = value;

					this.Changed = true;
					this.HauptgruppeId = (value == null) ? 0 : value.Id;

					this.OnPropertyChanged(new PropertyChangedEventArgs("Hauptgruppe"));
				}
			}
		}

		/// <summary>
		/// Declared with SetNull as its delete rule and no RequiredAttribute; assigning null stores
		/// FachbereichId 0.
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual DrariRia.Fachbereiche Fachbereich
		{
			get { return _fachbereich; }
			set 
			{
				if(! Object.ReferenceEquals(_fachbereich , value))
				{
					_fachbereich = value;

					this.Changed = true;
					this.FachbereichId = (value == null) ? 0 : value.Id;

					this.OnPropertyChanged(new PropertyChangedEventArgs("Fachbereich"));
				}
			}
		}

		[RequiredAttribute(true)]
		public virtual Guid GruppenGuid
		{
			get { return this._gruppenGuid; }
			set
			{
				if (this._gruppenGuid != value)
				{
					this._gruppenGuid= value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("GruppenGuid"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean Gesperrt
		{
			get { return this._gesperrt; }
			set
			{
				if (this._gesperrt != value)
				{
					this._gesperrt= value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Gesperrt"));
				}
			}
		}

		[BrowsableAttribute(false)]
		public bool HauptgruppeLoaded
		{
			get { return _hauptgruppeLoaded; }
			set { _hauptgruppeLoaded = value; }
		}

		public virtual long HauptgruppeId
		{
			// Prefers the held parent's current Id. With no parent held, the stored field is
			// returned, which is 0 after a null assignment.
			get { return ( this.Hauptgruppe != null) ? this.Hauptgruppe.Id : _hauptgruppeId; }
			set {
				if (_hauptgruppeId != value)
				{
					_hauptgruppeId = value;
					this.OnPropertyChanged("HauptgruppeId");
					this.Changed = true;
					// Example: a parent with Id 10 is held and HauptgruppeId is set to 12. The
					// call Hauptgruppe = null re-enters this setter with 0 and zeroes the field,
					// so 12 is written back and announced again. The group ends with no parent
					// reference, HauptgruppeId 12 and HauptgruppeLoaded false.
					if(_hauptgruppe!=null && _hauptgruppe.Id != value)
					{
						Hauptgruppe = null;
						_hauptgruppeLoaded = false;
						_hauptgruppeId = value;
						this.OnPropertyChanged("HauptgruppeId");
					}
				}
			}
		}

		/// <summary>
		/// Assigns the parent without setting Changed and without the mismatch check;
		/// HauptgruppeLoaded is left unchanged.
		/// </summary>
		protected internal void SetHauptgruppe(DrariRia.FBVorlagenGruppe value, bool raisePropertyChanged)
		{
			_hauptgruppe = value;
			if(value==null)
				_hauptgruppeId = 0;
			else
				_hauptgruppeId = value.Id;

			if(raisePropertyChanged)
				this.OnPropertyChanged("Hauptgruppe");

		}

		[BrowsableAttribute(false)]
		public bool FachbereichLoaded
		{
			get { return _fachbereichLoaded; }
			set { _fachbereichLoaded = value; }
		}

		public virtual long FachbereichId
		{
			get { return ( this.Fachbereich != null) ? this.Fachbereich.Id : _fachbereichId; }
			set {
				if (_fachbereichId != value)
				{
					_fachbereichId = value;
					this.OnPropertyChanged("FachbereichId");
					this.Changed = true;
					if(_fachbereich!=null && _fachbereich.Id != value)
					{
						Fachbereich = null;
						_fachbereichLoaded = false;
						_fachbereichId = value;
						this.OnPropertyChanged("FachbereichId");
					}
				}
			}
		}

		/// <summary>
		/// Same direct link for Fachbereich: Changed stays as it was, and a null value stores Id 0.
		/// </summary>
		protected internal void SetFachbereich(DrariRia.Fachbereiche value, bool raisePropertyChanged)
		{
			_fachbereich = value;
			if(value==null)
				_fachbereichId = 0;
			else
				_fachbereichId = value.Id;

			if(raisePropertyChanged)
				this.OnPropertyChanged("Fachbereich");

		}
		#endregion //Declarations

		#region Eigene Methoden

        public override string ToString()
        {
            // A null Bezeichnung yields an empty string, so this never returns null.
            return this.Bezeichnung ?? string.Empty;
        }
		public  static  bool BaseObjectEquals(FBVorlagenGruppe x, FBVorlagenGruppe y) 
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// The same instance or two nulls give true; exactly one null gives false. Bezeichnung,
		/// SortIndex, VorlagenArt, HauptgruppeId, FachbereichId, GruppenGuid and Gesperrt are
		/// checked in that order, and the first unskipped difference returns false. Parent and
		/// Fachbereich are compared by Id only, so different instances with equal Ids still match.
		/// </summary>
		public static bool BaseObjectEquals(FBVorlagenGruppe x, FBVorlagenGruppe y, bool treatNullAndEmptyArrayAsEqual,
            System.Predicate<string> ignoreProperty = null)
		{
			if(Object.ReferenceEquals(x, y)) 
				return true;
			if((x == null) || (y == null)) 
				return false;
			if((ignoreProperty != null && ignoreProperty("Bezeichnung")) || (x.Bezeichnung == y.Bezeichnung))
			{
				if((ignoreProperty != null && ignoreProperty("SortIndex")) || (x.SortIndex == y.SortIndex))
				{
					if((ignoreProperty != null && ignoreProperty("VorlagenArt")) || (x.VorlagenArt == y.VorlagenArt))
					{
						if((ignoreProperty != null && ignoreProperty("HauptgruppeId")) || (x.HauptgruppeId == y.HauptgruppeId))
						{
							if((ignoreProperty != null && ignoreProperty("FachbereichId")) || (x.FachbereichId == y.FachbereichId))
							{
								if((ignoreProperty != null && ignoreProperty("GruppenGuid")) || (x.GruppenGuid == y.GruppenGuid))
								{
									return ((ignoreProperty != null && ignoreProperty("Gesperrt")) || (x.Gesperrt == y.Gesperrt));
								}
							}
						}
					}
				}
			}			
			return false;
		}

        #endregion // Eigene Methoden
	}
}
