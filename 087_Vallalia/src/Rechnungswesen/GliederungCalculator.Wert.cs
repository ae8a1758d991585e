/*
 * GliederungCalculator decides whether Gliederung and XBRL positions are visible at a Stichtag,
 * picks a position's display text by Rechtsform and language, and computes position values for a
 * calculated CalcZeitraum. Visibility checks first raise an event that handlers can use to decide.
 * Otherwise the instance overloads load the Mandant into mandantPg through CheckLoadMandant and
 * defer to an ordered set of rules. GetWert works by Positionstyp: it sums earlier positions, sums
 * whole Bereiche, adds up account values, or evaluates a formula in a lazily created
 * SpreadsheetGear workbook. Results are cached per CalcZeitraum in cachedWerte until ClearCache,
 * and the period must already be loaded before any value is asked for.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Rechnungswesen.Xbrl;
using Vallalia.Security;
using DrariRia;
using SpreadsheetGear;
using SpreadsheetGear.CustomFunctions;
using Vallalia.Rechnungswesen.Buchen;
using Vallalia.Rechnungswesen.Lib;
using Vallalia.BusinessObjects;

namespace Vallalia.Rechnungswesen
{
	public partial class GliederungCalculator : IDisposable
	{
		/// <summary>
		/// Event handlers take priority: if one sets Handled, its Visible is returned as it stands.
		/// Otherwise the fiscal year and Rechtsform at the Stichtag feed the static rule overload,
		/// and a null result means no rule decided.
		/// </summary>
		public bool? IsVisible(GliederungPosition position, DateTime stichtag)
		{
			if (position == null) throw new ArgumentNullException("position");
			PositionVisibilityEventArgs ev = new PositionVisibilityEventArgs(position, stichtag);
			OnPositionVisibility(ev);
			if (ev.Handled)
				return ev.Visible;

			// In AddIn mode no pool is opened here, so mandantPg is used exactly as it is already
			// loaded.
			if (AuthContext.Mode != AuthenticationMode.AddIn)
			{
				using (ManagerPool mp = new ManagerPool(laufwerk))
				{
					CheckLoadMandant(mp, mandantPgId);
				}
			}
			var wj = mandantPg.FindWirtschaftsjahr(stichtag);
			var rform = mandantPg.FindRechtsform(stichtag);
			// When no Wirtschaftsjahr covers the Stichtag, the version is null and the static
			// overload skips its XBRL key check.
			return IsVisible(position, rform, stichtag, wj?.GetXbrlVersion(ProgrammXbrl));
		}

		/// <summary>
		/// Same as the overload above, but it uses the caller's pool and calls CheckLoadMandant in
		/// every authentication mode.
		/// </summary>
		public bool? IsVisible(ManagerPool mp, GliederungPosition position, DateTime stichtag)
		{
			if (mp == null) throw new ArgumentNullException("mp");
			if (position == null) throw new ArgumentNullException("position");
			PositionVisibilityEventArgs ev = new PositionVisibilityEventArgs(position, stichtag);
			OnPositionVisibility(ev);
			if (ev.Handled)
				return ev.Visible;

			CheckLoadMandant(mp, mandantPgId);
			var wj = mandantPg.FindWirtschaftsjahr(stichtag);
			var rform = mandantPg.FindRechtsform(stichtag);
			return IsVisible(position, rform, stichtag, wj?.GetXbrlVersion(ProgrammXbrl));
		}
		
		/// <summary>
		/// Rules are checked in a fixed order and the first that decides wins: validity dates, XBRL
		/// key, Rechtsform list, Branche flags, Zwingend, then Positionstyp. Null is returned when
		/// none of them applies.
		/// </summary>
		public static bool? IsVisible(GliederungPosition position, MandantRechtsform rechtsform, DateTime stichtag, EBilanzVersionen? version)
		{
			if (position == null) throw new ArgumentNullException("position");
			// A bound only counts when both it and the Stichtag lie after OA date 0, so default
			// dates switch the check off. Example: GueltigAb 2020-01-01 with Stichtag 2019-12-31
			// returns false.
			if (stichtag > DateTime.FromOADate(0) && position.GueltigAb > DateTime.FromOADate(0) && position.GueltigAb > stichtag)
				return false;
			if (stichtag > DateTime.FromOADate(0) && position.GueltigBis > DateTime.FromOADate(0) && position.GueltigBis < stichtag)
				return false;

			// The key check is skipped for IFRS taxonomies and when the Gliederung has not loaded
			// its XBRL keys.
			if (version != null && (TaxonomieTypes)position.Gliederung.TaxonomieTyp != TaxonomieTypes.IFRS
				&& position.Gliederung.XbrlKeysLoaded)
			{
				string key = position.CurrentDaten.XbrlKeys[version.Value];
				if (!string.IsNullOrEmpty(key))
				{
					if (key == XBRLNames.KeyVallaliaInternNoEBilanz)
						return false;
				}
			}
			if (rechtsform != null)
			{
				// An empty RfSichtbarkeitList puts no limit on the Rechtsform, and the Rechtsform
				// Mandant passes the list in every case.
				if (position.CurrentDaten.RfSichtbarkeitList.Count > 0 && rechtsform.Rechtsform != null)
				{
					if (rechtsform.Rechtsform.RF != Rechtsformen.Mandant
						&& !position.CurrentDaten.RfSichtbarkeitList.Contains(rechtsform.Rechtsform.RF))
					{
                        return false;
					}
				}
				// XbrlBranche may hold several Branche codes separated by spaces.
				String xbrlBranche = (rechtsform.XbrlBranche ?? String.Empty).Trim();										
				// Once this block is entered it always decides, so Zwingend is never reached.
				// Example: the flags contain Branche A and the string is "B A", so the result is
				// true at A; with "B" alone it is false.
				if (position.CurrentDaten.RfBranchenSichtbarkeit != (long)XBRLBranchen.Undefiniert && !String.IsNullOrEmpty(xbrlBranche))
				{
					XBRLBranchen xFlags = (XBRLBranchen)position.CurrentDaten.RfBranchenSichtbarkeit;
					foreach (String branche in xbrlBranche.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries))
					{
						var xBranche = XBRLBranche.GetXbrlBranche(branche.Trim());
						if (xBranche != null && ((xFlags & xBranche.Branche) != 0))
						{
							return true;
						}
					}
					return false;
				}
			}
			// Zwingend only counts when no earlier rule has returned.
			if (position.CurrentDaten.Zwingend)
				return true;

			// These heading and total types are visible by default, and every other type yields
			// null.
			switch (position.CurrentDaten.Positionstyp)
			{
				case GliederungPositionstyp.UeberschriftIII:
				case GliederungPositionstyp.UeberschriftIV:
				case GliederungPositionstyp.UeberschriftVII:
				case GliederungPositionstyp.UeberschriftVIII:
				case GliederungPositionstyp.UeberschriftIX:
				case GliederungPositionstyp.UeberschriftX:
				case GliederungPositionstyp.UeberschriftXIV:
				case GliederungPositionstyp.UeberschriftXV:
				case GliederungPositionstyp.UeberschriftXVI:
				case GliederungPositionstyp.Passivtausch:
				case GliederungPositionstyp.Aktivtausch:
					return true;
				default:
					break;
			}

			return null;
		}

		/// <summary>
		/// A base result of false wins. Without a PositionsSichtbarkeit expression the result is
		/// null. Otherwise the expression's value decides: any nonzero value means true, and a
		/// formula error yields 0 and so false.
		/// </summary>
		public bool? IsVisibleWhen(DateTime stichtag, CalcZeitraum zeitraum, GliederungPosition position)
		{
			if (position == null) throw new ArgumentNullException("position");
			bool? vis = IsVisible(position, stichtag);
			if (vis != null && vis == false)
				return false;
			string visExp = (position.CurrentDaten.PositionsSichtbarkeit ?? String.Empty).Trim();
			if (String.IsNullOrEmpty(visExp))
				return null;
			if (GetFormelWertHgb(stichtag, zeitraum, position, visExp) != 0.0M)
				return true;
			return false;
		}

		/// <summary>
		/// Visibility of XBRL positions comes only from the XbrlPositionVisibility handlers, and
		/// the result is Visible as they leave it.
		/// </summary>
		public bool? IsVisible(XbrlPosition position, DateTime stichtag)
		{
			if (position == null) throw new ArgumentNullException("position");
			XbrlPositionVisibilityEventArgs ev = new XbrlPositionVisibilityEventArgs(position, stichtag);
			OnXbrlPositionVisibility(ev);
			return ev.Visible;
		}

		/// <summary>
		/// The children's expressions are combined. Any nonzero child gives true. If every child
		/// with an expression is zero the result is false, and if no child has an expression it is
		/// null.
		/// </summary>
		public bool? IsVisibleWhen(DateTime stichtag, CalcZeitraum zeitraum, XbrlPosition position, XbrlValues xbrlValues)
		{
			if (position == null) throw new ArgumentNullException("position");
			bool? vis = IsVisible(position, stichtag);
			if (vis != null && vis == false)
				return false;
			// Reset so that a true or null base result does not carry into the children's result.
			vis = null;
			foreach (var child in position.Positionen)
			{
				string visExp = (child.CurrentDaten.PositionsSichtbarkeit ?? String.Empty).Trim();
				if (String.IsNullOrEmpty(visExp))
					continue;
				if (GetFormelWertXbrl(stichtag, zeitraum, child, position.ParentList, xbrlValues, visExp) != 0.0M)
				{
					vis = true;
				}
				else if (vis == null)
				{
					// Only set when nothing has been found yet, so a true from an earlier child is
					// never overwritten.
					vis = false;
				}
			}
			return vis;
		}

		/// <summary>
		/// Loading works as in IsVisible. A Stichtag without a Rechtsform uses
		/// Rechtsformen.Unknown.
		/// </summary>
		public string GetGliederungstext(GliederungPosition position, DateTime stichtag)
		{
			if (position == null) throw new ArgumentNullException("position");
			if (AuthContext.Mode != AuthenticationMode.AddIn)
			{
				using (ManagerPool mp = new ManagerPool(laufwerk))
				{
					CheckLoadMandant(mp, mandantPgId);
				}
			}
			MandantRechtsform rform = mandantPg.FindRechtsform(stichtag);
			return GetGliederungstext(position, rform == null ? Rechtsformen.Unknown : rform.Rechtsform.RF, LanguageCulture);
		}

		public string GetGliederungstext(ManagerPool mp, GliederungPosition position, DateTime stichtag)
		{
			if (mp == null) throw new ArgumentNullException("mp");
			if (position == null) throw new ArgumentNullException("position");
			CheckLoadMandant(mp, mandantPgId);
			MandantRechtsform rform = mandantPg.FindRechtsform(stichtag);
			return GetGliederungstext(position, rform == null ? Rechtsformen.Unknown : rform.Rechtsform.RF, LanguageCulture);
		}

		/// <summary>
		/// Lookup order for a culture and a Rechtsform F other than Unknown: Languages[F][culture],
		/// Languages[Unknown][culture], Languages[F] under the empty name,
		/// Languages[Unknown][culture] again, then Languages[Unknown] under the empty name. Without
		/// a culture only F is searched, under the empty name. Gliederungstext is the last resort.
		/// </summary>
		public static string GetGliederungstext(GliederungPosition position, Rechtsformen rechtsform, CultureInfo languageCulture)
		{
			if (position == null) throw new ArgumentNullException("position");
			string text = string.Empty;
			List<Rechtsformen> rlist = new List<Rechtsformen>() { rechtsform };
			// Unknown is added as a second round only when a culture is given, so without a
			// culture the text of Unknown is never consulted.
			if (languageCulture != null && rechtsform != Rechtsformen.Unknown)
				rlist.Add(Rechtsformen.Unknown);
			foreach (Rechtsformen form in rlist)
			{
				if (position.CurrentDaten.Languages.Exists(form))
				{
					if (languageCulture != null)
					{
						text = position.CurrentDaten.Languages[form][languageCulture.Name];
						if (!string.IsNullOrEmpty(text))
							return text;
						if (form != Rechtsformen.Unknown)
							text = position.CurrentDaten.Languages[Rechtsformen.Unknown][languageCulture.Name];
					}
					if (!string.IsNullOrEmpty(text))
						return text;
					text = position.CurrentDaten.Languages[form][string.Empty];
					if (!string.IsNullOrEmpty(text))
						return text;
				}
			}
			return position.CurrentDaten.Gliederungstext;
		}

		/// <summary>
		/// Zero is always valid. For the Credit category only a positive Bew value or a negative
		/// Gwv value is rejected. Otherwise a negative value is rejected for Aktiva and Gwv, and a
		/// positive one for Passiva and Bew.
		/// </summary>
		private static bool ValidWechselkontoWert(XBRLCategoryTypes? category, GliederungBereich bereich, decimal wert)
		{
			if (category == XBRLCategoryTypes.Credit)
			{
				if (bereich == GliederungBereich.Bew && wert > 0.0M)
					return false;
				else if (bereich == GliederungBereich.Gwv && wert < 0.0M)
					return false;
				return true;
			}
			if (bereich == GliederungBereich.Aktiva && wert < 0.0M)
				return false;
			if (bereich == GliederungBereich.Passiva && wert > 0.0M)
				return false;
			if (bereich == GliederungBereich.Bew && wert > 0.0M)
				return false;
			if (bereich == GliederungBereich.Gwv && wert < 0.0M)
				return false;
			return true;
		}

		/// <summary>
		/// Each nonzero value of an account under the position is booked to every DavonPosition of
		/// that account that passes the BilRUG and Anzeige filters. Totals are kept per
		/// DavonPosition id. Example: two accounts with 100 and -100 on the same id add up to 0, so
		/// that id is left out of the result.
		/// </summary>
		public Dictionary<DavonPositionen, decimal> GetDavonPositionen(Rechtsformen rechtsform, DateTime stichtag, CalcZeitraum zeitraum, GliederungPosition position)
		{
			if (!zeitraum.IsValid)
				throw new ArgumentException("Ungültigen Zeitraum angegeben.", "zeitraum");
			if (position == null)
				throw new ArgumentNullException("position");
			if (!IsLoaded(zeitraum))
				throw new InvalidOperationException("Der angegebene Zeitraum wurde noch nicht berechnet.");

			Dictionary<long, decimal> wertListe = new Dictionary<long, decimal>();
			Dictionary<long, DavonPositionen> dpListe = new Dictionary<long, DavonPositionen>();

			// Only the period's Mandant is passed as a Konso id when KonsoOrgValues is set and
			// MandantId is positive; otherwise null goes to GetKontenInternal.
			long[] konsoIds = zeitraum.KonsoOrgValues && zeitraum.MandantId > 0 ? new long[] { zeitraum.MandantId } : null;
			foreach (CalcKonto calcKonto in GetKontenInternal(stichtag, position, konsoIds).Values)
			{
				Sachkonto sKonto = calcKonto.Konto as Sachkonto;
				if (sKonto == null || sKonto.CurrentDaten.DavonPositionen.Count == 0)
					continue;
				decimal wert = GetWertKonto(stichtag, zeitraum, calcKonto);
				if (wert == 0.0m)
					continue;
				foreach (var davonPos in sKonto.CurrentDaten.DavonPositionen)
				{
					// BilRUG True applies only to BilRUG outlines and False only to others, while
					// any other setting applies to both.
					if (davonPos.BilRUG == BooleanDefaultable.True && !position.Gliederung.IsBilRUG)
						continue;
					if (davonPos.BilRUG == BooleanDefaultable.False && position.Gliederung.IsBilRUG)
						continue;

					bool zuordnung = false;

					// Unbekannt matches every Bereich. An Anzeige value not listed leaves
					// zuordnung false, so the DavonPosition is skipped.
					switch (davonPos.GetAnzeige(rechtsform))
					{
						case Anzeigebereiche.Aktiva: zuordnung = position.Bereich == GliederungBereich.Aktiva; break;
						case Anzeigebereiche.AktivaPassiva: zuordnung = position.Bereich == GliederungBereich.Aktiva || position.Bereich == GliederungBereich.Passiva; break;
						case Anzeigebereiche.AktivaPnL: zuordnung = position.Bereich == GliederungBereich.Aktiva || position.Bereich == GliederungBereich.Bew || position.Bereich == GliederungBereich.Gwv; break;
						case Anzeigebereiche.BewGwv: zuordnung = position.Bereich == GliederungBereich.Bew || position.Bereich == GliederungBereich.Gwv; break;
						case Anzeigebereiche.Unbekannt: zuordnung = true; break;
						case Anzeigebereiche.Passiva: zuordnung = position.Bereich == GliederungBereich.Passiva; break;
						case Anzeigebereiche.PassivaPnL: zuordnung = position.Bereich == GliederungBereich.Passiva || position.Bereich == GliederungBereich.Bew || position.Bereich == GliederungBereich.Gwv; break;
					}

					if (!zuordnung)
						continue;

					// The first DavonPositionen object seen for an id is the one used as the key
					// in the returned dictionary.
					if (!dpListe.ContainsKey(davonPos.Id))
						dpListe.Add(davonPos.Id, davonPos);
					if (!wertListe.ContainsKey(davonPos.Id))
						wertListe.Add(davonPos.Id, wert);
					else
						wertListe[davonPos.Id] += wert;
				}
			}

			Dictionary<DavonPositionen, decimal> retVal = new Dictionary<DavonPositionen, decimal>();
			foreach (long id in wertListe.Keys)
			{
				if (wertListe[id] == 0)
					continue;
				retVal.Add(dpListe[id], wertListe[id]);
			}
			return retVal;
		}

		/// <summary>
		/// Pseudo-Xbrl-Werte für die angegebenen Positionen erzeugen.
		/// </summary>
		/// <param name="positionen">Positionen, für die die Werte erzeugt werden sollen</param>
		/// <param name="laufwerk">Laufwerk auf dem der Mandant liegt, für den der Aufruf erfolgt </param> 
		/// <param name="rechtsform">Details zur Rechtsform des Mandanten/Konzern/Organkreis</param>
		/// <param name="program">Xbrl-Programm zur Prüfung der Verwendbarkeit des Xbrl-Schlüssels</param>      
		/// <returns><see cref="XbrlValues"/> der Posittionen <paramref name="positionen"/></returns>  
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static XbrlValues CreateXbrlPseudo(string laufwerk, XbrlPositionen positionen, MandantRechtsform rechtsform, XbrlPrograms program, DateTime stichtag)
		{
			Rechtsform rform = null;
			List<XBRLBranche> xbrlBranchen = new List<XBRLBranche>();
			if (rechtsform != null)
			{
				if (rechtsform.Rechtsform == null && rechtsform.RechtsformId > 0)
				{
					// Rechtsform muss man bei Konzern/Organkreis laden
					bool changed = rechtsform.Changed;
					using (ManagerPool mp = new ManagerPool(laufwerk))
					{
						rechtsform.Rechtsform = mp.GetManager<RechtsformManager>().LoadRechtsform(rechtsform.RechtsformId);
					}
					rechtsform.Changed = changed;
				}
				rform = rechtsform.Rechtsform;

				if (!String.IsNullOrEmpty(rechtsform.XbrlBranche))
				{
					// Codes that GetXbrlBranche does not resolve are skipped, and duplicates are
					// added only once.
					foreach (string strXbrlBranche in rechtsform.XbrlBranche.Split(' '))
					{
						var branche = XBRLBranche.GetXbrlBranche(strXbrlBranche.Trim());
						if (branche != null && !xbrlBranchen.Contains(branche))
							xbrlBranchen.Add(branche);
					}
				}
			}
			return XbrlValues.CreatePseudoValues(positionen.Xbrls, program, stichtag, rform, xbrlBranchen);
		}

		/// <summary>
		/// Cache dieses <see cref="GliederungCalculator"/> leeren.
		/// Nach dem Aufruf ist kein Zeitraum mehr als berechnet markiert.
		/// </summary>
		public void ClearCache()
		{
			// Each period's dictionary is emptied in place rather than removed, so the outer
			// dictionary is not changed while its keys are enumerated.
			foreach (CalcZeitraum zeitraum in cachedWerte.Keys)
			{
				cachedWerte[zeitraum].Clear();
			}
			cachedKontenHgb.Clear();
			cachedKontenXbrl.Clear();
		}

		/// <summary>
		/// Kümmert sich um die Erstellung des Workbooks.
		/// </summary>
		private void CheckCreateWorkbook()
		{
			// The workbook is created once and then reused. Background and automatic calculation
			// are off, so only the explicit Calculate in GetFormelWertHgb computes results. The
			// two Ausblenden functions are registered so that parsed formulas can call them.
			if (workbook == null)
			{
				workbook = SpreadsheetGear.Factory.GetWorkbook(CultureInfo.CurrentCulture);
				workbook.WorkbookSet.BackgroundCalculation = false;
				workbook.WorkbookSet.Calculation = SpreadsheetGear.Calculation.Manual;
				workbook.WorkbookSet.Add(new FuncAusblenden_Bericht(this));
				workbook.WorkbookSet.Add(new FuncAusblenden_Immer());
			}
		}

		/// <summary>
		/// Wert einer Position zum angegebenen Stichtag
		/// </summary>
		/// <param name="position">Wert dieser Position ermitteln</param>
		/// <param name="stichtag">Stichtag</param>
		/// <returns>Wert der Position zum Stichtag</returns>
		public decimal GetWert(DateTime stichtag, CalcZeitraum zeitraum, GliederungPosition position)
		{
			// Positions without accounts get no fallback to GetWertOberposition here.
			return GetWert(stichtag, zeitraum, position, false);
		}

		/// <summary>
		/// The period must be valid and already loaded. counter is the factor used for
		/// Vorzeichenwechsel.
		/// </summary>
		internal decimal GetWert(DateTime stichtag, CalcZeitraum zeitraum, GliederungPosition position, bool wertAuchFuerOberpositionLiefern)
		{
			int counter = -1;
			if (!zeitraum.IsValid)
				throw new ArgumentException("Ungültigen Zeitraum angegeben.", "zeitraum");
			if (position == null)
				throw new ArgumentNullException("position");
			if (!IsLoaded(zeitraum))
				throw new InvalidOperationException("Der angegebene Zeitraum wurde noch nicht berechnet.");

			// ubpHandling is true when the flag is set and the next position in the list is
			// deeper, so the position has children. Such values skip the cache on read and on
			// write, because they may come from GetWertOberposition.
			bool ubpHandling = false;
			if (wertAuchFuerOberpositionLiefern)
			{
				int idx = position.Gliederung.GetPositionen().IndexOf(position);
				if (idx < (position.Gliederung.GetPositionen().Count - 1))
					ubpHandling = position.Gliederung.GetPositionen()[idx + 1].Ebene > position.Ebene;
			}

			decimal? cVal = null;
			// CacheInAktiv switches the cache off. The key includes ignoreFlags, and a cached null
			// is returned as 0.
			if (!CacheInAktiv && !ubpHandling && cachedWerte[zeitraum].TryGetValue(new CacheKey(position, ignoreFlags), out cVal))
				return cVal ?? 0.0M;

			var glCurr = position.Gliederung;

			// Hidden positions return 0 before the caching step, so no value is stored for them.
			var vis = IsVisible(position, stichtag);
			if (vis != null && vis == false)
				return 0.0M;

			bool valueByAccount = false;
			switch (position.CurrentDaten.Positionstyp)
			{
				// Walks backwards from the position and adds the values of valid earlier
				// positions. It stops at a different Bereich, where Bew and Gwv count as one, at a
				// shallower Ebene, or at a Summenzeile other than types II and XI. Example: the
				// list is level 1 heading, A=10, B=5, then this position, all in Aktiva: B and A
				// are added to give 15, and the walk stops at the heading.
				case GliederungPositionstyp.UeberschriftI:
				case GliederungPositionstyp.UeberschriftII:
				case GliederungPositionstyp.UeberschriftXI:
				#region
				{
					var plist = glCurr.GetPositionen();
					int idx = plist.IndexOf(position);
					cVal = 0.0M;
					GliederungBereich bereich = position.Bereich;

					for (int i = idx - 1; i >= 0; i--)
					{
						GliederungPosition pos = plist[i];
						GliederungBereich refereich = pos.Bereich;
						if (refereich != bereich
							&& ((bereich != GliederungBereich.Bew && bereich != GliederungBereich.Gwv) || (refereich != GliederungBereich.Bew && refereich != GliederungBereich.Gwv)))
							break;
						if (pos.Ebene < position.Ebene)
							break;
						if (pos.IsSummenzeile
							&& pos.CurrentDaten.Positionstyp != GliederungPositionstyp.UeberschriftII
							&& pos.CurrentDaten.Positionstyp != GliederungPositionstyp.UeberschriftXI)
							break;

						if (!ValidSumPosition(position.Bereich, position.CurrentDaten.Positionstyp, pos, false, false))
							continue;
						cVal += GetWert(stichtag, zeitraum, pos);
					}
					break;
				}
				#endregion
				case GliederungPositionstyp.UeberschriftVIII:
				#region
				{
					// The Aktiva total plus the value of the first XIII position that is not
					// hidden; a null visibility counts as visible.
					cVal = GetSummeBereich(glCurr, stichtag, zeitraum, GliederungBereich.Aktiva);					
					
					GliederungPosition findposi = null;
					foreach (var pos in glCurr.GetPositionen())
					{
						if (pos.CurrentDaten.Positionstyp != GliederungPositionstyp.UeberschriftXIII)
							continue;
						if (this.IsVisible(pos, stichtag).GetValueOrDefault(true))
						{
							findposi = pos;
							break;
						}
					}
					cVal += findposi == null ? 0.0M : GetWert(stichtag, zeitraum, findposi);
					break;
				}
				#endregion
				case GliederungPositionstyp.UeberschriftIX:
				#region
				{
					// Mirrors the type VIII case, with the Passiva total and the first XII
					// position that is not hidden.
					cVal = GetSummeBereich(glCurr, stichtag, zeitraum, GliederungBereich.Passiva);

					GliederungPosition findposi = null;
					foreach (var pos in glCurr.GetPositionen())
					{
						if(pos.CurrentDaten.Positionstyp != GliederungPositionstyp.UeberschriftXII)
							continue;
						if (this.IsVisible(pos, stichtag).GetValueOrDefault(true))
						{
							findposi = pos;
							break;
						}
					}
					cVal += findposi == null ? 0.0M : GetWert(stichtag, zeitraum, findposi);
					break;
				}
				#endregion
				case GliederungPositionstyp.UeberschriftX:
					cVal = GetSummeBereich(glCurr, stichtag, zeitraum, GliederungBereich.Gwv) + GetSummeBereich(glCurr, stichtag, zeitraum, GliederungBereich.Bew);
					break;
				// XVII keeps only a negative or zero result and XVIII only a positive or zero one.
				// Example: Gwv 30 plus Bew -50 is -20, so XVII gets -20 and XVIII gets 0.
				case GliederungPositionstyp.UeberschriftXVII:
					cVal = GetSummeBereich(glCurr, stichtag, zeitraum, GliederungBereich.Gwv) + GetSummeBereich(glCurr, stichtag, zeitraum, GliederungBereich.Bew);
					if (cVal > 0.0M)
						cVal = 0.0M;
					break;
				case GliederungPositionstyp.UeberschriftXVIII:
					cVal = GetSummeBereich(glCurr, stichtag, zeitraum, GliederungBereich.Gwv) + GetSummeBereich(glCurr, stichtag, zeitraum, GliederungBereich.Bew);
					if (cVal < 0.0M)
						cVal = 0.0M;
					break;
				case GliederungPositionstyp.UeberschriftXV:
					cVal = GetSummeBereich(glCurr, stichtag, zeitraum, GliederungBereich.Bew);
					break;
				case GliederungPositionstyp.UeberschriftXVI:
					cVal = GetSummeBereich(glCurr, stichtag, zeitraum, GliederungBereich.Gwv);
					break;
				case GliederungPositionstyp.Passivtausch:
					cVal = GetSummeBereich(glCurr, stichtag, zeitraum, GliederungBereich.Ergebnisverwendung);
					break;
				case GliederungPositionstyp.Aktivtausch:
					cVal = GetSummeBereich(glCurr, stichtag, zeitraum, GliederungBereich.Ergebnissicherung);
					break;
				// Set only when the Aktiva total exceeds the Passiva total, otherwise it stays
				// null and 0 is returned. Example: 120 against 100 gives XII 20, while XIII stays
				// null.
				case GliederungPositionstyp.UeberschriftXII:
				{
					decimal verlust = GetSummeBereich(glCurr, stichtag, zeitraum, GliederungBereich.Aktiva);
					decimal ertrag = GetSummeBereich(glCurr, stichtag, zeitraum, GliederungBereich.Passiva);
					if (verlust > ertrag)
						cVal = verlust - ertrag;
					break;
				}
				case GliederungPositionstyp.UeberschriftXIII:
				{
					decimal verlust = GetSummeBereich(glCurr, stichtag, zeitraum, GliederungBereich.Aktiva);
					decimal ertrag = GetSummeBereich(glCurr, stichtag, zeitraum, GliederungBereich.Passiva);
					if (ertrag > verlust)
						cVal = ertrag - verlust;
					break;
				}
				case GliederungPositionstyp.UeberschriftXXI:
					cVal = GetKapitalfehlbetrag(glCurr, stichtag, zeitraum);
					break;
				case GliederungPositionstyp.None: // this version's account position (GliederungPositionDaten.IsKontenAllowed)
				case GliederungPositionstyp.Konto:
				case GliederungPositionstyp.Spalte:
				#region
				{
					// Konto and None positions with FormelErlauben are computed from their
					// formula, while Spalte always uses its accounts.
					if (position.CurrentDaten.Positionstyp != GliederungPositionstyp.Spalte
						&& position.CurrentDaten.FormelErlauben)
					{
						cVal = GetFormelWertHgb(stichtag, zeitraum, position, position.CurrentDaten.Formel);
					}
					else
					{
						long[] konsoIds = null;
						if (zeitraum.KonsoOrgValues && zeitraum.MandantId > 0)
							konsoIds = new long[] { zeitraum.MandantId };
						var calcKontoDict = GetKontenInternal(stichtag, position, konsoIds);
						if (calcKontoDict.Count > 0)
						{
							valueByAccount = true;
							// Wert wird nach Konten rein konsolidiert, wenn ZR "KonsoOrgValues" false ist --> nur beim Aufruf der Bilanzen im Menü 'Rechnungswesen'
							// Wert wird exkl. "Konso-Konten" konsolidiert (bzw. inkl. Org-Konten) wenn ZR "KonsoOrgValues" true und die MandantId gesetzt ist --> für alle anderen Aufrufe der Bilanz
							// Wert wird inkl. "Konso-Konten" konsolidiert (bzw. exkl. Org-Konten) wenn ZR "KonsoOrgValues" false und die MandantId <=0 ist (z.B. Aufruf über Rechnungswesen->Bilanz->AddIn)
							//          im AddIn muß aber auch die Konsoliedrung exkl. Org-Konten funktionieren, d.h. es muss immer der Wert übergeben werden der im Konzernabschluss verwendet werden soll
							cVal = 0.0M;
							foreach (CalcKonto calkKonto in calcKontoDict.Values)
							{
								// An account counts when it has KonsMandantId 0 and KonsoOrgValues
								// is off, or when its KonsMandantId equals the period's MandantId.
								// Example: KonsoOrgValues off and MandantId 0 include exactly the
								// accounts with KonsMandantId 0.
								if ((!zeitraum.KonsoOrgValues && calkKonto.KonsMandantId == 0)
									|| zeitraum.MandantId == calkKonto.KonsMandantId)
								{
									cVal += GetWertKonto(stichtag, zeitraum, calkKonto);
								}
							}
						}
						else if (wertAuchFuerOberpositionLiefern) // wenn keine konkreten Konten hinterlegt sind
						{
							// Without accounts and without the flag, cVal stays null and the
							// position is worth 0.
							cVal = GetWertOberposition(position, stichtag, zeitraum);
						}
					}
					break;
				}
				#endregion
			}

			// The sign flip only applies to values not taken from accounts. Example: a formula
			// result of 50 becomes -50.
			if (!valueByAccount && cVal != null && cVal.Value != 0.0M
				&& position.CurrentDaten.Vorzeichenwechsel)
			{
				cVal *= counter;
			}

			// Applied after the sign flip. Ertrag keeps only zero or negative values and Aufwand
			// only zero or positive ones.
			switch (position.CurrentDaten.WertUebernahme)
			{
				case GliederungWertUebernahme.Ertrag:
					if (cVal != null && cVal.Value > 0.0M)
						cVal = 0.0M;
					break;
				case GliederungWertUebernahme.Aufwand:
					if (cVal != null && cVal.Value < 0.0M)
						cVal = 0.0M;
					break;
				default:
					break;
			}

			// The result is stored even when null, and an existing entry for the key is
			// overwritten.
			if (!CacheInAktiv && !ubpHandling)
			{
				CacheKey ck = new CacheKey(position, ignoreFlags);
				if (!cachedWerte[zeitraum].ContainsKey(ck))
				{
					cachedWerte[zeitraum].Add(ck, cVal);
				}
				else
				{
					cachedWerte[zeitraum][ck] = cVal;
				}
			}

			return cVal ?? 0.0M;
		}

		/// <summary>
		/// The parser turns the formula into a spreadsheet expression, which is written into the
		/// first cell of the first sheet and calculated. A double result is converted. An error
		/// value or an exception is reported through OnFormelError and yields 0, and so does any
		/// other result type. An empty parsed formula returns 0 without creating the workbook.
		/// </summary>
		private decimal GetFormelWertHgb(DateTime stichtag, CalcZeitraum zeitraum, GliederungPosition position, string formel)
		{
			// Aufruf von Formeln
			decimal fval = 0.0M;
			formel = new GliederungFormelParserCalc(position, this, stichtag, zeitraum, formel).ParseFormel();
			if (!string.IsNullOrEmpty(formel))
			{
				CheckCreateWorkbook();
				var range = workbook.Worksheets[0].Cells[0, 0];
				// The cell is cleared first, so if setting the formula throws, the previous call's
				// result cannot be read again.
				range.Value = null;
				try
				{
					range.Formula = "=" + formel;
					workbook.WorkbookSet.Calculate();
					if (range.Value is SpreadsheetGear.ValueError)
						OnFormelError(new FormelErrorEventArgs(position, range.Value.ToString().ToUpper()));
					else if (range.Value is double)
						fval = Convert.ToDecimal(range.Value);
				}
				catch (Exception ex)
				{
					OnFormelError(new FormelErrorEventArgs(position, ex.Message));
				}
			}
			return fval;
		}
	}
}
