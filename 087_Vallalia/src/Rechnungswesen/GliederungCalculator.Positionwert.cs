/*
 * Holds the computed values of one node in a tree of outline positions and derives per-period
 * results from it. A node carries account values (Konten), child positions and per-period amounts
 * keyed by CalcZeitraumKey. Visibility, displayable values and totals come either from the node's
 * own accounts or, recursively, from its children. Sums of statistic and opening-balance accounts
 * are cached per period and rebuilt on demand. SetWert drops the cached sums for its period.
 * AddPosition links the child to this node and clears the shared dictionaries of WerteListe.
 * XbrlPositionwert keeps a parallel node bound to an XbrlPosition and numbers itself by walking
 * back over its preceding siblings.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Transactions;
using System.Windows.Forms;
using System.Xml.Linq;
using Vallalia;
using Vallalia.AuthLib;
using Vallalia.Anlag.Lib;
using Vallalia.BusinessObjects;
using Vallalia.COM.Interop;
using Vallalia.Common.Controls;
using Vallalia.Common.HelperLib;
using Vallalia.Connector;
using Vallalia.DALC;
using Vallalia.Globale;
using Vallalia.Kanzlei;
using Vallalia.Kanzlei.DataBridge;
using Vallalia.Languages;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Bewegungsmatrix;
using Vallalia.Rechnungswesen.Bewegungsmatrix.Winforms;
using Vallalia.Rechnungswesen.Buchen;
using Vallalia.Rechnungswesen.DAUF_GL;
using Vallalia.Rechnungswesen.E1;
using Vallalia.Rechnungswesen.Lib;
using Vallalia.Rechnungswesen.ListenUndDialoge;
using Vallalia.Rechnungswesen.Uebersetzung;
using Vallalia.Rechnungswesen.Vorperioden;
using Vallalia.Rechnungswesen.Xbrl;
using Vallalia.Rechnungswesen.Xbrl.Hgb;
using Vallalia.Rechnungswesen.Xbrl.Hgb.Win.Datenpruefung;
using Vallalia.Rechnungswesen.Xbrl.Hgb.Win.Etax;
using Vallalia.Rechnungswesen.Xbrl.Hgb.Win.Negativvorzeichen;
using Vallalia.Rechnungswesen.Xbrl.XbrlRechLoeschung;
using Vallalia.Rechnungswesen.Xbrl.XbrlUebernahme;
using DrariRia;
using DrariRia.DataServices;
using DrariRia.Hmdm;
using Vallalia.Xbrl;
using Vallalia.Xbrl.Models.Definitions;
using VallaliaBasis.TileControl;
using vallalia.common.ostools;
using vallalia.rechnungswesen.lib;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using SpreadsheetGear;
using Vallalia.Rechnungswesen.Xbrl.Sonderbilanzen;

namespace Vallalia.Rechnungswesen
{
	public partial class GliederungCalculator : IDisposable
	{
		public sealed partial class Positionwert : WertBase, GliederungCalculator.IPositionwert, GliederungCalculator.IWertBase
		{
			/// <summary>
			/// Accounts attached directly to this position; when non-empty, totals, displayed
			/// values and davon breakdowns come from them instead of from child positions.
			/// </summary>
			public List<Positionkontenwert> Konten { get; }

			public ReadOnlyCollection<Positionwert> Positionen
			{
				get
				{
					// The read-only wrapper is built on first read; AddPosition sets it back to
					// null, so the next read builds a new one.
					if (positionenReadOnly == null)
					{
						positionenReadOnly = new ReadOnlyCollection<Positionwert>(positionen);
					}
					return positionenReadOnly;
				}
			}

			public Kanzlei.Prueffeld Prueffeld => Position.CurrentDaten.Prueffeld;

			public Positionwert Parent { get; internal set; }

			public Kapitalfehlbetrag Kapitalfehlbetrag { get; }

			/// <summary>
			/// Checks run in a fixed order: forced visibility, Prueffeld lists, an explicit hide,
			/// per-period flags, the explicit visible value, then non-zero amounts, then children.
			/// </summary>
			public bool IsVisibleBy(IEnumerable<CalcZeitraum> zeitraeume, IEnumerable<KontenwertArt> wertArten, bool checkPosSumme)
			{
				if (VisibleAlways)
				{
					return true;
				}
				// In a Prueffelder list, any position linked to a Prueffeld (non-zero id) is shown
				// regardless of its amounts.
				if (WerteListe.ListenTyp == GliederungswerteListenTypen.Prueffelder && Position.CurrentDaten.PrueffeldId != 0)
				{
					return true;
				}
				// An explicit false hides the position before per-period flags are consulted; an
				// explicit true is only used later, when no per-period flag decides.
				if (visible.HasValue && !visible.Value)
				{
					return visible.Value;
				}
				// Across the periods, any true flag wins and false only holds when no period said
				// true. Example: flags {false, null, true} give true; {false, null} give false;
				// all null falls through.
				bool? visibleByZeitraum = default(bool?);
				// A null or empty period list falls back to every period of the owning list.
				List<CalcZeitraum> list = new List<CalcZeitraum>(zeitraeume ?? WerteListe.ZeitraumList);
				if (list.Count == 0)
				{
					list.AddRange(WerteListe.ZeitraumList);
				}
				foreach (CalcZeitraum calcZeitraum in list)
				{
					CalcZeitraumKey zeitraumKey = WerteListe.GetZeitraumKey(calcZeitraum);
					bool? zeitraumVisible;
					if (isVisibleWhen.TryGetValue(zeitraumKey, out zeitraumVisible) && zeitraumVisible.HasValue)
					{
						if (zeitraumVisible.Value)
						{
							visibleByZeitraum = true;
						}
						else if (!visibleByZeitraum.HasValue)
						{
							visibleByZeitraum = false;
						}
					}
				}
				if (visibleByZeitraum.HasValue)
				{
					return visibleByZeitraum.Value;
				}
				if (visible.HasValue)
				{
					return visible.Value;
				}
				// Sum lines, formula lines and types F, B and C are visible when any valid stored
				// period value matching the filters is non-zero; an empty filter list means no
				// restriction.
				if (Position.IsSummenzeile || Position.CurrentDaten.FormelErlauben || Position.CurrentDaten.Positionstyp == GliederungPositionstyp.F || Position.CurrentDaten.Positionstyp == GliederungPositionstyp.B || Position.CurrentDaten.Positionstyp == GliederungPositionstyp.C)
				{
					List<KontenwertArt> wertArtListe = new List<KontenwertArt>(wertArten ?? new KontenwertArt[0]);
					List<CalcZeitraum> zeitraumListe = new List<CalcZeitraum>(zeitraeume ?? new CalcZeitraum[0]);
					foreach (CalcZeitraumKey zeitraumKey2 in Werte.Keys)
					{
						CalcZeitraum zeitraum = WerteListe.GetZeitraum(zeitraumKey2);
						if (zeitraum.IsValid && (wertArtListe.Count <= 0 || wertArtListe.Contains(zeitraum.WertArt)) && (zeitraumListe.Count <= 0 || zeitraumListe.Contains(zeitraum)) && Werte[zeitraumKey2] != 0m)
						{
							return true;
						}
					}
				}
				else if (Konten.Count > 0)
				{
					// With checkPosSumme, the position's own stored amounts are tested, not each
					// attached account.
					if (checkPosSumme)
					{
						List<KontenwertArt> wertArtListe = new List<KontenwertArt>(wertArten ?? new KontenwertArt[0]);
						List<CalcZeitraum> zeitraumListe = new List<CalcZeitraum>(zeitraeume ?? new CalcZeitraum[0]);
						foreach (CalcZeitraumKey zeitraumKey3 in Werte.Keys)
						{
							CalcZeitraum zeitraum2 = WerteListe.GetZeitraum(zeitraumKey3);
							if (zeitraum2.IsValid && (wertArtListe.Count <= 0 || wertArtListe.Contains(zeitraum2.WertArt)) && (zeitraumListe.Count <= 0 || zeitraumListe.Contains(zeitraum2)) && Werte[zeitraumKey3] != 0m)
							{
								return true;
							}
						}
					}
					else
					{
						foreach (Positionkontenwert positionkontenwert in Konten)
						{
							if (positionkontenwert.IsVisibleBy(zeitraeume, wertArten))
							{
								return true;
							}
						}
					}
				}
				// Reached also when no own amount made the position visible: it is still shown
				// when any child is, recursively.
				foreach (Positionwert positionwert in Positionen)
				{
					if (positionwert.IsVisibleBy(zeitraeume, wertArten, checkPosSumme))
					{
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Positions with accounts, a Kapitalfehlbetrag or a formula taken into the sum report
			/// their own value; any other position adds up its children recursively. Example:
			/// children worth 100 and -30 give 70.
			/// </summary>
			public decimal GetWertSummePositionen(CalcZeitraum zr)
			{
				if (Konten.Count > 0 || Kapitalfehlbetrag != null || FormelUebernahmeInSumme)
				{
					return GetWert(zr);
				}
				decimal result = default(decimal);
				foreach (Positionwert positionwert in Positionen)
				{
					result += positionwert.GetWertSummePositionen(zr);
				}
				return result;
			}

			/// <summary>
			/// Returns null when no amount should be shown for the period.
			/// </summary>
			public decimal? GetWertEx(CalcZeitraum zr)
			{
				if (CanDisplayValue)
				{
					return new decimal?(GetWert(zr));
				}
				if (Konten.Count > 0 || Kapitalfehlbetrag != null)
				{
					return new decimal?(GetWert(zr));
				}
				if (Position != null)
				{
					GliederungPositionstyp positionstyp = Position.CurrentDaten.Positionstyp;
					// Hides the value for type O, for R and the member that follows it in the
					// enum, and for U and the member that follows it.
					if (positionstyp == GliederungPositionstyp.O
						|| (positionstyp >= GliederungPositionstyp.R && positionstyp - GliederungPositionstyp.R <= 1)
						|| (positionstyp >= GliederungPositionstyp.U && positionstyp - GliederungPositionstyp.U <= 1))
					{
						return default(decimal?);
					}
					// Types D and the four members that follow it show nothing when the position
					// has no children.
					if (positionstyp >= GliederungPositionstyp.D && positionstyp - GliederungPositionstyp.D <= 4 && Positionen.Count == 0)
					{
						return default(decimal?);
					}
					// Any other position shows the recursive sum of its children.
					return new decimal?(GetWertSummePositionen(zr));
				}
				return default(decimal?);
			}

			/// <summary>
			/// Only the formelErlauben result of IsFormelUebernahmeInSumme is used; the other two
			/// outputs are discarded.
			/// </summary>
			public bool FormelUebernahmeInSumme
			{
				get
				{
					bool num_MUnterstreichung;
					bool formelErlauben;
					BooleanDefaultable belegfreie_Buchung;
					Gliederungswerte.IsFormelUebernahmeInSumme(this, out num_MUnterstreichung, out formelErlauben, out belegfreie_Buchung);
					return formelErlauben;
				}
			}

			public override bool CanDisplayValue
			{
				get
				{
					// A type A or V position with children, account assignment and no formula
					// shows a value only when it also has its own accounts.
					if (Position.CanDisplayValue && Positionen.Count > 0 && (Position.CurrentDaten.Positionstyp == GliederungPositionstyp.A || Position.CurrentDaten.Positionstyp == GliederungPositionstyp.V) && Position.CurrentDaten.Kontenzuordnung && !Position.CurrentDaten.FormelErlauben)
					{
						return Konten.Count > 0;
					}
					return Position.CanDisplayValue;
				}
			}

			/// <summary>
			/// Depth-first pre-order, evaluated lazily: each child is yielded before its own
			/// descendants, then the next sibling follows.
			/// </summary>
			public IEnumerable<Positionwert> GetFlatPositions()
			{
				foreach (Positionwert pw in positionen)
				{
					yield return pw;
					foreach (Positionwert item in pw.GetFlatPositions())
					{
						yield return item;
					}
				}
			}

			/// <summary>
			/// The parent link must be set here so that numbering and interface callers can walk
			/// upward. Clearing the WerteListe dictionaries drops data derived from the old tree
			/// shape.
			/// </summary>
			internal void AddPosition(Positionwert position)
			{
				if (position == null)
				{
					throw new ArgumentNullException("position");
				}
				position.Parent = this;
				positionen.Add(position);
				positionenReadOnly = null;
				WerteListe.ClearDictionaries();
			}

			/// <summary>
			/// Removing the cached statistic and opening-balance sums for this period makes the
			/// next read recompute them from the accounts.
			/// </summary>
			internal void SetWert(CalcZeitraum zeitraum, decimal wert)
			{
				CalcZeitraumKey zeitraumKey = WerteListe.GetZeitraumKey(zeitraum);
				statistikWerte.Remove(zeitraumKey);
				ebVortragWerte.Remove(zeitraumKey);
				Werte[zeitraumKey] = wert;
			}

			public void SetBezeichnung(string bezeichnung)
			{
				gliederungstext = bezeichnung;
			}

			/// <summary>
			/// Null means no statistic account on this position had a value path for the period,
			/// not a zero sum.
			/// </summary>
			public decimal? GetSummeStatistikKonten(CalcZeitraum zeitraum)
			{
				CheckSummenStatEb(zeitraum);
				CalcZeitraumKey zeitraumKey = WerteListe.GetZeitraumKey(zeitraum);
				return statistikWerte[zeitraumKey];
			}

			public decimal? GetSummeEbVortragKonten(CalcZeitraum zeitraum)
			{
				CheckSummenStatEb(zeitraum);
				CalcZeitraumKey zeitraumKey = WerteListe.GetZeitraumKey(zeitraum);
				return ebVortragWerte[zeitraumKey];
			}

			/// <summary>
			/// A null sum counts as zero; an empty sequence gives false.
			/// </summary>
			public bool IsSummeStatistikKontenBewegt(IEnumerable<CalcZeitraum> zeitraeume)
			{
				if (zeitraeume == null)
				{
					throw new ArgumentNullException("zeitraeume");
				}
				foreach (CalcZeitraum zeitraum in zeitraeume)
				{
					if (GetSummeStatistikKonten(zeitraum).GetValueOrDefault() != 0m)
					{
						return true;
					}
				}
				return false;
			}

			public bool IsSummeEbVortragKontenBewegt(IEnumerable<CalcZeitraum> zeitraeume)
			{
				if (zeitraeume == null)
				{
					throw new ArgumentNullException("zeitraeume");
				}
				foreach (CalcZeitraum zeitraum in zeitraeume)
				{
					if (GetSummeEbVortragKonten(zeitraum).GetValueOrDefault() != 0m)
					{
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Both caches are filled together, so a period is recomputed unless both already hold
			/// it. The Remove calls keep the later Add calls from throwing when only one dictionary
			/// had the key.
			/// </summary>
			private void CheckSummenStatEb(CalcZeitraum zeitraum)
			{
				CalcZeitraumKey zeitraumKey = WerteListe.GetZeitraumKey(zeitraum);
				if (statistikWerte.ContainsKey(zeitraumKey) && ebVortragWerte.ContainsKey(zeitraumKey))
				{
					return;
				}
				statistikWerte.Remove(zeitraumKey);
				ebVortragWerte.Remove(zeitraumKey);
				decimal? statistikSumme = default(decimal?);
				decimal? ebVortragSumme = default(decimal?);
				// An account flagged as both statistic and opening balance is counted as statistic
				// only. Example: statistic accounts 5 and 7 plus one opening-balance account 3
				// give 12 and 3; no matching accounts leave both null.
				foreach (Positionkontenwert positionkontenwert in Konten)
				{
					if (positionkontenwert.IsStatistikKonto)
					{
						statistikSumme = new decimal?(statistikSumme.GetValueOrDefault() + positionkontenwert.GetWert(zeitraum));
					}
					else if (positionkontenwert.IsEbVortragKonto)
					{
						ebVortragSumme = new decimal?(ebVortragSumme.GetValueOrDefault() + positionkontenwert.GetWert(zeitraum));
					}
				}
				statistikWerte.Add(zeitraumKey, statistikSumme);
				ebVortragWerte.Add(zeitraumKey, ebVortragSumme);
			}

			public Dictionary<DavonPositionen, decimal> GetDavonPositionen(Rechtsformen rechtsform, CalcZeitraum zr)
			{
				return GetDavonPositionen(rechtsform, zr, false);
			}

			/// <summary>
			/// Collects davon amounts per DavonNr, either from this position's own accounts or by
			/// merging the results of its children.
			/// </summary>
			public Dictionary<DavonPositionen, decimal> GetDavonPositionen(Rechtsformen rechtsform, CalcZeitraum zr, bool fuerBundesanzeiger)
			{
				if (!zr.IsValid)
				{
					throw new ArgumentException("Ungültigen zeitraum angegeben.", "zr");
				}
				Dictionary<DavonPositionen, decimal> result = new Dictionary<DavonPositionen, decimal>();
				Dictionary<int, DavonPositionen> dictionary = new Dictionary<int, DavonPositionen>();
				// Positions with accounts or a Kapitalfehlbetrag use only their own accounts and
				// never look at children.
				if (Konten.Count > 0 || Kapitalfehlbetrag != null)
				{
					// For Bundesanzeiger output, an explicit False on the position yields an empty
					// result.
					if (fuerBundesanzeiger && Position.CurrentDaten.BundesanzeigerDavonPos == BooleanDefaultable.False)
					{
						return result;
					}
					// Accounts are read when bit 1 of DavonPosition is set or, for Bundesanzeiger
					// output, when the position's setting is explicitly True.
					if (((int)Position.CurrentDaten.DavonPosition & 1) != 0 || (fuerBundesanzeiger && Position.CurrentDaten.BundesanzeigerDavonPos == BooleanDefaultable.True))
					{
						foreach (Positionkontenwert positionkontenwert in Konten)
						{
							// Only Sachkonto accounts carry davon definitions; other account kinds
							// add nothing.
							Sachkonto sachkonto = positionkontenwert.Konto as Sachkonto;
							if (sachkonto != null)
							{
								foreach (DavonPositionen davonPositionen in sachkonto.CurrentDaten.DavonPositionen)
								{
									// Entries marked False apply only to non-BilRUG outlines and
									// entries marked True only to BilRUG outlines; default entries
									// apply to both.
									if ((davonPositionen.BilRUG != BooleanDefaultable.False || !Position.Gliederung.IsBilRUG) && (davonPositionen.BilRUG != BooleanDefaultable.True || Position.Gliederung.IsBilRUG))
									{
										bool imBereich = false;
										// An Anzeigebereich value not listed here leaves imBereich
										// false, so the account amount is not collected.
										switch (davonPositionen.GetAnzeige(rechtsform))
										{
										case Anzeigebereiche.AktivUndPassiv:
											imBereich = (Position.Bereich == GliederungBereich.Aktiva);
											break;
										case Anzeigebereiche.Dreispaltig:
											imBereich = (Position.Bereich == GliederungBereich.Aktiva || Position.Bereich == GliederungBereich.Mittelspalte || Position.Bereich == GliederungBereich.Passiva);
											break;
										case Anzeigebereiche.GundV:
											imBereich = (Position.Bereich == GliederungBereich.Aktiva || Position.Bereich == GliederungBereich.Aufwand);
											break;
										case Anzeigebereiche.Arbeitsbilanz:
											imBereich = (Position.Bereich == GliederungBereich.Mittelspalte || Position.Bereich == GliederungBereich.Passiva);
											break;
										case Anzeigebereiche.Immer:
											imBereich = true;
											break;
										case Anzeigebereiche.Basis:
											imBereich = (Position.Bereich == GliederungBereich.Aufwand);
											break;
										case Anzeigebereiche.Auswertungen:
											imBereich = (Position.Bereich == GliederungBereich.Aufwand || Position.Bereich == GliederungBereich.Mittelspalte || Position.Bereich == GliederungBereich.Passiva);
											break;
										}
										if (imBereich)
										{
											// Entries are merged by DavonNr, and the first
											// DavonPositionen object seen for a number becomes the
											// result key. Example: two accounts of 40 and 60 with
											// DavonNr 3 give one entry of 100.
											if (!dictionary.ContainsKey(davonPositionen.DavonNr))
											{
												dictionary.Add(davonPositionen.DavonNr, davonPositionen);
												result.Add(davonPositionen, 0m);
											}
											result[dictionary[davonPositionen.DavonNr]] += positionkontenwert.GetWert(zr);
										}
									}
								}
							}
						}
					}
					return result;
				}
				// A position whose formula is taken into the sum has no davon breakdown of its own
				// and does not collect its children's.
				if (FormelUebernahmeInSumme)
				{
					return result;
				}
				// Child results are merged by DavonNr the same way, so equal numbers from
				// different children add up.
				foreach (Positionwert positionwert in Positionen)
				{
					Dictionary<DavonPositionen, decimal> kindDavonPositionen = positionwert.GetDavonPositionen(rechtsform, zr, fuerBundesanzeiger);
					foreach (DavonPositionen kindDavon in kindDavonPositionen.Keys)
					{
						if (!dictionary.ContainsKey(kindDavon.DavonNr))
						{
							dictionary.Add(kindDavon.DavonNr, kindDavon);
							result.Add(kindDavon, 0m);
						}
						result[dictionary[kindDavon.DavonNr]] += kindDavonPositionen[kindDavon];
					}
				}
				return result;
			}

			GliederungCalculator.IPositionwert IPositionwert.Parent => Parent;

			/// <summary>
			/// Each read builds a new list copy, so callers do not see later changes to the tree.
			/// </summary>
			ReadOnlyCollection<GliederungCalculator.IPositionwert> IPositionwert.Positionen => Positionen.OfType<GliederungCalculator.IPositionwert>().ToList().AsReadOnly();

			List<GliederungCalculator.IPositionkontenwert> IPositionwert.Konten => Konten.OfType<GliederungCalculator.IPositionkontenwert>().ToList();

			GliederungCalculator.IKapitalfehlbetrag IPositionwert.Kapitalfehlbetrag => Kapitalfehlbetrag;

			/// <summary>
			/// A missing Position or CurrentDaten yields the enum's default value instead of
			/// throwing.
			/// </summary>
			GliederungNumerierung IPositionwert.PositionNumerierung => (Position?.CurrentDaten?.Numerierung).GetValueOrDefault();

			GliederungPositionstyp IPositionwert.PositionTyp => (Position?.CurrentDaten?.Positionstyp).GetValueOrDefault();

			GliederungJahresansicht IPositionwert.PositionDavonPosition => (Position?.CurrentDaten?.DavonPosition).GetValueOrDefault();

			FontStyle IPositionwert.FontStyle => (Position?.CurrentDaten?.FontStyle).GetValueOrDefault();

			GliederungBereich? IPositionwert.Bereich => Position?.Bereich;

			bool IPositionwert.IsPositionBilRUG => Position?.Gliederung?.IsBilRUG ?? false;

			bool IPositionwert.IsPositionSummenzeile => Position?.IsSummenzeile ?? false;

			IEnumerable<IPositionwert> IPositionwert.GetFlatPositions()
			{
				return GetFlatPositions();
			}
		}

		public partial class XbrlPositionwert : WertBase, IWertBaseXbrl, GliederungCalculator.IPositionwert, GliederungCalculator.IWertBase
		{
			/// <summary>
			/// Child nodes in insertion order; the read-only wrapper below is built from this list.
			/// </summary>
			private readonly List<XbrlPositionwert> positionen;

			private ReadOnlyCollection<XbrlPositionwert> positionenReadOnly;

			/// <summary>
			/// Per-period caches of statistic and opening-balance account sums.
			/// </summary>
			private readonly Dictionary<CalcZeitraumKey, decimal?> statistikWerte;

			private readonly Dictionary<CalcZeitraumKey, decimal?> ebVortragWerte;

			/// <summary>
			/// Per-period visibility flags, keyed through the owning list's period keys in the
			/// constructor.
			/// </summary>
			private readonly Dictionary<CalcZeitraumKey, bool?> isVisibleWhen;

			private readonly bool? visible;

			private string gliederungstext;

			/// <summary>
			/// Keeps the nullable per-period values as passed in, while the base class receives
			/// them with null turned into zero.
			/// </summary>
			private readonly Dictionary<CalcZeitraumKey, decimal?> xbrlWerte;

			/// <summary>
			/// Marked obsolete as an error, so any compiled use of Position on this type fails;
			/// XbrlPosition is the accessor to use.
			/// </summary>
			[Obsolete("XbrlPosition verwenden.", true)]
			public override GliederungPosition Position
			{
				get
				{
					return base.Position;
				}
			}

			public XbrlPosition XbrlPosition { get; private set; }

			public bool HasXbrlPosition
			{
				get
				{
					return this.XbrlPosition != null;
				}
			}

			public virtual XBRLSections? XbrlSection
			{
				get
				{
					return this.XbrlPosition?.Xbrl?.SectionType;
				}
			}

			bool IWertBase.HasPosition => HasXbrlPosition;

			/// <summary>
			/// Stored in the WerteListe boolean property store, not in a field of this node.
			/// </summary>
			internal bool VisibleAlways
			{
				get
				{
					return WerteListe.GetBooleanProperty(this, GliedCalcWerteBooleanProperties.VisibleAlways);
				}
				set
				{
					WerteListe.SetBooleanProperty(this, GliedCalcWerteBooleanProperties.VisibleAlways, value);
				}
			}

			public override string Numerierung
			{
				get
				{
					return NumerierungBy(WerteListe.ZeitraumListKontenwertarten);
				}
			}

			public override string NumerierungBy(IEnumerable<KontenwertArt> wertArten)
			{
				if (NumerierungAnzeigen)
				{
					// Numbering style comes from the interface property, and the index counts
					// preceding visible siblings with the same style.
					int indexNummerierung = GetIndexNumerierung(wertArten);
					return Gliederung.GetNummerierung(((IPositionwert)this).PositionNumerierung, indexNummerierung);
				}
				return string.Empty;
			}

			/// <summary>
			/// Walks backward from this node among its siblings, or among the top-level list when
			/// there is no parent, counting preceding visible siblings that share the numbering
			/// style. Example: siblings A, B, C with equal style, all visible and none restarting,
			/// give C the index 2. If B restarts numbering, C stops after counting B and gets 1. If
			/// C itself restarts, it stops at the first match with 0. A node missing from the list
			/// gets 0.
			/// </summary>
			private int GetIndexNumerierung(IEnumerable<KontenwertArt> wertArten)
			{
				IList<XbrlPositionwert> list = Parent?.Positionen ?? WerteListe.XbrlPositionen;
				bool? neubeginn = default(bool?);
				int index = 0;
				bool abbrechen = false;
				for (int i = list.IndexOf(this); i >= 0; i--)
				{
					if (i <= 0)
					{
						break;
					}
					XbrlPositionwert xbrlPositionwert = list[i - 1];
					if (((IPositionwert)xbrlPositionwert).PositionNumerierung == ((IPositionwert)this).PositionNumerierung && xbrlPositionwert.IsVisibleBy(wertArten))
					{
						if (!neubeginn.HasValue)
						{
							// Whether this node restarts numbering is evaluated once, on the first
							// matching sibling, and reused.
							neubeginn = this.XbrlPosition?.Positionen?.Any((GliederungPosition x) => x.CurrentDaten.NumerierungNeubeginnen) ?? false;
						}
						if (neubeginn.Value)
						{
							abbrechen = true;
						}
						else
						{
							index++;
							// A sibling that restarts numbering is still counted, but the walk
							// stops behind it.
							if (xbrlPositionwert.XbrlPosition?.Positionen?.Any((GliederungPosition x) => x.CurrentDaten.NumerierungNeubeginnen) ?? false)
							{
								abbrechen = true;
							}
						}
					}
					if (abbrechen)
					{
						break;
					}
				}
				return index;
			}

			/// <summary>
			/// True when any outline position behind the XBRL position asks for numbering; without
			/// an XBRL position or its list, false.
			/// </summary>
			public override bool NumerierungAnzeigen
			{
				get
				{
					XbrlPosition xbrlPosition = this.XbrlPosition;
					bool? nullable;
					if (xbrlPosition == null)
					{
						nullable = default(bool?);
					}
					else
					{
						ReadOnlyCollection<GliederungPosition> positionen = xbrlPosition.Positionen;
						nullable = ((positionen != null) ? new bool?(positionen.Any((GliederungPosition x) => x.CurrentDaten.NumerierungAnzeigen)) : default(bool?));
					}
					return nullable.GetValueOrDefault();
				}
			}

			public override string Bezeichnung
			{
				get
				{
					return gliederungstext;
				}
			}

			public override bool IsVisible
			{
				get
				{
					return IsVisibleBy(WerteListe.ZeitraumListKontenwertarten);
				}
			}

			public override bool IsVisibleBy(IEnumerable<CalcZeitraum> zeitraeume, IEnumerable<KontenwertArt> wertArten)
			{
				return IsVisibleBy(zeitraeume, wertArten, false);
			}

			/// <summary>
			/// Values and visibility flags are re-keyed through GetZeitraumKey; ToDictionary throws
			/// if two periods produce the same key. The base receives the values with null replaced
			/// by zero.
			/// </summary>
			internal XbrlPositionwert(Gliederungswerte gliederungswerte, XbrlPosition xbrlPosition, Dictionary<CalcZeitraum, decimal?> werte, bool fromVerbund, string gliederungstext, bool? visible, XbrlKapitalfehlbetrag kapitalfehlbetrag, Dictionary<CalcZeitraum, bool?> isVisibleWhen, bool canDisplayValue, bool isHgbView)
				: base(gliederungswerte, null, werte.Select((KeyValuePair<CalcZeitraum, decimal?> x) => new ValueTuple<CalcZeitraum, decimal>(x.Key, x.Value.GetValueOrDefault())).ToDictionary(((CalcZeitraum zr, decimal wert) x) => x.zr, ((CalcZeitraum zr, decimal wert) x) => x.wert), fromVerbund)
			{
				Konten = new List<XbrlPositionkontenwert>();
				positionen = new List<XbrlPositionwert>();
				statistikWerte = new Dictionary<CalcZeitraumKey, decimal?>();
				ebVortragWerte = new Dictionary<CalcZeitraumKey, decimal?>();
				this.isVisibleWhen = isVisibleWhen.ToDictionary((KeyValuePair<CalcZeitraum, bool?> x) => gliederungswerte.GetZeitraumKey(x.Key), (KeyValuePair<CalcZeitraum, bool?> x) => x.Value);
				XbrlPosition = xbrlPosition;
				this.gliederungstext = gliederungstext;
				this.visible = visible;
				Kapitalfehlbetrag = kapitalfehlbetrag;
				xbrlWerte = werte.ToDictionary((KeyValuePair<CalcZeitraum, decimal?> x) => gliederungswerte.GetZeitraumKey(x.Key), (KeyValuePair<CalcZeitraum, decimal?> x) => x.Value);
				// CanDisplayValue and IsHgbView live in the WerteListe boolean property store, so
				// the node must already be tied to its list when they are set.
				WerteListe.SetBooleanProperty(this, GliedCalcWerteBooleanProperties.CanDisplayValue, canDisplayValue);
				IsHgbView = isHgbView;
			}

			private bool IsHgbView
			{
				get
				{
					return WerteListe.GetBooleanProperty(this, GliedCalcWerteBooleanProperties.IsHgbView);
				}
				set
				{
					WerteListe.SetBooleanProperty(this, GliedCalcWerteBooleanProperties.IsHgbView, value);
				}
			}
		}
	}
}
