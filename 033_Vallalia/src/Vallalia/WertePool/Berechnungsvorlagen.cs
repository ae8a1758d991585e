/*
 * Holds four template fields. Each setter stores a new value only when it differs from the current
 * one, then sets the inherited Changed flag and raises PropertyChanged with the property's name.
 * BaseObjectEquals compares two instances by these four values.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.WertePool
{
	/// <summary>
	/// Beschreibt die Vorlagen für die Berechnungsbögen.
	/// </summary>
	[Serializable]
	public class Berechnungsvorlagen : BaseObject
	{

		#region private-Felder
		/// <summary>
		/// Die private Member-Variable für die Eigenschaft Mandant.
		/// </summary>
		private int _mandant = default(int);
		/// <summary>
		/// Die private Member-Variable für die Eigenschaft Bezeichnung.
		/// </summary>
		private string _bezeichnung = default(string);
		/// <summary>
		/// Die private Member-Variable für die Eigenschaft Beschreibung.
		/// </summary>
		private string _beschreibung = default(string);
		/// <summary>
		/// Die private Member-Variable für die Eigenschaft Quelle.
		/// </summary>
		private BerechnungsvorlagenQuelle _quelle = default(BerechnungsvorlagenQuelle);
		#endregion //private-Felder


		#region public-Konstruktoren:
		/// <summary>
		/// Erzeugt eine neue Berechnungsvorlagen-Instanz.
		/// </summary>
		public Berechnungsvorlagen()
			: base()
		{
		}
		#endregion //public-Konstruktoren

		#region properties
		[DisplayFormat("0.")]
		public virtual int Mandant
		{
			get
			{
				return _mandant;
			}
			set
			{
				// Assigning the value already held does nothing: no Changed flag, no event.
				if (_mandant != value)
				{
					_mandant = value;
					// Changed is set before the event is raised, so handlers already see the
					// object flagged.
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		#region Bezeichnung Property
		public virtual string Bezeichnung
		{
			get
			{
				return _bezeichnung;
			}
			set
			{
				// String != compares content, so assigning an equal string from a different
				// instance counts as no change.
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}
		#endregion Bezeichnung Property

		#region Beschreibung Property
		public virtual string Beschreibung
		{
			get
			{
				return _beschreibung;
			}
			set
			{
				if (_beschreibung != value)
				{
					_beschreibung = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Beschreibung"));
				}
			}
		}
		#endregion //Beschreibung Property

		#region Quelle Property
		public virtual BerechnungsvorlagenQuelle Quelle
		{
			get
			{
				return _quelle;
			}
			set
			{
				if (_quelle != value)
				{
					_quelle = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Quelle"));
				}
			}
		}
		#endregion Quelle Property
		#endregion properties

		/// <summary>
		/// Both arguments must be non-null; a null throws ArgumentNullException instead of
		/// returning false.
		/// </summary>
		public static bool BaseObjectEquals(Berechnungsvorlagen x, Berechnungsvorlagen y)
		{
			if (x == null)
			{
				throw new ArgumentNullException("x");
			}
			if (y == null)
			{
				throw new ArgumentNullException("y");
			}
			// Only these four properties take part. Strings compare by content, and two nulls
			// count as equal, so two instances that both have a null Bezeichnung still match on
			// it.
			return
				x.Mandant == y.Mandant
				&& x.Bezeichnung == y.Bezeichnung
				&& x.Beschreibung == y.Beschreibung
				&& x.Quelle == y.Quelle
			;
		}
	}
}
