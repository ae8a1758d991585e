/*
 * Holds a manual offsetting of open items: the booking ids being offset against each other plus a
 * free-text remark. Each setter marks the object as changed and raises PropertyChanged only when
 * the new value differs, and the static BaseObjectEquals overloads compare two instances field by
 * field.
 */
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen
{	
	/// <summary>
    /// Klasse für Tabelle OposManuelleVerrechnung
    /// </summary>
	[Serializable]
	public class OposManuelleVerrechnung : BaseObject
	{
		private long[] _buchungIds;
		private string _bemerkung;
		
		public OposManuelleVerrechnung()
		{
		}

        [Required(true)]
		[DisplayFormat("0.")]
		public virtual long[] BuchungIds
		{
			get
			{
				return _buchungIds;
			}
			set
			{
				// Arrays are compared by reference here, so assigning a new array with the same
				// ids still marks the object changed and raises the event.
				if(_buchungIds != value)
				{
					_buchungIds = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BuchungIds"));
				}
			}
		}
		public virtual string Bemerkung
		{
			get
			{
				return _bemerkung;
			}
			set
			{
				if(_bemerkung != value)
				{
					_bemerkung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bemerkung"));
				}
			}
		}
		/// <summary>
		/// Defaults to treating a null id array and an empty one as equal.
		/// </summary>
		public static bool BaseObjectEquals(OposManuelleVerrechnung x, OposManuelleVerrechnung y)
		{
			return BaseObjectEquals(x, y, true);
		}
		public static bool BaseObjectEquals(OposManuelleVerrechnung x, OposManuelleVerrechnung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if(object.ReferenceEquals(x, y) == true)
			{
				return true;
			}
			if(x == null || y == null)
			{
				return false;
			}
			// Each clause holds either when the predicate asks to ignore that property name or
			// when the values match, so with no predicate every property is compared.
			return
				(ignoreProperty != null && ignoreProperty("BuchungIds") || Common.ArrayHelper.Equals(x.BuchungIds, y.BuchungIds, treatNullAndEmptyArrayAsEqual))
				&& (ignoreProperty != null && ignoreProperty("Bemerkung") || x.Bemerkung == y.Bemerkung)
				;
		}

		/// <summary>
		/// Not part of BaseObjectEquals and not change-tracked, since the auto-setter neither sets
		/// Changed nor raises PropertyChanged.
		/// </summary>
		public List<string> Belegnummern { get; internal set; }
    }
}
