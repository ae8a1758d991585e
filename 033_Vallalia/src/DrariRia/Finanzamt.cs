/*
 * Models a tax office as an OeffEinrichtung. It adds a number, an optional superior Finanzbehoerde
 * (OFD), an optional large-customer address and a collection of Rechtsform entries, each held with
 * a validity range. Each reference is stored twice, as the object and as a long id, and the paired
 * setters keep the two in step. Setting the object writes its id. Setting a different id drops a
 * loaded object whose Id no longer matches. The setters of Nummer, the references and the ids set
 * Changed and raise PropertyChanged only on a real change, while the protected internal Set
 * methods fill object and id without touching Changed.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using Vallalia.ComponentModel;
using Vallalia;

namespace DrariRia
{
	[Serializable]
	[PropertyDisplayOrderAttribute("Nummer|Name|OFD|AnschriftGrosskunden|Rechtsformen|StrAnschrift|Postfach|Bundesland|Bankverbindungen|Aussenstellen")]
	[ArchivStammsatz]
	public class Finanzamt : 
		OeffEinrichtung
	{
								
		private int _nummer;
		private Finanzbehoerde _oFD;
		private Anschrift _anschriftGrosskunden;
		/// <summary>
		/// Readonly and created in the constructor, so Rechtsformen never returns null and entries
		/// are added to this one instance.
		/// </summary>
		private readonly StichtagZuordnungCollection<Rechtsform> _rechtsformen;

		
		[DisplayName("Nummer")]
		[Required(true)]
        [DisplayFormat("0.")]
		public virtual int Nummer
		{
			get
			{
				return _nummer;
			}
			set
			{
				if (_nummer != value)
				{
					_nummer = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
				}
			}
		}

		[DisplayName("Oberfinanzdirektion")]
		[ListBrowsable(false)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Finanzbehoerde OFD
		{
			get
			{
				return _oFD;
			}
			set
			{
				// The comparison is by reference, so a different instance with the same Id still
				// counts as a change. _oFD is stored before OFDId is written, so the id setter
				// finds matching Ids and leaves the new object in place. Assigning null writes id
				// 0.
				if (!object.ReferenceEquals(_oFD, value))
				{
					_oFD = value;
					this.Changed = true;
					this.OFDId = (value != null) ? value.Id : 0L;
					this.OnPropertyChanged(new PropertyChangedEventArgs("OFD"));
				}
			}
		}

		[DisplayName("Anschrift Großkunden")]
		[ListBrowsable(false)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Anschrift AnschriftGrosskunden
		{
			get
			{
				return _anschriftGrosskunden;
			}
			set
			{
				if (!object.ReferenceEquals(_anschriftGrosskunden, value))
				{
					_anschriftGrosskunden = value;
					this.Changed = true;
					this.AnschriftGrosskundenId = (value != null) ? value.Id : 0L;
					this.OnPropertyChanged(new PropertyChangedEventArgs("AnschriftGrosskunden"));
				}
			}
		}

		[DisplayName("Rechtsformen")]
		[ListBrowsable(false)]
		public virtual StichtagZuordnungCollection<Rechtsform> Rechtsformen
		{
			get
			{
				return _rechtsformen;
			}
		}
		
		private bool _oFDLoaded;

		[Browsable(false)]
		public bool OFDLoaded
		{
			get
			{
				return _oFDLoaded;
			}
			set
			{
				_oFDLoaded = value;
			}
		}

		private long _oFDId;

		public virtual long OFDId
		{
			get
			{
				// A loaded OFD takes precedence, so the getter reports the object's Id even if
				// _oFDId holds something else.
				if (OFD != null)
					return OFD.Id;
					
				return _oFDId;
			}
			set
			{
				if (_oFDId == value)
					return;

				_oFDId = value;
				OnPropertyChanged("OFDId");
                Changed = true;

				// Runs when the new id disagrees with a loaded object. Setting OFD to null goes
				// through its setter, which writes OFDId = 0 and overwrites _oFDId. The following
				// lines mark the reference as not loaded and put the requested id back. Example:
				// _oFD.Id is 4 and OFDId is set to 9, so _oFDId becomes 9, then 0, then 9 again.
				if (_oFD != null && _oFD.Id != value)
				{
					this.OFD = null;
					_oFDLoaded = false;
					_oFDId = value;
					OnPropertyChanged("OFDId");
				}
			}
		}

		/// <summary>
		/// Sets object and id together without going through the id setter. Changed and the Loaded
		/// flag stay untouched, only the OFD event can be raised, and a null value stores id 0.
		/// </summary>
		protected internal void SetOFD(Finanzbehoerde value, bool raisePropertyChanged)
		{
			_oFD = value;
			if (value != null)
				_oFDId = value.Id;
			else
				_oFDId = 0;

			if (raisePropertyChanged)
				OnPropertyChanged("OFD");
		}
		
		private bool _anschriftGrosskundenLoaded;

		[Browsable(false)]
		public bool AnschriftGrosskundenLoaded
		{
			get
			{
				return _anschriftGrosskundenLoaded;
			}
			set
			{
				_anschriftGrosskundenLoaded = value;
			}
		}

		private long _anschriftGrosskundenId;

		public virtual long AnschriftGrosskundenId
		{
			get
			{
				if (AnschriftGrosskunden != null)
					return AnschriftGrosskunden.Id;
					
				return _anschriftGrosskundenId;
			}
			set
			{
				if (_anschriftGrosskundenId == value)
					return;

				_anschriftGrosskundenId = value;
				OnPropertyChanged("AnschriftGrosskundenId");
                Changed = true;

				// Same restore sequence as in OFDId: clearing the address through its setter
				// resets the id to 0 before it is stored again.
				if (_anschriftGrosskunden != null && _anschriftGrosskunden.Id != value)
				{
					this.AnschriftGrosskunden = null;
					_anschriftGrosskundenLoaded = false;
					_anschriftGrosskundenId = value;
					OnPropertyChanged("AnschriftGrosskundenId");
				}
			}
		}

		protected internal void SetAnschriftGrosskunden(Anschrift value, bool raisePropertyChanged)
		{
			_anschriftGrosskunden = value;
			if (value != null)
				_anschriftGrosskundenId = value.Id;
			else
				_anschriftGrosskundenId = 0;

			if (raisePropertyChanged)
				OnPropertyChanged("AnschriftGrosskunden");
		}
		        
		private bool _rechtsformenLoaded;

		[Browsable(false)]
		public bool RechtsformenLoaded
		{
			get
			{
				return _rechtsformenLoaded;
			}
			set
			{
				_rechtsformenLoaded = value;
			}
		}

		protected internal void AddRechtsformen(StichtagZuordnung<Rechtsform> item)
		{
			var stichtagZuordnungCollection = _rechtsformen;
			stichtagZuordnungCollection.Add(item);											
		}

		/// <summary>
		/// Wraps the Rechtsform and its validity range in a new StichtagZuordnung, adds it through
		/// the internal overload and returns that entry to the caller.
		/// </summary>
		public StichtagZuordnung<Rechtsform> AddRechtsformen(Rechtsform item, DateTime gueltigAb, DateTime gueltigBis)
		{
			var stichtagZuordnung = new StichtagZuordnung<Rechtsform>(item, gueltigAb, gueltigBis);
			AddRechtsformen(stichtagZuordnung);
			return stichtagZuordnung;
		}
		
		public Finanzamt() : base()
		{
			_rechtsformen = new StichtagZuordnungCollection<Rechtsform>();
		}		

		public override string ToString()
		{
			// Concatenation turns a null Name into an empty string, so Nummer 12 without a name
			// gives "12 ".
			return Nummer + " " + this.Name;
		}

		/// <summary>
		/// The collection's init bracket is opened before the base class's; EndInitialize closes it
		/// again before calling base.EndInitialize.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void BeginInitialize()
		{			
			((ISupportInitialize)(_rechtsformen)).BeginInit();
			base.BeginInitialize();
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void EndInitialize()
		{
			((ISupportInitialize)(_rechtsformen)).EndInit();
			base.EndInitialize();
		}
		
		public static bool BaseObjectEquals(Finanzamt x, Finanzamt y)
		{
			return BaseObjectEquals(x, y, true, null);
		}
		
		/// <summary>
		/// Returns true only if the base fields and each of Nummer, OFDId and
		/// AnschriftGrosskundenId are equal or named by ignoreProperty; a null predicate ignores
		/// nothing. Because ids are compared, a record with OFD loaded and one holding only the
		/// same OFDId count as equal.
		/// </summary>
		public static bool BaseObjectEquals(Finanzamt x, Finanzamt y, Boolean treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y))
				return true;
			else if (x == null || y == null)
				return false;

			// The base comparison gets the same ignore predicate, so ignored names also affect
			// inherited fields.
			if (!OeffEinrichtung.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty))
				return false;
 
			// The nested ifs form one AND chain: the first unequal, non-ignored property falls
			// through to return false.
			if (ignoreProperty != null && ignoreProperty("Nummer") || x.Nummer == y.Nummer)
			if (ignoreProperty != null && ignoreProperty("OFDId") || x.OFDId == y.OFDId)
			if (ignoreProperty != null && ignoreProperty("AnschriftGrosskundenId") || x.AnschriftGrosskundenId == y.AnschriftGrosskundenId)
				return true;

			return false;
		}	
	}
}
