/*
 * Builds a Gliederung (a structure of positions) from a stored Bilanz or BWA evaluation definition
 * that AuswertungManager loads from the client or archive database. CreateGliederung is the entry
 * point. It loads the evaluation and caches it by number, creates one position per source position
 * with a derived number, and hands each one to CheckPositionBilanz or CheckPositionBWA. Those
 * methods copy the settings and, through CheckKonten, the accounts, and they record formulas,
 * structure-change targets and swap accounts in dictionaries. Later passes resolve those records
 * once every position exists: FormelConverter rewrites the formulas, and swap accounts are paired.
 * The instance keeps state across calls, so gliederung is replaced on each call, while archive
 * accounts and account mappings are loaded on first need and then reused.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using Vallalia.COM.Interop.AccessObjects;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Diagnostics;
using Vallalia.Stamm;
using Vallalia.Stamm.Gliederungen;
using Vallalia.Stamm.Gliederungen.VBA;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// An instance is bound either to a client (mandantId &gt; 0) or to an archive, and the
	/// constructor rejects both other combinations; that choice decides which database
	/// CreateVbConnection opens and whether CheckKonten adds archive-derived accounts.
	/// </summary>
	public class AccessGliederungImportManager
	{
		/// <summary>
		/// CreateGliederung acts on Bilanz and BWA only; its type switches have no branch for None.
		/// </summary>
		[TypeConverter(typeof(DescriptiveEnumConverter))]
		public enum Gliederungstyp
		{
			[Description("Keiner")]
			None = 0,
			Bilanz = 1,
			BWA = 2
		}

		/// <summary>
		/// Rewrites a source position's Rechenformel so that row references become "{Nummer}"
		/// placeholders of the new structure. It looks positions up by their source ID through
		/// FindPositionVb, so it is only meaningful after every position has been added and has had
		/// its VbId set.
		/// </summary>
		private class FormelConverter
		{
			private readonly Gliederung gliederung;

			private readonly PositionBase vbPos;

			private readonly bool isBilanz;

			internal FormelConverter(Gliederung gliederung, PositionBase vbPos)
			{
				this.gliederung = gliederung;
				this.vbPos = vbPos;
				// The runtime type picks the formula syntax; anything that is not a PositionBilanz
				// is later cast to PositionBWA.
				this.isBilanz = this.vbPos is PositionBilanz;
			}

			public string ConvertFormel()
			{
				if (this.isBilanz)
				{
					// Bilanz references are a lowercase "z" followed by digits, e.g. "z12+z15";
					// each one is replaced by the Nummer of the position whose VbId is 12 or 15,
					// and unresolved references stay as written.
					Regex regex = new Regex("(?'zId'z[0-9]+)");
					return regex.Replace(((PositionBilanz)this.vbPos).Rechenformel, new MatchEvaluator(this.ConvertFormelMatch));
				}
				// BWA references are wrapped in pipes, e.g. "|Z7|"; after substitution the BWA
				// formula additionally gets brackets that force strict left-to-right evaluation.
				Regex regex2 = new Regex("(?'zId'\\|Z[0-9]+\\|)");
				string text = regex2.Replace(((PositionBWA)this.vbPos).Rechenformel, new MatchEvaluator(this.ConvertFormelMatch));
				int openBracketCounter = 0;
				// Each operator followed by one or more non-operator characters gets a closing
				// bracket appended, and the count of such matches is prepended as opening
				// brackets. Example: "{100}+{200}*{300}" has 2 matches, "+{200}" and "*{300}",
				// which gives "(({100}+{200})*{300})".
				Regex regex3 = new Regex("(?'Op'\\+|\\-|\\*|\\/)(?'Chr'[^\\+|\\-|\\*|\\/]{1,})");
				text = regex3.Replace(text, delegate(Match m)
				{
					if (!m.Success || !m.Groups["Op"].Success || !m.Groups["Chr"].Success)
					{
						return m.Value;
					}
					openBracketCounter++;
					return m.Groups["Op"].Value + m.Groups["Chr"].Value + ")";
				});
				if (openBracketCounter > 0)
				{
					// Trailing operators have no operand and so got no bracket; they are cut off,
					// e.g. "{100}+{200}-" ends as "({100}+{200})". This trim only runs when at
					// least one bracket was added.
					Regex regex4 = new Regex("(\\+|\\-|\\*|\\/)*$");
					text = regex4.Replace(text, string.Empty);
					text = new string('(', openBracketCounter) + text;
				}
				return text;
			}

			/// <summary>
			/// Turns one reference match into "{Nummer}". For Bilanz, Substring(1) drops the "z";
			/// for BWA, Substring(2, Length - 3) drops "|Z" and the closing "|", so "|Z7|" (length
			/// 4) yields "7". A BWA reference to an unknown row becomes "0", while an unknown
			/// Bilanz reference or any unparsable number keeps the original text.
			/// </summary>
			private string ConvertFormelMatch(Match match)
			{
				if (match.Success && match.Groups["zId"].Success)
				{
					if (this.isBilanz)
					{
						if (int.TryParse(match.Groups["zId"].Value.Substring(1), out var result))
						{
							GliederungPosition gliederungPosition = this.gliederung.FindPositionVb(result);
							if (gliederungPosition != null)
							{
								return "{" + ((GliederungPosBase)gliederungPosition).Nummer + "}";
							}
						}
					}
					else if (int.TryParse(match.Groups["zId"].Value.Substring(2, match.Groups["zId"].Value.Length - 3), out var result2))
					{
						GliederungPosition gliederungPosition2 = this.gliederung.FindPositionVb(result2);
						if (gliederungPosition2 != null)
						{
							return "{" + ((GliederungPosBase)gliederungPosition2).Nummer + "}";
						}
						return "0";
					}
				}
				return match.Value;
			}
		}

		/// <summary>
		/// Drive or base path passed to every database connection and manager created here.
		/// </summary>
		private readonly string laufwerk;

		private readonly ArchivKennzeichnen archiv;

		private readonly long mandantId;

		private readonly int mandantNr;

		/// <summary>
		/// The structure being built; replaced on each CreateGliederung call, and FormelConverter
		/// reads it to resolve references.
		/// </summary>
		private Gliederung gliederung;

		/// <summary>
		/// Digit count of the archive chart of accounts; it stays 0 until loading succeeds, and
		/// while it is 0 CheckKonten adds no archive-derived accounts.
		/// </summary>
		private uint vbArchivStellenSachkonten;

		/// <summary>
		/// Archive accounts, loaded once on first need in CheckKonten and reused for later
		/// positions and calls.
		/// </summary>
		private Konten vbArchivKonten;

		/// <summary>
		/// Index used by CheckKonten to find a structure account by chart number and account
		/// number.
		/// </summary>
		private readonly Sachkonten kontenindizes;

		/// <summary>
		/// Evaluations cached by number only, so a Bilanz and a BWA with the same number overwrite
		/// each other; CreateGliederung reloads when the cached kind does not match.
		/// </summary>
		private readonly Dictionary<uint, AuswertungBase> auswDict;

		/// <summary>
		/// Account id mapped to its (chart number, account number) pairs from the Stichtag archive;
		/// loaded lazily in CheckKonten and used when the index has no match.
		/// </summary>
		private Dictionary<long, List<KeyValuePair<long, string>>> ktoZuords;

		/// <summary>
		/// Exactly one of archiv and mandantId must be given, otherwise an ArgumentException is
		/// thrown; mandantNr selects the client database in CreateVbConnection.
		/// </summary>
		public AccessGliederungImportManager(int mandantNr, long mandantId, Sachkonten kontenindizes, ArchivKennzeichnen archiv, string laufwerk)
		{
			if (archiv == ArchivKennzeichnen.None && mandantId <= 0)
			{
				throw new ArgumentException("Es wurde weder ein Mandant noch ein Archiv angegeben.");
			}
			if (archiv != 0 && mandantId > 0)
			{
				throw new ArgumentException("Es wurde ein Mandant und ein Archiv angegeben.");
			}
			this.mandantNr = mandantNr;
			this.mandantId = mandantId;
			this.kontenindizes = kontenindizes;
			this.archiv = archiv;
			this.laufwerk = laufwerk;
			this.auswDict = new Dictionary<uint, AuswertungBase>();
		}

		/// <summary>
		/// Opens the client database for mandantNr when no archive is set, otherwise the archive
		/// database; callers own the connection and dispose it.
		/// </summary>
		private VallaliaDbConnection CreateVbConnection()
		{
			if (this.archiv == ArchivKennzeichnen.None)
			{
				return new VallaliaDbConnection(this.laufwerk, VallaliaDbTypEnum.VBBase, (uint)this.mandantNr, true);
			}
			return new VallaliaDbConnection(this.laufwerk, VallaliaDbTypEnum.Archiv, true);
		}

		/// <summary>
		/// With mitKonten false, CheckKonten is never called, so positions get no accounts and no
		/// swap accounts. The dictionaries declared here are filled per position and resolved after
		/// the loop, because formulas and structure changes may point at positions created later.
		/// </summary>
		public Gliederung CreateGliederung(uint auswertungNr, Gliederungstyp typ, bool mitKonten)
		{
			AuswertungBase auswBaseData = null;
			PositionBaseCollection<PositionBase> auswPosBaseData = null;
			Dictionary<GliederungPosition, PositionBase> rechenformelSet = new Dictionary<GliederungPosition, PositionBase>();
			Dictionary<GliederungPosition, PositionBase> gliederungswechselSet = new Dictionary<GliederungPosition, PositionBase>();
			Dictionary<long, List<GliederungPosition>> wechselkontenSet;
			switch (typ)
			{
			case Gliederungstyp.Bilanz:
				// The cached entry is reused only if it exists for this number and is of the
				// matching kind; otherwise it is loaded and overwrites the cache slot.
				if (!this.auswDict.TryGetValue(auswertungNr, out auswBaseData) || !(auswBaseData is AuswertungBilanz))
				{
					using (VallaliaDbConnection cnn2 = this.CreateVbConnection())
					{
						auswBaseData = AuswertungManager.GetBilanzAuswertung(this.laufwerk, cnn2, auswertungNr);
					}
					this.auswDict[auswertungNr] = auswBaseData;
				}
				// Wrapping the positions in a collection tied to the evaluation also gives access
				// to its Zuordnungen, which CheckKonten uses for account ordering and swap flags.
				auswPosBaseData = new PositionBaseCollection<PositionBase>(auswBaseData);
				auswPosBaseData.AddRange(((AuswertungBilanz)auswBaseData).Positionen.ToArray());
				break;
			case Gliederungstyp.BWA:
				if (!this.auswDict.TryGetValue(auswertungNr, out auswBaseData) || !(auswBaseData is AuswertungBWA))
				{
					using (VallaliaDbConnection cnn = this.CreateVbConnection())
					{
						auswBaseData = AuswertungManager.GetBWAAuswertung(this.laufwerk, cnn, auswertungNr);
					}
					this.auswDict[auswertungNr] = auswBaseData;
				}
				auswPosBaseData = new PositionBaseCollection<PositionBase>(auswBaseData);
				auswPosBaseData.AddRange(((AuswertungBWA)auswBaseData).Positionen.ToArray());
				break;
			}
			if (this.archiv == ArchivKennzeichnen.None)
			{
				// A client-bound instance creates a client-owned structure, and an archive-bound
				// instance creates one owned by the archive.
				this.gliederung = new Gliederung(this.mandantId);
			}
			else
			{
				this.gliederung = new Gliederung(this.archiv);
			}
			((ISupportInitialize)this.gliederung).BeginInit();
			this.gliederung.VbNummer = (int)auswertungNr;
			this.gliederung.VbArt = ((typ == Gliederungstyp.Bilanz) ? GliederungsArt.Bilanz : GliederungsArt.BWA);
			this.gliederung.Typ = ((typ == Gliederungstyp.Bilanz) ? Vallalia.Gliederungstyp.Bilanz : Vallalia.Gliederungstyp.BWA);
			// Source codes 1 to 3 select a balance check, and any other value means no check.
			switch (auswBaseData.Kontenpruefung)
			{
			case 1u:
				this.gliederung.Kontenpruefung = GliederungKontenPruefung.DebitCreditBalance;
				break;
			case 2u:
				this.gliederung.Kontenpruefung = GliederungKontenPruefung.DebitBalance;
				break;
			case 3u:
				this.gliederung.Kontenpruefung = GliederungKontenPruefung.CreditBalance;
				break;
			default:
				this.gliederung.Kontenpruefung = GliederungKontenPruefung.None;
				break;
			}
			this.gliederung.Nummer = (int)auswertungNr;
			this.gliederung.Bezeichnung = auswBaseData.Bezeichnung;
			// Year-end and month-end closings both map to Monat; any other closing kind leaves
			// Abschlussart unchanged.
			switch (auswBaseData.AbschlussArt)
			{
			case AbschlussArt.Jahresabschluss:
			case AbschlussArt.Monatsabschluss:
				this.gliederung.Abschlussart = Abschlussarten.Monat;
				break;
			case AbschlussArt.Quartalsabschluss:
				this.gliederung.Abschlussart = Abschlussarten.Quartal;
				break;
			}
			wechselkontenSet = new Dictionary<long, List<GliederungPosition>>();
			// Maps each source position to the position created for it; the numbering fallback
			// below reads it to place a BWA row right after its predecessor.
			Dictionary<PositionBase, GliederungPosition> formelCalcBases = new Dictionary<PositionBase, GliederungPosition>();
			for (int i = 0; i < auswPosBaseData.Count; i++)
			{
				PositionBase pos = auswPosBaseData[i];
				// The base number is the source ID, replaced by a non-zero Bilanz
				// Gliederungsposition or by a BWA TextID that parses to more than 1000. It is then
				// scaled by 100: ID 12 gives 1200, and TextID "1050" gives 105000.
				int refPosNr = (int)pos.ID;
				if (pos is PositionBilanz && ((PositionBilanz)pos).Gliederungsposition != 0)
				{
					refPosNr = (int)((PositionBilanz)pos).Gliederungsposition;
				}
				else if (pos is PositionBWA && int.TryParse(((PositionBWA)pos).TextID, out var textID) && textID > 1000)
				{
					refPosNr = textID;
				}
				int newPosNr = refPosNr * 100;
				GliederungPosition gp;
				// On a number clash the position is placed after the previous one. For BWA that is
				// the predecessor's new number + 10; for Bilanz it is the predecessor's base
				// number * 100 + 10. One more step of 10 is tried if that number is also taken,
				// e.g. 1210 and then 1220.
				if (i > 0 && this.gliederung.FindPosition(newPosNr) != null)
				{
					PositionBase prevPos = auswPosBaseData[i - 1];
					refPosNr = (int)prevPos.ID;
					if (prevPos is PositionBilanz && ((PositionBilanz)prevPos).Gliederungsposition != 0)
					{
						refPosNr = (int)((PositionBilanz)prevPos).Gliederungsposition;
					}
					if (prevPos is PositionBWA)
					{
						newPosNr = formelCalcBases[prevPos].Nummer + 10;
						if (this.gliederung.FindPosition(newPosNr) != null)
						{
							newPosNr += 10;
						}
					}
					else
					{
						newPosNr = refPosNr * 100 + 10;
						if (this.gliederung.FindPosition(newPosNr) != null)
						{
							newPosNr += 10;
						}
					}
				}
				// The second argument is the 1-based source index.
				gp = this.gliederung.AddPosition(newPosNr, i + 1);
				formelCalcBases.Add(pos, gp);
				((GliederungPosBase)gp).VbId = (int)pos.ID;
				((GliederungPosDatenBase)gp.CurrentDaten).Gliederungstext = ((!string.IsNullOrEmpty(pos.Gliederungstext)) ? pos.Gliederungstext : " ");
				gp.CurrentDaten.FontStyle = ConvertFontStyle(pos.FontText.Style);
				((GliederungPosDatenBase)gp.CurrentDaten).FontSize = pos.FontText.Size;
				switch (typ)
				{
				case Gliederungstyp.Bilanz:
				{
					PositionBilanz bilanzPos = (PositionBilanz)pos;
					this.CheckPositionBilanz(auswBaseData, auswPosBaseData, gp, bilanzPos, mitKonten, rechenformelSet, gliederungswechselSet, wechselkontenSet);
					break;
				}
				case Gliederungstyp.BWA:
				{
					PositionBWA bwaPos = (PositionBWA)pos;
					this.CheckPositionBWA(auswBaseData, auswPosBaseData, gp, bwaPos, mitKonten, rechenformelSet, wechselkontenSet);
					break;
				}
				}
			}
			// Runs after every position exists, so that FindPositionVb can resolve
			// structure-change targets and formula references by source ID.
			foreach (GliederungPosition position2 in this.gliederung.GetPositionen())
			{
				if (gliederungswechselSet.TryGetValue(position2, out var posAusw))
				{
					if (posAusw is PositionBilanz)
					{
						position2.CurrentDaten.Gliederungswechsel = this.gliederung.FindPositionVb(((PositionBilanz)posAusw).Gliederungswechsel);
					}
				}
				if (rechenformelSet.TryGetValue(position2, out posAusw))
				{
					FormelConverter converter = new FormelConverter(this.gliederung, posAusw);
					((GliederungPosDatenBase)position2.CurrentDaten).Formel = converter.ConvertFormel();
				}
			}
			// An account id recorded in exactly two positions becomes a swap account: in both
			// positions it is flagged and points to the other position. Ids found in one position
			// or in more than two are ignored.
			foreach (long id in wechselkontenSet.Keys)
			{
				if (wechselkontenSet[id].Count != 2)
				{
					continue;
				}
				for (int i2 = 0; i2 < 2; i2++)
				{
					foreach (GliederungPositionDaten item in wechselkontenSet[id][i2].Daten)
					{
						GliederungKonto konto = item.FindKontenzuordnung(id, true);
						if (konto != null)
						{
							((GliederungKonten)konto).Wechselkonto = true;
							konto.WechselkontoPos = ((i2 == 0) ? wechselkontenSet[id][1] : wechselkontenSet[id][0]);
						}
					}
				}
			}
			((ISupportInitialize)this.gliederung).EndInit();
			// Cleared after EndInit so that later lookups see the finished positions.
			this.gliederung.ClearPositionCaches();
			return this.gliederung;
		}

		/// <summary>
		/// Copies Bilanz-specific settings onto the position and registers its formula and
		/// structure-change target for CreateGliederung's second pass. Accounts are only assigned
		/// when mitKonten is true and the position stays a plain line position.
		/// </summary>
		private void CheckPositionBilanz(AuswertungBase auswertung, PositionBaseCollection<PositionBase> auswertungPositionen, GliederungPosition gp, PositionBilanz bilanzPos, bool mitKonten, Dictionary<GliederungPosition, PositionBase> rechenformelSet, Dictionary<GliederungPosition, PositionBase> gliederungswechselSet, Dictionary<long, List<GliederungPosition>> wechselkontenSet)
		{
			// A non-zero Gliederungsposition is also used as TextId, matching the number it gave
			// in CreateGliederung.
			if (bilanzPos.Gliederungsposition != 0)
			{
				((GliederungPosBase)gp).TextId = bilanzPos.Gliederungsposition.ToString();
			}
			((GliederungPosDatenBase)gp.CurrentDaten).Positionsart = GliederungsArt.Bilanz;
			((GliederungPosDatenBase)gp.CurrentDaten).Numerierung = (GliederungNumerierung)bilanzPos.Numerierung;
			((GliederungPosDatenBase)gp.CurrentDaten).NumerierungAnzeigen = !bilanzPos.NummerierungUnterdruecken;
			// This flag overrides the numbering copied above: level 0, not shown.
			if (bilanzPos.NichtWeiterNummerieren)
			{
				((GliederungPosDatenBase)gp.CurrentDaten).Numerierung = 0;
				((GliederungPosDatenBase)gp.CurrentDaten).NumerierungAnzeigen = false;
			}
			((GliederungPosDatenBase)gp.CurrentDaten).WertUebernahmeKonten = GliederungWertUebernahmeKonten.Bewegung;
			((GliederungPosDatenBase)gp.CurrentDaten).DavonPosition = ((!bilanzPos.DavonPositionen) ? GliederungJahresansicht.NormalerText : GliederungJahresansicht.DavonAnzeige);
			((GliederungPosBase)gp).Ebene = (int)bilanzPos.Numerierung;
			((GliederungPosDatenBase)gp.CurrentDaten).FormelErlauben = bilanzPos.Formel;
			((GliederungPosDatenBase)gp.CurrentDaten).Kz100Proz = bilanzPos.Kennzeichen100Prozent;
			if (!string.IsNullOrEmpty(bilanzPos.Infotext))
			{
				((GliederungPosDatenBase)gp.CurrentDaten).Infotext = bilanzPos.Infotext;
			}
			GliederungPositionDaten currentDaten = gp.CurrentDaten;
			GliederungZusatzauswertung zusatzauswertung;
			// Kinds not listed map to Keine.
			switch (bilanzPos.ZusatzauswertungTyp)
			{
			case BilZusatzauswertungsTypen.Kalkulatorisch:
				zusatzauswertung = GliederungZusatzauswertung.Kalkulatorisch;
				break;
			case BilZusatzauswertungsTypen.Neutral:
				zusatzauswertung = GliederungZusatzauswertung.Neutral;
				break;
			case BilZusatzauswertungsTypen.Stille_Reserve:
				zusatzauswertung = GliederungZusatzauswertung.StilleReserve;
				break;
			default:
				zusatzauswertung = GliederungZusatzauswertung.Keine;
				break;
			}
			((GliederungPosDatenBase)currentDaten).Zusatzauswertung = zusatzauswertung;
			// The "Pflicht" variants also mark the position as mandatory (Zwingend); values not
			// listed leave Positionstyp unchanged.
			switch (bilanzPos.Summenzeile)
			{
			case BilanzSummenzeile.Kalkulatorisches_Betriebsergebnis:
				((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp = GliederungPositionstyp.KalkulatorischesBetriebsergebnis;
				break;
			case BilanzSummenzeile.Betriebsnotwendiges_Vermoegen:
				((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp = GliederungPositionstyp.BetriebsnotwendigesVermoegen;
				break;
			case BilanzSummenzeile.Betriebsnotwendiges_Kapital:
				((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp = GliederungPositionstyp.BetriebsnotwendigesKapital;
				break;
			case BilanzSummenzeile.Durchschnittsvermoegenssumme:
				((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp = GliederungPositionstyp.Durchschnittsvermoegenssumme;
				break;
			case BilanzSummenzeile.langsamVerkaeuflich:
				((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp = GliederungPositionstyp.Formel;
				break;
			case BilanzSummenzeile.langsamVerkaeuflichPflicht:
				((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp = GliederungPositionstyp.Formel;
				((GliederungPosDatenBase)gp.CurrentDaten).Zwingend = true;
				break;
			case BilanzSummenzeile.Summe_1:
				((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp = GliederungPositionstyp.Summe1;
				break;
			case BilanzSummenzeile.Summe_2:
				((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp = GliederungPositionstyp.Summe2;
				break;
			case BilanzSummenzeile.Summe_3frei:
				((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp = GliederungPositionstyp.Summe3frei;
				break;
			case BilanzSummenzeile.Anlagespiegel:
				((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp = GliederungPositionstyp.Summe;
				break;
			case BilanzSummenzeile.Anlagespiegel_Pflicht:
				((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp = GliederungPositionstyp.Summe;
				((GliederungPosDatenBase)gp.CurrentDaten).Zwingend = true;
				break;
			case BilanzSummenzeile.Anlagespiegel_Fremdwaehrung:
				((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp = GliederungPositionstyp.AnlagenspiegelFremdwaehrung;
				break;
			case BilanzSummenzeile.Anlagespiegel_EAD:
				((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp = GliederungPositionstyp.AnlagenspiegelUSAJapan;
				break;
			case BilanzSummenzeile.Anlagespiegel_EEA:
				((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp = GliederungPositionstyp.AnlagenspiegelUSAJapanFremdwaehrung;
				break;
			case BilanzSummenzeile.sonstige_Verbindl:
				((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp = GliederungPositionstyp.VerbindlichkeitenRestlaufzeit;
				break;
			case BilanzSummenzeile.sonstige_Verbindl_Pflicht:
				((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp = GliederungPositionstyp.VerbindlichkeitenRestlaufzeit;
				((GliederungPosDatenBase)gp.CurrentDaten).Zwingend = true;
				break;
			}
			// CheckKonten must run before the equity checks, because a position counts as the
			// capital, deficit or surplus row only if it received no accounts.
			if (((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp == GliederungPositionstyp.Zeilenposition)
			{
				if (mitKonten)
				{
					CheckKonten(auswertung, auswertungPositionen, auswertung.Kontenplan, gp, bilanzPos, GliederungWertUebernahmeKonten.Bewegung, wechselkontenSet);
				}
				if (auswertung.GZKapital == bilanzPos.ID && !((GliederungPosDatenBase)gp.CurrentDaten).Kontenzuordnung)
				{
					((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp = GliederungPositionstyp.EigenkapitalIst;
				}
				else if (auswertung.GZJahresfehlbetrag == bilanzPos.ID && !((GliederungPosDatenBase)gp.CurrentDaten).Kontenzuordnung)
				{
					((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp = GliederungPositionstyp.ZuVerrechnendenEigenkapital;
				}
				else if (auswertung.GZJahresueberschuss == bilanzPos.ID && !((GliederungPosDatenBase)gp.CurrentDaten).Kontenzuordnung)
				{
					((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp = GliederungPositionstyp.ZuVerrechnendenEigenkapital;
				}
			}
			// Formula-type rows take their value mode from WertAusGruppensumme; for rows that
			// allow formulas, WertAusRF below overrides it. Values other than Berechnung or
			// Eingabe leave the mode unchanged.
			if (((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp == GliederungPositionstyp.Formel)
			{
				switch (bilanzPos.WertAusGruppensumme)
				{
				case WertUebernahme.Berechnung:
					((GliederungPosDatenBase)gp.CurrentDaten).WertUebernahme = GliederungWertUebernahme.Berechnung;
					break;
				case WertUebernahme.Eingabe:
					((GliederungPosDatenBase)gp.CurrentDaten).WertUebernahme = GliederungWertUebernahme.Eingabe;
					break;
				}
			}
			if (((GliederungPosDatenBase)gp.CurrentDaten).FormelErlauben)
			{
				switch (bilanzPos.WertAusRF)
				{
				case WertUebernahme.Berechnung:
					((GliederungPosDatenBase)gp.CurrentDaten).WertUebernahme = GliederungWertUebernahme.Berechnung;
					break;
				case WertUebernahme.Eingabe:
					((GliederungPosDatenBase)gp.CurrentDaten).WertUebernahme = GliederungWertUebernahme.Eingabe;
					break;
				}
				if (bilanzPos.RechenformelWertInSummeAkPas)
				{
					((GliederungPosDatenBase)gp.CurrentDaten).FormelWertuebernahme = GliederungWertuebernahmeFormel.Ende;
				}
				// Only non-empty formulas on formula-enabled rows are registered; they are
				// converted after all positions exist.
				if (!string.IsNullOrEmpty(bilanzPos.Rechenformel))
				{
					rechenformelSet.Add(gp, bilanzPos);
				}
			}
			// The target is a source ID, resolved in CreateGliederung once all positions exist.
			if (bilanzPos.Gliederungswechsel > 0)
			{
				gliederungswechselSet.Add(gp, bilanzPos);
			}
		}

		/// <summary>
		/// BWA counterpart of CheckPositionBilanz. Its ZeilenArt decides both the value source for
		/// accounts and whether the row becomes a formula row or a mandatory sum.
		/// </summary>
		private void CheckPositionBWA(AuswertungBase auswertung, PositionBaseCollection<PositionBase> auswertungPositionen, GliederungPosition gp, PositionBWA bwaPos, bool mitKonten, Dictionary<GliederungPosition, PositionBase> rechenformelSet, Dictionary<long, List<GliederungPosition>> wechselkontenSet)
		{
			// A non-empty TextID is kept, in line with the numbering CreateGliederung derived from
			// it.
			if (!string.IsNullOrEmpty(bwaPos.TextID))
			{
				((GliederungPosBase)gp).TextId = bwaPos.TextID;
			}
			((GliederungPosDatenBase)gp.CurrentDaten).Positionsart = GliederungsArt.BWA;
			((GliederungPosDatenBase)gp.CurrentDaten).Numerierung = (GliederungNumerierung)bwaPos.Numerierung;
			((GliederungPosDatenBase)gp.CurrentDaten).NumerierungAnzeigen = ((GliederungPosDatenBase)gp.CurrentDaten).Numerierung != 0;
			((GliederungPosDatenBase)gp.CurrentDaten).Vorzeichenwechsel = bwaPos.Vorzeichenwechsel;
			((GliederungPosDatenBase)gp.CurrentDaten).WertUebernahmeKonten = GliederungWertUebernahmeKonten.Bewegung;
			((GliederungPosDatenBase)gp.CurrentDaten).Kz100Proz = bwaPos.Kennzeichen100Prozent;
			if (!string.IsNullOrEmpty(bwaPos.Folgetext))
			{
				((GliederungPosDatenBase)gp.CurrentDaten).Infotext = bwaPos.Folgetext;
			}
			// Blank lines and lines are only set when at least one side is non-zero.
			if (bwaPos.LeerzeilenvorPosition > 0 || bwaPos.LeerzeilennachPosition > 0)
			{
				gp.CurrentDaten.SetLeerzeilen(bwaPos.LeerzeilenvorPosition, bwaPos.LeerzeilennachPosition);
			}
			BWALinienTyp linienTypVor = PositionBWA.GetLinienTyp(bwaPos.LinievorPosition);
			BWALinienTyp linienTypNach = PositionBWA.GetLinienTyp(bwaPos.LinienachPosition);
			if (linienTypVor != 0 || linienTypNach != 0)
			{
				// GetLinienTyp is applied twice, first from the source code to BWALinienTyp and
				// then from that to the structure's line type.
				gp.CurrentDaten.SetLinien(PositionBWA.GetLinienTyp(linienTypVor), PositionBWA.GetLinienTyp(linienTypNach));
			}
			// Bewegung is the default. Rechenformel only enables formulas; Rohertrag and Blockende
			// become mandatory sums, which also excludes them from accounts below; Blockende_STK
			// and unlisted kinds change nothing.
			GliederungWertUebernahmeKonten wert = GliederungWertUebernahmeKonten.Bewegung;
			switch (bwaPos.ZeilenArt)
			{
			case BWAZeilenArt.Umsatzerloese:
				wert = GliederungWertUebernahmeKonten.Umsatzerloese;
				break;
			case BWAZeilenArt.Bewegung:
			case BWAZeilenArt.BewegungSTK:
				wert = GliederungWertUebernahmeKonten.Bewegung;
				break;
			case BWAZeilenArt.RHB_StartG_EndG:
				wert = GliederungWertUebernahmeKonten.FertigeEigeneLeistungen;
				break;
			case BWAZeilenArt.RHB_Gesamt:
				wert = GliederungWertUebernahmeKonten.Gesamtleistung;
				break;
			case BWAZeilenArt.RHB_Fertig:
				wert = GliederungWertUebernahmeKonten.AngefangeneFertigeErzeugnisse;
				break;
			case BWAZeilenArt.Rechenformel:
				((GliederungPosDatenBase)gp.CurrentDaten).FormelErlauben = true;
				break;
			case BWAZeilenArt.Rohertrag:
				((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp = GliederungPositionstyp.Summe;
				((GliederungPosDatenBase)gp.CurrentDaten).Zwingend = true;
				break;
			case BWAZeilenArt.Blockende:
				((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp = GliederungPositionstyp.Summe;
				((GliederungPosDatenBase)gp.CurrentDaten).Zwingend = true;
				break;
			case BWAZeilenArt.Blockende_STK:
				break;
			}
			if (((GliederungPosDatenBase)gp.CurrentDaten).Positionstyp == GliederungPositionstyp.Zeilenposition && mitKonten)
			{
				CheckKonten(auswertung, auswertungPositionen, auswertung.Kontenplan, gp, bwaPos, wert, wechselkontenSet);
			}
			if (((GliederungPosDatenBase)gp.CurrentDaten).FormelErlauben && !string.IsNullOrEmpty(bwaPos.Rechenformel))
			{
				rechenformelSet.Add(gp, bwaPos);
			}
		}

		/// <summary>
		/// Gathers the accounts of one source position, optionally widened by archive-derived
		/// accounts. It adds them to the position in the order given by the source assignment rows,
		/// and records accounts flagged as swap accounts in wechselkonten under their structure
		/// account id.
		/// </summary>
		private void CheckKonten(AuswertungBase ausw, PositionBaseCollection<PositionBase> auswertungPositionen, uint kontenplanNr, GliederungPosition gp, PositionBase vbPos, GliederungWertUebernahmeKonten wertWert, Dictionary<long, List<GliederungPosition>> wechselkonten)
		{
			// Starts from the accounts listed directly on the source position; derived accounts
			// are only added when their number is not already here.
			Konten vbKontenNormal = new Konten();
			foreach (Konto kto in vbPos.Konten)
			{
				vbKontenNormal.AddKonto(kto);
			}
			// Only client-bound instances add accounts derived from the archive chart; the archive
			// data is loaded once and kept in the fields.
			if (this.mandantId > 0)
			{
				if (this.vbArchivKonten == null)
				{
					using (VallaliaDbConnection cnnVb = new VallaliaDbConnection(this.laufwerk, VallaliaDbTypEnum.Archiv, true))
					{
						this.vbArchivKonten = KontenManager.GetKontenArchiv(cnnVb, kontenplanNr, null);
						Kontenplan vbKtpl = new Kontenplan(kontenplanNr, string.Empty, 0);
						if (KontenplanManager.LoadKontenplan(cnnVb, vbKtpl))
						{
							this.vbArchivStellenSachkonten = vbKtpl.StellenSachkonten;
						}
					}
				}
				if (this.vbArchivStellenSachkonten > 0)
				{
					foreach (Konto kto2 in AuswertungManager.GetKonten(vbPos, this.vbArchivKonten, auswertungPositionen.Zuordnungen, this.vbArchivStellenSachkonten))
					{
						if (vbKontenNormal.ExistKonto(kto2.Nummer))
						{
							continue;
						}
						// For Bilanz positions of an evaluation with a Mandantabschluss, a derived
						// account in an asset area is kept only if its original assignment (Org
						// for Konzern, Org43 for BWG) is Position. In a liability area it is kept
						// only if that assignment is Abzug. In other areas it is always kept.
						if (ausw.Mandantabschluss.HasValue && vbPos is PositionBilanz)
						{
							bool isAbzug = false;
							switch (((PositionBilanz)vbPos).BilanzBereich)
							{
							case BilanzBereich.AktivaRestlaufzeitEntwicklung:
							case BilanzBereich.AktivaBewegung:
								if ((ausw.Mandantabschluss == MandantAbschluss.Konzern && kto2.KontoZuordnungOrg != null && kto2.KontoZuordnungOrg.ZuordnungPg == Kontenzuordnung.Position) || (ausw.Mandantabschluss == MandantAbschluss.BWG && kto2.KontoZuordnungOrg43 != null && kto2.KontoZuordnungOrg43.ZuordnungPg == Kontenzuordnung.Position))
								{
									isAbzug = true;
								}
								break;
							case BilanzBereich.PassivaRestlaufzeitEntwicklung:
							case BilanzBereich.PassivaBewegung:
								if ((ausw.Mandantabschluss == MandantAbschluss.Konzern && kto2.KontoZuordnungOrg != null && kto2.KontoZuordnungOrg.ZuordnungPg == Kontenzuordnung.Abzug) || (ausw.Mandantabschluss == MandantAbschluss.BWG && kto2.KontoZuordnungOrg43 != null && kto2.KontoZuordnungOrg43.ZuordnungPg == Kontenzuordnung.Abzug))
								{
									isAbzug = true;
								}
								break;
							default:
								isAbzug = true;
								break;
							}
							if (!isAbzug)
							{
								continue;
							}
						}
						vbKontenNormal.AddKonto(kto2);
					}
				}
			}
			// With no accounts, the position is left without account settings, so Kontenzuordnung
			// is not set here.
			if (vbKontenNormal.Count == 0)
			{
				return;
			}
			// The assignment rows of this source position; an empty list if it has none.
			if (!auswertungPositionen.Zuordnungen.TryGetGliederungszeile(vbPos.ID, out var vbZuordnungen))
			{
				vbZuordnungen = new List<KontenZuordnung>();
			}
			// Two accounts are ordered by Ordnungszahl when both have a positive one, and
			// otherwise by account number.
			List<Konto> vbKontenSorted = new List<Konto>(vbKontenNormal.GetSorted(delegate(Konto x, Konto y)
			{
				KontenZuordnung kontenZuordnung = vbZuordnungen.Find((KontenZuordnung item) => item.Kontonummer == x.Nummer);
				if (kontenZuordnung.Ordnungszahl > 0)
				{
					KontenZuordnung kontenZuordnung2 = vbZuordnungen.Find((KontenZuordnung item) => item.Kontonummer == y.Nummer);
					if (kontenZuordnung2.Ordnungszahl > 0)
					{
						return kontenZuordnung.Ordnungszahl.CompareTo(kontenZuordnung2.Ordnungszahl);
					}
				}
				return x.Nummer.CompareTo(y.Nummer);
			}));
			((GliederungPosDatenBase)gp.CurrentDaten).Kontenzuordnung = true;
			((GliederungPosDatenBase)gp.CurrentDaten).WertUebernahmeKonten = wertWert;
			// Per-call memo from account number to resolved id, including 0 for "not found", so a
			// repeated number is not searched again.
			Dictionary<ulong, long> kontoZuord = new Dictionary<ulong, long>();
			foreach (Konto vbKto in vbKontenSorted)
			{
				string kontoNr = vbKto.Nummer.ToString();
				// The structure's account index is tried first; on a hit the account object itself
				// is added.
				Sachkonto ktoAct = kontenindizes.FindKontoByPlan(kontenplanNr, kontoNr);
				long newGtoId = 0L;
				if (ktoAct != null)
				{
					gp.CurrentDaten.AddKonto(ktoAct);
					newGtoId = ktoAct.Id;
				}
				else
				{
					// Archive-bound instances skip accounts missing from the index, because the
					// fallback mapping is only used for clients.
					if (this.mandantId <= 0)
					{
						continue;
					}
					if (this.ktoZuords == null)
					{
						using (SachkontenManager mngr = new SachkontenManager(this.laufwerk))
						{
							this.ktoZuords = mngr.LoadKontenzuordnungArchiv(ArchivKennzeichnen.Stichtag);
						}
					}
					// The fallback takes the first mapping entry whose chart and account number
					// match, and adds it by id only, without an account object.
					if (!kontoZuord.TryGetValue(vbKto.Nummer, out newGtoId))
					{
						foreach (long idAct in this.ktoZuords.Keys)
						{
							foreach (KeyValuePair<long, string> kplKto1 in this.ktoZuords[idAct])
							{
								if (kplKto1.Key == kontenplanNr && kplKto1.Value == kontoNr)
								{
									gp.CurrentDaten.AddKonto(null, idAct);
									newGtoId = idAct;
									break;
								}
							}
							if (newGtoId > 0)
							{
								break;
							}
						}
						kontoZuord.Add(vbKto.Nummer, newGtoId);
					}
				}
				// Accounts that could not be resolved to an id get no swap-account handling.
				if (newGtoId <= 0)
				{
					continue;
				}
				KontenZuordnung vbZuord = vbZuordnungen.Find((KontenZuordnung item) => item.Kontonummer == vbKto.Nummer);
				// Only a row for this exact account number that is flagged as a swap account
				// continues.
				if (!(vbZuord.Kontonummer == vbKto.Nummer) || !vbZuord.WechselKonto)
				{
					continue;
				}
				// Each position is recorded at most once per account id; CreateGliederung pairs
				// ids that end up with exactly two positions.
				if (!wechselkonten.ContainsKey(newGtoId))
				{
					wechselkonten.Add(newGtoId, new List<GliederungPosition>());
				}
				if (!wechselkonten[newGtoId].Contains(gp))
				{
					wechselkonten[newGtoId].Add(gp);
				}
			}
		}

		/// <summary>
		/// Each source flag maps on its own to the matching System.Drawing flag, e.g. Fett|Kursiv
		/// gives Bold|Italic; no flags gives Regular.
		/// </summary>
		private static FontStyle ConvertFontStyle(PositionFontStyle posFontStyle)
		{
			FontStyle fontStyle = FontStyle.Regular;
			if ((posFontStyle & PositionFontStyle.Fett) == PositionFontStyle.Fett)
			{
				fontStyle |= FontStyle.Bold;
			}
			if ((posFontStyle & PositionFontStyle.Kursiv) == PositionFontStyle.Kursiv)
			{
				fontStyle |= FontStyle.Italic;
			}
			if ((posFontStyle & PositionFontStyle.Unterstrichen) == PositionFontStyle.Unterstrichen)
			{
				fontStyle |= FontStyle.Underline;
			}
			if ((posFontStyle & PositionFontStyle.Durchgestrichen) == PositionFontStyle.Durchgestrichen)
			{
				fontStyle |= FontStyle.Strikeout;
			}
			return fontStyle;
		}
	}
}
