/*
 * Holds a Mandant reference and a JuristischePerson reference, plus a Guid, a validity date range,
 * a number and several text and yes/no values. Every setter acts only on a real change, then sets
 * Changed and raises a property-change event. Each reference is paired with a numeric Id, so the
 * Id can be read while the object is not held. Setting a reference updates its Id, and setting a
 * different Id drops a held reference that no longer matches. BaseObjectEquals compares instances
 * by these Ids and the plain values.
 */
namespace DrariRia
{
	using System;
	using System.ComponentModel;
	using Vallalia.ComponentModel;
	using Vallalia;

	[Serializable]
	public class BetriebsstaetteBase : BaseObject
	{
		private Mandant _mandant;
		private Guid _guid;
		private JuristischePerson _unternehmen;
		private DateTime _gueltigAb;
		private DateTime _gueltigBis;
		private int _betriebsnummer;
		private string _kassenzeichen;
		private string _bezeichnung;
		private bool _isHauptbetriebsstaette;
		private bool _mehrgemeindlich;
		/// <summary>
		/// The Loaded flags are plain storage here. The only code in this file that writes them
		/// resets them to false when a new Id disagrees with the held reference.
		/// </summary>
		private bool _mandantLoaded;
		private long _mandantId;
		private bool _unternehmenLoaded;
		private long _unternehmenId;

		public BetriebsstaetteBase()
		{
		}

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual Mandant Mandant
		{
			get { return _mandant; }
			set
			{
				// This is a reference comparison, so a different instance with the same Id still
				// counts as a change. _mandant is stored before MandantId is set, so the Id
				// setter's mismatch check sees the new object and does not clear it.
				if (!ReferenceEquals(_mandant, value))
				{
					_mandant = value;
					Changed = true;
					MandantId = value != null ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		[Required(true)]
		public virtual Guid Guid
		{
			get { return _guid; }
			set
			{
				if (_guid != value)
				{
					_guid = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Guid"));
				}
			}
		}

		[Required(true)]
		[DefaultValue((string)null)]
		public virtual JuristischePerson Unternehmen
		{
			get { return _unternehmen; }
			set
			{
				if (!ReferenceEquals(_unternehmen, value))
				{
					_unternehmen = value;
					Changed = true;
					UnternehmenId = value != null ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Unternehmen"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime GueltigAb
		{
			get { return _gueltigAb; }
			set
			{
				if (_gueltigAb != value)
				{
					_gueltigAb = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("GueltigAb"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime GueltigBis
		{
			get { return _gueltigBis; }
			set
			{
				if (_gueltigBis != value)
				{
					_gueltigBis = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("GueltigBis"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual int Betriebsnummer
		{
			get { return _betriebsnummer; }
			set
			{
				if (_betriebsnummer != value)
				{
					_betriebsnummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Betriebsnummer"));
				}
			}
		}

		public virtual string Kassenzeichen
		{
			get { return _kassenzeichen; }
			set
			{
				if (_kassenzeichen != value)
				{
					_kassenzeichen = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Kassenzeichen"));
				}
			}
		}

		public virtual string Bezeichnung
		{
			get { return _bezeichnung; }
			set
			{
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool IsHauptbetriebsstaette
		{
			get { return _isHauptbetriebsstaette; }
			set
			{
				if (_isHauptbetriebsstaette != value)
				{
					_isHauptbetriebsstaette = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IsHauptbetriebsstaette"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Mehrgemeindlich
		{
			get { return _mehrgemeindlich; }
			set
			{
				if (_mehrgemeindlich != value)
				{
					_mehrgemeindlich = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Mehrgemeindlich"));
				}
			}
		}

		[Browsable(false)]
		public bool MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}

		public virtual long MandantId
		{
			// A held Mandant supplies the Id. Otherwise the stored value is returned, which is 0
			// after the reference was cleared through the setter.
			get { return this.Mandant?.Id ?? _mandantId; }
			set
			{
				if (_mandantId == value) return;

				_mandantId = value;
				OnPropertyChanged("MandantId");
				Changed = true;
				// Example: a Mandant with Id 5 is held and MandantId is set to 7. The reference no
				// longer matches, so it is cleared, and that nested Mandant setter sets MandantId
				// to 0. _mandantId is then written back to 7, so the requested Id survives.
				if (_mandant != null && _mandant.Id != value)
				{
					this.Mandant = null;
					_mandantLoaded = false;
					_mandantId = value;
					OnPropertyChanged("MandantId");
				}
			}
		}

		/// <summary>
		/// Writes both fields directly and skips the MandantId setter. Changed is not set, no
		/// MandantId event is raised and the loaded flag is untouched. Mandant is announced only
		/// when raisePropertyChanged is true.
		/// </summary>
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
		{
			_mandant = value;
			_mandantId = value == null ? 0L : value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Mandant");
		}

		[Browsable(false)]
		public bool UnternehmenLoaded
		{
			get { return _unternehmenLoaded; }
			set { _unternehmenLoaded = value; }
		}

		public virtual long UnternehmenId
		{
			get { return Unternehmen?.Id ?? _unternehmenId; }
			set
			{
				if (_unternehmenId == value) return;

				_unternehmenId = value;
				OnPropertyChanged("UnternehmenId");
				Changed = true;
				// Follows the same pattern as MandantId: a held JuristischePerson whose Id differs
				// is dropped, and the Id is written back after the nested reset to 0.
				if (_unternehmen != null && _unternehmen.Id != value)
				{
					Unternehmen = null;
					_unternehmenLoaded = false;
					_unternehmenId = value;
					OnPropertyChanged("UnternehmenId");
				}
			}
		}

		protected internal void SetUnternehmen(JuristischePerson value, bool raisePropertyChanged)
		{
			_unternehmen = value;
			_unternehmenId = value == null ? 0L : value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Unternehmen");
		}

		public static bool BaseObjectEquals(BetriebsstaetteBase x, BetriebsstaetteBase y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(BetriebsstaetteBase x, BetriebsstaetteBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// The same reference, including two nulls, is equal, and one null alone is unequal.
			if (ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;

			Func<string, bool> ignored = name => ignoreProperty != null && ignoreProperty(name);

			// Compares the Id properties rather than the referenced objects, so two instances
			// pointing at different objects with equal Ids match. The chain stops at the first
			// differing field that ignoreProperty does not exclude.
			return (ignored("MandantId") || x.MandantId == y.MandantId)
				&& (ignored("Guid") || x.Guid == y.Guid)
				&& (ignored("UnternehmenId") || x.UnternehmenId == y.UnternehmenId)
				&& (ignored("GueltigAb") || x.GueltigAb == y.GueltigAb)
				&& (ignored("GueltigBis") || x.GueltigBis == y.GueltigBis)
				&& (ignored("Betriebsnummer") || x.Betriebsnummer == y.Betriebsnummer)
				&& (ignored("Kassenzeichen") || x.Kassenzeichen == y.Kassenzeichen)
				&& (ignored("Bezeichnung") || x.Bezeichnung == y.Bezeichnung)
				&& (ignored("IsHauptbetriebsstaette") || x.IsHauptbetriebsstaette == y.IsHauptbetriebsstaette)
				&& (ignored("Mehrgemeindlich") || x.Mehrgemeindlich == y.Mehrgemeindlich);
		}
	}
}
