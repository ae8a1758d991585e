/*
 * Stores postal code, municipality numbers and name, wage and asset amounts, five Zerlegungsm
 * values, a name and a Guid, linked to a required GstZerlegungBase. Every property setter acts
 * only when the value really differs, then sets Changed and raises PropertyChanged. The link is
 * held both as a reference and as ZerlegungId: the object setter feeds the id, and an id that no
 * longer matches the loaded object clears it and resets ZerlegungLoaded. SetZerlegung fills the
 * link without flagging a change, and BaseObjectEquals compares all properties, using ZerlegungId
 * for the link.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Steuern
{
	[Serializable()]
	public class GstBetriebBase : BaseObject
	{
		private GstZerlegungBase _zerlegung;
		private int _orderKennung;
		private string _postleitzahl;
		private int _hebenummer;
		private int _gemeindeschluessel;
		private int _hebesatz;
		private bool _geschaeftsleitung;
		private decimal _arbeitsloehne;
		private decimal _unternehmerLohn;
		private decimal _sachanlagevermoegen;
		private decimal _zerlegungsm1;
		private decimal _zerlegungsm2;
		private decimal _zerlegungsm3;
		private decimal _zerlegungsm4;
		private decimal _zerlegungsma5;
		private string _nameGemeinde;
		private string _name;
		private Guid _guid;
		
		/// <summary>
		/// The id field keeps the link while no object is attached; the Loaded flag is reset by the
		/// id setter when it drops the object.
		/// </summary>
		private bool _zerlegungLoaded;
		private long _zerlegungId;

		public GstBetriebBase()
		{
		}

		[Required(true)]
		[DefaultValue(null)]
		public virtual GstZerlegungBase Zerlegung
		{
			get
			{
				return _zerlegung;
			}
			set
			{
				// Only a different instance triggers the update; ZerlegungId is set from the new
				// object's Id, or 0 for null, before the event fires, so listeners see both in
				// agreement.
				if (!object.ReferenceEquals(_zerlegung, value))
				{
					_zerlegung = value;
					Changed = true;
					ZerlegungId = value == null ? 0L : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Zerlegung"));
				}
			}
		}

		/// <summary>
		/// No range is enforced here; any int, including 0 and negative values, is accepted.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual int OrderKennung
		{
			get
			{
				return _orderKennung;
			}
			set
			{
				if (_orderKennung != value)
				{
					_orderKennung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("OrderKennung"));
				}
			}
		}

		public virtual string Postleitzahl
		{
			get
			{
				return _postleitzahl;
			}
			set
			{
				if (_postleitzahl != value)
				{
					_postleitzahl = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Postleitzahl"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual int Hebenummer
		{
			get
			{
				return _hebenummer;
			}
			set
			{
				if (_hebenummer != value)
				{
					_hebenummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Hebenummer"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual int Gemeindeschluessel
		{
			get
			{
				return _gemeindeschluessel;
			}
			set
			{
				if (_gemeindeschluessel != value)
				{
					_gemeindeschluessel = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Gemeindeschluessel"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual int Hebesatz
		{
			get
			{
				return _hebesatz;
			}
			set
			{
				if (_hebesatz != value)
				{
					_hebesatz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Hebesatz"));
				}
			}
		}

		/// <summary>
		/// JaNeinConverter is attached as the TypeConverter for this bool, so component-model tools
		/// convert it through that class instead of the default Boolean converter.
		/// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Geschaeftsleitung
		{
			get
			{
				return _geschaeftsleitung;
			}
			set
			{
				if (_geschaeftsleitung != value)
				{
					_geschaeftsleitung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Geschaeftsleitung"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual decimal Arbeitsloehne
		{
			get
			{
				return _arbeitsloehne;
			}
			set
			{
				// decimal equality is numeric, so assigning 1500.00 over 1500.0 is not a change
				// and the stored value keeps its old scale.
				if (_arbeitsloehne != value)
				{
					_arbeitsloehne = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Arbeitsloehne"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual decimal UnternehmerLohn
		{
			get
			{
				return _unternehmerLohn;
			}
			set
			{
				if (_unternehmerLohn != value)
				{
					_unternehmerLohn = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("UnternehmerLohn"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual decimal Sachanlagevermoegen
		{
			get
			{
				return _sachanlagevermoegen;
			}
			set
			{
				if (_sachanlagevermoegen != value)
				{
					_sachanlagevermoegen = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Sachanlagevermoegen"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual decimal Zerlegungsm1
		{
			get
			{
				return _zerlegungsm1;
			}
			set
			{
				if (_zerlegungsm1 != value)
				{
					_zerlegungsm1 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zerlegungsm1"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual decimal Zerlegungsm2
		{
			get
			{
				return _zerlegungsm2;
			}
			set
			{
				if (_zerlegungsm2 != value)
				{
					_zerlegungsm2 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zerlegungsm2"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual decimal Zerlegungsm3
		{
			get
			{
				return _zerlegungsm3;
			}
			set
			{
				if (_zerlegungsm3 != value)
				{
					_zerlegungsm3 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zerlegungsm3"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual decimal Zerlegungsm4
		{
			get
			{
				return _zerlegungsm4;
			}
			set
			{
				if (_zerlegungsm4 != value)
				{
					_zerlegungsm4 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zerlegungsm4"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual decimal Zerlegungsma5
		{
			get
			{
				return _zerlegungsma5;
			}
			set
			{
				if (_zerlegungsma5 != value)
				{
					_zerlegungsma5 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zerlegungsma5"));
				}
			}
		}

		public virtual string NameGemeinde
		{
			get
			{
				return _nameGemeinde;
			}
			set
			{
				if (_nameGemeinde != value)
				{
					_nameGemeinde = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("NameGemeinde"));
				}
			}
		}

		public virtual string Name
		{
			get
			{
				return _name;
			}
			set
			{
				if (_name != value)
				{
					_name = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Name"));
				}
			}
		}

		public virtual Guid Guid
		{
			get
			{
				return _guid;
			}
			set
			{
				// Guid.Empty is accepted like any other value; no identifier is generated here.
				if (_guid != value)
				{
					_guid = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Guid"));
				}
			}
		}

		[Browsable(false)]
		public bool ZerlegungLoaded
		{
			get { return _zerlegungLoaded; }
			protected internal set { _zerlegungLoaded = value; }
		}
		
		public long ZerlegungId
		{
			get
			{
				// Reports the loaded object's Id when one is attached, otherwise the stored id.
				if (Zerlegung == null)
				{
					return _zerlegungId;
				}
				else
				{
					return Zerlegung.Id;
				}
			}
			set
			{
				if (_zerlegungId != value)
				{
					_zerlegungId = value;
					Changed = true;
					// Example: a Zerlegung with Id 3 is attached and 8 is set; the field becomes
					// 8, the mismatch clears Zerlegung, whose setter writes 0 back through this
					// property, so the field is set to 8 again after ZerlegungLoaded is cleared.
					// Setting 3 instead leaves the object in place.
					if (_zerlegung != null && _zerlegung.Id != value)
					{
						Zerlegung = null;
						_zerlegungLoaded = false;
						_zerlegungId = value;
					}
				}
			}
		}

		/// <summary>
		/// Assigns reference and id together but, unlike the public setter, does not set Changed
		/// and raises PropertyChanged only if raisePropertyChanged is true; ZerlegungLoaded is not
		/// touched and must be set separately.
		/// </summary>
		protected internal void SetZerlegung(Vallalia.Steuern.GstZerlegungBase value, bool raisePropertyChanged)
		{
			_zerlegung = value;
			if (value == null)
			{
				_zerlegungId = 0L;
			}
			else
			{
				_zerlegungId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged(new PropertyChangedEventArgs("Zerlegung"));
			}
		}

		public static bool BaseObjectEquals(GstBetriebBase x, GstBetriebBase y) 
		{ 
			if (x == null) { throw new ArgumentNullException("x"); }
			if (y == null) { throw new ArgumentNullException("y"); }
			// Compares every property by value and the link through ZerlegungId, so two separate
			// instances with matching data are equal; the inherited Id is not part of the
			// comparison. A null argument throws ArgumentNullException.
			return x.ZerlegungId == y.ZerlegungId && x.OrderKennung == y.OrderKennung && x.Postleitzahl == y.Postleitzahl && x.Hebenummer == y.Hebenummer && x.Gemeindeschluessel == y.Gemeindeschluessel && x.Hebesatz == y.Hebesatz && x.Geschaeftsleitung == y.Geschaeftsleitung && x.Arbeitsloehne == y.Arbeitsloehne && x.UnternehmerLohn == y.UnternehmerLohn && x.Sachanlagevermoegen == y.Sachanlagevermoegen && x.Zerlegungsm1 == y.Zerlegungsm1 && x.Zerlegungsm2 == y.Zerlegungsm2 && x.Zerlegungsm3 == y.Zerlegungsm3 && x.Zerlegungsm4 == y.Zerlegungsm4 && x.Zerlegungsma5 == y.Zerlegungsma5 && x.NameGemeinde == y.NameGemeinde && x.Name == y.Name && x.Guid == y.Guid;
		}
	}
}
