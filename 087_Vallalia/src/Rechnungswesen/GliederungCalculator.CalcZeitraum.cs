using DrariRia;
using SpreadsheetGear.CustomFunctions;
using System;
using Vallalia.Rechnungswesen.Xbrl;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace Vallalia.Rechnungswesen {

	/// <summary>
	/// Dient zur Berechnung einer vordefinierten Gliederung.
	/// </summary>
	public partial class GliederungCalculator : IDisposable {

		/// <summary>
		/// Struct for bilanziellen Zeitraum.
		/// </summary>
		[Serializable()]
		[DebuggerDisplay("{Beginn} - {Ende} - {WertArt}")]
		public struct CalcZeitraum : IEquatable<CalcZeitraum> {
			private readonly DateTime beginn;
			private readonly DateTime ende;
			private readonly KontenwertArt wertArt;
			private readonly long mandantId;
			private readonly int mandantNr;
			private readonly Kontenwert kontenwert;
			private readonly bool konsoOrgValues;
			private IEnumerable<long> kostenstellenIds;
			private IEnumerable<long> kostentraegerIds;
			private bool kostenstellenTraegerJahresuebergreifend;
			private IEnumerable<Buchungscodes> onlyBuchungscodes;
			private bool lautBelegdatum;

			public bool LautBelegdatum {
				readonly get { return lautBelegdatum; }
				set { lautBelegdatum = value; }
			}

			private bool convertToBilanzType;

			/// <summary>
			/// Ob die Werte des Zeitraums in der Bilanzanzeige geladen werden; gesetzt, sobald ein Laden BIL meldet
			/// (abgeleitet aus dem Aufrufer in GliederungCalculator.cs).
			/// </summary>
			public bool ConvertToBilanzType {
				readonly get { return convertToBilanzType; }
				set { convertToBilanzType = value; }
			}

			/// <summary>
			/// Erzeugt ein Zeitraum Objekt ab dem Zeitpunkt <paramref name="beginn"/>
			/// bis zum Datum <paramref name="ende"/> wobei alle bis zum Datum realisierten
			/// Buchungen Eingang in die Berechnung finden.
			/// </summary>
			/// <param name="beginn">Beginn des Zeitraums - zur Größendefinition.</param>
			/// <param name="ende">Ende des Zeitraums.</param>
			/// <param name="wertArt">Art des zu berechnenden Wertes.</param>
			/// <exception cref="ArgumentException">Es ist kein Beginnzeitraum angegeben.
			/// Die <paramref name="ende">Endezeit</paramref> ist kleiner als der <paramref name="beginn">Beginnzeitraum</paramref>.
			/// Es wurde kein Wert für <paramref name="wertArt"/> angegeben.</exception>
			public CalcZeitraum(DateTime beginn, DateTime ende, KontenwertArt wertArt)
				: this(beginn, ende, wertArt, 0, 0, Kontenwert.None) { }
			public CalcZeitraum(DateTime beginn, DateTime ende, KontenwertArt wertArt, Kontenwert kontenwert)
				: this(beginn, ende, wertArt, 0L, 0, kontenwert) { }

			[EditorBrowsable(EditorBrowsableState.Never)]
			public CalcZeitraum(DateTime beginn, DateTime ende, KontenwertArt wertArt, long mandantId, int mandantNr, Kontenwert kontenwert)
				: this(beginn, ende, wertArt, mandantId, mandantNr, kontenwert, false) {
			}
			/// <summary>
			/// Erzeugt ein Zeitraum Objekt ab dem Zeitpunkt <paramref name="beginn"/>
			/// bis zum Datum <paramref name="ende"/> wobei alle bis zum Datum realisierten
			/// Buchungen Eingang in die Berechnung finden.
			/// </summary>
			/// <param name="beginn">Beginn des Zeitraums - zur Größendefinition.</param>
			/// <param name="ende">Ende des Zeitraums.</param>
			/// <param name="wertArt">Art des zu berechnenden Wertes.</param>
			/// <param name="mandantId">MandantId, der die Werte liefern soll.</param>
			/// <param name="mandantNr">MandantNr des Mandanten.</param>
			/// <param name="kontenwert">Kontenwert.</param>
			/// <exception cref="ArgumentException">Es ist kein Beginnzeitraum angegeben.
			/// Die <paramref name="ende">Endezeit</paramref> ist kleiner als der <paramref name="beginn">Beginnzeitraum</paramref>.
			/// Es wurde kein Wert für <paramref name="wertArt"/> angegeben.</exception>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public CalcZeitraum(DateTime beginn, DateTime ende, KontenwertArt wertArt,
				long mandantId, int mandantNr, Kontenwert kontenwert, bool konsoOrgValues) {
				// DateTime.MinValue is the default of an unset DateTime and is rejected as a
				// missing start date.
				if(beginn == DateTime.MinValue) {
					throw new ArgumentException("Bitte ein Beginnzeitraum angeben.", "beginn");
				}

				// Equal start and end dates are allowed, which gives a one-day period.
				if(ende < beginn) {
					throw new ArgumentException("Endezeitraum darf nicht kleiner als Beginnzeitraum sein.", "ende");
				}

				if(wertArt == KontenwertArt.None) {
					throw new ArgumentException("Bitte eine Werteart angeben.", "wertArt");
				}

				// Only the date part is kept, so times of day never make two periods unequal.
				this.beginn = beginn.Date;
				this.ende = ende.Date;
				this.wertArt = wertArt;
				this.mandantId = mandantId;
				this.mandantNr = mandantNr;
				this.kontenwert = kontenwert;
				// Original values are only meaningful for a consolidated period. With mandantId 0
				// the flag is always stored as false, so Equals and the hash treat such periods
				// the same.
				this.konsoOrgValues = konsoOrgValues && mandantId != 0;
				this.KostenstellenIds = null;
				this.KostentraegerIds = null;
				this.KostenstellenTraegerJahresuebergreifend = false;
				this.LautBelegdatum = false;
				this.OnlyBuchungscodes = null;
				// Only this constructor sets isValid. A default(CalcZeitraum) reports IsValid
				// false, and callers can use this to detect an uninitialised period.
				isValid = true;

				// The hash is fixed here from the values set by the constructor only. Cost
				// centres, cost objects, booking codes and LautBelegdatum are left out because
				// they can be changed later through setters, so changing them never breaks an
				// existing hash. Equals still compares them, so keys that differ only there land
				// in the same bucket but stay unequal. Example: 1 Jan 2024 gives 2024001 and 31
				// Dec 2024 gives 2024366, so the sum is 4048367. The next steps multiply this by
				// 10 three times, which goes past int.MaxValue. In the default unchecked context
				// this wraps silently, and that only changes the spread of hash values.
				hashCode = this.beginn.Year * 1000 + this.beginn.DayOfYear;
				hashCode = hashCode + (this.ende.Year * 1000 + this.ende.DayOfYear);
				hashCode = (hashCode * 10) + (int)this.wertArt;
				hashCode = (hashCode * 10) + (int)this.kontenwert;
				hashCode = (hashCode * 10) + (this.konsoOrgValues ? 1 : 0);
				hashCode = hashCode + (int)this.mandantId + this.mandantNr;
			}

			/// <summary>
			/// Beginn des Zeitraumes.
			/// </summary>
			public DateTime Beginn {
				get { return beginn; }
			}

			/// <summary>
			/// Ende des Zeitraumes.
			/// </summary>
			public DateTime Ende {
				get { return ende; }
			}

			/// <summary>
			/// Wertart des Zeitraumes.
			/// </summary>
			public KontenwertArt WertArt {
				get { return wertArt; }
			}

			/// <summary>
			/// Mandanten-ID zu dem die Salden gelten sollen bzw. dem sie gehören.
			/// </summary>
			public long MandantId {
				get { return mandantId; }
			}

			/// <summary>
			/// Mandantennummer zu dem die Salden gelten sollen bzw. dem sie gehören.
			/// </summary>
			public int MandantNr {
				get { return mandantNr; }
			}

			/// <summary>
			/// Liefert einen Wert der angibt ob es sich um einen konsolidierten Zeitraum handelt.
			/// </summary>
			public bool IsKonsoZeitraum {
				get { return mandantId != 0; }
			}

			/// <summary>
			/// Liefert einen Wert der angibt, ob im Konsolidierungsfall die Buchungswerte
			/// des anderen Mandanten verwendet werden sollen
			/// (true) oder die Kapitaleliminierungswerte (false).
			/// </summary>
			public bool KonsoOrgValues {
				get { return konsoOrgValues; }
			}

			/// <summary>
			/// Liefert welchen Kontenwert ermittelt werden soll.
			/// </summary>
			public Kontenwert Kontenwert {
				get { return kontenwert; }
			}

			public IEnumerable<long> KostenstellenIds {
				readonly get { return kostenstellenIds; }
				set { kostenstellenIds = value; }
			}
			public IEnumerable<long> KostentraegerIds {
				readonly get { return kostentraegerIds; }
				set { kostentraegerIds = value; }
			}
			public bool KostenstellenTraegerJahresuebergreifend {
				readonly get { return kostenstellenTraegerJahresuebergreifend; }
				set { kostenstellenTraegerJahresuebergreifend = value; }
			}
			public IEnumerable<Buchungscodes> OnlyBuchungscodes {
				readonly get { return onlyBuchungscodes; }
				set { onlyBuchungscodes = value; }
			}
			
			private readonly bool isValid;
			public bool IsValid {
				get { return isValid; }
			}

			private readonly int hashCode;
			public override int GetHashCode() {
				return hashCode;
			}

			public override bool Equals(object obj) {
				if(obj is CalcZeitraum c) {
					return Equals(c);
				} else {
					return false;
				}
			}
			public bool Equals(CalcZeitraum other) {
				bool isEqual = beginn == other.beginn &&
					ende == other.ende &&
					wertArt == other.wertArt &&
					LautBelegdatum == other.LautBelegdatum &&
					mandantId == other.mandantId &&
					mandantNr == other.mandantNr &&
					kontenwert == other.kontenwert &&
					konsoOrgValues == other.konsoOrgValues;
				if(isEqual) {
					// These filter members are settable after construction. Compare them here so
					// that periods with different filters never share a cached result.
					if(this.KostenstellenTraegerJahresuebergreifend != other.KostenstellenTraegerJahresuebergreifend) {
						return false;
					}
					if(this.KostenstellenIds != null && other.KostenstellenIds == null) {
						return false;
					}
					if(this.KostenstellenIds == null && other.KostenstellenIds != null) {
						return false;
					}
					// The ID lists are compared as sets: order and duplicates are ignored, so
					// {1,2,2} equals {2,1}. A null list is never equal to an empty list, because
					// null means no filter.
					if(this.KostenstellenIds != null && other.KostenstellenIds != null) {
						if(this.KostenstellenIds.Except(other.KostenstellenIds).Count() > 0) {
							return false;
						}
						if(other.KostenstellenIds.Except(this.KostenstellenIds).Count() > 0) {
							return false;
						}
					}
					if(this.KostentraegerIds != null && other.KostentraegerIds == null) {
						return false;
					}
					if(this.KostentraegerIds == null && other.KostentraegerIds != null) {
						return false;
					}
					if(this.KostentraegerIds != null && other.KostentraegerIds != null) {
						if(this.KostentraegerIds.Except(other.KostentraegerIds).Count() > 0) {
							return false;
						}
						if(other.KostentraegerIds.Except(this.KostentraegerIds).Count() > 0) {
							return false;
						}
					}
					if(this.OnlyBuchungscodes != null && other.OnlyBuchungscodes == null) {
						return false;
					}
					if(this.OnlyBuchungscodes == null && other.OnlyBuchungscodes != null) {
						return false;
					}
					if(this.OnlyBuchungscodes != null && other.OnlyBuchungscodes != null) {
						if(this.OnlyBuchungscodes.Except(other.OnlyBuchungscodes).Count() > 0) {
							return false;
						}
						if(other.OnlyBuchungscodes.Except(this.OnlyBuchungscodes).Count() > 0) {
							return false;
						}
					}
					return true;
				} else {
					return false;
				}
			}
		}

		/// <summary>
		/// Key for the cache used internal.
		/// </summary>
		private struct CacheKey : IEquatable<CacheKey> {
			private readonly GliederungPosition position;
			private readonly Xbrl.XBRLName xbrlPosition;
			private readonly long indexId;
			private readonly IgnoreFlags ignoreFlags;
			private readonly int hashCode;

			/// <summary>
			/// Erstellt einen Key für den internen Cache. 
			/// </summary>
			/// <param name="position">Gliederungsposition des Berichts.</param>
			internal CacheKey(GliederungPosition position, IgnoreFlags ignoreFlags) : this(position, 0, ignoreFlags) { }

			/// <summary>
			/// Erstellt einen Key für den internen Cache.
			/// </summary>
			/// <param name="position">Gliederungsposition des Berichts.</param>
			/// <param name="indexId">Id des Indexpunktes</param>
			internal CacheKey(GliederungPosition position, long indexId, IgnoreFlags ignoreFlags) {
				this.position = position;
				this.indexId = indexId;
				this.ignoreFlags = ignoreFlags;
				// The hash calls position.GetHashCode, so a null position throws here. Equals,
				// however, compares positions by reference, so two distinct but equal-looking
				// position objects are different keys.
				hashCode = position.GetHashCode() + indexId.GetHashCode() + ignoreFlags.GetHashCode();
				xbrlPosition = null;
			}

			/// <summary>
			/// Erstellt einen Key für den internen Cache. 
			/// </summary>
			/// <param name="xbrlPosition">Xbrl-Key des Berichts.</param>
			internal CacheKey(Xbrl.XBRLName xbrlPosition, IgnoreFlags ignoreFlags) : this(xbrlPosition, 0, ignoreFlags) { }

			/// <summary>
			/// Erstellt einen Key für den internen Cache.
			/// </summary>
			/// <param name="xbrlPosition">Xbrl-Key des Berichts.</param>
			/// <param name="indexId">Id des Indexpunktes</param>
			internal CacheKey(Xbrl.XBRLName xbrlPosition, long indexId, IgnoreFlags ignoreFlags) {
				this.xbrlPosition = xbrlPosition;
				this.indexId = indexId;
				this.ignoreFlags = ignoreFlags;
				// A null xbrlPosition throws here for the same reason. The unused position field
				// is set to null so that keys of the two kinds never compare equal.
				hashCode = xbrlPosition.GetHashCode() + indexId.GetHashCode() + ignoreFlags.GetHashCode();
				position = null;
			}

			public override int GetHashCode() {
				return hashCode;
			}

			public override bool Equals(object obj) {
				if(obj is CacheKey c) {
					return Equals(c);
				} else {
					return false;
				}
			}
			public bool Equals(CacheKey other) {
				// The cast to object forces reference comparison and skips any overridden ==
				// operator on the position types.
				return (object)position == (object)other.position &&
					(object)xbrlPosition == (object)other.xbrlPosition &&
					indexId == other.indexId &&
					ignoreFlags == other.ignoreFlags;
			}
		}

		/// <summary>
		/// Key for the cache used internal.
		/// </summary>
		private struct KontenKey : IEquatable<KontenKey> {
			private readonly DateTime stichtag;
			private readonly GliederungPosition hgbPosition;
			private readonly XbrlPosition xbrlPosition;
			private readonly List<long> mandantIds;
			private readonly int hashCode;

			internal KontenKey(DateTime stichtag, GliederungPosition hgbPosition, IEnumerable<long> mandantIds) {
				this.stichtag = stichtag;
				this.hgbPosition = hgbPosition ?? throw new ArgumentNullException("hgbPosition");
				this.xbrlPosition = null;
				// The IDs are copied so that later changes to the caller's sequence cannot change
				// a key that is already in a dictionary. A null sequence is treated as empty.
				this.mandantIds = new List<long>(mandantIds ?? Array.Empty<long>());
				// Only the count of mandant IDs goes into the hash, because the list is compared
				// element by element in Equals. Keys whose lists differ but have the same length
				// collide, yet they stay unequal.
				this.hashCode = (this.stichtag.GetHashCode() + this.hgbPosition.GetHashCode() + this.mandantIds.Count.GetHashCode()).GetHashCode();
			}

			internal KontenKey(DateTime stichtag, XbrlPosition xbrlPosition) {
				this.stichtag = stichtag;
				this.hgbPosition = null;
				this.xbrlPosition = xbrlPosition ?? throw new ArgumentNullException("xbrlPosition");
				// XBRL keys never carry mandant IDs. An empty list keeps Equals and the hash
				// uniform with HGB keys.
				this.mandantIds = new List<long>();
				this.hashCode = (this.stichtag.GetHashCode() + this.xbrlPosition.GetHashCode() + this.mandantIds.Count.GetHashCode()).GetHashCode();
			}

			public override int GetHashCode() {
				return hashCode;
			}

			public override bool Equals(object obj) {
				if(obj is KontenKey c) {
					return Equals(c);
				} else {
					return false;
				}
			}
			public bool Equals(KontenKey other) {
				if(stichtag == other.stichtag && (object)hgbPosition == (object)other.hgbPosition && (object)xbrlPosition == (object)other.xbrlPosition) {
					// The comparison is order-sensitive: {1,2} and {2,1} are different keys,
					// unlike the set comparison in CalcZeitraum.
					if(mandantIds.Count != other.mandantIds.Count) {
						return false;
					}
					for(int i = 0; i < mandantIds.Count; i++) {
						if(mandantIds[i] != other.mandantIds[i]) {
							return false;
						}
					}
					return true;
				} else {
					return false;
				}
			}
		}

		#region private classes
		/// <summary>
		/// Tabellenfunktion "Ausblenden_Bericht": liefert 0 bei der Berechnung eines Berichts, ansonsten 1.
		/// </summary>
		private class FuncAusblenden_Bericht : Function {
			private readonly GliederungCalculator calc;

			public FuncAusblenden_Bericht(GliederungCalculator calc)
				: base("Ausblenden_Bericht", Volatility.Invariant, SpreadsheetGear.CustomFunctions.ValueType.Variant) {
				this.calc = calc;
			}

			public override void Evaluate(IArguments arguments, IValue result) {
				// The result depends on the calculator's current Programm: 0 while a report is
				// calculated, otherwise 1.
				if(calc.Programm == CalculationProgramme.Bericht) {
					result.Number = 0d;
					return;
				}
				result.Number = 1d;
			}
		}

		/// <summary>
		/// Tabellenfunktion "Ausblenden_Immer": liefert immer 0.
		/// </summary>
		private class FuncAusblenden_Immer : Function {
			public FuncAusblenden_Immer()
				: base("Ausblenden_Immer", Volatility.Invariant, SpreadsheetGear.CustomFunctions.ValueType.Variant) {
			}

			public override void Evaluate(IArguments arguments, IValue result) {
				// Always 0, whatever the arguments are.
				result.Number = 0d;
			}
		}

		/// <summary>
		/// Klasse welche hilft die Werteberechnung von Ausdrücken durchzuführen.
		/// </summary>
		private sealed class GliederungFormelParserCalc : GliederungFormelParser {
			private readonly GliederungCalculator calculator;
			private CalcZeitraum zeitraum;
			private readonly DateTime stichtag;

			internal GliederungFormelParserCalc(GliederungPosition position,
				GliederungCalculator calculator, DateTime stichtag, CalcZeitraum zeitraum, string formel)
				: base(position.Gliederung) {

				this.calculator = calculator;
				this.stichtag = stichtag;
				this.zeitraum = zeitraum;
				this.Formel = formel;
			}

			public override string Formel {
				get { return base.Formel; }
				set { base.Formel = value; }
			}

			/// <summary>
			/// Each position number in the formula is replaced by the text of its computed value.
			/// An unknown number counts as "0", so a formula that refers to a missing position
			/// still evaluates instead of failing.
			/// </summary>
			public override string Replace(int positionsNr) {
				var gliederungPosition = Gliederung.FindPosition(positionsNr);
				if(gliederungPosition != null) {
					// This calls back into the calculator for the referenced position, so formulas
					// that refer to each other recurse through GetWert.
					var betrag = calculator.GetWert(stichtag, zeitraum, gliederungPosition, true);
					return betrag.ToString();
				} else {
					return "0";
				}
			}
		}

		/// <summary>
		/// Klasse welche hilft die Werteberechnung von Ausdrücken durchzuführen.
		/// </summary>
		private sealed class XbrlFormelParserCalc : GliederungFormelParser {
			private readonly XbrlPositionen xbrlPositionen;
			private readonly GliederungCalculator calculator;
			private CalcZeitraum zeitraum;
			private readonly DateTime stichtag;
			private readonly XbrlValues xbrlValues;

			internal XbrlFormelParserCalc(XbrlPositionen xbrlPositionen, GliederungPosition position,
				GliederungCalculator calculator, DateTime stichtag, CalcZeitraum zeitraum, XbrlValues xbrlValues, string formel)
				: base(position.Gliederung) {

				this.xbrlPositionen = xbrlPositionen;
				this.calculator = calculator;
				this.stichtag = stichtag;
				this.zeitraum = zeitraum;
				this.Formel = formel;
				this.xbrlValues = xbrlValues;
			}

			public override string Formel {
				get { return base.Formel; }
				set { base.Formel = value; }
			}

			/// <summary>
			/// This gives "0" whenever the position, its XBRL key for the current version, the XBRL
			/// name or the XBRL position cannot be found.
			/// </summary>
			public override string Replace(int positionsNr) {
				var gliederungPosition = Gliederung.FindPosition(positionsNr);
				if(gliederungPosition != null) {
					if(!string.IsNullOrEmpty(gliederungPosition.CurrentDaten.XbrlKeys[xbrlPositionen.Version])) {
						if(xbrlPositionen.Xbrls.TryGetXbrl(gliederungPosition.CurrentDaten.XbrlKeys[xbrlPositionen.Version], out Xbrl.XBRLName xbrlPosition)) {
							var xbrlPositionFound = xbrlPositionen.FindPosition(xbrlPosition);
							if(xbrlPositionFound != null) {
								var betrag = calculator.GetWert(stichtag, zeitraum, xbrlPositionFound, xbrlValues);
								// A missing (null) value is written as 0.
								return betrag.GetValueOrDefault().ToString();
							}
						}
					}
				}
				return "0";
			}
		}
		#endregion

		/// <summary>
		/// Hilfsklasse für die Berechnung von Kontenwerten. Diese speichert das Konto,
		/// die geänderte Position und die originale Position.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class CalcKonto {
			/// <summary>
			/// All three references are required. A null argument throws at once instead of failing
			/// later in the calculation.
			/// </summary>
			internal CalcKonto(Konto konto, GliederungPosition position, GliederungPosition positionOriginal, WechselkontoStatus wechselKonto, long konsMandantId) {
				this.Konto = konto ?? throw new ArgumentNullException("konto");
				this.Position = position ?? throw new ArgumentNullException("position");
				this.PositionOriginal = positionOriginal ?? throw new ArgumentNullException("positionOriginal");
				this.WechselKonto = wechselKonto;
				this.KonsMandantId = konsMandantId;
			}

			/// <summary>
			/// Konto
			/// </summary>
			public Konto Konto { get; }
			/// <summary>
			/// Position
			/// </summary>
			public GliederungPosition Position { get; }
			/// <summary>
			/// Originale Position
			/// </summary>
			public GliederungPosition PositionOriginal { get; }
			/// <summary>
			/// Wechselkontostatus
			/// </summary>
			public WechselkontoStatus WechselKonto { get; }
			/// <summary>
			/// Mandanten-ID eines konsolidierten Mandanten
			/// </summary>
			public long KonsMandantId { get; }
		}

		/// <summary>
		/// Hilfsklasse für die Berechnung von Kontenwerten. Diese speichert das Konto
		/// und die originale Position.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class XbrlCalcKonto {
			internal XbrlCalcKonto(Konto konto, XbrlPosition position, XbrlPosition positionOriginal, WechselkontoStatus wechselKonto, GliederungWertUebernahmeKonten kontenwertByHgb) {
				this.Konto = konto ?? throw new ArgumentNullException("konto");
				this.Position = position ?? throw new ArgumentNullException("position");
				this.PositionOriginal = positionOriginal ?? throw new ArgumentNullException("positionOriginal");
				this.WechselKonto = wechselKonto;
				// Values of GliederungWertUebernahmeKonten that are not listed leave
				// KontenwertByHgb at the default of Kontenwert.
				switch(kontenwertByHgb) {
					case GliederungWertUebernahmeKonten.SaldoMitEB:
						this.KontenwertByHgb = Kontenwert.SaldoMitEB;
						break;
					case GliederungWertUebernahmeKonten.SaldoOhneEB:
						this.KontenwertByHgb = Kontenwert.SaldoOhneEB;
						break;
					case GliederungWertUebernahmeKonten.JVZSoll:
						this.KontenwertByHgb = Kontenwert.JvzSoll;
						break;
					case GliederungWertUebernahmeKonten.JVZHaben:
						this.KontenwertByHgb = Kontenwert.JvzHaben;
						break;
					case GliederungWertUebernahmeKonten.EB:
						this.KontenwertByHgb = Kontenwert.EB;
						break;
				}
			}

			public Konto Konto { get; }
			public XbrlPosition Position { get; }
			public XbrlPosition PositionOriginal { get; }
			public WechselkontoStatus WechselKonto { get; }
			public Kontenwert KontenwertByHgb { get; }
		}

		/// <summary>
		/// Event Argumente für einen Fehler bei der Formelbearbeitung.
		/// </summary>
		public class FormelErrorEventArgs : EventArgs {
			private readonly GliederungPosition position;
			private readonly string fehler;
			/// <summary>
			/// Erstellt ein EventArgs mit den angegebenden Informationen.
			/// </summary>
			public FormelErrorEventArgs(GliederungPosition position, string fehler) {
				this.position = position;
				this.fehler = fehler;
			}

			/// <summary>
			/// Position zu welcher der Fehler aufgetreten ist.
			/// </summary>
			public GliederungPosition Position { get { return position; } }

			/// <summary>
			/// Der Fehlertext der bei der Berechnung aufgetreten ist.
			/// </summary>
			public string Fehler { get { return fehler; } }
		}

		/// <summary>
		/// Wird ausgelöst, wenn die Sichtbarkeit eines Indexpunktes ermittelt wird.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class PositionVisibilityEventArgs : EventArgs {
			private readonly GliederungPosition position;
			private readonly DateTime stichtag;
			/// <summary>
			/// Null means no handler has decided, so the calculation falls back to its own default
			/// visibility.
			/// </summary>
			private bool? visible;
			private bool handled;

			/// <summary>
			/// Erstellt einen Eventargument.
			/// </summary>
			public PositionVisibilityEventArgs(GliederungPosition position, DateTime stichtag) {
				this.position = position;
				this.stichtag = stichtag;
			}

			/// <summary>
			/// Gets the position.
			/// </summary>
			public GliederungPosition Position {
				get { return position; }
			}

			/// <summary>
			/// Gets the stichtag.
			/// </summary>
			public DateTime Stichtag {
				get { return stichtag; }
			}

			/// <summary>
			/// Sichtbarkeit des Indexpunktes. Falls dieser Wert nicht gesetzt wird von der Berechnungsroutine ein Standardwert ermittelt.
			/// </summary>
			public bool? Visible {
				get { return visible; }
				set { visible = value; }
			}

			/// <summary>
			/// If true, other events will not be called to determine the Visibility.
			/// </summary>
			public bool Handled {
				get { return handled; }
				set { handled = value; }
			}
		}

		/// <summary>
		/// Wird ausgelöst, wenn die Sichtbarkeit eines Indexpunktes ermittelt wird.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class XbrlPositionVisibilityEventArgs : EventArgs {
			private readonly XbrlPosition position;
			private readonly DateTime stichtag;
			/// <summary>
			/// Null means no handler has decided, so the calculation uses its default visibility.
			/// </summary>
			private bool? visible;
			private bool handled;

			/// <summary>
			/// Erstellt einen Eventargument.
			/// </summary>
			public XbrlPositionVisibilityEventArgs(XbrlPosition position, DateTime stichtag) {
				this.position = position;
				this.stichtag = stichtag;
			}

			/// <summary>
			/// Gets the position.
			/// </summary>
			public XbrlPosition Position {
				get { return position; }
			}

			/// <summary>
			/// Gets the stichtag.
			/// </summary>
			public DateTime Stichtag {
				get { return stichtag; }
			}

			/// <summary>
			/// Sichtbarkeit des Indexpunktes. Falls dieser Wert nicht gesetzt wird von der Berechnungsroutine ein Standardwert ermittelt.
			/// </summary>
			public bool? Visible {
				get { return visible; }
				set { visible = value; }
			}

			/// <summary>
			/// If true, other events will not be called to determine the Visibility.
			/// </summary>
			public bool Handled {
				get { return handled; }
				set { handled = value; }
			}
		}

		/// <summary>
		/// Klasse die intern verwendet wird um im Kontenwert die Summe der einzelnen
		/// Buchungsräume und auch den Saldo mit und ohne Endebestand zu berechnen.
		/// </summary>
		[DebuggerDisplay("EB:{EB} Soll:{Soll} Haben:{Haben} UmbSoll:{UmbSoll} UmbHaben:{UmbHaben}")]
		public sealed class KontenwertSumme {
			private decimal[] values;
			private const int IdxEB = 0;
			private const int IdxSoll = 1;
			private const int IdxHaben = 2;
			private const int IdxUmbSoll = 3;
			private const int IdxUmbHaben = 4;

			/// <summary>
			/// Note the parameter order eb, haben, soll, umbHaben, umbSoll. Haben comes before
			/// Soll, so positional callers must keep this order.
			/// </summary>
			public KontenwertSumme(decimal eb, decimal haben, decimal soll, decimal umbHaben, decimal umbSoll) {
				this.EB = eb;
				this.Haben = haben;
				this.Soll = soll;
				this.UmbHaben = umbHaben;
				this.UmbSoll = umbSoll;
			}

			/// <summary>
			/// Liefert den Saldo aus dem Endebestand und den laufenden Salden - zzg. dem Saldo aus den Umbuchungen.
			/// Das EB wird mit dazugerechnet.
			/// </summary>
			public decimal SaldoMitEB {
				get {
					return this.EB + SaldoOhneEB;
				}
			}

			/// <summary>
			/// Liefert den Saldo aus den laufenden Salden - zzg. dem Saldo aus den Umbuchungen.
			/// Das EB wird nicht dazugerechnet.
			/// </summary>
			public decimal SaldoOhneEB {
				get {
					// Example: Soll 100, Haben 40, UmbSoll 10 and UmbHaben 5 give 65. With EB 200,
					// SaldoMitEB is 265.
					return Soll - Haben + UmbSoll - UmbHaben;
				}
			}

			/// <summary>
			/// Liefert den Summe aus den laufenden Soll-Salden.
			/// </summary>
			public decimal Soll {
				get { return GetValue(IdxSoll); }
				private set { SetValue(IdxSoll, value); }
			}
			/// <summary>
			/// Liefert den Summe aus den laufenden Haben-Salden.
			/// </summary>
			public decimal Haben {
				get { return GetValue(IdxHaben); }
				private set { SetValue(IdxHaben, value); }
			}
			/// <summary>
			/// Liefert den Summe aus den Umbuchung-Soll-Salden.
			/// </summary>
			public decimal UmbSoll {
				get { return GetValue(IdxUmbSoll); }
				private set { SetValue(IdxUmbSoll, value); }
			}
			/// <summary>
			/// Liefert den Summe aus den Umbuchung-Haben-Salden.
			/// </summary>
			public decimal UmbHaben {
				get { return GetValue(IdxUmbHaben); }
				private set { SetValue(IdxUmbHaben, value); }
			}
			/// <summary>
			/// Liefert den Endebestand.
			/// </summary>
			public decimal EB {
				get { return GetValue(IdxEB); }
				private set { SetValue(IdxEB, value); }
			}

			/// <summary>
			/// Storage is sparse and grows lazily. Setting zero on an index that has no storage yet
			/// is skipped, because GetValue already returns zero for it. An all-zero sum therefore
			/// allocates no array.
			/// </summary>
			private void SetValue(int idx, decimal value) {
				if(value == decimal.Zero) {
					if(values == null || values.Length < idx + 1) {
						return;
					}
				}
				if(values == null) {
					values = new decimal[idx + 1];
				}
				// The array is only ever grown to exactly idx + 1, and existing values are copied
				// over. Setting IdxUmbHaben (4) on a 2-element array gives 5 elements.
				if(values.Length < idx + 1) {
					// vergrößern
					var oldValues = values;
					values = new decimal[idx + 1];
					for(int i = 0; i < oldValues.Length; i++) {
						values[i] = oldValues[i];
					}
				}
				values[idx] = value;
			}
			private decimal GetValue(int idx) {
				// Indices that were never stored read as zero.
				if(values == null || values.Length < idx + 1) {
					return decimal.Zero;
				}
				return values[idx];
			}
		}

		/// <summary>
		/// Helper class.
		/// </summary>
		public sealed partial class Gliederungswerte : IGliederungswerte {
			private ReadOnlyCollection<KontenwertArt> zeitraumListKontenwertarten;
			private readonly List<Positionwert> positionen;
			private ReadOnlyCollection<Positionwert> positionenReadOnly;
			private readonly List<XbrlPositionwert> xbrlPositionen;
			private ReadOnlyCollection<XbrlPositionwert> xbrlPositionenReadOnly;
			private readonly Dictionary<WertBase, GliedCalcWerteBooleanProperties> booleanProperties;
			private readonly Dictionary<CalcZeitraum, CalcZeitraumKey> calcZeitraumKeys;
			private readonly Dictionary<CalcZeitraumKey, CalcZeitraum> calcZeitraumKeysReverse;
			private Dictionary<int, Dictionary<int, Positionwert>> cacheDictGliedPos;
			private Dictionary<long, Positionwert> cacheDictPosId;
			private Dictionary<long, List<Positionkontenwert>> cacheDictKtoId;
			private Dictionary<GliederungPosition, Positionwert> cacheDictPos;
			private Dictionary<XbrlPosition, XbrlPositionwert> cacheDictXbrlPos;

			internal Gliederungswerte(bool isXbrl, Mandant mandant, Sachkonten sachkonten, long kontenplan, Gliederung baseGliederung,
				List<CalcZeitraum> zeitraeume, DateTime stichtag, GliederungswerteListenTypen listenTyp,
				AfaLoadingStates afaLoadingState, IEnumerable<long> afaLoadingKonsoMandantIds) {

				this.positionen = new List<Positionwert>();
				this.xbrlPositionen = new List<XbrlPositionwert>();
				this.booleanProperties = new Dictionary<WertBase, GliedCalcWerteBooleanProperties>();
				this.calcZeitraumKeys = new Dictionary<CalcZeitraum, CalcZeitraumKey>();
				this.calcZeitraumKeysReverse = new Dictionary<CalcZeitraumKey, CalcZeitraum>();
				this.ZeitraumList = zeitraeume.AsReadOnly();

				this.IsXbrl = isXbrl;
				this.Mandant = mandant;
				this.Sachkonten = sachkonten;
				this.Kontenplan = kontenplan;
				this.BaseGliederung = baseGliederung;
				this.Stichtag = stichtag;
				this.ListenTyp = listenTyp;
				this.AfaLoadingState = afaLoadingState;
				// This is copied to a list, so later changes to the caller's sequence do not show.
				// Null becomes an empty collection.
				this.AfaLoadingKonsoMandantIds = 
					new ReadOnlyCollection<long>((afaLoadingKonsoMandantIds ?? Array.Empty<long>()).ToList().AsReadOnly());
			}

			public bool IsXbrl {
				get; }

			/// <summary>
			/// Liefert den Mandant welcher der Berechnung zu Grunde liegt.
			/// </summary>
			public Mandant Mandant { get; }

			public Sachkonten Sachkonten { get; }

			public long Kontenplan { get; }

			/// <summary>
			/// Liefert die Gliederung welche berechnet werden soll.
			/// </summary>
			public Gliederung BaseGliederung { get; }

			/// <summary>
			/// Liefert die berechnete Gliederung.
			/// </summary>
			public ReadOnlyCollection<Positionwert> Positionen {
				// The wrapper is created on first access and is a live view. Positions added to
				// the list later are visible through it.
				get { return positionenReadOnly ?? (positionenReadOnly = new ReadOnlyCollection<Positionwert>(positionen)); }
			}

			/// <summary>
			/// Liefert die Gliederung welche berechnet werden soll inkl. der Xbrl-Werte.
			/// </summary>
			public ReadOnlyCollection<XbrlPositionwert> XbrlPositionen {
				get { return xbrlPositionenReadOnly ?? (xbrlPositionenReadOnly = new ReadOnlyCollection<XbrlPositionwert>(xbrlPositionen)); }
			}

			/// <summary>
			/// Liefert die Liste der zu berechnenden Zeiträume.
			/// </summary>
			public ReadOnlyCollection<CalcZeitraum> ZeitraumList {
				get; }

			/// <summary>
			/// Liefert die Liste der Wertarten der zu berechnenden Zeiträume.
			/// </summary>
			public ReadOnlyCollection<KontenwertArt> ZeitraumListKontenwertarten {
				get {
					// This is computed once on first access. ZeitraumList is read-only, so the
					// cached distinct list stays correct.
					return zeitraumListKontenwertarten ?? (zeitraumListKontenwertarten = ZeitraumList.Select(x => x.WertArt).Distinct().ToList().AsReadOnly());
				}
			}

			/// <summary>
			/// Gibt den Stichtag der Berechnung wieder. Der Stichtag ist immer Bestandteil einer Berechnung.
			/// </summary>
			public DateTime Stichtag { get; }

			/// <summary>
			/// Gibt an von welchem ListenTyp die Berechnung durchgeführt wurde.
			/// </summary>
			public GliederungswerteListenTypen ListenTyp { get; }

			/// <summary>
			/// Gibt an welche Konten der AFA-Positionen geladen wurden.
			/// </summary>
			public AfaLoadingStates AfaLoadingState { get; }

			internal ReadOnlyCollection<long> AfaLoadingKonsoMandantIds { get; }

			/// <summary>
			/// Retourniert die Berechnungsergebnisse
			/// akkumuliert über alle Hierarchiestufen als Flatlist.
			/// </summary>
			/// <returns>Enumeration Positionwert</returns>
			public IEnumerable<Positionwert> GetFlatPositions() {
				// Depth-first pre-order: each position is yielded before its descendants. The list
				// is enumerated lazily, so changing the positions during iteration throws.
				foreach(var pw in positionen) {
					yield return pw;
					foreach(var i in pw.GetFlatPositions()) {
						yield return i;
					}
				}
			}
			/// <summary>
			/// Retourniert die Berechnungsergebnisse akkumuliert
			/// über alle Hierarchiestufen als Flatlist.
			/// </summary>
			/// <returns>Enumeration XbrlPositionwert</returns>
			public IEnumerable<XbrlPositionwert> GetFlatXbrlPositions() {
				foreach(var pw in xbrlPositionen) {
					yield return pw;
					foreach(var i in pw.GetFlatPositions()) {
						yield return i;
					}
				}
			}

			/// <summary>
			/// Searches the Positionen to find the specific position.
			/// </summary>
			/// <param name="position">Gliederungsposition.</param>
			/// <returns>Wenn die Position gefunden wird entsprechend der PositionwertInfo, ansonsten null.</returns>
			public Positionwert FindPositionswert(GliederungPosition position) {
				if(position == null) {
					throw new ArgumentNullException("position");
				}

				// The lookup dictionaries are only filled here and not in the constructor. This
				// must run before any access to cacheDictPos.
				this.CheckDictionaries();
				// Lookup goes through the dictionary's key comparison for GliederungPosition. If
				// the position is not found, the result is null.
				this.cacheDictPos.TryGetValue(position, out Positionwert found);
				return found;
			}

			/// <summary>
			/// Searches the Positionen to find the specific position.
			/// </summary>
			/// <param name="wert">Wert zur Gliederungsposition.</param>
			/// <returns>Wenn die Position gefunden wird entsprechend der PositionwertInfo, ansonsten null.</returns>
			public Positionwert FindPositionswert(GliederungCalculator.WertBase wert) {
				if(wert == null) {
					throw new ArgumentNullException("wert");
				}
				// A value without a position gives null instead of throwing.
				if(wert.Position != null) {
					return FindPositionswert(wert.Position);
				} else {
					return null;
				}
			}
		}
	}
}
