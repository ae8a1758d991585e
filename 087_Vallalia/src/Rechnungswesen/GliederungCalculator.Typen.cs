using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using Vallalia.DALC;
using DrariRia;
using Vallalia.Rechnungswesen.Xbrl;

namespace Vallalia.Rechnungswesen
{
	// ReSharper disable once ClassNeverInstantiated.Global
	public partial class GliederungCalculator : IDisposable
	{
		/// <summary>
		/// Behandlung beim Laden der Kontenbewegungen
		/// zb. es dürfen nur die Kontenbewegungen zur Gliederung geladen werden
		/// </summary>
		public enum AfaLoadingStates
		{
			/// <summary>
			/// normal
			/// </summary>
			Normal,

			/// <summary>
			/// im Bericht wird die AfA angezeigt, here not!
			/// </summary>
			Disable,

			/// <summary>
			/// Konsolidierung
			/// </summary>
			Konsolidierung
		}

		/// <summary>
		/// Programm, das diese Datenerzeugung verwendet
		/// für Spezialanpassungen bei bestimmten Programmen
		/// </summary>
		public enum CalculationProgramme
		{
			Default,

			Bericht,

			DiFin
		}

		[Serializable]
		[Flags]
		internal enum GliedCalcWerteBooleanProperties : byte
		{
			None = 0,

			/// <summary>
			/// vom Verbund gelesen
			/// Werte werden nicht neu ermittelt
			/// AFA ItemBewegung nur über die Kontensumme, nicht über die Konten
			/// </summary>
			FromVerbund = 1 << 0,

			/// <summary>
			/// Position wird immer angezeigt
			/// </summary>
			VisibleAlways = 1 << 1,

			/// <summary>
			/// Property CanDisplayValue
			/// </summary>
			CanDisplayValue = 1 << 2,

			/// <summary>
			/// if nur in HgbView angezeigt wird, dann ist diese Eigenschaft auf true zu setzen,
			/// für andere Ansichten wie TuerkOKA kann diese Eigenschaft nicht verwendet werden,
			/// da zB für Jahresabschluss, Bilanz kurz die Überschriften reinwollen
			/// </summary>
			IsHgbView = 1 << 3,

			/// <summary>
			/// Gliederungsposition Produktionswert/VorzeichnWechsel
			/// </summary>
			Vorzeichenwechsel = 1 << 4,

			Wechselkonto = 1 << 5
		}


		public enum GliederungswerteListenTypen
		{
			Default,
			Prueffelder,
			Anlagespiegel,
			TKonten,
			AvailableOkto, // guess: appended for 025
			Aktuell, // guess: appended for 025
			Konsolidiert, // guess: appended for 025
		}


		public enum Kontenwert
		{
			None,
			[Description("EB - Wert")] EB,
			[Description("JVZ - Soll")] JvzSoll,
			[Description("JVZ - Haben")] JvzHaben,
			[Description("UMB - Soll")] UmbSoll,
			[Description("UMB - Haben")] UmbHaben,
			[Description("Saldo mit EB")] SaldoMitEB,
			[Description("Saldo ohne EB")] SaldoOhneEB,
			Bilanzkonto, // guess: appended for 025
		}


		[Flags]
		private enum IgnoreFlags : byte
		{
			/// <summary>
			/// keine Besonderheiten
			/// </summary>
			None = 0,

			/// <summary>
			/// ignoriere die 40% Regelung beim §13HGB
			/// </summary>
			IgnoreStGew40Prozent = 1 << 0
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public enum WechselkontoStatus
		{
			None,

			Gliederungswechsel,

			Wechselkonto
		}


		public interface IGliederungswerte
		{
			/// <summary>
			/// XBRL wird verwendet
			/// </summary>
			bool IsXbrl { get; }

			Mandant Mandant { get; }

			//   ReSharper disable once InconsistentNaming
			Sachkonten Sachkonten { get; }


			long Kontenplan { get; }

			ReadOnlyCollection<CalcZeitraum> ZeitraumList { get; }

			GliederungswerteListenTypen ListenTyp { get; }

			DateTime Stichtag { get; }

			/// <summary>
			/// erste Ebene
			///  </summary>
			ReadOnlyCollection<IPositionwert> Positionen { get; }

			/// <summary>
			/// Falls man Positionenn des Calculators bearbeiten möchte, erst die Aufrufer explizit aktualisieren lassen sonst ist man über veraltete Werte aus.
			/// zB nach dem setzen des EW Wertes auf der XBRL Position muss das LiveDocument aktualisiert werden
			/// </summary>
			IEnumerable<IPositionwert> GetFlatPositions();


			Positionwert43Sonstige Get43SonstigeKonten(IEnumerable<CalcZeitraum> zeitraeume);


			IPositionwert FindPositionswert(IWertBase wert);
		}


		/// <summary>
		/// Basisklasse
		/// </summary>
		public interface IWertBase
		{
			IGliederungswerte WerteListe { get; }

			bool FromVerbund { get; }

			string Numerierung { get; }

			bool NumerierungAnzeigen { get; }

			string Bezeichnung { get; }

			bool IsVisible { get; }

			bool CanDisplayValue { get; }

			bool HasPosition { get; }

			decimal GetWert(CalcZeitraum zeitraum);
			bool IsVisibleBy(IEnumerable<CalcZeitraum> zeitraeume, IEnumerable<KontenwertArt> wertArten);

			// read by the report calculator (025); WertBase holds them (GliederungCalculator.Report.cs)
			bool IsIncludedInNavigationZeroValues { get; }
			bool IsValueZero(DateTime stichtag);
		}


		public interface IWertBaseXbrl
		{
			XbrlPosition XbrlPosition { get; }
			bool HasXbrlPosition { get; }
			XBRLSections? XbrlSection { get; }
		}

		//   ReSharper disable once InconsistentNaming
		public interface IKapitalfehlbetrag : IWertBase
		{
		}

		public interface IPositionkontenwert : IWertBase
		{
			Konto Konto { get; set; }
			List<IKontenPersKontoWert> Personenkonten { get; }

			bool IsStatistikKonto { get; }
			bool IsEbVortragKonto { get; }
		}


		public interface IKontenPersKontoWert : IWertBase
		{
			Konto Sammelkonto { get; }
			PersonenkontoSimple Personenkonto { get; }
		}


		public interface IPositionwert : IWertBase
		{
			GliederungBereich? Bereich { get; }

			IPositionwert Parent { get; }

			ReadOnlyCollection<IPositionwert> Positionen { get; }

			List<IPositionkontenwert> Konten { get; }

			GliederungNumerierung PositionNumerierung { get; }

			GliederungPositionstyp PositionTyp { get; }


			GliederungJahresansicht PositionDavonPosition { get; }

			bool IsPositionBilRUG { get; }

			bool IsPositionSummenzeile { get; }

			FontStyle FontStyle { get; }

			//   ReSharper disable once InconsistentNaming
			IKapitalfehlbetrag Kapitalfehlbetrag { get; }

			/// <summary>
			/// Alle verschachtelten Ebenen
			/// </summary>
			IEnumerable<IPositionwert> GetFlatPositions();
			decimal GetWertSummePositionen(CalcZeitraum zr);
			bool IsSummeStatistikKontenBewegt(IEnumerable<CalcZeitraum> zeitraeume);
			bool IsSummeEbVortragKontenBewegt(IEnumerable<CalcZeitraum> zeitraeume);
			decimal? GetWertEx(CalcZeitraum zr);

			// read by the report calculator (025); WertBase holds them (GliederungCalculator.Report.cs)
			int Ebene { get; }
			bool IsForceWithTotalZero { get; }
		}


		#region Custom

		internal sealed class CalcZeitraumKey
		{
			internal CalcZeitraumKey()
			{
			}
		}
		#endregion // Custom

		#region Kapitalfehlbetrag Base
		public sealed partial class Kapitalfehlbetrag : WertBase, IKapitalfehlbetrag
		{
			public override string NumerierungBy(IEnumerable<KontenwertArt> wertArten)
			{
				return Nummer;
			}

			public override bool NumerierungAnzeigen
			{
				get { return true; }
			}


			public override string Bezeichnung { get; }

			public override bool IsVisible
			{
				get { return IsVisibleBy(WerteListe.ZeitraumListKontenwertarten); }
			}

            /// <summary>
            /// The line is visible if at least one valid period has a non-zero value after
            /// filtering. An empty or null list of value types or periods means no filter on that
            /// criterion, not "match nothing". With no entries in Werte the result is always false.
            /// </summary>
            public override bool IsVisibleBy(IEnumerable<CalcZeitraum> zeitraeume, IEnumerable<KontenwertArt> wertArten)
			{
				var wkxListWertArten = new List<KontenwertArt>(wertArten ?? Array.Empty<KontenwertArt>());
				var lstZeitraeume = new List<CalcZeitraum>(zeitraeume ?? Array.Empty<CalcZeitraum>());

				foreach (var key in Werte.Keys)
				{
					var cz = WerteListe.GetZeitraum(key);

					// Zeitraum muss für die jeweilige Bilanz / GuV gültig sein
					if (!cz.IsValid)
						continue;

					// Example: with wertArten = {EB}, a period of another WertArt is skipped even
					// if its value is non-zero.
					if ((wkxListWertArten.Count > 0) && wkxListWertArten.Contains(cz.WertArt) == false)
						continue;

					// Contains relies on CalcZeitraum equality, so a caller must pass instances
					// that compare equal to those from WerteListe.GetZeitraum.
					if ((lstZeitraeume.Count > 0) && lstZeitraeume.Contains(cz) == false)
						continue;

					#region Ex-checkWert - Integration der zweiten Überladung mit "alle" Beträgen

					// A zero amount counts as no movement. Only the first non-zero match matters,
					// so the loop stops early.
					if (Werte[key] != 0m)
						return true;

					#endregion // Ex-checkWert - Integration der zweiten Überladung mit "alle" Beträgen
				}
				return false;
			}


			public override bool CanDisplayValue
			{
				get { return true; }
			}
		}

        /// <summary>
        /// Kapitalfehlbetrag aus XBRL Import
        /// </summary>
        public sealed class XbrlKapitalfehlbetrag : WertBase, IWertBaseXbrl, IKapitalfehlbetrag
        {
            private readonly Dictionary<CalcZeitraumKey, decimal?> xbrlWerte;

            internal XbrlKapitalfehlbetrag(Gliederungswerte gliederungswerte, XbrlPosition xbrlPosition, string bezeichnung, Dictionary<CalcZeitraum, decimal?> werte, bool fromVerbund)
                : base(gliederungswerte, position: null, werte: werte.Select(x => (key: x.Key, value: x.Value ?? decimal.Zero)).ToDictionary(x => x.key, x => x.value), fromVerbund)
            {
                XbrlPosition = xbrlPosition;

                // The keys are converted through GetZeitraumKey so this dictionary uses the same
                // CalcZeitraumKey keys that Werte.Keys yields in IsVisibleBy. If two periods
                // mapped to the same key, ToDictionary would throw ArgumentException.
                xbrlWerte = werte.ToDictionary(
                    x => gliederungswerte.GetZeitraumKey(x.Key),
                    x => x.Value);

                Bezeichnung = bezeichnung;
            }

            /// <summary>
            /// The error flag makes any compile-time use of Position a build error. Callers must
            /// use XbrlPosition, because this line has no regular outline position.
            /// </summary>
            [Obsolete("XbrlPosition verwenden.", true)]
            public override GliederungPosition Position => base.Position;

            public XbrlPosition XbrlPosition { get; private set; }
            public bool HasXbrlPosition => XbrlPosition != null;
            public XBRLSections? XbrlSection => XbrlPosition?.Xbrl?.SectionType;

            /// <summary>
            /// An imported line counts as having a position exactly when an XBRL position was
            /// supplied. The explicit interface implementation hides the base HasPosition only when
            /// accessed through IWertBase.
            /// </summary>
            bool IWertBase.HasPosition => HasXbrlPosition;

            /// <summary>
            /// The number is fixed and does not depend on the selected value types, so
            /// NumerierungBy ignores wertArten.
            /// </summary>
            public string Nummer => "0000";

            public override string Numerierung => NumerierungBy(WerteListe.ZeitraumListKontenwertarten);

            public override string NumerierungBy(IEnumerable<KontenwertArt> wertArten)
            {
                return Nummer;
            }

            public override bool NumerierungAnzeigen => true;

            public override string Bezeichnung { get; }

            public override bool IsVisible
            {
                get { return IsVisibleBy(WerteListe.ZeitraumListKontenwertarten); }
            }

            /// <remarks>
            /// Nur für die gültigen Zeiträume prüfen
            /// </remarks>
            public override bool IsVisibleBy(IEnumerable<CalcZeitraum> zeitraeume, IEnumerable<KontenwertArt> wertArten)
            {
                var wkxListWertArten = new List<KontenwertArt>(wertArten ?? Array.Empty<KontenwertArt>());
                var lstZeitraeume = new List<CalcZeitraum>(zeitraeume ?? Array.Empty<CalcZeitraum>());

                foreach (var key in Werte.Keys)
                {
                    var cz = WerteListe.GetZeitraum(key);

                    // Zeitraum muss für die jeweilige Bilanz / GuV gültig sein
                    if (!cz.IsValid)
                        continue;

                    if ((wkxListWertArten.Count > 0) && !wkxListWertArten.Contains(cz.WertArt))
                        continue;

                    if ((lstZeitraeume.Count > 0) && !lstZeitraeume.Contains(cz))
                        continue;

                    // Unlike the other lines, visibility here depends on whether an imported value
                    // exists for the period, not on whether it is non-zero. An imported zero still
                    // shows the line, and a missing value (null) does not. xbrlWerte must hold
                    // every key in Werte, because the indexer throws KeyNotFoundException for a
                    // missing key.
                    if (xbrlWerte[key].HasValue)
                        return true;
                }
                return false;
            }

            public override bool CanDisplayValue => true;
        }
        #endregion // Kapitalfehlbetrag Base


		#region 43 Sonstige Zeitraum/Positionen
		/// <summary>
		/// This is a group line for moved accounts that have no outline position. It has no number
		/// and no parent, and its value is shown whenever a valid selected period is non-zero.
		/// </summary>
		public sealed class Positionwert43Sonstige : WertBase
		{
			private readonly List<Positionkontenwert43Sonstige> konten;

			internal Positionwert43Sonstige(Gliederungswerte gliederungswerte, Dictionary<CalcZeitraum, decimal> werte)
				: base(gliederungswerte, position: null, werte: werte, fromVerbund: false)
			{
				konten = new List<Positionkontenwert43Sonstige>();
			}

			public override bool IsVisible
			{
				get { return IsVisibleBy(WerteListe.ZeitraumListKontenwertarten); }
			}

			public override bool NumerierungAnzeigen
			{
				get { return false; }
			}

			public override string Numerierung
			{
				get { return String.Empty; }
			}

			public override string Bezeichnung
			{
				get { return "Sonstige bewegte Konten"; }
			}

			public override bool CanDisplayValue
			{
				get { return true; }
			}

			/// <summary>
			/// The getter always throws NotImplementedException, so code walking generic WertBase
			/// items must check HasPosition (false here) before reading Position.
			/// </summary>
			[Obsolete("Nicht verwenden, gibt bei 4/3 sonstige bewegte Konten keine direkte Gliederungsposition")]
			public override GliederungPosition Position
			{
				get { throw new NotImplementedException("Keine Gliederungsposition für 4/3 sonstige bewegte Konten an dieser Stelle erlaubt"); }
			}

			public override bool HasPosition
			{
				get { return false; }
			}

			/// <summary>
			/// The list is returned by reference, so callers fill and change the owned list
			/// directly.
			/// </summary>
			public List<Positionkontenwert43Sonstige> Konten
			{
				get { return konten; }
			}

			public override string NumerierungBy(IEnumerable<KontenwertArt> wertArten)
			{
				return String.Empty;
			}

			/// <summary>
			/// This uses the same filter rules as the other lines: empty or null filters do not
			/// restrict, invalid periods are ignored, and only a non-zero value makes the line
			/// visible.
			/// </summary>
			public override bool IsVisibleBy(IEnumerable<CalcZeitraum> zeitraeume, IEnumerable<KontenwertArt> wertArten)
			{
				// beim Verbund ist die Anzahl der Zr an verschiedenen Orten unterschiedlich
				// und der equals liefert dann kein Ergebnis
				var wkxListWertArten = new List<KontenwertArt>(wertArten ?? Array.Empty<KontenwertArt>());
				var lstZeitraeume = new List<CalcZeitraum>(zeitraeume ?? Array.Empty<CalcZeitraum>());

				foreach (var key in Werte.Keys)
				{
					var cz = WerteListe.GetZeitraum(key);

					// Zeitraum muss für die jeweilige Bilanz / GuV gültig sein
					if (!cz.IsValid)
						continue;

					if ((wkxListWertArten.Count > 0) && wkxListWertArten.Contains(cz.WertArt) == false)
						continue;

					if ((lstZeitraeume.Count > 0) && lstZeitraeume.Contains(cz) == false)
						continue;

					#region Ex-checkWert - Integration der zweiten Überladung mit "alle" Beträgen

					if (Werte[key] != 0m)
						return true;

					#endregion // Ex-checkWert - Integration der zweiten Überladung mit "alle" Beträgen
				}
				return false;
			}
		}


		public sealed class Positionkontenwert43Sonstige : WertBase
		{
			private Konto konto;
			private readonly Positionwert43Sonstige parent;


			/// <summary>
			/// The base receives parent null. The owning group is held only in the separate parent
			/// field, so base-level parent navigation does not reach the group.
			/// </summary>
			internal Positionkontenwert43Sonstige(Gliederungswerte gliederungswerte, Konto konto, Dictionary<CalcZeitraum, decimal> werte, Positionwert43Sonstige parent)
				: base(gliederungswerte, position: null, werte: werte, fromVerbund: false)
			{
				this.konto = konto;
				this.parent = parent;
			}


			public Konto Konto
			{
				get { return konto; }
				set
				{
					// Kontonummer, Bezeichnung and NumerierungBy all dereference konto, so null is
					// rejected here. The constructor does not check its konto argument.
					if (value == null)
						throw new ArgumentNullException("value");
					konto = value;
				}
			}


			public string Kontonummer
			{
				get
				{
					//   ReSharper disable once UseMethodIsInstanceOfType
					if (konto is Sachkonto)
					{
						var kn = ((Sachkonto) konto).GetKontonummer(WerteListe.Kontenplan);
						// If the account has no number in the current Kontenplan, its internal
						// number is shown in brackets. For example, Nummer 4711 becomes "(4711)".
						if (String.IsNullOrEmpty(kn))
							kn = "(" + konto.Nummer + ")";

						return kn;
					}

					return String.Empty;
				}
			}


			public override bool IsVisible
			{
				get { return IsVisibleBy(WerteListe.ZeitraumListKontenwertarten); }
			}


			public override string Bezeichnung
			{
				get
				{
					//   ReSharper disable once UseMethodIsInstanceOfType
					if (konto is Sachkonto)
					{
						return ((Sachkonto) konto).GetKontoBezeichnungFibu(WerteListe.Kontenplan, false);
					}

					return konto.BezeichnungFibu;
				}
			}

			public override bool CanDisplayValue
			{
				get { return true; }
			}

			[Obsolete("Nicht verwenden, gibt bei 4/3 sonstige bewegte Konten keine direkte Gliederungsposition")]
			public override GliederungPosition Position
			{
				get { throw new NotImplementedException("Keine Gliederungsposition für 4/3 sonstige bewegte Konten an dieser Stelle erlaubt"); }
			}

			public override bool HasPosition
			{
				get { return false; }
			}


			public Positionwert43Sonstige Parent
			{
				get { return parent; }
			}


			public override string Numerierung
			{
				get { return NumerierungBy(WerteListe.ZeitraumListKontenwertarten); }
			}

			public override string NumerierungBy(IEnumerable<KontenwertArt> wertArten)
			{
				string kn = Kontonummer;
				// The result is used as a key, so it must stay stable and non-empty for the same
				// account. Both branches always produce a non-empty string.
				if (!string.IsNullOrEmpty(kn))
					return kn + ""; // key
				return "(" + Konto.Nummer + ")"; // key
			}


			public override bool NumerierungAnzeigen
			{
				get { return true; }
			}


			/// <summary>
			/// A single account is visible as soon as one valid period within the filters has a
			/// non-zero value. It is filtered independently of the group's own visibility.
			/// </summary>
			public override bool IsVisibleBy(IEnumerable<CalcZeitraum> zeitraeume, IEnumerable<KontenwertArt> wertArten)
			{
				// beim Verbund ist die Anzahl der Zr an verschiedenen Orten unterschiedlich
				// und der equals liefert dann kein Ergebnis
				var wkxListWertArten = new List<KontenwertArt>(wertArten ?? Array.Empty<KontenwertArt>());
				var lstZeitraeume = new List<CalcZeitraum>(zeitraeume ?? Array.Empty<CalcZeitraum>());

				foreach (var key in Werte.Keys)
				{
					var cz = WerteListe.GetZeitraum(key);

					// Zeitraum muss für die jeweilige Bilanz / GuV gültig sein
					if (!cz.IsValid)
						continue;

					if ((wkxListWertArten.Count > 0) && wkxListWertArten.Contains(cz.WertArt) == false)
						continue;

					if ((lstZeitraeume.Count > 0) && lstZeitraeume.Contains(cz) == false)
						continue;

					#region Ex-checkWert - Integration der zweiten Überladung mit "alle" Beträgen

					if (Werte[key] != 0m)
						return true;

					#endregion // Ex-checkWert - Integration der zweiten Überladung mit "alle" Beträgen
				}
				return false;
			}
		}
		#endregion // 43 Sonstige Zeitraum/Positionen
	}
}
