using System;
using System.ComponentModel;
using Vallalia.Collections;
using Vallalia.ComponentModel;
using Vallalia.Utility;

using System.ComponentModel.Design;
using System.Linq.Expressions;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// SteuerlicheGewinnermittlung
	/// </summary>
	[Serializable]
	public class SteuerlicheGewinnermittlung : BaseObject
	{
		#region Constructors
		/// <summary>
		/// SteuerlicheGewinnermittlung
		/// </summary>
		public SteuerlicheGewinnermittlung() : base()
		{
		}
		#endregion Constructors
		#region Properties
		#region Layer
		/// <summary>
		/// Layer
		/// </summary>
		private short _layer;
		/// <summary>
		/// Gets or sets <b>Layer</b>.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual short Layer
		{
			get { return _layer; }
			set
			{
				// All setters raise an event and set Changed only on a real change; assigning the
				// same value leaves the object unchanged.
				if (_layer != value)
				{
					_layer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(Layer)));
				}
			}
		}
		#endregion Layer
		#region Bezeichnung
		/// <summary>
		/// Bezeichnung
		/// </summary>
		private string _bezeichnung;
		/// <summary>
		/// Gets or sets <b>Bezeichnung</b>.
		/// </summary>
		public virtual string Bezeichnung
		{
			get { return _bezeichnung; }
			set
			{
				// Strings compare by value and case-sensitively, so null and empty count as
				// different and setting one over the other marks a change.
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(Bezeichnung)));
				}
			}
		}
		#endregion Bezeichnung
		#region KontoSpalte
		/// <summary>
		/// KontoSpalte
		/// </summary>
		private string _kontoSpalte;
		/// <summary>
		/// Gets or sets <b>KontoSpalte</b>.
		/// </summary>
		public virtual string KontoSpalte
		{
			get { return _kontoSpalte; }
			set
			{
				if (_kontoSpalte != value)
				{
					_kontoSpalte = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(KontoSpalte)));
				}
			}
		}
		#endregion KontoSpalte
		#region FreieSpalte
		/// <summary>
		/// FreieSpalte
		/// </summary>
		private string _freieSpalte;
		/// <summary>
		/// Gets or sets <b>FreieSpalte</b>.
		/// </summary>
		public virtual string FreieSpalte
		{
			get { return _freieSpalte; }
			set
			{
				if (_freieSpalte != value)
				{
					_freieSpalte = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(FreieSpalte)));
				}
			}
		}
		#endregion FreieSpalte
		#region Hinweis
		/// <summary>
		/// Hinweis
		/// </summary>
		private string _hinweis;
		/// <summary>
		/// Gets or sets <b>Hinweis</b>.
		/// </summary>
		public virtual string Hinweis
		{
			get { return _hinweis; }
			set
			{
				if (_hinweis != value)
				{
					_hinweis = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(Hinweis)));
				}
			}
		}
		#endregion Hinweis
		#region BezeichnungBold
		/// <summary>
		/// BezeichnungBold
		/// </summary>
		private bool _bezeichnungBold;
		/// <summary>
		/// Gets or sets <b>BezeichnungBold</b>.
		/// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool BezeichnungBold
		{
			get { return _bezeichnungBold; }
			set
			{
				if (_bezeichnungBold != value)
				{
					_bezeichnungBold = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(BezeichnungBold)));
				}
			}
		}
		#endregion BezeichnungBold

		#endregion Properties

		#region BaseObjectEquals
		/// <summary>
		/// Determines if the instance values are equal.
		/// </summary>
		/// <param name="x">first instance of SteuerlicheGewinnermittlung</param>
		/// <param name="y">second instance of SteuerlicheGewinnermittlung</param>
		/// <returns>true if values are equal, otherwise false</returns>
		public static bool BaseObjectEquals(SteuerlicheGewinnermittlung x, SteuerlicheGewinnermittlung y)
		{
			return BaseObjectEquals(x, y, true, null);
		}
		/// <summary>
		/// Determines if the instance values are equal.
		/// </summary>
		/// <param name="x">first instance of SteuerlicheGewinnermittlung</param>
		/// <param name="y">second instance of SteuerlicheGewinnermittlung</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">if <i>true</i> [null] or empty array is treated as equal, otherwise not</param>
		/// <param name="ignoreProperty">ignore the given property, if true</param>
		/// <returns></returns>
		public static bool BaseObjectEquals(SteuerlicheGewinnermittlung x, SteuerlicheGewinnermittlung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Two nulls, or the same instance, are equal; one null is not.
			if (ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;
			// Properties named by ignoreProperty are skipped; the first differing field returns
			// false.
			if ((ignoreProperty != null && ignoreProperty.Invoke(nameof(Layer))) || (x.Layer == y.Layer))
				if ((ignoreProperty != null && ignoreProperty.Invoke(nameof(Bezeichnung))) || (x.Bezeichnung == y.Bezeichnung))
					if ((ignoreProperty != null && ignoreProperty.Invoke(nameof(KontoSpalte))) || (x.KontoSpalte == y.KontoSpalte))
						if ((ignoreProperty != null && ignoreProperty.Invoke(nameof(FreieSpalte))) || (x.FreieSpalte == y.FreieSpalte))
							if ((ignoreProperty != null && ignoreProperty.Invoke(nameof(Hinweis))) || (x.Hinweis == y.Hinweis))
								if ((ignoreProperty != null && ignoreProperty.Invoke(nameof(BezeichnungBold))) || (x.BezeichnungBold == y.BezeichnungBold))
									return true;
			return false;
		}
		#endregion BaseObjectEquals
	}
}
