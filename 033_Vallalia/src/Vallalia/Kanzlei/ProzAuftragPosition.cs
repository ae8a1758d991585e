/*
 * Holds an order position as a change-tracked BaseObject with six scalar properties. Each setter
 * assigns only when the value differs, then sets Changed and raises PropertyChanged.
 * BaseObjectEquals compares two instances property by property, letting a predicate exclude named
 * properties. The class has no array or reference properties, so the null-versus-empty flag passed
 * into the comparison has no effect.
 */
using System;
using System.ComponentModel;
using System.Dynamic;
using Vallalia;
using Vallalia.Common;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei {
	[Serializable]
	[PurgeHook("Vallalia.Kanzlei.ProzPluginPositionPurgeHook, Vallalia.DALC, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
	public class ProzAuftragPosition : BaseObject {

		public ProzAuftragPosition() {}

		private string _adressCode;

			[Required(true)]
			public virtual string AdressCode {
				get {
					return _adressCode;
				}
				set {
					// Guard against reassigning an equal string, so identical text does not mark
					// the object as changed. The other setters repeat this pattern.
					if (_adressCode != value) {
						_adressCode = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("AdressCode"));
					}
				}
			}

		private int _bereichsNr;

			[Required(true)]

			[DisplayFormat("0.")]
			public virtual int BereichsNr {
				get {
					return _bereichsNr;
				}
				set {
					if (_bereichsNr != value) {
						_bereichsNr = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("BereichsNr"));
					}
				}
			}

		private string _auftragsCode;

			[Required(true)]
			public virtual string AuftragsCode {
				get {
					return _auftragsCode;
				}
				set {
					if (_auftragsCode != value) {
						_auftragsCode = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("AuftragsCode"));
					}
				}
			}

		private decimal _vZR;

			[Required(true)]

			[DisplayFormat("0.00")]
			public virtual decimal VZR {
				get {
					return _vZR;
				}
				set {
					if (_vZR != value) {
						_vZR = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("VZR"));
					}
				}
			}

		private Guid _kennung;

			[Required(true)]
			public virtual Guid Kennung {
				get {
					return _kennung;
				}
				set {
					if (_kennung != value) {
						_kennung = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("Kennung"));
					}
				}
			}

		private string _beschreibung;

			public virtual string Beschreibung {
				get {
					return _beschreibung;
				}
				set {
					if (_beschreibung != value) {
						_beschreibung = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("Beschreibung"));
					}
				}
			}

		#region object value comparison

		public static bool BaseObjectEquals(ProzAuftragPosition x, ProzAuftragPosition y) {
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// treatNullAndEmptyArrayAsEqual is accepted for a uniform signature but never read, since
		/// no property here is an array.
		/// </summary>
		public static bool BaseObjectEquals(ProzAuftragPosition x, ProzAuftragPosition y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			if (x == y) return true;
			else if (x == null || y == null) return false;

			if ((ignoreProperty != null && ignoreProperty("AdressCode")) || x.AdressCode == y.AdressCode) {
				if ((ignoreProperty != null && ignoreProperty("BereichsNr")) || x.BereichsNr == y.BereichsNr) {
					if ((ignoreProperty != null && ignoreProperty("AuftragsCode")) || x.AuftragsCode == y.AuftragsCode) {
						// decimal == compares numeric value, not scale. For example, 1.0m and
						// 1.00m compare equal, even though they may display differently.
						if ((ignoreProperty != null && ignoreProperty("VZR")) || x.VZR == y.VZR) {
							if ((ignoreProperty != null && ignoreProperty("Kennung")) || x.Kennung == y.Kennung) {
								if ((ignoreProperty != null && ignoreProperty("Beschreibung")) || x.Beschreibung == y.Beschreibung) {
									return true;
								}
							}
						}
					}
				}
			}
			// Any non-ignored property that differs ends here.
			return false;
		}

		#endregion
		//--------------------------------------
	}
}
