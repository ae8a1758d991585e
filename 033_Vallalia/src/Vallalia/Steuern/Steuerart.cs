/*
 * Describes one Steuerart entry: its Steuerarten value and three yes/no flags for RF relevance,
 * Gemeinde data and Finanzamt data. Each setter ignores an equal value and otherwise sets Changed
 * and raises PropertyChanged with the property's name. BaseObjectEquals compares all four values.
 */
using System;
using Vallalia.ComponentModel;
using DrariRia;
using System.ComponentModel;
using Vallalia;

namespace Vallalia.Steuern
{
	[ArchivStammsatz,System.Serializable()]
	public class Steuerart : BaseObject
	{
		
		private Steuerarten _art; // Art der Steuer (Einkommensteuer, Körperschaftsteuer, etc.)
	
		[DisplayName("Art")]
		[Required(true)]
		public virtual Steuerarten Art
		{
			get { return _art; }
			set
			{
				if (_art != value)
				{
					_art = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Art"));
				}
			}
		}

		private bool _rFRelevant; // Angabe, ob in dieser Steuerart auch die RF-Datei an das Finanzamt geschickt werden soll
	
		[Required(true)]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool RFRelevant
		{
			get { return _rFRelevant; }
			set
			{
				if (_rFRelevant != value)
				{
					_rFRelevant = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("RFRelevant"));
				}
			}
		}
		
		private bool _hatGemeinde; // Angabe, ob Gemeinde-Informationen an dieser SteuerArt hängen
	
		[DisplayName("hat Gemeinde")]
		[Required(true)]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool HatGemeinde
		{
			get { return _hatGemeinde; }
			set
			{
				if (_hatGemeinde != value)
				{
					_hatGemeinde = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("HatGemeinde"));
				}
			}
		}
		
		private bool _hatFinanzamt; // Angabe, ob das zugehörige Steuerpflicht-Objekt Informationen aus dem Finanzamt enhält
	
		[DisplayName("hat Finanzamt")]
		[Description("gggg")]
		[Required(true)]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool HatFinanzamt
		{
			get { return _hatFinanzamt; }
			set
			{
				if (_hatFinanzamt != value)
				{
					_hatFinanzamt = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("HatFinanzamt"));
				}
			}
		}

		
		/// <summary>
		/// Leaves every field at its default: Art at the enum's zero value and all three flags
		/// false.
		/// </summary>
		public Steuerart ( ) : base ( )
		{}
	
		
		public static bool BaseObjectEquals(Steuerart x, Steuerart y)
		{
			return BaseObjectEquals(x, y, true, null);
		}
		
		/// <summary>
		/// Same instance gives true and a single null gives false; otherwise Art, RFRelevant,
		/// HatGemeinde and HatFinanzamt must all match, and each check is skipped when
		/// ignoreProperty returns true for its name, e.g. ignoring "Art" makes two entries with
		/// equal flags but different Art equal.
		/// </summary>
		public static bool BaseObjectEquals(Steuerart x, Steuerart y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y))
				return true;
			if (((x == null) || (y == null)))
				return false;
			if (((ignoreProperty != null && ignoreProperty("Art")) || (x.Art == y.Art)))
			{
				if (((ignoreProperty != null && ignoreProperty("RFRelevant")) || (x.RFRelevant == y.RFRelevant)))
				{
					if (((ignoreProperty != null && ignoreProperty("HatGemeinde")) || (x.HatGemeinde == y.HatGemeinde)))
					{
						if (((ignoreProperty != null && ignoreProperty("HatFinanzamt")) || (x.HatFinanzamt == y.HatFinanzamt)))
						{
							return true;
						}
					}
				}
			}
			return false;
		}
	}
}
