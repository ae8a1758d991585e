/*
 * Posts follow-up bookings for the tax balance (Steuerbilanz, SB) to the financial accounting
 * (Fibu) when a Fibu booking of an asset is deleted or needs correction. CheckUpdateFibuSb finds
 * the depreciation booking of the affected period and the SB contra account. It then walks the
 * asset's SB bookings and hands each one, by booking kind, to a helper: running depreciation, full
 * disposal, transfer, partial disposal or removal of a first-month GWG write-off. The helpers
 * share one BuchenExtern posting instance, the booking origin (ba), the period number (i/zrNr) and
 * the error array by ref, and post key=value booking strings with code 90. The caller disposes the
 * posting instance after the walk, and the results are combined so that once a change is reported
 * the overall result stays true.
 */
#region Using

using System;
using System.Collections.Generic;
using Vallalia.ApplicationServices;
using Vallalia.Data;
using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.Interop.Fibu;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.BusinessObjects;
using Vallalia.StandardLib;

using Vallalia.AppStatistics;
#endregion

namespace Vallalia.Anlag.Lib
{
	internal partial class Abschreibung
	{
        #region Nachbearbeitung Fibu

		/// <summary>
        /// Aktualisiert die Sonderbilanzinformationen, wenn eine Fibubuchung
        /// gelöscht wird.
        /// </summary>
        /// <param name="pool">Der aktuelle Manager Pool.</param>
        /// <param name="wg">Das bezogene Anlagenwirtschaftsgut.</param>
        /// <param name="positionen">Die Anlagenpositionen (mit ihren WG).</param>
        /// <param name="zr">Der aktuelle Zeitraum, in dem die Löschung
        /// passiert.</param>
        /// <returns><em>true</em> wenn es zu Änderungen kam, <em>false</em>
        /// wenn keine Änderungen notwendig waren.</returns>
		private bool CheckUpdateFibuSb(ManagerPool pool,
            VallaliaDbConnection conMandWrite, AfaWirtschaftsgut wg,
            AfaWgPositionCollection positionen, AfaZeitraum zr, ref short ba)
		{
            // Bei eStG-Modus passiert nichts in der SB
			if(afaMandant.IsEStModus)
			{
				// In income-tax (ESt) mode the tax balance is never touched, so no change is
				// reported.
				return false;
			}

			// Because && binds tighter than ||, a pending SB correction from the start of
			// depreciation is enough on its own. The deletion flag only qualifies the two
			// residual-book-value disposals and the transfer without carry-over.
			if (wg.NeedsFibuKorrekturSb(wg.BeginnAbschreibung)
                || ((fibuBuchung.AfaWgBuchungsart
                == AfaWgBuchungsart.BuAbgangzumRestbuchwertOhne)
                || (fibuBuchung.AfaWgBuchungsart
                == AfaWgBuchungsart.BuAbgangzumRestbuchwertMit)
                || (fibuBuchung.AfaWgBuchungsart
                == AfaWgBuchungsart.BuUmbuchungOhne))
                && fibuBuchung.InFibuGeloescht)
			{
				// Nothing is posted into a period locked for Fibu or AfA, and a null period also
				// falls through to return false.
				if (zr != null && !zr.SperrKzFibu && !zr.SperrKzAfA)
				{
					// bRet is the result handed back, while bRet2 holds the result of the latest
					// helper call before it is merged into bRet.
					bool bRet = false;
					bool bRet2 = false;

					// Removing the residual-book-value disposal comes first, and its result seeds
					// both flags. A removal alone is therefore reported at every exit that returns
					// bRet.
					bRet = this.RemoveAbgangRbwFibuSb(pool, afaMandant);

					bRet2 = bRet;

                    // The depreciation booking to work against is searched in three steps: the
                    // annual booking ending at the period end, then a sub-annual one inside the
                    // period, then the booking at the month end of the Fibu date.
                    AfaBuchungEStG bu = wg.BuchungSbCollection.FindJahresAbschreibungsbuchung(zr.Ende, Buchungsarten.Steuerbilanz);

					if (bu == null)
					{
						bu = wg.UnterjaehreigeJahresAbschreibungSb(zr.Beginn, zr.Ende, Buchungsarten.Steuerbilanz);
					}
					if (bu == null)
					{
						// The month end comes from DaysInMonth. For example, a Fibu date of 10 Feb
						// 2023 gives 28 Feb 2023, and 10 Feb 2024 gives 29 Feb 2024.
						bu = wg.AbschreibungSb(new DateTime(fibuBuchung.Datum.Year, fibuBuchung.Datum.Month, DateTime.DaysInMonth(fibuBuchung.Datum.Year, fibuBuchung.Datum.Month)), Buchungsarten.Steuerbilanz);
					}
					// If none is found, later periods are tried one by one, starting the day after
					// the current period ends. Running out of periods leaves bu null, and nothing
					// is posted.
					while (bu == null)
					{
						zr = afaMandant.ZeitraumCollection.GetZeitraumByDate(zr.Ende.AddDays(1));
						if (zr == null)
						{
							break;
						}
                        bu = wg.BuchungSbCollection.FindJahresAbschreibungsbuchung(zr.Ende, Buchungsarten.Steuerbilanz);
						if (bu == null)
						{
                            bu = wg.UnterjaehreigeJahresAbschreibungSb(zr.Beginn, zr.Ende, Buchungsarten.Steuerbilanz);
						}

						// The lock check follows the lookup, so reaching a locked period returns
						// here even when it held a booking. Changes made so far are still reported
						// through bRet.
						if (zr.SperrKzFibu || zr.SperrKzAfA)
						{
							return bRet;
						}
					}

					if (bu != null)
					{
						// i is handed by ref to the helpers as zrNr and compared with period
						// numbers in the loop. Starting at 0 means the first booking never
						// triggers a period switch.
						int i = 0;
						// The posting instance and the Fibu error array are created on demand by
						// the helpers and shared by all bookings of this run.
						BuchenExtern buchen = null;
						string[] saFibuFehler = new string[0];

                        // Wird hierfür benötigt.
                        AfaPositionenManager positionMgr = pool.GetManager<AfaPositionenManager>();

                        ulong gegenKontonummer = afaMandant.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoAfA;

                        AfaBuchungEStGManager buchMgr = pool.GetManager<AfaBuchungEStGManager>();
                        AfaAfaBuchEStgErfassungManager erfBuchMgr =
                            pool.GetManager<AfaAfaBuchEStgErfassungManager>();

                        // Das aktuelle Anlagenkonto muss vorhanden sein!
                        AfaWgKonto wgKonto = positionen.FindWirtschaftsgutKonto(wg.Id);
                        // Without the asset's account no booking string can be built. This exit
                        // returns false even if the removal above changed data.
                        if(wgKonto == null)
						{
							return false;
						}

                        AfaWgPosition pos
                            = positionen.FindPosition(wgKonto.Kontonummer);
                        // The SB contra account depends on the found depreciation booking, the
                        // asset account and its position. A value of 0 means none could be
                        // determined, and the method stops before posting.
                        gegenKontonummer = this.SetGegenkontoSb(bu, wgKonto, pos);
						if (gegenKontonummer == 0)
						{
							return bRet;
						}

						// Branches are tried in order, and a continue ends the handling of the
						// current booking. A depreciation booking can therefore still reach the
						// later checks when the deleted Fibu booking is itself a depreciation.
						foreach (AfaBuchungEStG b in wg.BuchungSbCollection)
						{
							if (i > 0)
							{
								// Once i is nonzero, a booking lying in a period with a different
								// number switches bu to that period's depreciation booking and
								// marks the run as changed. If that period has no such booking,
								// the loop stops.
								zr = afaMandant.ZeitraumCollection.GetZeitraumByDate(b.Buchungsdatum);
								if (zr.Nummer != i)
								{
                                    bu = wg.BuchungSbCollection.FindJahresAbschreibungsbuchung(zr.Ende, Buchungsarten.Steuerbilanz);
									if (bu == null)
									{
                                        bu = wg.UnterjaehreigeJahresAbschreibungSb(zr.Beginn, zr.Ende, Buchungsarten.Steuerbilanz);
									}

                                    bRet = true;
									bRet2 = bRet;
									if (bu == null)
									{
										break;
									}
								}
							}

							// Depreciation bookings are reworked here only when the deleted Fibu
							// booking is not itself a depreciation.
							if (b.AfaBuchungsart == AfaWgBuchungsart.BuAfaauf
                                || b.AfaBuchungsart == AfaWgBuchungsart.BuAfaaufKalkAv)
							{
                                if (fibuBuchung.AfaWgBuchungsart != AfaWgBuchungsart.BuAfaauf
                                    && fibuBuchung.AfaWgBuchungsart != AfaWgBuchungsart.BuAfaaufKalkAv)
								{
									// For an asset acquired by a transfer with carry-over
									// (Umbuchung mit), the outstanding depreciation is posted
									// directly against the contra account found before the loop.
									if (wg.AnschaffungsbuchungSb.AfaBuchungsart
                                        == AfaWgBuchungsart.BuUmbuchungMit)
									{
                                        bRet2 = this.UpdateNachAbschreibungSb(pool, ref ba,
                                            ref i, ref buchen, ref saFibuFehler,
											gegenKontonummer, buchMgr, wgKonto, b);

                                        // This acts as a sticky OR: bRet becomes true when the
                                        // helper posted and is never reset to false by this line.
                                        bRet = (bRet == false) ? bRet2 : bRet;

										// After a change the loop moves on. Otherwise bRet is
										// still false here, so the next assignment can only turn
										// it true, namely for a deleted residual-book-value
										// disposal without carry-over.
										if (bRet)
										{
											continue;
										}

                                        bRet = (fibuBuchung.InFibuGeloescht
                                            && fibuBuchung.AfaWgBuchungsart
                                            == AfaWgBuchungsart.BuAbgangzumRestbuchwertOhne);
									}
									else
									{
                                        // After a full disposal or withdrawal before this
                                        // booking's date, the booking is skipped. The exception is
                                        // when bu's month, from its first day up to bu's date,
                                        // holds a disposal or transfer of the three listed kinds.
                                        if (wg.CheckIsVollabgangOderEntnahmeVorDatum(b.Buchungsdatum, BetrachtungBilanz.HandelsSteueBilanz))
                                        {
                                            if (!wg.CheckHasBuchung(new DateTime(bu.Buchungsdatum.Year, bu.Buchungsdatum.Month, 1), bu.Buchungsdatum, AfaWgBuchungsart.BuAbgangzumRestbuchwertOhne))
                                            {
                                                if (!wg.CheckHasBuchung(new DateTime(bu.Buchungsdatum.Year, bu.Buchungsdatum.Month, 1), bu.Buchungsdatum, AfaWgBuchungsart.BuAbgangzumRestbuchwertMit))
                                                {
                                                    if (!wg.CheckHasBuchung(new DateTime(bu.Buchungsdatum.Year, bu.Buchungsdatum.Month, 1), bu.Buchungsdatum, AfaWgBuchungsart.BuUmbuchungOhne))
                                                    {
                                                        continue;
                                                    }
                                                }
                                            }
                                        }

                                        // The contra account is derived again for the current bu,
                                        // which may have changed with the period. Only a positive
                                        // account leads to a posting.
                                        gegenKontonummer = this.SetGegenkontoSb(bu, wgKonto, pos);
										if (0 < gegenKontonummer)
										{
                                            bRet2 = this.UpdateNachAbschreibungSb(pool,
                                                ref ba, ref i, ref buchen, ref saFibuFehler,
												gegenKontonummer, buchMgr, wgKonto, b);

                                            bRet = (bRet == false) ? bRet2 : bRet;
										}
									}

									// Depreciation bookings end here whether or not anything was
									// posted.
									continue;
								}
							}

                            if (b.AfaBuchungsart == AfaWgBuchungsart.BuAbgangzumRestbuchwertMit
                                || b.AfaBuchungsart == AfaWgBuchungsart.BuAbgangzumRestbuchwertOhne)
							{
								// Residual-book-value disposals dated on or before the Fibu
								// booking date are reposted through the full-disposal helper.
								if (fibuBuchung.Datum >= b.Buchungsdatum)
								{
                                    bRet2 = this.UpdateNachVollabgangSb(pool,
                                        conMandWrite, positionen, ref ba, ref i,
                                        ref buchen, ref saFibuFehler,
                                        ref gegenKontonummer, buchMgr,
                                        erfBuchMgr, wgKonto, b);

                                    bRet = (bRet == false) ? bRet2 : bRet;

                                    continue;
								}
							}

                            // Die Umbuchung den vollabgang noch behandeln.
                            if (b.AfaBuchungsart == AfaWgBuchungsart.BuUmbuchungOhne
                              && fibuBuchung.Datum >= b.Buchungsdatum)
							{
                                // Only transfers out of this asset are reposted, and incoming
                                // transfers are left as they are.
                                if (fibuBuchung.UmbuchungQuellWirtschaftsgut != null
                                    && fibuBuchung.UmbuchungQuellWirtschaftsgut.Id == wg.Id)
								{
                                    bRet2 = this.UpdateNachUmbuchungSb(
                                        pool, conMandWrite, positionen, wg,
                                        ref ba, ref i, ref buchen, ref saFibuFehler,
                                        ref gegenKontonummer, buchMgr,
                                        erfBuchMgr, wgKonto, b);

                                    bRet = (bRet == false) ? bRet2 : bRet;
								}
							}
							else if (b.AfaBuchungsart == AfaWgBuchungsart.BuTeilabgang
                              && fibuBuchung.Datum >= b.Buchungsdatum)
							{
                                // Partial disposals dated on or before the Fibu date are handled
                                // by their own helper, which posts each one at most once.
                                bRet2 = this.UpdateNachTeilabgangSb(pool,
                                    conMandWrite, positionen, ref ba, ref i,
                                    ref buchen, ref saFibuFehler,
                                    ref gegenKontonummer, buchMgr,
                                    erfBuchMgr, wgKonto, b);

                                bRet = (bRet == false) ? bRet2 : bRet;
							}
                            else if (b.AfaBuchungsart == AfaWgBuchungsart.BuAfaauf
                                && wg.CheckIsGwgMonat(BetrachtungBilanz.Steuerbilanz)
							    && b.Geloescht)
							{
								// GWG-Sofortabschreibung wurde rausgenommen.
								if (fibuBuchung.BeginnAbschreibungVorverlegt)
								{
                                    // A deleted depreciation of an asset written off in its first
                                    // month (GWG) is removed only when the start of depreciation
                                    // was moved forward.
                                    bRet2 = this.RemoveAbschreibungenGwg1MonatSb(
                                        pool, ref ba, ref i, ref buchen,
										ref saFibuFehler, b);

                                    bRet = (bRet == false) ? bRet2 : bRet;
								}
							}
						}

						// Disposed once here, after every booking has been handled, because the
						// helpers keep reusing the same instance.
						if (buchen != null)
						{
							buchen.Dispose();
						}

						return bRet;
					}
				}
			}

			// Also reached when bu stays null, or the period is missing or locked, before the
			// posting loop.
			return false;
		}

        /// <summary>
        /// Aktualisiert die SbBuchung der Buchungsart Teilabgang, wenn es
        /// sich um Teilabgänge handelt.
        /// </summary>
        [ReadWriteDbAccess]
        private bool UpdateNachTeilabgangSb(ManagerPool pool,
            VallaliaDbConnection conMandWrite, AfaWgPositionCollection positionen,
            ref short ba, ref int zrNr, ref BuchenExtern buchen,
            ref string[] fehler, ref ulong gkNr,
            AfaBuchungEStGManager buchMgr, AfaAfaBuchEStgErfassungManager erfBuchMgr,
            AfaWgKonto k, AfaBuchungEStG b)
        {
            // Only partial-disposal bookings are handled here, and any other kind reports no
            // change.
            if (b.AfaBuchungsart != AfaWgBuchungsart.BuTeilabgang)
            {
                return false;
            }

            // Wenn es sich um einen gelöschten Zugang handelt, dann ist dies
            // unwichtig.
            if (fibuBuchung.InFibuGeloescht)
            {
                return false;
            }

            bool bRet = false;

            String buchung = string.Empty;
            // The lookup runs on a separate own Jet connection on the pool's drive, which is
            // disposed when the block ends.
            using (VallaliaDbConnection con = new VallaliaDbConnection(
                pool.Laufwerk, VallaliaDbTypEnum.EigenesJet, true))
            {
                // Capture records linked to b.Id show whether this partial disposal has already
                // been posted to Fibu.
                List<AfaAfaBuchEStgErfassung> erfs = new List<AfaAfaBuchEStgErfassung>(
                    erfBuchMgr.LoadBuchungsSbrfassung<AfaAfaBuchEStgErfassung>(
                    new long[] { b.Id }, false));

                // Bereits vorhandene Buchen (Storno-Buchungen) machen keinen
                // Sinn, da Mehrfachstornos nicht wirklich Sinn machen.
                if (erfs.Count == 0)
                {
                    // PruefenArchivUebernahme supplies the contra account. The flag tells it
                    // whether the expense/income amount reaches the residual book value rounded to
                    // cents; for example, 100.00 against 100.004 counts as reached.
                    gkNr = AfaCalculator.PruefenArchivUebernahme(pool.Laufwerk, afaMandant, positionen,
                        conMandWrite, con, k,
                        (b.AufwandErtrag >= Math.Round(b.AbgangRestbuchwert, 2)), wg);

                    // Reuses or sets up the shared posting instance for b's origin and period. A
                    // null instance ends the call without posting and returns false.
                    BuchenInstanzCreator.CreateBuchenInstanz(pool, ref ba, ref buchen,
                        b.Buchungsherkunft, b.ZeitraumNummer, ref zrNr, afaMandant);

                    if (buchen != null)
                    {
                        // The string is a credit posting (sh=H) of the residual book value on the
                        // asset account against the contra account, using the instance's wg.
                        // KeinSteuerbilanzWert is 1 only when the current AfA period of that
                        // asset's client is a BilMoG period.
                        buchung = "betrag=" + b.AbgangRestbuchwert.ToString("0.00")
                            + " sh=H sts=99 konto=" + k.Kontonummer
                            + " gegenkonto=" + gkNr + " solmerex=" + wg.VbKostenstellenNr
                            + " ktr=" + wg.VbKostentraegerNr
                            + " datum=" + b.Buchungsdatum.ToShortDateString()
                            + " text='" + "Abgang RBW " + wg.Bezeichnung + "' "
                            + "KeinSteuerbilanzWert="
                            + (wg.StammMandant.AktuellerAfaZeitraum.IsBilmog ? 1 : 0 ) + " ";
                    }
                    else
                    {
                        return bRet;
                    }

                    // The posting uses code 90. The returned capture number is stored in a new
                    // record linked to b, which is exactly what the existence check above finds on
                    // the next call.
                    int nr = buchen.Buchen(buchung, (short)90, ref fehler);

                    AfaAfaBuchEStgErfassung erf = new AfaAfaBuchEStgErfassung();
                    erf.AfaBuchungEStG = b;
                    erf.Buchungsherkunft = b.Buchungsherkunft;
                    erf.Erfassungsnummer = nr;
                    erf.Zeitraumnummer = b.ZeitraumNummer;
                    erfBuchMgr.InsertNew(erf);
                    bRet = true;
                }
            } // VallaliaDbConnection

            return bRet;
        }

        /// <summary>
        /// Aktualisiert die SbBuchung der Buchungsart Abschreibung, wenn aus
        /// den Fibubuchungen Abgang gelöscht wird.
        /// </summary>
        private bool UpdateNachAbschreibungSb(ManagerPool pool,
            ref short ba, ref int zrNr, ref BuchenExtern buchen,
            ref string[] fehler, ulong gkNr,
            AfaBuchungEStGManager buchMgr, AfaWgKonto k,
            AfaBuchungEStG b)
        {
            string buchung = string.Empty;
            bool bRet = false;

            // Bookings dated before the start of the current AfA period are left as they are.
            if (b.Buchungsdatum >= afaMandant.AktuellerAfaZeitraum.Beginn)
            {
                ulong kontonummer;
                double wert = 0.0;

                // Only live bookings whose running depreciation differs from the amount already
                // posted need a posting.
                if (!b.Geloescht && b.AfaLaufend != b.AfaGebucht)
                {
                    kontonummer = (ulong)k.Kontonummer;
                    // Man muss die Kalk. AV Abschreibung noch beachten.
                    if (b.AfaBuchungsart == AfaWgBuchungsart.BuAfaaufKalkAv)
                    {
                        // Depreciation for calculatory fixed assets (Kalk. AV) is posted to the
                        // client's KontoKalkAV instead of the asset account.
                        kontonummer = afaMandant.AfaAccessMandant.Mand
                            .Anlagenbuchhaltung.KontoKalkAV;
                    }

                    // Wird vermutlich benötigt, um Sperren zu aktivieren.
                    BuchenInstanzCreator.CreateBuchenInstanz(pool, ref ba, ref buchen,
                        b.Buchungsherkunft, b.ZeitraumNummer, ref zrNr, afaMandant);

                    if (buchen != null)
                    {
                        // The amount is the difference still open. For example, running 1200 with
                        // 1000 posted gives 200.00, and running 900 with 1000 posted gives
                        // -100.00.
                        wert = (double)(b.AfaLaufend - b.AfaGebucht);

                        if (wert != 0.0)
                        {
                            String buchtxt = String.Format("AfA {0} WG: {1}", b.Buchungsdatum.ToString("dd.MM.yyyy"),
                                wg.Nummer);

                            // With cost centres, the string also carries the asset's cost centre
                            // (solmerex) and cost carrier (ktr). Apart from that both branches are
                            // identical, and KeinSteuerbilanzWert is fixed at 1.
                            if (afaMandant.AfaAccessMandant.HasKostenstellen)
                            {
                                buchung = "betrag=" + wert.ToString("0.00")
                                    + " sh=H sts=99 konto=" + kontonummer
                                    + " gegenkonto=" + gkNr + " solmerex=" + wg.VbKostenstellenNr
                                    + " ktr=" + wg.VbKostentraegerNr
                                    + " datum=" + b.Buchungsdatum.ToShortDateString()
                                    + " text='" + buchtxt + "' "
                                    + "KeinSteuerbilanzWert=" + 1 + " ";

                                buchen.Buchen(buchung, (short)90, ref fehler);
                                bRet = true;
                            }
                            else
                            {
                                buchung = "betrag=" + wert.ToString("0.00")
                                    + " sh=H sts=99 konto=" + kontonummer
                                    + " gegenkonto=" + gkNr + " datum=" + b.Buchungsdatum.ToShortDateString()
                                    + " text='" + buchtxt + "' "
                                    + "KeinSteuerbilanzWert=" + 1 + " ";

                                buchen.Buchen(buchung, (short)90, ref fehler);
                                bRet = true;
                            }

                            // Setting the posted amount to the running one means a repeated call
                            // finds a difference of 0 and posts nothing. This happens only when a
                            // string was sent.
                            b.AfaGebucht = b.AfaLaufend;
                            buchMgr.UpdateExisting(b);
                        }
                    }
                }
            }

            // The result is true only when a posting string was sent to Fibu.
            return bRet;
        }

		/// <summary>
		/// Aktualisiert die SbBuchung der Buchungsart Umbuchung ohne, wenn es sich um Teilabgänge handelt.
		/// </summary>
		[ReadWriteDbAccess]
		private bool UpdateNachUmbuchungSb(ManagerPool pool,
            VallaliaDbConnection conMandWrite, AfaWgPositionCollection positionen,
            AfaWirtschaftsgut wg, ref short ba, ref int zrNr, ref BuchenExtern buchen,
			ref string[] fehler, ref ulong gkNr,
            AfaBuchungEStGManager buchMgr, AfaBuchEStGErfassungManager erfBuchMgr,
            AfaWgKonto k, AfaBuchungEStG b)
		{
			bool bRet = false;

			int nr = 0;

			string buchung = string.Empty;

            AfaAfaBuchEStgErfassung erf = null;

			ulong kontonummer = 0;

            AfaZeitraum zr = null;

            // ba2 records the origin of the reversed booking in the capture record. It stays
            // Steuerbilanz until a reversal candidate is met.
            Buchungsarten ba2 = Buchungsarten.Steuerbilanz;

            using (VallaliaDbConnection con = new VallaliaDbConnection(
                pool.Laufwerk, VallaliaDbTypEnum.EigenesJet, true))
            {
                double wert = 0.0;

                // Only SB bookings dated after the transfer b and with a positive origin are
                // considered.
                foreach (AfaBuchungEStG sb in wg.BuchungSbCollection)
                {
                    // Hmm... man sollte wirklich das Buchungsdatum anschauen,
                    // da sonst nur bis zum vorhandenen ZrNr die Buchungen neu
                    // gebucht werden würden
                    if (sb.Buchungsdatum > b.Buchungsdatum
                        && (int)sb.Buchungsherkunft > 0)
                    {
                        // Only depreciation bookings can be posted or reversed. Other later
                        // bookings go straight to the removal check at the end of the loop body.
                        if (sb.AfaBuchungsart == AfaWgBuchungsart.BuAfaauf
                            || sb.AfaBuchungsart == AfaWgBuchungsart.BuAfaaufKalkAv)
                        {
                            kontonummer = (ulong)k.Kontonummer;
                            // Man muss die Kalk. AV Abschreibung noch beachten.
                            if (sb.AfaBuchungsart == AfaWgBuchungsart.BuAfaaufKalkAv)
                            {
                                kontonummer = afaMandant.AfaAccessMandant.Mand
                                    .Anlagenbuchhaltung.KontoKalkAV;
                            }

                            // If sb's month, from its first day to sb's date, holds a transfer
                            // without carry-over, the open difference is posted as in
                            // UpdateNachAbschreibungSb and marked as posted. The continue then
                            // skips the removal check.
                            if (wg.CheckHasBuchung(
                                new DateTime(sb.Buchungsdatum.Year, sb.Buchungsdatum.Month, 1),
                                sb.Buchungsdatum,
                                AfaWgBuchungsart.BuUmbuchungOhne))
                            {
                                wert = (double)(sb.AfaLaufend - sb.AfaGebucht);
                                if (wert == 0.0)
                                {
                                    continue;
                                }

                                String buchtxt = String.Format("AfA {0} WG: {1}", sb.Buchungsdatum.ToString("dd.MM.yyyy"),
                                    wg.Nummer);

                                BuchenInstanzCreator.CreateBuchenInstanz(pool, ref ba, ref buchen,
                                    sb.Buchungsherkunft, sb.ZeitraumNummer, ref zrNr, afaMandant);

                                if (buchen != null)
                                {
                                    if (afaMandant.AfaAccessMandant.HasKostenstellen)
                                    {
                                        buchung = "betrag=" + wert.ToString("0.00")
                                            + " sh=H sts=99 konto=" + kontonummer
                                            + " gegenkonto=" + gkNr + " solmerex=" + wg.VbKostenstellenNr
                                            + " ktr=" + wg.VbKostentraegerNr
                                            + " datum=" + sb.Buchungsdatum.ToShortDateString()
                                            + " text='" + buchtxt + "' "
                                            + "KeinSteuerbilanzWert="
                                            + 1 + " ";

                                        buchen.Buchen(buchung, (short)90, ref fehler);
                                        bRet = true;
                                    }
                                    else
                                    {
                                        buchung = "betrag=" + wert.ToString("0.00")
                                            + " sh=H sts=99 konto=" + kontonummer
                                            + " gegenkonto=" + gkNr + " datum=" + sb.Buchungsdatum.ToShortDateString()
                                            + " text='" + buchtxt + "' "
                                            + "KeinSteuerbilanzWert=" + 1 + " ";

                                        buchen.Buchen(buchung, (short)90, ref fehler);
                                        bRet = true;
                                    }
                                }

                                if (buchen != null)
                                {
                                    sb.AfaGebucht = sb.AfaLaufend;
                                    buchMgr.UpdateExisting(sb);
                                }
                                continue;
                            }
                            else
                            {
                                // Otherwise the amount already posted for sb is reversed, but only
                                // when this asset is the transfer's source.
                                ba2 = sb.Buchungsherkunft;
                                if (fibuBuchung.UmbuchungQuellWirtschaftsgut != null
                                    && fibuBuchung.UmbuchungQuellWirtschaftsgut.Id == wg.Id)
                                {
                                    // The sign of the posted amount is flipped. For example, 250
                                    // posted gives -250.00 and -40 gives 40.00, while 0 stays 0
                                    // and is skipped.
                                    wert = (double)sb.AfaGebucht;
                                    if (wert > 0)
                                    {
                                        wert = -wert;
                                    }
                                    else
                                    {
                                        wert = Math.Abs(wert);
                                    }

                                    // Only bookings with a positive capture number and a nonzero
                                    // amount get a reversal.
                                    if (sb.Erfassungsnummer > 0 && wert != 0)
                                    {
                                        // The period of sb's date decides KeinSteuerbilanzWert
                                        // through its BilMoG flag.
                                        zr = afaMandant.ZeitraumCollection.GetZeitraumByDate(
                                            sb.Buchungsdatum);

                                        // Das gleiche ist in der Fibu passiert, deswegen
                                        // machen wir hierbei in der SB erst einmal auch nichts.
                                        // Das Problem bisher ist, dass wir die Erfassungsnummern
                                        // nur im Zeitraum 0 zu behandeln scheinen.
                                        if (afaMandant.AfaAccessMandant.HasKostenstellen)
                                        {
                                            buchung = "betrag=" + wert.ToString("0.00")
                                                + " sh=H sts=99 konto=" + kontonummer
                                                + " gegenkonto=" + gkNr + " solmerex=" + wg.VbKostenstellenNr
                                                + " ktr=" + wg.VbKostentraegerNr
                                                + " datum=" + sb.Buchungsdatum.ToShortDateString()
                                                + " text='" + "Storno: " + wg.Bezeichnung + " AfA "
                                                + sb.Buchungsdatum.ToString("dd.MM.yyyy") + "'"
                                                + " KeinSteuerbilanzWert=" + (zr.IsBilmog ? 1 : 0) + " ";
                                        }
                                        else
                                        {
                                            buchung = "betrag=" + wert.ToString("0.00")
                                                + " sh=H sts=99 konto=" + kontonummer
                                                + " gegenkonto=" + gkNr + " datum=" + sb.Buchungsdatum.ToShortDateString()
                                                + " text='" + "Storno: " + wg.Bezeichnung + " AfA "
                                                + sb.Buchungsdatum.ToString("dd.MM.yyyy") + "'"
                                                + " KeinSteuerbilanzWert=" + (zr.IsBilmog ? 1 : 0) + " ";
                                        }

                                        // The reversal string is built first, and the posting
                                        // instance for sb's origin and period is set up
                                        // afterwards.
                                        BuchenInstanzCreator.CreateBuchenInstanz(pool, ref ba, ref buchen,
                                            sb.Buchungsherkunft, sb.ZeitraumNummer, ref zrNr, afaMandant);

                                        if (buchen != null)
                                        {
                                            // The capture record points to the transfer b, with
                                            // sb's origin and b's period number, rather than to
                                            // the reversed booking.
                                            nr = buchen.Buchen(buchung, (short)90, ref fehler);
                                            erf = new AfaAfaBuchEStgErfassung();
                                            erf.AfaBuchungEStG = b;
                                            erf.Buchungsherkunft = ba2;
                                            erf.Erfassungsnummer = nr;
                                            erf.Zeitraumnummer = b.ZeitraumNummer;
                                            erfBuchMgr.InsertNew(erf);
                                            bRet = true;
                                        }
                                    }
                                }
                            }
                        }

                        // bRet accumulates within the loop. Once anything is posted, this booking
                        // and each later one reaching this check is deleted, and the WG number of
                        // the acquisition booking's capture entry is removed.
                        if (bRet)
                        {
                            AccessDataManager.RemoveWgNummer(conMandWrite,
                                wg.AnschaffungsbuchungSb.ZeitraumNummer,
                                wg.AnschaffungsbuchungSb.Buchungsherkunft,
                                wg.AnschaffungsbuchungSb.Erfassungsnummer);

                            buchMgr.RemoveExisting(sb);
                        }
                    }
                } // Ende ForEach
            } // VallaliaDbConnection

			return bRet;
		}

		/// <summary>
		/// Aktualisiert die SbBuchung der Buchungsart Umbuchung ohne, wenn es sich um einen Vollabgang handelt.
		/// </summary>
		[ReadWriteDbAccess]
		private bool UpdateNachVollabgangSb(ManagerPool pool,
            VallaliaDbConnection conMandWrite, AfaWgPositionCollection positionen,
            ref short ba, ref int zrNr, ref BuchenExtern buchen,
			ref string[] fehler, ref ulong gkNr,
            AfaBuchungEStGManager buchMgr, AfaBuchEStGErfassungManager erfBuchMgr,
            AfaWgKonto k, AfaBuchungEStG b)
		{
			bool bRet = false;

			int nr = 0;

			string buchung = string.Empty;

			AfaAfaBuchEStgErfassung erf = null;

			ulong kontonummer = 0;

            AfaZeitraum zr = null;

            Buchungsarten ba2 = Buchungsarten.Steuerbilanz;

            using (VallaliaDbConnection con = new VallaliaDbConnection(
                pool.Laufwerk, VallaliaDbTypEnum.EigenesJet, true))
            {
                double wert = 0.0;

                // Unlike the transfer variant, later SB bookings are considered regardless of
                // their origin.
                foreach (AfaBuchungEStG sb in wg.BuchungSbCollection)
                {
                    if (sb.Buchungsdatum > b.Buchungsdatum)
                    {
                        if (sb.AfaBuchungsart == AfaWgBuchungsart.BuAfaauf
                            || sb.AfaBuchungsart == AfaWgBuchungsart.BuAfaaufKalkAv)
                        {
                            kontonummer = (ulong)k.Kontonummer;
                            // Man muss die Kalk. AV Abschreibung noch beachten.
                            if (sb.AfaBuchungsart == AfaWgBuchungsart.BuAfaaufKalkAv)
                            {
                                kontonummer = afaMandant.AfaAccessMandant.Mand
                                    .Anlagenbuchhaltung.KontoKalkAV;
                            }

                            // A residual-book-value disposal, with or without carry-over, in sb's
                            // month means the open difference is posted and marked as posted
                            // instead of reversed. The continue skips the removal check.
                            if (wg.CheckHasBuchung(
                                new DateTime(sb.Buchungsdatum.Year, sb.Buchungsdatum.Month, 1),
                                sb.Buchungsdatum,
                                AfaWgBuchungsart.BuAbgangzumRestbuchwertOhne)
                                || wg.CheckHasBuchung(
                                new DateTime(sb.Buchungsdatum.Year, sb.Buchungsdatum.Month, 1),
                                sb.Buchungsdatum,
                                AfaWgBuchungsart.BuAbgangzumRestbuchwertMit))
                            {
                                wert = (double)(sb.AfaLaufend - sb.AfaGebucht);
                                if (wert == 0.0)
                                {
                                    continue;
                                }

                                String buchtxt = String.Format("AfA {0} WG: {1}", sb.Buchungsdatum.ToString("dd.MM.yyyy"),
                                    wg.Nummer);

                                BuchenInstanzCreator.CreateBuchenInstanz(pool, ref ba, ref buchen,
                                    sb.Buchungsherkunft, sb.ZeitraumNummer, ref zrNr, afaMandant);

                                if (buchen != null)
                                {
                                    if (afaMandant.AfaAccessMandant.HasKostenstellen)
                                    {
                                        buchung = "betrag=" + wert.ToString("0.00")
                                            + " sh=H sts=99 konto=" + kontonummer
                                            + " gegenkonto=" + gkNr + " solmerex=" + wg.VbKostenstellenNr
                                            + " ktr=" + wg.VbKostentraegerNr
                                            + " datum=" + sb.Buchungsdatum.ToShortDateString()
                                            + " text='" + buchtxt + "' "
                                            + "KeinSteuerbilanzWert="
                                            + 1 + " ";

                                        buchen.Buchen(buchung, (short)90, ref fehler);
                                        bRet = true;
                                    }
                                    else
                                    {
                                        buchung = "betrag=" + wert.ToString("0.00")
                                            + " sh=H sts=99 konto=" + kontonummer
                                            + " gegenkonto=" + gkNr + " datum=" + sb.Buchungsdatum.ToShortDateString()
                                            + " text='" + buchtxt + "' "
                                            + "KeinSteuerbilanzWert="
                                            + 1 + " ";

                                        buchen.Buchen(buchung, (short)90, ref fehler);
                                        bRet = true;
                                    }
                                }

                                if (buchen != null)
                                {
                                    sb.AfaGebucht = sb.AfaLaufend;
                                    buchMgr.UpdateExisting(sb);
                                }
                                continue;
                            }
                            else
                            {
                                // The reversal amount is the negated posted amount, as in the
                                // transfer case. ba2 keeps the origin of the last booking that
                                // reaches this branch, and the final disposal posting reuses it.
                                ba2 = sb.Buchungsherkunft;
                                wert = (double)sb.AfaGebucht;
                                if (wert > 0)
                                {
                                    wert = -wert;
                                }
                                else
                                {
                                    wert = Math.Abs(wert);
                                }

                                if (sb.Erfassungsnummer > 0 && wert != 0)
                                {
                                    zr = afaMandant.ZeitraumCollection.GetZeitraumByDate(
                                        sb.Buchungsdatum);

                                    // Das gleiche ist in der Fibu passiert, deswegen
                                    // machen wir hierbei in der SB erst einmal auch nichts.
                                    // Das Problem bisher ist, dass wir die Erfassungsnummern
                                    // nur im Zeitraum 0 zu behandeln scheinen.
                                    if (afaMandant.AfaAccessMandant.HasKostenstellen)
                                    {
                                        buchung = "betrag=" + wert.ToString("0.00")
                                            + " sh=H sts=99 konto=" + kontonummer
                                            + " gegenkonto=" + gkNr + " solmerex=" + wg.VbKostenstellenNr
                                            + " ktr=" + wg.VbKostentraegerNr
                                            + " datum=" + sb.Buchungsdatum.ToShortDateString()
                                            + " text='" + "Storno: " + wg.Bezeichnung + " AfA "
                                            + sb.Buchungsdatum.ToString("dd.MM.yyyy") + "'"
                                            + " KeinSteuerbilanzWert=" + (zr.IsBilmog ? 1 : 0) + " ";
                                    }
                                    else
                                    {
                                        buchung = "betrag=" + wert.ToString("0.00")
                                            + " sh=H sts=99 konto=" + kontonummer
                                            + " gegenkonto=" + gkNr + " datum=" + sb.Buchungsdatum.ToShortDateString()
                                            + " text='" + "Storno: " + wg.Bezeichnung + " AfA "
                                            + sb.Buchungsdatum.ToString("dd.MM.yyyy") + "'"
                                            + " KeinSteuerbilanzWert=" + (zr.IsBilmog ? 1 : 0) + " ";
                                    }

                                    BuchenInstanzCreator.CreateBuchenInstanz(pool, ref ba, ref buchen,
                                        sb.Buchungsherkunft, sb.ZeitraumNummer, ref zrNr, afaMandant);

                                    if (buchen != null)
                                    {
                                        // Unlike the transfer case, no capture record is written
                                        // for a reversal, and nr is reset after the loop.
                                        nr = buchen.Buchen(buchung, (short)90, ref fehler);
                                        bRet = true;
                                    }
                                }
                            }
                        }

                        // bRet accumulates, so after the first posting this booking and each later
                        // one reaching this check is deleted together with the acquisition
                        // booking's WG number.
                        if (bRet)
                        {
                            AccessDataManager.RemoveWgNummer(conMandWrite,
                                wg.AnschaffungsbuchungSb.ZeitraumNummer,
                                wg.AnschaffungsbuchungSb.Buchungsherkunft,
                                wg.AnschaffungsbuchungSb.Erfassungsnummer);

                            buchMgr.RemoveExisting(sb);
                        }
                    }
                } // Ende ForEach

                // The contra account for the disposal itself is fixed after the loop, on the
                // separate connection, with the same cent-rounding flag as for partial disposals.
                gkNr = AfaCalculator.PruefenArchivUebernahme(pool.Laufwerk, afaMandant, positionen,
                    conMandWrite, con, k,
                    (b.AufwandErtrag >= Math.Round(b.AbgangRestbuchwert, 2)), wg);
            } // VallaliaDbConnection

            bool bAbg = false;

			nr = 0;

			// Der Abgang ist für eStG-Mandanten erst einmal wichtig.
			zr = afaMandant.ZeitraumCollection.GetZeitraumByDate(b.Buchungsdatum);
            if (zr != null)
            {
                // The existing-capture check below is done only when the disposal's period holds a
                // calculatory AV depreciation in the tax-balance view. A null period leaves bAbg
                // false.
                bAbg = wg.CheckHasBuchung(zr.Beginn, zr.Ende, AfaWgBuchungsart.BuAfaaufKalkAv, BetrachtungBilanz.Steuerbilanz);
            }

			// Wenn der Buchungssatz bereits vorhanden ist, dann sollte von
			// der erneuten Buchung des Abgangs abgesehen werden.

			if (bAbg)
			{
                AfaAfaBuchEStgErfassungManager lsMgr = pool.GetManager<AfaAfaBuchEStgErfassungManager>();

                List<AfaAfaBuchEStgErfassung> erfnr = new List<AfaAfaBuchEStgErfassung>(
                    lsMgr.LoadBuchungsSbrfassung<AfaAfaBuchEStgErfassung>(new long[] { b.Id }, false));

				// An existing capture record for b means the disposal was already posted, so the
				// method reports success without posting again.
				if (erfnr.Count > 0)
				{
					return true;
				}
			}

			// A period number of 0 on b is replaced by zr's number when zr is a VB period, or else
			// by the VB period found for the date. If neither exists, 0 is kept.
			int zrnr = b.ZeitraumNummer;

			if (zrnr == 0)
			{
				if (zr == null || !zr.IsVbZeitaum)
				{
					AfaZeitraum vbZr = afaMandant.ZeitraumCollection.GetVbZeitraumByDate(b.Buchungsdatum);
					if (vbZr != null)
					{
						zrnr = (int)vbZr.Nummer;
					}
				}
				else
				{
					zrnr = (int)zr.Nummer;
				}
			}

			// Wird vermutlich benötigt, um Sperren zu aktivieren.
			BuchenInstanzCreator.CreateBuchenInstanz(pool, ref ba, ref buchen,
				ba2, zrnr, ref zrNr, afaMandant);

			if (buchen != null)
			{
				// The disposal is a credit of the residual book value with KeinSteuerbilanzWert
				// fixed at 1. Cost centre and carrier are always included, regardless of
				// HasKostenstellen.
				buchung = "betrag=" + b.AbgangRestbuchwert.ToString("0.00")
					+ " sh=H sts=99 konto=" + k.Kontonummer
					+ " gegenkonto=" + gkNr + " solmerex=" + wg.VbKostenstellenNr
					+ " ktr=" + wg.VbKostentraegerNr
					+ " datum=" + b.Buchungsdatum.ToShortDateString()
					+ " text='" + "Abgang RBW " + wg.Bezeichnung + "' "
						+ "KeinSteuerbilanzWert=" + 1 + " ";

				nr = buchen.Buchen(buchung, (short)90, ref fehler);
				erf = new AfaAfaBuchEStgErfassung();
				erf.AfaBuchungEStG = b;
				erf.Buchungsherkunft = ba2;
				erf.Erfassungsnummer = nr;
				erf.Zeitraumnummer = zrnr;
				// The capture record carries the derived period number, so a later call with a
				// calculatory AV depreciation in that period finds it and stops early.
				erfBuchMgr.InsertNew(erf);
			}

			// Returns true even when no posting instance was available and nothing was posted.
			return true;
		}

        #endregion
	}
}
