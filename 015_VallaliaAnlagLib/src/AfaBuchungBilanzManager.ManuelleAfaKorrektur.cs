/*
 * Turns the depreciation data of one asset for one period into balance postings (BuchungBilanz)
 * and saves them through BuchungBilanzManager. Three methods share a pattern: fill a posting's
 * fields, run Berechnung for the period end, save, and where there is a source booking, store the
 * new posting id on it. The correction and disposal methods can reuse a matching AfA posting from
 * the afaBuchungenBilanzBase dictionary instead of creating a new one. Every posting they reuse is
 * removed from that dictionary, and the cost-centre method also removes the Id of each posting it
 * writes. Postings that were new or changed after a successful Berechnung are appended to the
 * caller's lstGespeicherteBuchungen.
 */
using System;
using System.Collections.Generic;

using Vallalia.Common;
using DrariRia;
using DrariRia.Models;
using Vallalia.Rechnungswesen;
using Vallalia.DALC;


namespace Vallalia.Anlag.Lib
{
  public partial class AfaBuchungBilanzManager : BuchungBilanzManager
  {

#region beta


		/// <summary>
		/// Posts the manual depreciation correction of the special-ledger side (Sb) at the period
		/// end, reusing an existing AfA posting when one matches. It returns without posting if
		/// sts99 is null or no correction exists at zr.Ende. It throws if the account's Postgres
		/// account is missing.
		/// </summary>
		private void BuchenManuelleAfaKorrekturSb( AfaMandant mandant,
																							 AfaWgPositionCollection positionen,
																							 Steuerschluessel sts99,
																							 AfaZeitraum zr,
																							 AfaWgKonto k,
																							 AfaWirtschaftsgut wg,
																							 Dictionary<Int64, BuchungBilanz> afaBuchungenBilanzBase,
																							 List<BuchungBilanz> lstGespeicherteBuchungen,
																							 ProgressChangedDelegate SetProgress,
																							 CancelDelegate CancellationPending )
		{
			// Collects the postings that were new or changed after a successful Berechnung; only
			// these reach lstGespeicherteBuchungen at the end.
			List<BuchungBilanz> lstAdd = new List<BuchungBilanz>();
			AfaBuchungEStGManager afaBuchungManager = GetManager<AfaBuchungEStGManager>();
			BuchungBilanzManager mgrbuch_rw = GetManager<BuchungBilanzManager>();
			Vallalia.Rechnungswesen.BuchungBilanz buch;
			Vallalia.Rechnungswesen.BuchungBilanz oldBuchung;
			AfaBuchungEStG afaBuchung;
			Sachkonto gkonto = null;
			List<BuchungBilanz> lstRemove = null;

			if ( sts99 == null )
			{
				return;
			}
			// The same date, zr.Ende, is passed as both bounds, so only a correction on the last
			// day of the period is found.
			afaBuchung = wg.GetManuelleAfaKorrekturSb( Pool, zr.Ende, zr.Ende );
			if ( afaBuchung == null )
			{
				return;
			}
			// A correction already linked to a balance posting (BilanzBuchungId above 0) that comes from a
			// manual capitalisation is skipped so that it is not posted twice.
			if ( afaBuchung.BilanzBuchungId > 0 &&
				 afaBuchung.Buchungsherkunft == Buchungsarten.manuelle_Aktivierung )
			{
				return;
			}
			// The yearly Sonder-AfA booking of the Sb side; reuse of an old posting below requires
			// it to exist and to point at a different balance posting.
			AfaBuchungEStG afaBuchung99 = wg.BuchungSbCollection.FindJahresAbschreibungsbuchung( zr.Ende, Buchungsarten.sonderafa_sb );
			if ( k.PgSachkonto == null )
			{
				throw new Exception( string.Format( "Das Postgres-Konto mit der Nummer {0} konnte nicht geladen werden!" , k.Kontonummer ) );
			}
			// The counter account comes from the account's KontoLfdAfAId; an id of zero or less
			// leaves gkonto null.
			if ( k.PgSachkonto.CurrentDaten.KontoLfdAfAId > 0 )
			{
				gkonto = CacheLoadKonto( mandant, k.PgSachkonto.CurrentDaten.KontoLfdAfAId );
			}
			buch = null;
			// Looks for an AfA posting that touches both the counter account and account k, in
			// either the Konto or GKonto slot. The first match is taken and the loop stops.
			foreach ( KeyValuePair<long, BuchungBilanz> oldB in afaBuchungenBilanzBase )
			{
				if ( oldB.Value.Buchungscode == Buchungscodes.AfA )
				{
					// gkonto stays null when KontoLfdAfAId is zero or less; then no old
					// posting is matched.
					if ( gkonto != null && ( oldB.Value.KontoId == gkonto.Id ||
						 oldB.Value.GKontoId == gkonto.Id ) )
					{
						if ( oldB.Value.KontoId == k.PgSachkonto.Id ||
							 oldB.Value.GKontoId == k.PgSachkonto.Id )
						{
							// If afaBuchung99 is null, no old posting qualifies and a new posting
							// is created further down.
							if ( ( afaBuchung99 != null ) &&
								 ( afaBuchung99.BilanzBuchungId != oldB.Key ) )
							{
								oldBuchung = oldB.Value;
								oldBuchung.Belegdatum = zr.Ende;
								oldBuchung.Betrag = afaBuchung.AfaLaufend;
								oldBuchung.BetragTyp = BuchungswertKennzeichen.absolut;
								oldBuchung.Buchungscode = Buchungscodes.AfA;
								oldBuchung.GKonto = gkonto;
								oldBuchung.Konto = k.PgSachkonto;
								oldBuchung.Mandant = mandant;
								// SbExport is set unless the fiscal year has exactly two closing
								// balances. Example: a year with only one balance type gives true,
								// a year with two gives false.
								oldBuchung.SbExport = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length != 2;
								oldBuchung.SollHaben = SollHabenKennzeichen.Haben;
								oldBuchung.Steuerschluessel = sts99;
								// With exactly one closing balance that balance's type is used;
								// with zero or two or more the type falls back to Handelsbilanz.
								oldBuchung.Typ = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 1 ? zr.BasisWirtschaftsjahr.AbschlussBilanz[0] : BuchungBilanzTypen.Handelsbilanz;
								oldBuchung.Ueberleitungsart = BuchungUeberleitungsarten.ohneUeberleitung;
								oldBuchung.Wirtschaftsjahr = zr.BasisWirtschaftsjahr;
								oldBuchung.Zusatztext = string.IsNullOrWhiteSpace( afaBuchung.Buchungstext ) ? "Manuelle AfA-Korrektur " + zr.Ende.ToString( "dd.MM.yyyy" ) : afaBuchung.Buchungstext;
								buch = oldBuchung;
								// Berechnung only decides whether the posting counts as saved for
								// the caller; the posting is saved below whatever it returns.
								if ( mgrbuch_rw.Berechnung( buch, zr.Ende ) == BuchungBilanzManager.BerechnungResults.None )
								{
									// Id 0 means the posting is not stored yet. A stored posting
									// that is flagged deleted is undeleted before it is listed
									// again.
									if ( ( buch.Id == 0 ) || ( buch.Changed ) )
									{
										if ( ( buch.Id != 0 ) && ( buch.Geloescht ) )
										{
											buch.Geloescht = false;
											mgrbuch_rw.Undelete( buch.Id );
										}
										lstAdd.Add( buch );
									}
								}
								if ( lstRemove == null )
								{
									lstRemove = new List<BuchungBilanz>();
								}
								// The reused posting is collected here and taken out of the
								// dictionary after the loop, because removing entries while the
								// foreach enumerates the dictionary would throw.
								lstRemove.Add( oldB.Value );
								break;
							}
						}
					}
				}
			}
			// Removal is by the posting's Id, so the reused posting is no longer in
			// afaBuchungenBilanzBase when the caller uses it afterwards.
			if ( lstRemove != null )
			{
				foreach ( Vallalia.Rechnungswesen.BuchungBilanz b in lstRemove )
				{
					afaBuchungenBilanzBase.Remove( b.Id );
				}
			}
			// No reusable posting was found, so a new automatically generated posting is built
			// with the same field values.
			if ( buch == null )
			{
				buch = new Vallalia.Rechnungswesen.BuchungBilanz();
				buch.Quelle = Buchungsquellen.automatisch_erzeugt;
				buch.Belegdatum = zr.Ende;
				buch.Betrag = afaBuchung.AfaLaufend;
				buch.BetragTyp = BuchungswertKennzeichen.absolut;
				buch.Buchungscode = Buchungscodes.AfA;
				buch.GKonto = gkonto;
				buch.Konto = k.PgSachkonto;
				buch.Mandant = mandant;
				buch.SbExport = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length != 2;
				buch.SollHaben = SollHabenKennzeichen.Haben;
				buch.Steuerschluessel = sts99;
				buch.Typ = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 1 ? zr.BasisWirtschaftsjahr.AbschlussBilanz[ 0 ] : BuchungBilanzTypen.Handelsbilanz;
				buch.Ueberleitungsart = BuchungUeberleitungsarten.ohneUeberleitung;
				buch.Wirtschaftsjahr = zr.BasisWirtschaftsjahr;
				buch.Zusatztext = string.IsNullOrWhiteSpace( afaBuchung.Buchungstext ) ? "Manuelle AfA-Korrektur " + zr.Ende.ToString( "dd.MM.yyyy" ) : afaBuchung.Buchungstext;
				if ( mgrbuch_rw.Berechnung( buch, zr.Ende ) == BuchungBilanzManager.BerechnungResults.None )
				{
					if ( ( buch.Id == 0 ) || ( buch.Changed ) )
					{
						if ( ( buch.Id != 0 ) && ( buch.Geloescht ) )
						{
							buch.Geloescht = false;
							mgrbuch_rw.Undelete( buch.Id );
						}
						lstAdd.Add( buch );
					}
				}
			}
			// Saving assigns the Id that is written back to the correction booking on the next
			// line.
			mgrbuch_rw.SaveBuchungBilanz( new BuchungBilanz[] { buch } );
			// Linking the correction to its balance posting lets the BilanzBuchungId check at the
			// top recognise the link on a later run.
			afaBuchung.BilanzBuchungId = buch.Id;
			afaBuchungManager.UpdateExisting( afaBuchung );
			lstGespeicherteBuchungen.AddRange( lstAdd );
		}


		/// <summary>
		/// Posts the residual book value of each trade-balance (Hb) disposal in the period as an
		/// AfA posting of type Finanzbuchhaltung with full transfer (vollstaendig). Each disposal
		/// gets its own save, reusing a matching AfA posting from the dictionary when possible.
		/// </summary>
		private void BuchenMinderungRBWHb( AfaMandant mandant,
																			AfaWgPositionCollection positionen,
																			Steuerschluessel sts99,
																			AfaZeitraum zr,
																			AfaWgKonto k,
																			AfaWirtschaftsgut wg,
																			Dictionary<Int64, BuchungBilanz> afaBuchungenBilanzBase,
																			List<BuchungBilanz> lstGespeicherteBuchungen,
																			ProgressChangedDelegate SetProgress,
																			CancelDelegate CancellationPending )
		{
			List<BuchungBilanz> lstAdd;
			AfaBuchungManager afaBuchungManager;
			Vallalia.Rechnungswesen.BuchungBilanz buch;
			Vallalia.Rechnungswesen.BuchungBilanz oldBuchung;
			Sachkonto gkonto;
			BuchungBilanzManager mgrbuch_rw;
			List<BuchungBilanz> lstRemove;

			// Cancellation is checked only once, before any disposal is processed; the loop itself
			// is not interrupted.
			if ( ( CancellationPending != null ) && ( CancellationPending() ) )
			{
				return;
			}
			gkonto = null;
			if ( sts99 == null )
			{
				return;
			}
			afaBuchungManager = GetManager<AfaBuchungManager>();
			lstAdd = new List<BuchungBilanz>();
			mgrbuch_rw = Pool.GetManager<BuchungBilanzManager>();
			// Disposals are read for the whole period from zr.Beginn to zr.Ende, unlike the
			// correction methods, which look at zr.Ende alone.
			foreach ( AfaBuchung bAbgang in wg.GetMinderungsBuchungenRbwHb( Pool, zr.Beginn, zr.Ende ) )
			{
				// A residual book value of zero or below produces no posting. Example: a disposal
				// with 0.00 is skipped, one with 150.00 is posted with Betrag 150.00.
				if ( bAbgang.AbgangRestbuchwert <= decimal.Zero )
				{
					continue;
				}
				gkonto = AfaBuchungBilanzFibuHelper.GetAbgangGegenkontoHb( Pool, bAbgang, k, positionen, mandant, zr, wg, SetProgress );
				if ( gkonto == null )
				{
					// A disposal without a counter account is skipped; the other disposals are
					// still posted.
					continue;
				}
				lstRemove = null;
				buch = null;
				// Unlike the Sb correction, a match needs no yearly booking. Because each reused
				// posting leaves the dictionary, two disposals with the same counter account
				// cannot reuse the same posting; the second one gets a new posting.
				foreach ( KeyValuePair<long, BuchungBilanz> oldB in afaBuchungenBilanzBase )
				{
					if ( oldB.Value.Buchungscode == Buchungscodes.AfA )
					{
						if ( oldB.Value.KontoId == gkonto.Id ||
							 oldB.Value.GKontoId == gkonto.Id )
						{
							if ( oldB.Value.KontoId == k.PgSachkonto.Id ||
								 oldB.Value.GKontoId == k.PgSachkonto.Id )
							{
								oldBuchung = oldB.Value;
								oldBuchung.Belegdatum = zr.Ende;
								oldBuchung.Betrag = bAbgang.AbgangRestbuchwert;
								oldBuchung.BetragTyp = BuchungswertKennzeichen.absolut;
								oldBuchung.Buchungscode = Buchungscodes.AfA;
								oldBuchung.GKonto = gkonto;
								oldBuchung.Konto = k.PgSachkonto;
								oldBuchung.Mandant = mandant;
								oldBuchung.SbExport = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length != 2;
								oldBuchung.SollHaben = SollHabenKennzeichen.Haben;
								oldBuchung.Steuerschluessel = sts99;
								// Type and transfer mode are fixed here, not taken from the fiscal
								// year's closing balances as in the Sb correction.
								oldBuchung.Typ = BuchungBilanzTypen.Finanzbuchhaltung;
								oldBuchung.Ueberleitungsart = BuchungUeberleitungsarten.vollstaendig;
								oldBuchung.Wirtschaftsjahr = zr.BasisWirtschaftsjahr;
								oldBuchung.Zusatztext = "Abgang RBW " + zr.Ende.ToString( "dd.MM.yyyy" );
								buch = oldBuchung;
								if ( mgrbuch_rw.Berechnung( buch, zr.Ende ) == BuchungBilanzManager.BerechnungResults.None )
								{
									if ( ( buch.Id == 0 ) || ( buch.Changed ) )
									{
										if ( ( buch.Id != 0 ) && ( buch.Geloescht ) )
										{
											buch.Geloescht = false;
											mgrbuch_rw.Undelete( buch.Id );
										}
										lstAdd.Add( buch );
									}
								}
								if ( lstRemove == null )
								{
									lstRemove = new List<BuchungBilanz>();
								}
								lstRemove.Add( oldB.Value );
								break;
							}
						}
					}
				}
				// The reused posting is removed after its inner loop, so the next disposal no
				// longer sees it.
				if ( lstRemove != null )
				{
					foreach ( Vallalia.Rechnungswesen.BuchungBilanz b in lstRemove )
					{
						afaBuchungenBilanzBase.Remove( b.Id );
					}
				}
				if ( buch == null )
				{
					buch = new Vallalia.Rechnungswesen.BuchungBilanz();
					buch.Quelle = Buchungsquellen.automatisch_erzeugt;
					buch.Belegdatum = zr.Ende;
					buch.Betrag = bAbgang.AbgangRestbuchwert;
					buch.BetragTyp = BuchungswertKennzeichen.absolut;
					buch.Buchungscode = Buchungscodes.AfA;
					buch.GKonto = gkonto;
					buch.Konto = k.PgSachkonto;
					buch.Mandant = mandant;
					buch.SbExport = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length != 2;
					buch.SollHaben = SollHabenKennzeichen.Haben;
					buch.Steuerschluessel = sts99;
					buch.Typ = BuchungBilanzTypen.Finanzbuchhaltung;
					buch.Ueberleitungsart = BuchungUeberleitungsarten.vollstaendig;
					buch.Wirtschaftsjahr = zr.BasisWirtschaftsjahr;
					buch.Zusatztext = "Abgang RBW " + zr.Ende.ToString( "dd.MM.yyyy" );
					if ( mgrbuch_rw.Berechnung( buch, zr.Ende ) == BuchungBilanzManager.BerechnungResults.None )
					{
						if ( ( buch.Id == 0 ) || ( buch.Changed ) )
						{
							if ( ( buch.Id != 0 ) && ( buch.Geloescht ) )
							{
								buch.Geloescht = false;
								mgrbuch_rw.Undelete( buch.Id );
							}
							lstAdd.Add( buch );
						}
					}
				}
				// Each disposal is saved on its own, even when Berechnung did not return None.
				mgrbuch_rw.SaveBuchungBilanz( new BuchungBilanz[] { buch } );
				// The disposal booking is written back unchanged by this method; no posting id is
				// stored on it.
				afaBuchungManager.UpdateExisting( bAbgang );
			}
			// lstAdd collects across all disposals and is handed to the caller once at the end.
			lstGespeicherteBuchungen.AddRange( lstAdd );
		}


		/// <summary>
		/// Posts the manual depreciation correction of the trade-balance side (Hb) at the period
		/// end, always as a new posting of type Finanzbuchhaltung. It does not search or change
		/// afaBuchungenBilanzBase.
		/// </summary>
		private void BuchenManuelleAfaKorrekturHb( AfaMandant mandant,
																							 AfaWgPositionCollection positionen,
																							 Steuerschluessel sts99,
																							 AfaZeitraum zr,
																							 AfaWgKonto k,
																							 AfaWirtschaftsgut wg,
																							 Dictionary<Int64, BuchungBilanz> afaBuchungenBilanzBase,
																							 List<BuchungBilanz> lstGespeicherteBuchungen,
																							 ProgressChangedDelegate SetProgress,
																							 CancelDelegate CancellationPending )
		{
			List<BuchungBilanz> lstAdd;
			AfaBuchungManager afaBuchungManager;
			Vallalia.Rechnungswesen.BuchungBilanz buch;
			AfaBuchung afaBuchung;
			Sachkonto gkonto;
			BuchungBilanzManager mgrbuch_rw;

			if ( ( CancellationPending != null ) && ( CancellationPending() ) )
			{
				return;
			}
			gkonto = null;
			if ( sts99 == null )
			{
				return;
			}
			afaBuchungManager = GetManager<AfaBuchungManager>();
			lstAdd = new List<BuchungBilanz>();
			mgrbuch_rw = Pool.GetManager<BuchungBilanzManager>();
			afaBuchung = wg.GetManuelleAfaKorrekturHb( Pool, zr.Ende, zr.Ende );
			if ( afaBuchung == null )
			{
				return;
			}
			// Any existing link to a balance posting stops a second posting, whatever the
			// booking's origin; the Sb variant also requires the origin manuelle_Aktivierung.
			if ( afaBuchung.BilanzBuchungId > 0 )
			{
				return;
			}
			AfaBuchung afaBuchung99 = wg.BuchungHbCollection.FindJahresAbschreibungsbuchung( zr.Ende, Buchungsarten.sonderafa_hb );
			if ( k.PgSachkonto == null )
			{
				throw new Exception( string.Format( "Das Postgres-Konto mit der Nummer {0} konnte nicht geladen werden!" , k.Kontonummer ) );
			}
			// As on the Sb side, gkonto stays null when KontoLfdAfAId is zero or less, and the
			// posting is then built without a counter account.
			if ( k.PgSachkonto.CurrentDaten.KontoLfdAfAId > 0 )
			{
				gkonto = CacheLoadKonto( mandant, k.PgSachkonto.CurrentDaten.KontoLfdAfAId );
			}
			buch = null;
			// A fresh posting always has Id 0, so after a successful Berechnung it is always added
			// to lstAdd.
			buch = new Vallalia.Rechnungswesen.BuchungBilanz();
			buch.Quelle = Buchungsquellen.automatisch_erzeugt;
			buch.Belegdatum = zr.Ende;
			buch.Betrag = afaBuchung.AfaLaufend;
			buch.BetragTyp = BuchungswertKennzeichen.absolut;
			buch.Buchungscode = Buchungscodes.AfA;
			buch.GKonto = gkonto;
			buch.Konto = k.PgSachkonto;
			buch.Mandant = mandant;
			buch.SbExport = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length != 2;
			buch.SollHaben = SollHabenKennzeichen.Haben;
			buch.Steuerschluessel = sts99;
			buch.Typ = BuchungBilanzTypen.Finanzbuchhaltung;
			buch.Ueberleitungsart = BuchungUeberleitungsarten.vollstaendig;
			buch.Wirtschaftsjahr = zr.BasisWirtschaftsjahr;
			buch.Zusatztext = string.IsNullOrWhiteSpace( afaBuchung.Buchungstext ) ? "Manuelle AfA-Korrektur " + zr.Ende.ToString( "dd.MM.yyyy" ) : afaBuchung.Buchungstext;
			if ( mgrbuch_rw.Berechnung( buch, zr.Ende ) == BuchungBilanzManager.BerechnungResults.None )
			{
				if ( ( buch.Id == 0 ) || ( buch.Changed ) )
				{
					if ( ( buch.Id != 0 ) && ( buch.Geloescht ) )
					{
						buch.Geloescht = false;
						mgrbuch_rw.Undelete( buch.Id );
					}
					lstAdd.Add( buch );
				}
			}
			// Saved whether or not Berechnung returned None; the assigned Id is then linked to the
			// correction booking.
			mgrbuch_rw.SaveBuchungBilanz( new BuchungBilanz[] { buch } );
			afaBuchung.BilanzBuchungId = buch.Id;
			afaBuchungManager.UpdateExisting( afaBuchung );
			lstGespeicherteBuchungen.AddRange( lstAdd );
		}


		/// <summary>
		/// Writes one AHK-reduction posting per cost centre with a non-zero amount against
		/// gkontoAhkMind and returns the sum of these amounts in betragAhkMinderung. Postings found
		/// in dictKontoBuchungen for the pair of account and cost centre are updated in place;
		/// otherwise new ones are created.
		/// </summary>
		private void KostenstellenAhkMinderung( AfaMandant mandant,
																						Steuerschluessel sts99,
																						AfaZeitraum zr,
																						BetrachtungBilanz betrachtung,
																						Sachkonto gkontoAhkMind,
																						System.Collections.Generic.Dictionary<Kostenstelle, decimal> kostenstellenBetraegeAhkMinderung,
																						Dictionary<Int64, BuchungBilanz> afaBuchungenBilanzBase,
																						Dictionary<AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto, BuchungBilanz> dictKontoBuchungen,
																						AfaWgKonto k,
																						out decimal betragAhkMinderung )
		{
			BuchungBilanzManager mgrBuchung_Rw = base.Pool.GetManager<BuchungBilanzManager>();
			Vallalia.Rechnungswesen.BuchungBilanz tmpbuch99_solmerex = null;
			// Starts at zero, so an empty or all-zero dictionary returns 0.
			betragAhkMinderung = 0;
			foreach ( KeyValuePair<Kostenstelle, decimal> kvp in kostenstellenBetraegeAhkMinderung )
			{
				// Example: amounts A = 100, B = 0, C = -20 give postings for A and C only, and a
				// returned total of 80.
				if ( kvp.Value == 0 )
				{
					continue;
				}
				AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto solmerexKonto = new AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto( k, kvp.Key );
				// TryGetValue sets the out value to null when the key is missing, so a posting
				// from the previous cost centre is never carried over.
				dictKontoBuchungen.TryGetValue( solmerexKonto, out tmpbuch99_solmerex );
				if ( tmpbuch99_solmerex == null )
				{
					tmpbuch99_solmerex = new Vallalia.Rechnungswesen.BuchungBilanz();
					tmpbuch99_solmerex.Quelle = Buchungsquellen.automatisch_erzeugt;
				}
				tmpbuch99_solmerex.Belegdatum = zr.Ende;
				tmpbuch99_solmerex.Betrag = kvp.Value;
				tmpbuch99_solmerex.BetragTyp = BuchungswertKennzeichen.absolut;
				// These postings use Buchungscode sonstige, so they never meet the AfA-only
				// matching in the other methods.
				tmpbuch99_solmerex.Buchungscode = Buchungscodes.sonstige;
				tmpbuch99_solmerex.GKonto = gkontoAhkMind;
				tmpbuch99_solmerex.Konto = k.PgSachkonto;
				tmpbuch99_solmerex.Mandant = mandant;
				tmpbuch99_solmerex.SbExport = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length != 2;
				tmpbuch99_solmerex.SollHaben = SollHabenKennzeichen.Haben;
				tmpbuch99_solmerex.Kostenstelle = kvp.Key;
				tmpbuch99_solmerex.Steuerschluessel = sts99;
				tmpbuch99_solmerex.Typ = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 1 ? zr.BasisWirtschaftsjahr.AbschlussBilanz[ 0 ] : BuchungBilanzTypen.Handelsbilanz;
				tmpbuch99_solmerex.Ueberleitungsart = BuchungUeberleitungsarten.ohneUeberleitung;
				tmpbuch99_solmerex.Wirtschaftsjahr = zr.BasisWirtschaftsjahr;
				tmpbuch99_solmerex.Zusatztext = "AHK-Minderung " + zr.Ende.ToString( "dd.MM.yyyy" );
				if ( mgrBuchung_Rw.Berechnung( tmpbuch99_solmerex, zr.Ende ) == BuchungBilanzManager.BerechnungResults.None )
				{
					// Unlike the other methods, saving happens only inside this check: after a
					// failed Berechnung, or for an unchanged stored posting, nothing is saved.
					if ( ( tmpbuch99_solmerex.Id == 0 ) || ( tmpbuch99_solmerex.Changed ) )
					{
						if ( ( tmpbuch99_solmerex.Id != 0 ) && ( tmpbuch99_solmerex.Geloescht ) )
						{
							tmpbuch99_solmerex.Geloescht = false;
							mgrBuchung_Rw.Undelete( tmpbuch99_solmerex.Id );
						}
						mgrBuchung_Rw.SaveBuchungBilanz( tmpbuch99_solmerex );
					}
				}
				// Removing an Id that is not in the dictionary, such as 0 for an unsaved new
				// posting, leaves it unchanged.
				afaBuchungenBilanzBase.Remove( tmpbuch99_solmerex.Id );
				// The amount is added to the total even when Berechnung failed and the posting was
				// not saved.
				betragAhkMinderung += kvp.Value;
				// The posting is handed on for the pair of account and cost centre, whether or not
				// it was saved above.
				SetSolmerexBuchungBilanz( base.Pool, betrachtung, tmpbuch99_solmerex, zr, solmerexKonto, false, true );
			}
		}


#endregion

  }
}
