/*
 * Resolves the main and counter account of a booking and builds the tax side entries for it.
 * BerechnungSteuer is the entry point for one tax area. It takes the tax amount from the booking's
 * gross or net amount and picks the tax account by tax area and Versteuerungsart. In the Soll_Buch
 * case it asks IstSteuerFNF whether a split posting is needed. In the OSS case it consults
 * IstSteuerOldMOSS and then IstSteuerOSS before calling one of the two OSS calculators.
 * CheckBerechnungSammelkonto assigns collective accounts to person accounts, and
 * CheckBerechnungUmb picks the reclassification settings of one side. Most of these methods change
 * the passed booking: they reload Konto and GKonto through CheckBerechnungKonto, set an id to 0
 * when no account is found, and some also update the Changed flag.
 */
using System;
using System.ComponentModel;
using System.Data;
using T9t.DbQuery;
using T9t.DbQuery.Predicates;
using Vallalia.AuthLib;
using Vallalia.BusinessObjects;
using Vallalia.Connector;
using Vallalia.ComponentModel;
using Vallalia.DALC;
using DrariRia;
using T9t.DbQuery.Sorting;
using DALCCommand = System.Data.IDbCommand;
using System.Text.Json;
using T9t.FluentPredicates;
using Vallalia.AnlagenLib;
using Vallalia.AnlagenCommon;
using Vallalia.Communications;
using T9t.Core;
using T9t.DM.DbQuery;
using Vallalia.SecAgent;
using DrariRia.Banks;
using System.Security.Policy;
using Vallalia.Licence;

namespace Vallalia.Rechnungswesen
{
	public partial class BuchungBilanzManager : BuchungBilanzBaseManager, INotifyStatusChanged
	{
		/// <summary>
		/// Returns NoMandSammelKonto as soon as a person account gets no usable collective account,
		/// so the counter side is not handled in that case. Otherwise it returns None, also when
		/// neither side is a person account.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual BerechnungResults CheckBerechnungSammelkonto(Kontenplan kontenplan, BuchungBilanzBase buchung)
		{
			// The old ids and Changed flag are captured before CheckBerechnungKonto can reset an
			// id to 0, so the comparison below can notice that reset.
			long kid = buchung.KontoId;
			long gkid = buchung.GKontoId;
			bool changed = buchung.Changed;

			buchung.Konto = CheckBerechnungKonto(kontenplan, buchung.MandantId, buchung.Konto, buchung.KontoId);
			if (buchung.Konto == null)
				buchung.KontoId = 0;
			buchung.GKonto = CheckBerechnungKonto(kontenplan, buchung.MandantId, buchung.GKonto, buchung.GKontoId);
			if (buchung.GKonto == null)
				buchung.GKontoId = 0;
			// Example: KontoId 12 with no matching account becomes 0, so Changed turns true even
			// if it was false before; an existing true flag is never cleared.
			buchung.Changed = changed
				|| kid != buchung.KontoId
				|| gkid != buchung.GKontoId
				;

			var kt = buchung.Konto as Personenkonto;
			var gkt = buchung.GKonto as Personenkonto;
			// A side that is not a person account loses any stale collective account id; a person
			// account's id is overwritten below.
			if (kt == null)
				buchung.SammelKontoId = 0;
			if (gkt == null)
				buchung.SammelGKontoId = 0;
			if (kt == null && gkt == null)
				return BerechnungResults.None;

			if (kt != null)
			{
				// Order of precedence: the account's own collective account, if its id is positive
				// and it still resolves; then the fiscal year default for debtors or creditors;
				// otherwise no collective account can be found.
				if ((kt.CurrentDaten.SammelKontoId > 0) && CheckBerechnungKonto(kontenplan, buchung.MandantId, kt.CurrentDaten.SammelKonto, kt.CurrentDaten.SammelKontoId) != null)
					buchung.SammelKontoId = kt.CurrentDaten.SammelKontoId;
				else if (kt.Typ == KontenTypen.Debitor && buchung.Wirtschaftsjahr.SammelDebitorenId > 0)
					buchung.SammelKontoId = buchung.Wirtschaftsjahr.SammelDebitorenId;
				else if (kt.Typ == KontenTypen.Kreditor && buchung.Wirtschaftsjahr.SammelKreditorenId > 0)
					buchung.SammelKontoId = buchung.Wirtschaftsjahr.SammelKreditorenId;
				else
					return BerechnungResults.NoMandSammelKonto;
			}
			if (gkt != null)
			{
				if ((gkt.CurrentDaten.SammelKontoId > 0) && CheckBerechnungKonto(kontenplan, buchung.MandantId, gkt.CurrentDaten.SammelKonto, gkt.CurrentDaten.SammelKontoId) != null)
					buchung.SammelGKontoId = gkt.CurrentDaten.SammelKontoId;
				else if (gkt.Typ == KontenTypen.Debitor && buchung.Wirtschaftsjahr.SammelDebitorenId > 0)
					buchung.SammelGKontoId = buchung.Wirtschaftsjahr.SammelDebitorenId;
				else if (gkt.Typ == KontenTypen.Kreditor && buchung.Wirtschaftsjahr.SammelKreditorenId > 0)
					buchung.SammelGKontoId = buchung.Wirtschaftsjahr.SammelKreditorenId;
				else
					return BerechnungResults.NoMandSammelKonto;
			}

			((ISupportInitialize)buchung).BeginInit();
			try
			{
				// The ids chosen above are turned into Sachkonto objects; a resolved account that
				// is not a Sachkonto also yields NoMandSammelKonto. The finally block runs EndInit
				// on these early returns too.
				if (buchung.SammelKontoId > 0)
				{
					buchung.SammelKonto = CheckBerechnungKonto(kontenplan, buchung.MandantId, buchung.SammelKonto, buchung.SammelKontoId) as Sachkonto;
					if (buchung.SammelKonto == null)
						return BerechnungResults.NoMandSammelKonto;
				}
				if (buchung.SammelGKontoId > 0)
				{
					buchung.SammelGKonto = CheckBerechnungKonto(kontenplan, buchung.MandantId, buchung.SammelGKonto, buchung.SammelGKontoId) as Sachkonto;
					if (buchung.SammelGKonto == null)
						return BerechnungResults.NoMandSammelKonto;
				}
			}
			finally
			{
				((ISupportInitialize)buchung).EndInit();
			}
			return BerechnungResults.None;
		}

		/// <summary>
		/// Returns true only under Soll_Buch when the tax key data for the date and chart has
		/// Steuerbereich UST, and a money account faces a debtor. The out value names the side that
		/// then carries the tax.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool IstSteuerFNF(Kontenplan kontenplan, BuchungBilanzBase buchung, Versteuerungsart versteuerungsart, DateTime stichtag, out BerechnungSteuerFor stsForType)
		{
			long kid = buchung.KontoId;
			long gkid = buchung.GKontoId;
			bool changed = buchung.Changed;

			// Like CheckBerechnungSammelkonto, this reloads both accounts, clears ids that do not
			// resolve, and folds those resets into Changed.
			buchung.Konto = CheckBerechnungKonto(kontenplan, buchung.MandantId, buchung.Konto, buchung.KontoId);
			if (buchung.Konto == null)
				buchung.KontoId = 0;
			buchung.GKonto = CheckBerechnungKonto(kontenplan, buchung.MandantId, buchung.GKonto, buchung.GKontoId);
			if (buchung.GKonto == null)
				buchung.GKontoId = 0;
			buchung.Changed = changed
				|| kid != buchung.KontoId
				|| gkid != buchung.GKontoId
				;

			var kt = buchung.Konto;
			var gkt = buchung.GKonto;
			var skt = kt as Sachkonto;
			var sgkt = gkt as Sachkonto;

			// Without any Sachkonto on either side there is no money account to test, so the
			// answer is no.
			if (skt == null && sgkt == null)
			{
				stsForType = BerechnungSteuerFor.None;
				return false;
			}

			// Two Sachkonten that both have an undefined tax area never count as a split posting.
			if ((skt != null)
				&& (skt.CurrentDaten.Steuerbereich == Steuerbereiche.Undefiniert)
				&& (sgkt != null)
				&& (sgkt.CurrentDaten.Steuerbereich == Steuerbereiche.Undefiniert)
				)
			{
				stsForType = BerechnungSteuerFor.None;
				return false;
			}

			if (versteuerungsart == Versteuerungsart.Soll_Buch)
			{
				if (buchung.Steuerschluessel != null)
				{
					// A null chart is looked up with plan id 0.
					var chkStsDat = buchung.Steuerschluessel.FindDatenWithPlanId(stichtag, kontenplan != null ? kontenplan.Id : 0);
					if (chkStsDat != null && chkStsDat.Steuerbereich == Steuerbereiche.UST)
					{
						if (skt != null || sgkt != null)
						{
							// bilanzwirksamer Beleg oder nur 1 Geldkonto im FNF angesprochen

							if (skt != null && gkt != null && gkt.Typ == KontenTypen.Debitor && skt.IsGeldkonto)
							{
								// KZ Gutschrift
								stsForType = BerechnungSteuerFor.Konto;
								return true;
							}
							else if (sgkt != null && kt != null && kt.Typ == KontenTypen.Debitor && sgkt.IsGeldkonto)
							{
								// KZ Rechnung
								stsForType = BerechnungSteuerFor.GKonto;
								return true;
							}
						}
					}
				}
			}
			stsForType = BerechnungSteuerFor.None;
			return false;
		}

		/// <summary>
		/// Unlike the other checks, this one loads the tax key (from the cache, then its data if
		/// not yet loaded) before it looks at the accounts. It wraps that loading and the account
		/// reload in BeginInit/EndInit and leaves Changed untouched.
		/// </summary>
		bool IstSteuerOSS(Kontenplan kontenplan, BuchungBilanzBase buchung, DateTime stichtag, out BerechnungSteuerFor stsForType)
		{
			// A key id of 0 means there is no tax key, so nothing is loaded and the answer is no.
			if (buchung.SteuerschluesselId == 0)
			{
				stsForType = BerechnungSteuerFor.None;
				return false;
			}

			((ISupportInitialize)buchung).BeginInit();
			try
			{
				if (buchung.Steuerschluessel == null && buchung.SteuerschluesselId > 0)
					buchung.Steuerschluessel = CacheLoadSteuerschluesselById(buchung.SteuerschluesselId);
				if (buchung.Steuerschluessel != null && !buchung.Steuerschluessel.DatenLoaded)
					GetManager<SteuerschluesselManager>().LoadSteuerschluesseldaten(new[] { buchung.Steuerschluessel });

				buchung.Konto = CheckBerechnungKonto(kontenplan, buchung.MandantId, buchung.Konto, buchung.KontoId);
				if (buchung.Konto == null)
					buchung.KontoId = 0;
				buchung.GKonto = CheckBerechnungKonto(kontenplan, buchung.MandantId, buchung.GKonto, buchung.GKontoId);
				if (buchung.GKonto == null)
					buchung.GKontoId = 0;
			}
			finally
			{
				((ISupportInitialize)buchung).EndInit();
			}

			// If the key data for the date is missing, the null-conditional yields null, which
			// does not equal OSS, so this returns false.
			if (buchung.Steuerschluessel == null
				|| !((buchung.Steuerschluessel.FindDatenWithPlanId(stichtag, kontenplan != null ? kontenplan.Id : 0)?.Steuerbereich == Steuerbereiche.OSS)))
			{
				stsForType = BerechnungSteuerFor.None;
				return false;
			}

			// Both orientations are tried, Konto first. The first side that is an OSS special
			// report Sachkonto, facing a person account or a money account, wins and decides the
			// out value.
			foreach (var tuple in new[] { (Kt: buchung.Konto, GKt: buchung.GKonto, StFT: BerechnungSteuerFor.Konto),
				(Kt: buchung.GKonto, GKt: buchung.Konto, StFT: BerechnungSteuerFor.GKonto) })
			{
				var skt = tuple.Kt as Sachkonto;
				if (skt != null && skt.IsSondermeldungKonto && (skt.CurrentDaten.Steuerbereich == Steuerbereiche.OSS))
				{
					var sktPersonenkonto = tuple.GKt as Personenkonto;
					if (sktPersonenkonto == null)
					{
						var sktSachkonto = tuple.GKt as Sachkonto;
						// A counter side that is null or is a Sachkonto but not a money account
						// skips this orientation.
						if (sktSachkonto == null || !sktSachkonto.IsGeldkonto)
							continue;
					}
					stsForType = tuple.StFT;
					return true;
				}
			}
			stsForType = BerechnungSteuerFor.None;
			return false;
		}

		/// <summary>
		/// Returns false for every booking here, so BerechnungSteuer always goes on to IstSteuerOSS
		/// unless a subclass overrides this.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool IstSteuerOldMOSS(Kontenplan kontenplan, BuchungBilanzBase buchung, DateTime stichtag, out BerechnungSteuerFor stsForType)
		{
			// das alte Verfahren, Prüfung auf Grundlage der SSt wird nicht mehr ausgeführt
			stsForType = BerechnungSteuerFor.None;
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Nur für die Übernahme aus Vorprogramm zum expliziten Aufruf dort gedacht (alte MOSS Prüfung)")]
		protected bool IstSteuerOldMOSSImportCheck(Kontenplan kontenplan, BuchungBilanzBase buchung, DateTime stichtag, out BerechnungSteuerFor stsForType)
		{
			if (buchung.SteuerschluesselId == 0)
			{
				stsForType = BerechnungSteuerFor.None;
				return false;
			}

			long kid = buchung.KontoId;
			long gkid = buchung.GKontoId;
			bool changed = buchung.Changed;

			if (buchung.Steuerschluessel == null && buchung.SteuerschluesselId > 0)
				buchung.Steuerschluessel = CacheLoadSteuerschluesselById(buchung.SteuerschluesselId);

			if (buchung.Steuerschluessel != null && !buchung.Steuerschluessel.DatenLoaded)
				GetManager<SteuerschluesselManager>().LoadSteuerschluesseldaten(new[] { buchung.Steuerschluessel });

			buchung.Konto = CheckBerechnungKonto(kontenplan, buchung.MandantId, buchung.Konto, buchung.KontoId);
			if (buchung.Konto == null)
				buchung.KontoId = 0;
			buchung.GKonto = CheckBerechnungKonto(kontenplan, buchung.MandantId, buchung.GKonto, buchung.GKontoId);
			if (buchung.GKonto == null)
				buchung.GKontoId = 0;
			buchung.Changed = changed
				|| kid != buchung.KontoId
				|| gkid != buchung.GKontoId
				;

			if (buchung.Steuerschluessel == null
				|| !((buchung.Steuerschluessel.FindDatenWithPlanId(stichtag, kontenplan != null ? kontenplan.Id : 0)?.Steuerbereich == Steuerbereiche.OSS)))
			{
				stsForType = BerechnungSteuerFor.None;
				return false;
			}

			var kt = buchung.Konto;
			var gkt = buchung.GKonto;
			var skt = kt as Sachkonto;
			var sgkt = gkt as Sachkonto;
			var pkt = kt as Personenkonto;
			var pgkt = gkt as Personenkonto;

			if (skt != null
				&& skt.CurrentDaten.Steuerbereich == Steuerbereiche.Undefiniert
				&& sgkt != null
				&& sgkt.CurrentDaten.Steuerbereich == Steuerbereiche.Undefiniert
				)
			{
				stsForType = BerechnungSteuerFor.None;
				return false;
			}

#pragma warning disable 618 // nur für die Übernahme aus Vorprogramm gedacht
			if (skt != null && skt.Funktion == Kontenfunktionen.MwStEuUStKenn && pgkt != null && pgkt.Typ == KontenTypen.Debitor)
			{
				stsForType = BerechnungSteuerFor.Konto;
				return true;
			}

			if (sgkt != null && sgkt.Funktion == Kontenfunktionen.MwStEuUStKenn && pkt != null && pkt.Typ == KontenTypen.Debitor)
			{
				stsForType = BerechnungSteuerFor.GKonto;
				return true;
			}
#pragma warning restore 618

			stsForType = BerechnungSteuerFor.None;
			return false;
		}

		/// <summary>
		/// Appends side entries to bilZusatz and returns None when it is done or nothing applies.
		/// It returns NoMandSteuerKonto when a needed tax account cannot be loaded for the client.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual BerechnungResults BerechnungSteuer(Kontenplan kontenplan, BuchungBilanzZusatzBetraege bilZusatz, Steuerbereiche steuerbereich, ISteuerschluesseldaten stsDat, bool steuerForKonto, Versteuerungsart versteuerungsart, bool isSkontoSts, DateTime stichtag)
		{
			switch (steuerbereich)
			{
				case Steuerbereiche.UST:
				case Steuerbereiche.VST:
					if (stsDat.Steuersatz == 0)
						return BerechnungResults.None;
					if (isSkontoSts)
						return BerechnungResults.None;	//keine Skonto Steuerbeträge
					// The tax is taken out of a gross amount: 119 at 19% gives 119 / 1.19 * 0.19 =
					// 19.00. A reduction of 50% then gives 9.50. Rounding is to cents, away from
					// zero, so 2.345 becomes 2.35.
					decimal steuerbetrag = bilZusatz.Buchung.Betrag / (1 + (stsDat.Steuersatz / 100)) * (stsDat.Steuersatz / 100);
					if (stsDat.SteuersatzRed > 0)
						steuerbetrag = steuerbetrag - (steuerbetrag * (stsDat.SteuersatzRed / 100));
					steuerbetrag = Math.Round(steuerbetrag, 2, MidpointRounding.AwayFromZero);

					bool fnfCheck = false;
					long stsDatKontoId = 0;
					// VST always uses the due account. For UST the due account is used with Soll,
					// keine and Default. Any Versteuerungsart not handled here leaves the id at 0,
					// so no entry is created below.
					if (steuerbereich == Steuerbereiche.VST || versteuerungsart == Versteuerungsart.Soll || versteuerungsart == Versteuerungsart.keine || versteuerungsart == Versteuerungsart.Default)
						stsDatKontoId = stsDat.KontoFaelligId;
					else if (versteuerungsart == Versteuerungsart.Soll_Buch)
					{
						// The not-due account is the starting value for Soll_Buch. It is kept when
						// the opposite account is null.
						stsDatKontoId = stsDat.KontoNichtFaelligId;

						BerechnungSteuerFor stsForFNF;
						if (IstSteuerFNF(kontenplan, bilZusatz.Buchung, versteuerungsart, stichtag, out stsForFNF))
						{
							// A split posting overrides the side the caller passed in, so the
							// caller's steuerForKonto no longer decides the sides.
							steuerForKonto = stsForFNF == BerechnungSteuerFor.Konto;
							fnfCheck = true;
						}
						else
						{
							// The opposite side of the tax side decides: a debtor, or a Sachkonto
							// with function AReWZwKto, keeps the not-due account; anything else
							// uses the due account.
							var kt = steuerForKonto ? bilZusatz.Buchung.GKonto : bilZusatz.Buchung.Konto;
							if (kt != null)
							{
								var skt = kt as Sachkonto;
								if (kt.Typ == KontenTypen.Debitor
									|| (skt != null && skt.Funktion == Kontenfunktionen.AReWZwKto))
								{
									stsDatKontoId = stsDat.KontoNichtFaelligId;
								}
								else
									stsDatKontoId = stsDat.KontoFaelligId;
							}
						}
					}

					if (fnfCheck)
					{
						// A split posting needs both accounts and a non-zero amount. It creates
						// one entry on the due account and one on the not-due account, with equal
						// amounts on opposite sides.
						if (stsDat.KontoFaelligId > 0 && stsDat.KontoNichtFaelligId > 0 && steuerbetrag != 0)
						{
							var konto = CacheLoadMandantKonto(kontenplan, bilZusatz.Buchung.MandantId, stsDat.KontoFaelligId, true);
							var nkonto = CacheLoadMandantKonto(kontenplan, bilZusatz.Buchung.MandantId, stsDat.KontoNichtFaelligId, true);
							if (konto == null || nkonto == null)
								return BerechnungResults.NoMandSteuerKonto;

							var stsbetr = bilZusatz.CreateZusatz(BuchungBilZusatzBetraege.FnfBtrStFKto);
							stsbetr.Betrag = steuerbetrag;
							stsbetr.Prozentsatz = stsDat.Steuersatz;
							if (!steuerForKonto)
								stsbetr.BetragKonto = steuerbetrag;
							else
								stsbetr.BetragGegenkonto = steuerbetrag;
							stsbetr.Konto = konto;

							stsbetr = bilZusatz.CreateZusatz(BuchungBilZusatzBetraege.FnfBtrStFKto_VortragKto);
							stsbetr.Betrag = steuerbetrag;
							stsbetr.Prozentsatz = stsDat.Steuersatz;
							if (!steuerForKonto)
								stsbetr.BetragGegenkonto = steuerbetrag;
							else
								stsbetr.BetragKonto = steuerbetrag;
							stsbetr.Konto = nkonto;
						}
					}
					else
					{
						// The single Steuer entry is created whenever the account id is positive,
						// even with an amount of 0. It sits on Konto when steuerForKonto is true,
						// otherwise on GKonto.
						if (stsDatKontoId > 0)
						{
							var konto = CacheLoadMandantKonto(kontenplan, bilZusatz.Buchung.MandantId, stsDatKontoId, true);
							if (konto == null)
								return BerechnungResults.NoMandSteuerKonto;

							var stsbetr = bilZusatz.CreateZusatz(BuchungBilZusatzBetraege.Steuer);
							stsbetr.Betrag = steuerbetrag;
							stsbetr.Prozentsatz = stsDat.Steuersatz;
							if (steuerForKonto)
								stsbetr.BetragKonto = steuerbetrag;
							else
								stsbetr.BetragGegenkonto = steuerbetrag;
							stsbetr.Konto = konto as Sachkonto;
						}
					}
					break;

				case Steuerbereiche.InnergemeinschaftlicherErwerb:
				case Steuerbereiche.InnergemeinschaftlicheLieferung:
				case Steuerbereiche.IgErwerbOhneUmsatzsteuer:
				case Steuerbereiche.IgLieferungOhneUmsatzsteuer:
				case Steuerbereiche.Dreiecksgeschaeft:
					// These areas compute tax on top of the full amount, not out of a gross one:
					// 100 at 19% gives 19.00.
					if (stsDat.Steuersatz == 0)
						return BerechnungResults.None;

					var kontoVStId = stsDat.KontoVSTId;
					var kontoUStId = stsDat.KontoUSTId;
					bool mitStKt = true;

					if (!isSkontoSts)
					{
						// For deliveries outside the skonto case, the input tax side is the
						// booking's own account on the tax side instead of the key's input tax
						// account. It is loaded with the third argument set to false.
						if (steuerbereich == Steuerbereiche.InnergemeinschaftlicheLieferung || steuerbereich == Steuerbereiche.IgLieferungOhneUmsatzsteuer)
						{
							kontoVStId = steuerForKonto ? bilZusatz.Buchung.KontoId : bilZusatz.Buchung.GKontoId;
							mitStKt = false;
						}
					}

					if (kontoVStId > 0 && kontoUStId > 0)
					{
						decimal steuerbetr = bilZusatz.Buchung.Betrag;
						if (isSkontoSts)
						{
							// In the skonto case the base is the amount of that skonto side entry,
							// which must already exist in bilZusatz.
							steuerbetr = bilZusatz[BuchungBilZusatzBetraege.SkontoBtrPVKSolmerex].Betrag;
							if (bilZusatz.Buchung.SollHaben == SollHabenKennzeichen.Haben)
								steuerbetr = -steuerbetr;	// sonst zieht die Steuer auf KZ 39 und wird dadurch addiert
															// 02.04.2012: das negative Vorzeichen fehlte und wurde im Standardformular noch korrigiert, im Manual nicht
						}

						steuerbetr = steuerbetr * (stsDat.Steuersatz / 100);
						if (stsDat.SteuersatzRed > 0)
							steuerbetr = steuerbetr - (steuerbetr * (stsDat.SteuersatzRed / 100));
						steuerbetr = Math.Round(steuerbetr, 2, MidpointRounding.AwayFromZero);

						// Two entries with the same amount on opposite sides, one on the input tax
						// account and one on the output tax account. No entry is created when the
						// rounded amount is 0.
						if (steuerbetr != 0)
						{
							var kontoVSt = CacheLoadMandantKonto(kontenplan, bilZusatz.Buchung.MandantId, kontoVStId, mitStKt);
							var kontoUSt = CacheLoadMandantKonto(kontenplan, bilZusatz.Buchung.MandantId, kontoUStId, true);
							if (kontoVSt == null || kontoUSt == null)
								return BerechnungResults.NoMandSteuerKonto;

							var stsbetr = bilZusatz.CreateZusatz(BuchungBilZusatzBetraege.EErwStBetrag);
							stsbetr.Betrag = steuerbetr;
							stsbetr.Prozentsatz = stsDat.Steuersatz;
							if (steuerForKonto)
								stsbetr.BetragKonto = steuerbetr;
							else
								stsbetr.BetragGegenkonto = steuerbetr;
							stsbetr.Konto = kontoVSt;

							stsbetr = bilZusatz.CreateZusatz(BuchungBilZusatzBetraege.EErwEStBetrag);
							stsbetr.Betrag = steuerbetr;
							stsbetr.Prozentsatz = stsDat.Steuersatz;
							if (steuerForKonto)
								stsbetr.BetragGegenkonto = steuerbetr;
							else
								stsbetr.BetragKonto = steuerbetr;
							stsbetr.Konto = kontoUSt;
						}

					}
					break;

				case Steuerbereiche.OSS:
					if (isSkontoSts)
						return BerechnungResults.None;	//keine Skonto Steuerbeträge

					// The same out variable serves both checks. Its value from the check that
					// succeeded picks the side.
					BerechnungSteuerFor stsForNewMOSS;
					if (IstSteuerOldMOSS(kontenplan, bilZusatz.Buchung, stichtag, out stsForNewMOSS))
						return BerechnungSteuerOldMOSS(kontenplan, bilZusatz, stsDat, stsForNewMOSS == BerechnungSteuerFor.Konto);
					else if (IstSteuerOSS(kontenplan, bilZusatz.Buchung, stichtag, out stsForNewMOSS))
						return BerechnungSteuerOSS(kontenplan, bilZusatz, stsDat, stsForNewMOSS == BerechnungSteuerFor.Konto);

					break;

				case Steuerbereiche.Undefiniert:
				case Steuerbereiche.FNF:
					return BerechnungResults.None;	//keine Steuerberechnung nötig
			}
			return BerechnungResults.None;
		}

		/// <summary>
		/// Uses the country of the person account opposite the tax side. Its land is loaded on
		/// demand, and the VAT rate in force on the booking's tax date is looked up. When the
		/// opposite account is not a person account, None is returned and no entry is created.
		/// </summary>
		private BerechnungResults BerechnungSteuerOldMOSS(Kontenplan kontenplan, BuchungBilanzZusatzBetraege bilZusatz, ISteuerschluesseldaten stsDat, bool steuerForKonto)
		{
			var kt = steuerForKonto ? bilZusatz.Buchung.GKonto : bilZusatz.Buchung.Konto;
			var pkt = kt as Personenkonto;
			if (pkt != null)
			{
				if (pkt.CurrentDaten.LandId > 0 && pkt.CurrentDaten.Land == null)
					Pool.GetManager<PersonenkontodatenManager>().LoadLand(pkt.CurrentDaten, true);

				// A missing country, a non-EU country or a rate of 0 all give NoPkEULand.
				if (pkt.CurrentDaten.Land == null || !pkt.CurrentDaten.Land.IstEULand())
					return BerechnungResults.NoPkEULand;
				if (!pkt.CurrentDaten.Land.UmsatzsteuerListLoaded)
					Pool.GetManager<LandManager>().LoadUmsatzsteuerList(pkt.CurrentDaten.Land);

				var umst = pkt.CurrentDaten.Land.UmsatzsteuerCollection.GetUmsatzsteuer(BuchungBilanz.GetDatumBuchungSteuer((IBuchungSearchDate)bilZusatz.Buchung));

				decimal prozent = umst == null ? 0 : umst.Prozentsatz;
				if (prozent == 0)
					return BerechnungResults.NoPkEULand;

				// Same gross extraction as for UST, with the country rate instead of the key rate
				// and no reduction: 120 at 20% gives 20.00. The entry goes to the key's due
				// account.
				var steuerbetrag = bilZusatz.Buchung.Betrag / (1 + (prozent / 100)) * (prozent / 100);
				steuerbetrag = Math.Round(steuerbetrag, 2, MidpointRounding.AwayFromZero);
				if (steuerbetrag != 0)
				{
					var stsDatKontoId = stsDat.KontoFaelligId;
					var konto = CacheLoadMandantKonto(kontenplan, bilZusatz.Buchung.MandantId, stsDatKontoId, true);
					if (konto == null)
						return BerechnungResults.NoMandSteuerKonto;

					var stsbetr = bilZusatz.CreateZusatz(BuchungBilZusatzBetraege.Steuer);
					stsbetr.Betrag = steuerbetrag;
					stsbetr.Prozentsatz = prozent;
					if (steuerForKonto)
						stsbetr.BetragKonto = steuerbetrag;
					else
						stsbetr.BetragGegenkonto = steuerbetrag;
					stsbetr.Konto = konto;
				}
			}
			return BerechnungResults.None;
		}

		/// <summary>
		/// The rate comes from the booking's OSS special report, not from the tax key. This needs a
		/// booking that implements IBuchung with a report set; without one, None is returned and no
		/// entry is created.
		/// </summary>
		private BerechnungResults BerechnungSteuerOSS(Kontenplan kontenplan, BuchungBilanzZusatzBetraege bilZusatz, ISteuerschluesseldaten stsDat, bool steuerForKonto)
		{
			var buch = bilZusatz.Buchung as IBuchung;
			if (buch == null || buch.ZusatzInfo.SondermeldungOSS == null)
				return BerechnungResults.None;

			decimal prozent;

			// The report chooses between the origin and destination country rate. A missing rate
			// or an unknown choice gives 0, which ends the method with None.
			switch (buch.ZusatzInfo.SondermeldungOSS.FuerLand)
			{
				case SonderMeldungOSSFor.Ursprungsland:
					prozent = buch.ZusatzInfo.SondermeldungOSS.UrsprungslandSteuersatzEx ?? 0;
					break;
				case SonderMeldungOSSFor.Bestimmungsland:
					prozent = buch.ZusatzInfo.SondermeldungOSS.BestimmungslandSteuersatzEx ?? 0;
					break;
				default:
					prozent = 0;
					break;
			}

			if (prozent == 0)
				return BerechnungResults.None;

			// Example: 121 at a 21% rate gives 121 / 1.21 * 0.21 = 21.00. The entry is booked on
			// the key's due account.
			var steuerbetrag = bilZusatz.Buchung.Betrag / (1 + (prozent / 100)) * (prozent / 100);
			steuerbetrag = Math.Round(steuerbetrag, 2, MidpointRounding.AwayFromZero);
			if (steuerbetrag != 0)
			{
				var stsDatKontoId = stsDat.KontoFaelligId;
				var konto = CacheLoadMandantKonto(kontenplan, bilZusatz.Buchung.MandantId, stsDatKontoId, true);
				if (konto == null)
					return BerechnungResults.NoMandSteuerKonto;

				var stsbetr = bilZusatz.CreateZusatz(BuchungBilZusatzBetraege.Steuer);
				stsbetr.Betrag = steuerbetrag;
				stsbetr.Prozentsatz = prozent;
				if (steuerForKonto)
					stsbetr.BetragKonto = steuerbetrag;
				else
					stsbetr.BetragGegenkonto = steuerbetrag;
				stsbetr.Konto = konto;
			}
			return BerechnungResults.None;
		}

		/// <summary>
		/// Returns true with the type, percentage, target account id and side of the Sachkonto
		/// whose reclassification settings apply. Otherwise it returns false with all out values
		/// reset.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool CheckBerechnungUmb(BuchungBilanzBase buchung, bool steuerForKonto, bool isSkontoSts, out Vallalia.SachkontoUmbKontotyp umbTyp, out decimal umbProzent, out long umbKontoId, out bool fromGKonto)
		{
			var kt = buchung.Konto as Sachkonto;
			var gkt = buchung.GKonto as Sachkonto;

			// #KK-3711 EBK und EBV nie umbuchen, automatisch raus!
			if ((kt == null && gkt == null) ||
				((kt != null && (kt.IsEbVortragKonto || kt.Funktion == Kontenfunktionen.EbKto)) || ((gkt != null && (gkt.IsEbVortragKonto || gkt.Funktion == Kontenfunktionen.EbKto)))))
			{
				umbTyp = Vallalia.SachkontoUmbKontotyp.Unbekannt;
				umbProzent = 0;
				umbKontoId = 0;
				fromGKonto = false;
				return false;
			}

			Sachkonto ktUmb = null;
			// A side takes part only if all three settings are set: a target account id, a known
			// type and a non-zero percentage.
			if (kt != null && kt.CurrentDaten.UmbKontoId != 0 && kt.CurrentDaten.UmbKontoTyp != Vallalia.SachkontoUmbKontotyp.Unbekannt && kt.CurrentDaten.UmbKontoProzent != 0)
				ktUmb = kt;
			Sachkonto gktUmb = null;
			if (gkt != null && gkt.CurrentDaten.UmbKontoId != 0 && gkt.CurrentDaten.UmbKontoTyp != Vallalia.SachkontoUmbKontotyp.Unbekannt && gkt.CurrentDaten.UmbKontoProzent != 0)
				gktUmb = gkt;

			Sachkonto sktUmb = null;
			// When both sides take part: equal types pick GKonto. Otherwise an Aufwand side wins,
			// and failing that an Ertrag side wins. Any other mix picks GKonto. Example: Konto
			// Aufwand and GKonto Ertrag gives fromGKonto false, so Konto is used.
			if (ktUmb != null && gktUmb != null)
			{
				if (ktUmb.CurrentDaten.UmbKontoTyp == gktUmb.CurrentDaten.UmbKontoTyp)
				{
					// KZ Eingang
					fromGKonto = true;
				}
				else if (ktUmb.CurrentDaten.UmbKontoTyp == Vallalia.SachkontoUmbKontotyp.Aufwand || gktUmb.CurrentDaten.UmbKontoTyp == Vallalia.SachkontoUmbKontotyp.Aufwand)
				{
					// um KZ Ausgang zu erstellen...
					fromGKonto = gktUmb.CurrentDaten.UmbKontoTyp == Vallalia.SachkontoUmbKontotyp.Aufwand;
				}
				else if (ktUmb.CurrentDaten.UmbKontoTyp == Vallalia.SachkontoUmbKontotyp.Ertrag || gktUmb.CurrentDaten.UmbKontoTyp == Vallalia.SachkontoUmbKontotyp.Ertrag)
				{
					fromGKonto = gktUmb.CurrentDaten.UmbKontoTyp == Vallalia.SachkontoUmbKontotyp.Ertrag;
				}
				else
				{
					// KZ Eingang
					fromGKonto = true;
				}
				sktUmb = fromGKonto ? gktUmb : ktUmb;
			}
			else if (ktUmb != null)
			{
				sktUmb = ktUmb;
			}
			else if (gktUmb != null)
			{
				sktUmb = gktUmb;
			}

			if (sktUmb != null)
			{
				umbTyp = sktUmb.CurrentDaten.UmbKontoTyp;
				umbProzent = sktUmb.CurrentDaten.UmbKontoProzent;
				umbKontoId = sktUmb.CurrentDaten.UmbKontoId;
				// The final side is found again by comparing references with the booking's GKonto,
				// so it matches the account chosen above.
				fromGKonto = sktUmb == buchung.GKonto;
				return true;
			}

			umbTyp = Vallalia.SachkontoUmbKontotyp.Unbekannt;
			umbProzent = 0;
			umbKontoId = 0;
			fromGKonto = false;
			return false;
		}
	}

}
