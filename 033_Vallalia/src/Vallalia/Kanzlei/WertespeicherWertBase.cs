/*
 * Holds one stored value belonging to a value store, with slots for a number, a date, a text and a
 * yes/no flag. The store is kept both as a WertespeicherBase reference and as WertespeicherId, and
 * the two setters keep them consistent. Assigning the object copies its Id, and assigning an Id
 * that differs from a loaded object's Id drops that object and clears WertespeicherLoaded. Setters
 * mark Changed and raise PropertyChanged only on a real change.
 */
using System;
using System.ComponentModel;
using Vallalia.Data;
using Vallalia.ComponentModel;
using Vallalia.Persistence;
using Vallalia.Common;
namespace Vallalia.Kanzlei
{
	[Serializable()]
	public class WertespeicherWertBase : BaseObject
	{
		#region ----- fields -----
		private WertespeicherBase _wertespeicher;
		private decimal _numerisch;
		private DateTime _datum;
		private string _text;
		private bool _jaNein;
		private bool _wertespeicherLoaded;
		private long _wertespeicherId;
		#endregion
		#region ----- constructors and destructors -----
		public WertespeicherWertBase() { }
		#endregion
		#region ----- properties -----
		[Required(true)]
		[DefaultValue(null)]
		public virtual WertespeicherBase Wertespeicher
		{
			get { return _wertespeicher; }
			set
			{
				if (!ReferenceEquals(_wertespeicher, value))
				{
					_wertespeicher = value;
					Changed = true;
					// This runs after the field assignment, so the Id setter finds a matching
					// reference and keeps it. Null maps to Id 0.
					this.WertespeicherId = value == null ? 0L : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Wertespeicher"));
				}
			}
		}

		[DisplayFormat("0.00000000")]
		public virtual decimal Numerisch
		{
			get { return _numerisch; }
			set
			{
				// Decimal equality is numeric, so assigning 1.00 over a stored 1.0 is not a
				// change, and the stored scale stays as it was.
				if (_numerisch != value)
				{
					_numerisch = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Numerisch"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Datum
		{
			get { return _datum; }
			set
			{
				// DateTime equality compares only ticks, so the same moment with a different Kind
				// is not treated as a change.
				if (_datum != value)
				{
					_datum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Datum"));
				}
			}
		}

		public virtual string Text
		{
			get { return _text; }
			set
			{
				if (_text != value)
				{
					_text = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Text"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool JaNein
		{
			get { return _jaNein; }
			set
			{
				if (_jaNein != value)
				{
					_jaNein = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("JaNein"));
				}
			}
		}

		[Browsable(false)]
		public bool WertespeicherLoaded
		{
			get { return _wertespeicherLoaded; }
			set { _wertespeicherLoaded = value; }
		}

		public virtual long WertespeicherId
		{
			get
			{
				// When a store object is loaded, its own Id is returned rather than the stored
				// field, which is only a copy taken when the Id was last set.
				return (this.Wertespeicher == null) ? _wertespeicherId : this.Wertespeicher.Id;
			}
			set
			{
				if (_wertespeicherId != value)
				{
					_wertespeicherId = value;
					OnPropertyChanged("WertespeicherId");
					Changed = true;
				// Example: store 3 is loaded and the Id is set to 9. The field becomes 9, then the
				// reference is cleared, and its nested Id assignment sets the field to 0. The
				// field is then put back to 9 and the loaded flag reset, leaving only the Id.
				if (_wertespeicher != null && _wertespeicher.Id != value)
					{
						Wertespeicher = null;
						_wertespeicherLoaded = false;
						_wertespeicherId = value;
						OnPropertyChanged("WertespeicherId");
					}
				}
			}
		}
		#endregion
		#region ----- methods -----
		/// <summary>
		/// Assigns reference and Id without setting Changed and without raising WertespeicherId. It
		/// raises Wertespeicher only when asked and leaves WertespeicherLoaded as it is.
		/// </summary>
		protected internal void SetWertespeicher(WertespeicherBase value, bool raisePropertyChanged)
		{
			_wertespeicher = value;
			if (value == null)
			{
				_wertespeicherId = 0;
			}
			else
			{
				_wertespeicherId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Wertespeicher");
			}
		}
		public static bool BaseObjectEquals(WertespeicherWertBase x, WertespeicherWertBase y)
		{
			return BaseObjectEquals(x, y, true, null);
		}
		/// <summary>
		/// Compares the store by WertespeicherId, so a value with its store loaded and one holding
		/// only the same Id are equal. After the null checks, the first differing property that is
		/// not ignored returns false.
		/// </summary>
		public static bool BaseObjectEquals(WertespeicherWertBase x, WertespeicherWertBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			bool result = true;
			if ((ignoreProperty == null || !ignoreProperty("WertespeicherId")) && !(result = (x.WertespeicherId == y.WertespeicherId))) return false;
			if ((ignoreProperty == null || !ignoreProperty("Numerisch")) && !(result = (x.Numerisch == y.Numerisch))) return false;
			if ((ignoreProperty == null || !ignoreProperty("Datum")) && !(result = (x.Datum == y.Datum))) return false;
			if ((ignoreProperty == null || !ignoreProperty("Text")) && !(result = (x.Text == y.Text))) return false;
			if ((ignoreProperty == null || !ignoreProperty("JaNein")) && !(result = (x.JaNein == y.JaNein))) return false;
			return result;
		}
		#endregion
	}
}
