/*
 * Holds one animal stock account's counts for a period: the opening stock, additions (Zukauf,
 * Geburt, VersetzungZugang), disposals (VersetzungAbgang, Verkauf, Verluste, Naturalentnahme) and
 * a stored closing stock. Each stored property's setter acts only on a real change: it writes the
 * field, sets Changed and raises PropertyChanged with the property's name. CalcEndbestand derives
 * a closing stock from the movements, taking the opening stock either from the entered
 * Anfangsbestand or from CalcAnfangsbestand. BaseObjectEquals compares the base-class state first,
 * then each stored property, and lets a predicate skip properties by name.
 */
using System;

using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
	[Serializable()]
    public class KontoBestandTiere : KontoBestandBase
    {
		private int _code;
		/// <summary>
		/// Used by CalcEndbestand only while _anfangsbestandManuell is true; otherwise
		/// calcAnfangsbestand is used instead.
		/// </summary>
		private int _anfangsbestand;
		private bool _anfangsbestandManuell;
		private int _zukauf;
		private int _geburt;
		private int _versetzungZugang;
		private int _versetzungAbgang;
		private int _verkauf;
		private int _verluste;
		private int _naturalentnahme;
		/// <summary>
		/// Stored as assigned; nothing in this class writes CalcEndbestand's result into this
		/// field, so the two can differ.
		/// </summary>
		private int _endbestand;

		/// <summary>
		/// All counts start at zero and the manual flag at false, so CalcEndbestand yields 0 until
		/// values are assigned.
		/// </summary>
		public KontoBestandTiere()
            : base()
        {
        }

		[DisplayFormat("0.")]
		public virtual int Code
		{
			get
			{
				return _code;
			}
			set
			{
                // Because of this equality guard, assigning the current value leaves Changed
                // untouched and raises no PropertyChanged event; the same guard appears in every
                // setter below.
                if (_code != value)
                {
                    _code = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Code"));
                }
			}
		}
		
		[DisplayFormat("0.")]
		public virtual int Anfangsbestand
		{
			get
			{
				return _anfangsbestand;
			}
			set
			{
                if (_anfangsbestand != value)
                {
                    _anfangsbestand = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Anfangsbestand"));
                }
			}
		}
		
		/// <summary>
		/// Selects which opening stock CalcEndbestand uses: true means the entered Anfangsbestand,
		/// false means CalcAnfangsbestand.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(JaNeinConverter))]
		public virtual bool AnfangsbestandManuell
		{
			get
			{
				return _anfangsbestandManuell;
			}
			set
			{
                if (_anfangsbestandManuell != value)
                {
                    _anfangsbestandManuell = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AnfangsbestandManuell"));
                }
			}
		}
		
		[DisplayFormat("0.")]
		public virtual int Zukauf
		{
			get
			{
				return _zukauf;
			}
			set
			{
                if (_zukauf != value)
                {
                    _zukauf = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Zukauf"));
                }
			}
		}
		
		[DisplayFormat("0.")]
		public virtual int Geburt
		{
			get
			{
				return _geburt;
			}
			set
			{
                if (_geburt != value)
                {
                    _geburt = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Geburt"));
                }
			}
		}
		
		[DisplayFormat("0.")]
		public virtual int VersetzungZugang
		{
			get
			{
				return _versetzungZugang;
			}
			set
			{
                if (_versetzungZugang != value)
                {
                    _versetzungZugang = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("VersetzungZugang"));
                }
			}
		}
		
		[DisplayFormat("0.")]
		public virtual int VersetzungAbgang
		{
			get
			{
				return _versetzungAbgang;
			}
			set
			{
                if (_versetzungAbgang != value)
                {
                    _versetzungAbgang = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("VersetzungAbgang"));
                }
			}
		}
		
		[DisplayFormat("0.")]
		public virtual int Verkauf
		{
			get
			{
				return _verkauf;
			}
			set
			{
                if (_verkauf != value)
                {
                    _verkauf = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Verkauf"));
                }
			}
		}
		
		[DisplayFormat("0.")]
		public virtual int Verluste
		{
			get
			{
				return _verluste;
			}
			set
			{
                if (_verluste != value)
                {
                    _verluste = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Verluste"));
                }
			}
		}
		
		[DisplayFormat("0.")]
		public virtual int Naturalentnahme
		{
			get
			{
				return _naturalentnahme;
			}
			set
			{
                if (_naturalentnahme != value)
                {
                    _naturalentnahme = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Naturalentnahme"));
                }
			}
		}
		
		[DisplayFormat("0.")]
		public virtual int Endbestand
		{
			get
			{
				return _endbestand;
			}
			set
			{
                if (_endbestand != value)
                {
                    _endbestand = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Endbestand"));
                }
			}
		}
		
		/// <summary>
		/// Shorthand that treats null and empty arrays as equal and compares every property.
		/// </summary>
		public static bool BaseObjectEquals(KontoBestandTiere x, KontoBestandTiere y)
        {
            return KontoBestandTiere.BaseObjectEquals(x, y, true, (Predicate<string>)null);
        }

        public static bool BaseObjectEquals
        (
        KontoBestandTiere x,
        KontoBestandTiere y,
        bool treatNullAndEmptyArrayAsEqual,
        Predicate<string> ignoreProperty = null
        )
        {
            // Reference compare the classes
            if (object.ReferenceEquals(x, y)) return true;

            // Ensure that neither is null
            if (x == null || y == null) return false;

            // Base fields are compared first, with the same ignoreProperty filter.
            if (!KontoBestandBase.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty)) return false;

            // Each clause is skipped when the predicate returns true for its name, and the &&
            // chain stops at the first mismatch. CalcAnfangsbestand is not compared, so two
            // objects differing only there count as equal.
            return
            (
            (ignoreProperty?.Invoke("Code") == true || x.Code == y.Code) &&
            (ignoreProperty?.Invoke("Anfangsbestand") == true || x.Anfangsbestand == y.Anfangsbestand) &&
            (ignoreProperty?.Invoke("AnfangsbestandManuell") == true || x.AnfangsbestandManuell == y.AnfangsbestandManuell) &&
            (ignoreProperty?.Invoke("Zukauf") == true || x.Zukauf == y.Zukauf) &&
            (ignoreProperty?.Invoke("Geburt") == true || x.Geburt == y.Geburt) &&
            (ignoreProperty?.Invoke("VersetzungZugang") == true || x.VersetzungZugang == y.VersetzungZugang) &&
            (ignoreProperty?.Invoke("VersetzungAbgang") == true || x.VersetzungAbgang == y.VersetzungAbgang) &&
            (ignoreProperty?.Invoke("Verkauf") == true || x.Verkauf == y.Verkauf) &&
            (ignoreProperty?.Invoke("Verluste") == true || x.Verluste == y.Verluste) &&
            (ignoreProperty?.Invoke("Naturalentnahme") == true || x.Naturalentnahme == y.Naturalentnahme) &&
            (ignoreProperty?.Invoke("Endbestand") == true || x.Endbestand == y.Endbestand) &&
            true
            );
        }
    
        /// <summary>
        /// Example with the manual flag false, CalcAnfangsbestand 50, Zukauf 10, Geburt 5,
        /// VersetzungZugang 2, VersetzungAbgang 3, Verkauf 20, Verluste 1 and Naturalentnahme 2: 50
        /// + 10 + 5 + 2 = 67, minus 3 + 20 + 1 + 2 = 26, gives 41. The result goes negative when
        /// disposals exceed stock, and it is recomputed on every read.
        /// </summary>
        public int CalcEndbestand
        {
            get { return (this.AnfangsbestandManuell ? this.Anfangsbestand : this.CalcAnfangsbestand) + this.Zukauf + this.Geburt + this.VersetzungZugang - (this.VersetzungAbgang + this.Verkauf + this.Verluste + this.Naturalentnahme); }
        }

        /// <summary>
        /// Backing field for CalcAnfangsbestand; as it is not marked NonSerialized, it is
        /// serialized along with the stored counts.
        /// </summary>
        int calcAnfangsbestand;

        public int CalcAnfangsbestand
        {
            get { return calcAnfangsbestand; }
            // Unlike the other setters, this one neither sets Changed nor raises PropertyChanged,
            // so assigning a computed opening stock does not mark the object as modified.
            set
            {
                if (value != calcAnfangsbestand)
			    {
                    calcAnfangsbestand = value;
			    }
            }
        }
    }
}
