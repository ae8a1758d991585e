using Vallalia.Framework.Lib;
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Anlag.Lib
{
	/// <summary>
	/// Stellt ein Anlagegut dar.
	/// </summary>
	public partial class AfaWirtschaftsgut : Wirtschaftsgut, INotifyPropertyChanged
	{
        #region Private Methods (11) 

        /// <summary>
        /// Adjusts an aggregated Hb booking in place, judged by where letzteZeile falls against the
        /// period; a null letzteZeile leaves bu untouched. existInPlanung only matters for forecast
        /// lines: when it is true, a forecast line within the period changes nothing in the first
        /// part of the method.
        /// </summary>
        private void SetVerdichteteBuchungsWerteHb(DateTime start, DateTime ende, AfaAbschreibungsZeile letzteZeile,
                                                   AfaBerichtsBuchung bu, bool existInPlanung)
        {
            if (letzteZeile != null)
            {
                // Because this branch takes every line dated up to ende, the else-if below is in
                // effect reached for any line after ende, and only its IsPrognose test decides. A
                // forecast line after ende therefore leaves bu unchanged.
                if (letzteZeile.Buchungsdatum <= ende)
                {
                    if (letzteZeile.IsPrognose)
                    {
                        if (!existInPlanung)
                        {
                            // Both bounds are inclusive, so only a booking dated before start or
                            // after ende counts as outside and takes the else branch.
                            if (start <= bu.Buchungsdatum && bu.Buchungsdatum <= ende)
                            {
                                bu.AfaLaufend = letzteZeile.AfaLfd;                                
                            }
                            else
                            {                               
                                // Outside the period no running depreciation is reported, so the
                                // opening value and addition come straight from the forecast line.
                                bu.AfaLaufend = 0;
                                bu.RestbuchwertBeginnWj = letzteZeile.RestbuchwertAktuell;
                                bu.Zugang = letzteZeile.ZugangWj;
                            }

                            // These two are copied whether or not the booking date lies inside the
                            // period.
                            bu.AfaKum = letzteZeile.AfaKumuliert;
                            bu.BuchwertAktuell = letzteZeile.RestbuchwertAktuell;
                        }
                    }
                    else if ((this.gueltigkeitHb != null && this.gueltigkeitHb.BerechnungHGB != null && this.gueltigkeitHb.BerechnungHGB.Folgejahre != ArtenAfa.KeineAfaFolgejahre && this.gueltigkeitHb.BerechnungHGB.Folgejahre != ArtenAfa.GWG)
                                || (this.gueltigkeitHb != null && this.gueltigkeitHb.BerechnungHGB != null && this.gueltigkeitHb.BerechnungHGB.Folgejahre == ArtenAfa.KeineAfaFolgejahre && start > letzteZeile.Buchungsdatum))
                    {
                        // The first outer alternative can reach this test; under
                        // KeineAfaFolgejahre it is always false, so that case falls through to the
                        // type-list check below.
                        if (this.gueltigkeitHb.BerechnungHGB.Folgejahre != ArtenAfa.KeineAfaFolgejahre && start > bu.Buchungsdatum)
                        {
                            bu.RestbuchwertBeginnWj = bu.BuchwertAktuell;

                            bu.AfaLaufend = 0;
                            bu.SAfaLfd = 0;
                            bu.Zugang = 0;
                            bu.ZuschreibungenWj = 0;                            
                        }
                        else if (bu.AfaBuchungsart != AfaWgBuchungsart.AbgangPrognose &&
                                bu.AfaBuchungsart != AfaWgBuchungsart.AfaMonatlich &&
                                bu.AfaBuchungsart != AfaWgBuchungsart.AktBezAfaBisherJahr &&
                                bu.AfaBuchungsart != AfaWgBuchungsart.Anschaffung &&
                                bu.AfaBuchungsart != AfaWgBuchungsart.AfaAufgrundTeilwertabschreibung &&
                                bu.AfaBuchungsart != AfaWgBuchungsart.NachtraeglicheAnschaffung &&
                                bu.AfaBuchungsart != AfaWgBuchungsart.AbschreibungenStAbGeschaeftsjahr &&
                                bu.AfaBuchungsart != AfaWgBuchungsart.AfaAufgrundVonZuschreibungen &&
                                bu.AfaBuchungsart != AfaWgBuchungsart.Abgang &&
                                bu.AfaBuchungsart != AfaWgBuchungsart.AbgangSteuerbilanz &&
                                bu.AfaBuchungsart != AfaWgBuchungsart.Zuschreibung &&
                                bu.AfaBuchungsart != AfaWgBuchungsart.AnschaffungInEb &&
                                bu.AfaBuchungsart != AfaWgBuchungsart.AfasWirtschaftsgutNachTeilwertAb &&
                                !(AfaZeitraum.IsDatuminZeitraum(this.Anschaffungszeitraum, start)) &&
                                bu.AfaBuchungsart != AfaWgBuchungsart.Zugang
							)
                        {
                            // Same reset as above, but only for booking types outside the listed
                            // depreciation, acquisition, disposal and write-up types, and only
                            // when start is outside the acquisition period. The year's movements
                            // are zeroed and the opening value is the current book value.
                            bu.RestbuchwertBeginnWj = bu.BuchwertAktuell;

                            bu.AfaLaufend = 0;
                            bu.SAfaLfd = 0;
                            bu.Zugang = 0;
                            bu.ZuschreibungenWj = 0;                            
                        }
                    }

                    // Runs after the branch above, so it can overwrite RestbuchwertBeginnWj that
                    // was set there.
                    if (letzteZeile.Buchungsdatum < start)
                    {
                        // Zero remaining months is treated as fully depreciated, so the booking's
                        // own AHK becomes the original cost.
                        if (letzteZeile.MonateRestnutzung == 0)
                        {
                            bu.AHKUrspruenglich = bu.AHK;
                            
                        }

                        // For a GWG line dated before the period, the opening value is the line's
                        // residual book value and the method ends here.
                        if (letzteZeile.ArtAbschreibung == ArtenAfa.GWG)
                        {
                            bu.RestbuchwertBeginnWj = letzteZeile.RestbuchwertAktuell;
                            return;
                        }
                    }
                }
                else if (!letzteZeile.IsPrognose && letzteZeile.Buchungsdatum > ende)
                {
                    // For a non-forecast last line dated after ende, the last Hb booking found by
                    // LetzteBuchungHb for ende decides instead.
                    var LstHbBu = LetzteBuchungHb(ende);
                    if (LstHbBu != null)
                    {
                        // The booking value becomes the opening value only when that booking
                        // predates the period and is a monthly or year-to-date depreciation.
                        if (LstHbBu.Buchungsdatum < start)
                        {
                            if (LstHbBu.AfaBuchungsart == AfaWgBuchungsart.AfaMonatlich || LstHbBu.AfaBuchungsart == AfaWgBuchungsart.AktBezAfaBisherJahr)
                                bu.RestbuchwertBeginnWj = bu.BuchwertAktuell;                           
                        }

                        // Running depreciation, special depreciation and write-ups stay only when
                        // the found booking lies on or before ende and is one of the three
                        // depreciation types named; in every other case they are zeroed.
                        if (!(LstHbBu.Buchungsdatum <= ende && (LstHbBu.AfaBuchungsart == AfaWgBuchungsart.AfaMonatlich ||
                            LstHbBu.AfaBuchungsart == AfaWgBuchungsart.AktBezAfaBisherJahr || LstHbBu.AfaBuchungsart == AfaWgBuchungsart.AfaAufgrundVonZuschreibungen)))
                        {
                            bu.AfaLaufend = 0;                           
                            bu.SAfaLfd = 0;
                            bu.ZuschreibungenWj = 0;
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Builds the Hb values for one period from the depreciation lines. Lines are handled in
		/// list order, so for lines inside the period the last one decides the opening value, book
		/// value and running depreciation, while additions are summed.
		/// </summary>
		private AfaBerichtsBuchung GetFuerMonatBerechungHb(DateTime start, DateTime ende,
			List<AfaAbschreibungsZeile> zeilen, AfaBerichtsBuchung bu)
		{
            if (!IsExisting(start, ende, BetrachtungBilanz.Handelsbilanz))
			{
				return null;
			}

            // Finds the line with the latest date. The comparison is strict, so with equal dates
            // the earlier line in the list wins; an empty list leaves letzteZeile null and
            // maxbuchdatum at MinValue.
            DateTime maxbuchdatum = DateTime.MinValue;
            AfaAbschreibungsZeile letzteZeile = null;
            foreach(AfaAbschreibungsZeile z in zeilen)
            {
                if(maxbuchdatum < z.Buchungsdatum)
                {
                    maxbuchdatum = z.Buchungsdatum;
                    letzteZeile = z;
                }
            }

            // Low-value assets in their GWG month are aggregated by a separate routine, and none
            // of the steps below run for them.
            if (CheckIsGwgMonat(BetrachtungBilanz.Handelsbilanz))
            {
                GetVerdichtungGwg1MonatHb(start, ende, zeilen, bu);
                return bu;
            }

            // Every line predates the period; an empty list also ends here and returns bu
            // unchanged. Only a fully depreciated asset with zero remaining months gets its final
            // values carried over with all movements zeroed.
            if (maxbuchdatum < start)
            {
                if (letzteZeile != null)
                {
                    if (letzteZeile.MonateRestnutzung == 0)
                    {
                        bu.AHKUrspruenglich = letzteZeile.AHK;                        
                        bu.RestbuchwertBeginnWj = letzteZeile.RestbuchwertAktuell;
                        bu.AfaLaufend = 0;
                        bu.AusserPlanAfA = 0;
                        bu.Zugang = 0;
                        bu.AHKAbzugsbetrag = 0;
						bu.AHKAbzugsbetragZuschuss = 0;
                        bu.BuchwertAktuell = letzteZeile.RestbuchwertAktuell;
                    }
                }

                return bu;
            }

			// Zugang is reset because it is summed over the lines in the period below.
			bu.Zugang = 0;
			decimal zugangTemp = 0;
			decimal zugangSonderAb = 0;


			foreach (AfaAbschreibungsZeile afaZeile in zeilen)
			{
                // Additions from one-off corrections and Zugang lines are collected so they can
                // later be removed from the opening value.
                if (afaZeile.AfaBuchungsart == AfaWgBuchungsart.AfaEinmalKorrektur || afaZeile.AfaBuchungsart == AfaWgBuchungsart.Zugang)
				{
					if (afaZeile.Buchungsdatum >= start)
					{
						// This upper bound is the end of the client's current AfA period, not
						// ende, so additions dated after the reporting period but inside the
						// current period are also counted.
						if (afaZeile.Buchungsdatum <= stammMand.AktuellerAfaZeitraum.Ende.Date)
						{
							zugangTemp += afaZeile.ZugangWj;
						}									
					}

                    // Used only under KeineAfaFolgejahre. ende is exclusive here: an addition
                    // dated exactly on ende is left out of zugangSonderAb but can still be in
                    // zugangTemp.
                    if (bu.Abschreibungsart == ArtenAfa.KeineAfaFolgejahre && afaZeile.Buchungsdatum >= start && afaZeile.Buchungsdatum < ende)
					{
						zugangSonderAb += afaZeile.ZugangWj;
					}									
				}

				if (afaZeile.Buchungsdatum >= start && afaZeile.Buchungsdatum <= ende)
				{
					bu.MonateRestnutzung = afaZeile.MonateRestnutzung ;

                    // A disposal rebuilds the value before depreciation and disposal, for example
                    // residual 0 + AfA 50 + disposal 950 = 1000. The break stops the scan, so
                    // later lines in the list are ignored.
                    if (afaZeile.AfaBuchungsart == AfaWgBuchungsart.AbgangPrognose
                         || afaZeile.AfaBuchungsart == AfaWgBuchungsart.Abgang
                         || afaZeile.AfaBuchungsart == AfaWgBuchungsart.AbgangSteuerbilanz)
						{
							bu.RestbuchwertBeginnWj = afaZeile.RestbuchwertAktuell + afaZeile.AfaLfd + afaZeile.AbgangRBW;
							bu.AfaLaufend = afaZeile.AfaLfd;							
							bu.Zugang += afaZeile.ZugangWj;
							break;															
					}
					
                    // Acquisition lines do not replace the opening value; their AfaLfd is still
                    // added to whatever value is already there.
                    if (afaZeile.AfaBuchungsart != AfaWgBuchungsart.Anschaffung && afaZeile.AfaBuchungsart != AfaWgBuchungsart.NachtraeglicheAnschaffung &&
						afaZeile.AfaBuchungsart != AfaWgBuchungsart.AnschaffungInEb)
					{
						bu.RestbuchwertBeginnWj = afaZeile.RestbuchwertAktuell;
					}
					
					// For other lines the opening value becomes residual plus this line's
					// depreciation, for example 900 + 100 = 1000.
					bu.RestbuchwertBeginnWj += afaZeile.AfaLfd;
                    // This tests bu's own booking type, not the line's. The book value becomes the
                    // opening value less this line's AfA, for example 1000 − 100 = 900.
                    if (bu.MonateRestnutzung != 0 || (bu.AfaBuchungsart != AfaWgBuchungsart.Anschaffung && bu.AfaBuchungsart != AfaWgBuchungsart.NachtraeglicheAnschaffung && bu.AfaBuchungsart != AfaWgBuchungsart.AnschaffungInEb))
					{
						bu.BuchwertAktuell = bu.RestbuchwertBeginnWj - afaZeile.AfaLfd;						
					}                    
                    // The running depreciation is overwritten, not summed, so the last line in the
                    // period wins.
                    bu.AfaLaufend = afaZeile.AfaLfd;
                    bu.Zugang += afaZeile.ZugangWj;
				}
			}


            // Under KeineAfaFolgejahre the opening value is rebuilt from the book value; otherwise
            // the collected additions are subtracted. For example, an opening value of 1000 with
            // 200 of additions gives 800.
            if (bu.Abschreibungsart == ArtenAfa.KeineAfaFolgejahre)
            {                
                bu.RestbuchwertBeginnWj = bu.BuchwertAktuell;
                bu.RestbuchwertBeginnWj -= zugangSonderAb;
            }
			else
			{
				bu.RestbuchwertBeginnWj -= zugangTemp;
			}
			
			// recht seltener Fall der bei Änderung der Nutzungsdauer auftreten kann (bsp.: wg 01.08.2005)
			// dadurch wird der Zugang mehrfach am Anfang des Wirtschaftgutes addiert (für dven ersten Monat)
			// sowie am Anfang aller Folgejahre
            if (CheckHasBuchung(start, ende, AfaWgBuchungsart.Anschaffung) || CheckHasBuchung(start, ende, AfaWgBuchungsart.NachtraeglicheAnschaffung) || CheckHasBuchung(start, ende, AfaWgBuchungsart.AnschaffungInEb))
			{				
				// The book value must be computed here, while RestbuchwertBeginnWj still holds the
				// summed value, because the opening value is zeroed immediately after.
				if (AnschaffungsbuchungHb != null)
				{
                    if (AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Anschaffung
                        || AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.NachtraeglicheAnschaffung
                        || AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.AnschaffungInEb)
					{
						if (AnschaffungsbuchungHb.MonateRestnutzung > 0)
						{
							bu.BuchwertAktuell = bu.RestbuchwertBeginnWj - bu.AfaLaufend;
						}
					}
				}
				
				// A period with an acquisition booking reports no opening value and no acquisition
				// cost.
				bu.RestbuchwertBeginnWj = 0;
				bu.AHKUrspruenglich = 0;
				bu.AHK = 0;
			}			

			// The AHK deduction amounts are kept only when the period contains an addition, a
			// change of useful life or a write-up booking.
			if (! CheckHasBuchung(start, ende, AfaWgBuchungsart.Zugang) && 
				! CheckHasBuchung(start, ende, AfaWgBuchungsart.Nutzungsdauer) && 
				! CheckHasBuchung(start, ende, AfaWgBuchungsart.Zuschreibung))
			{
                bu.AHKAbzugsbetrag = 0;
                bu.AHKAbzugsbetragZuschuss = 0;
            }            

            return bu;

        }				

		/// <summary>
		/// Tax-balance counterpart of the Hb monthly calculation and built the same way. There are
		/// two differences: AbgangSteuerbilanz lines do not end the scan as a disposal, and
		/// depreciation from a partial write-down (Teilwertabschreibung) never replaces AfaLaufend.
		/// </summary>
		private AfaBerichtsBuchung GetFuerMonatBerechungSb(DateTime start, DateTime ende,
			List<AfaAbschreibungsZeileEStG> zeilen, AfaBerichtsBuchung bu)
		{
            if (!IsExisting(start, ende, BetrachtungBilanz.Steuerbilanz))
			{
				return null;
			}

            DateTime maxbuchdatum = DateTime.MinValue;
            AfaAbschreibungsZeileEStG letzteZeile = null;
            foreach(AfaAbschreibungsZeileEStG z in zeilen)
            {
                if(maxbuchdatum < z.Buchungsdatum)
                {
                    maxbuchdatum = z.Buchungsdatum;
                    letzteZeile = z;
                }
            }

            if (CheckIsGwgMonat(BetrachtungBilanz.Steuerbilanz))
            {
                GetVerdichtungGwg1MonatSb(start, ende, zeilen, bu);
                return bu;
            }

            // Every EStG line predates the period, or the list is empty; only a line with zero
            // remaining months carries its final values over.
            if (maxbuchdatum < start)
            {
                if (letzteZeile != null)
                {
                    if (letzteZeile.MonateRestnutzung == 0)
                    {
                        bu.AHKUrspruenglich = letzteZeile.AHK;                        
                        bu.RestbuchwertBeginnWj = letzteZeile.RestbuchwertAktuell;
                        bu.AfaLaufend = 0;
                        bu.AusserPlanAfA = 0;
                        bu.Zugang = 0;
                        bu.AHKAbzugsbetrag = 0;
						bu.AHKAbzugsbetragZuschuss = 0;
                        
                        bu.BuchwertAktuell = letzteZeile.RestbuchwertAktuell;
                    }
                }

                return bu;
            }

			bu.Zugang = 0;             
			decimal zugangTemp = 0;
			decimal zugangSonderAb = 0;
            

			foreach (AfaAbschreibungsZeileEStG afaZeile in zeilen)
			{
                if (afaZeile.AfaBuchungsart == AfaWgBuchungsart.AfaEinmalKorrektur || afaZeile.AfaBuchungsart == AfaWgBuchungsart.Zugang)
				{
					if (afaZeile.Buchungsdatum >= start)
					{
						// Additions are bounded by the end of the client's current AfA period, not
						// by ende.
						if (afaZeile.Buchungsdatum <= stammMand.AktuellerAfaZeitraum.Ende.Date)
                        {
                            zugangTemp += afaZeile.ZugangWj;                            
                        }
					}

                    if (bu.Abschreibungsart == ArtenAfa.KeineAfaFolgejahre && afaZeile.Buchungsdatum >= start && afaZeile.Buchungsdatum < ende)
					{
						zugangSonderAb += afaZeile.ZugangWj;                        
					}
				}

				if (afaZeile.Buchungsdatum >= start && afaZeile.Buchungsdatum <= ende)
				{
					bu.MonateRestnutzung = afaZeile.MonateRestnutzung;

                    // Only these two booking types end the scan as a disposal here.
                    if (afaZeile.AfaBuchungsart == AfaWgBuchungsart.AbgangPrognose
                         || afaZeile.AfaBuchungsart == AfaWgBuchungsart.Abgang)
					{
						bu.RestbuchwertBeginnWj = afaZeile.RestbuchwertAktuell + afaZeile.AfaLfd + afaZeile.AbgangRBW;
						bu.AfaLaufend = afaZeile.AfaLfd;
                        bu.Zugang += afaZeile.ZugangWj;                       
						break;
					}
					
                    if (afaZeile.AfaBuchungsart != AfaWgBuchungsart.Anschaffung && afaZeile.AfaBuchungsart != AfaWgBuchungsart.NachtraeglicheAnschaffung &&
						afaZeile.AfaBuchungsart != AfaWgBuchungsart.AnschaffungInEb)
					{
						bu.RestbuchwertBeginnWj = afaZeile.RestbuchwertAktuell;
					}
					
					bu.RestbuchwertBeginnWj += afaZeile.AfaLfd;
                    // Without braces this condition governs only the next assignment to
                    // BuchwertAktuell.
                    if (bu.MonateRestnutzung != 0 || (bu.AfaBuchungsart != AfaWgBuchungsart.Anschaffung && bu.AfaBuchungsart != AfaWgBuchungsart.NachtraeglicheAnschaffung && bu.AfaBuchungsart != AfaWgBuchungsart.AnschaffungInEb))						
						bu.BuchwertAktuell = bu.RestbuchwertBeginnWj - afaZeile.AfaLfd;						
						

                    // The running depreciation is kept from an earlier line when the current line
                    // is a partial write-down.
                    if (afaZeile.AfaBuchungsart != AfaWgBuchungsart.AfaAufgrundTeilwertabschreibung)
					{
						bu.AfaLaufend = afaZeile.AfaLfd;
					}                    
					
					bu.Zugang += afaZeile.ZugangWj;                    					
				}
			}

            // As in the Hb variant, KeineAfaFolgejahre rebuilds the opening value from the book
            // value minus the additions dated from start up to, but not including, ende.
            if (bu.Abschreibungsart == ArtenAfa.KeineAfaFolgejahre)
            {              
                bu.RestbuchwertBeginnWj = bu.BuchwertAktuell;
                bu.RestbuchwertBeginnWj -= zugangSonderAb;

            }
			else
			{
				bu.RestbuchwertBeginnWj -= zugangTemp;
			}

			// recht seltener Fall der bei Änderung der Nutzungsdauer auftreten kann (bsp.: wg 01.08.2005)
			// dadurch wird der Zugang mehrfach am Anfang des Wirtschaftgutes addiert (für dven ersten Monat)
			// sowie am Anfang aller Folgejahre
            if (CheckHasBuchung(start, ende, AfaWgBuchungsart.Anschaffung) || CheckHasBuchung(start, ende, AfaWgBuchungsart.NachtraeglicheAnschaffung) || CheckHasBuchung(start, ende, AfaWgBuchungsart.AnschaffungInEb))
			{
				// The book value is derived before the opening value and the cost are zeroed
				// below.
				if (AnschaffungsbuchungSb != null)
				{
                    if (AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Anschaffung
                        || AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.NachtraeglicheAnschaffung
                        || AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.AnschaffungInEb)
					{
						if (AnschaffungsbuchungSb.MonateRestnutzung > 0)
						{
							bu.BuchwertAktuell = bu.RestbuchwertBeginnWj - bu.AfaLaufend;
						}
					}
				}

				bu.RestbuchwertBeginnWj = 0;
				bu.AHKUrspruenglich = 0;
				bu.AHK = 0;
			}


			// The AHK deduction amounts are zeroed unless an addition, useful-life change or
			// write-up booking falls in the period.
			if (!CheckHasBuchung(start, ende, AfaWgBuchungsart.Zugang) && 
				!CheckHasBuchung(start, ende, AfaWgBuchungsart.Nutzungsdauer) && 
				!CheckHasBuchung(start, ende, AfaWgBuchungsart.Zuschreibung))
			{
                bu.AHKAbzugsbetrag = 0;
				bu.AHKAbzugsbetragZuschuss = 0;
			}            

            return bu;
        }								
		
		/// <summary>
		/// Returns bu unchanged only when the asset exists in the period and CheckIsWgAusEB
		/// confirms it comes from the opening balance; otherwise it returns null.
		/// </summary>
		private AfaBerichtsBuchung GetEroeffungsbilanzBerechungHb(DateTime start, DateTime ende,
			List<AfaAbschreibungsZeile> zeilen, AfaBerichtsBuchung bu)
		{
            if (!IsExisting(start, ende, BetrachtungBilanz.Handelsbilanz))
			{
				return null;
			}

            if (!CheckIsWgAusEB(BetrachtungBilanz.Handelsbilanz))
            {
                return null;                
            }

            return bu;
        }

		/// <summary>
		/// Steuerbilanz counterpart: returns bu unchanged if the asset exists and comes from the
		/// opening balance, otherwise null.
		/// </summary>
		private AfaBerichtsBuchung GetEroeffungsbilanzBerechungSb(DateTime start, DateTime ende,
			List<AfaAbschreibungsZeileEStG> zeilen, AfaBerichtsBuchung bu)
		{
            if (!IsExisting(start, ende, BetrachtungBilanz.Steuerbilanz))
			{
				return null;
			}

            if (!CheckIsWgAusEB(BetrachtungBilanz.Steuerbilanz))
            {
                return null;                
            }

            return bu;
        }

		/// <summary>
		/// Sets up an opening-of-year booking dated ende for the Hb view.
		/// </summary>
		private AfaBerichtsBuchung GetBeginnWjBerechungHb(DateTime start, DateTime ende,
			List<AfaAbschreibungsZeile> zeilen, AfaBerichtsBuchung bu)
		{
            if (!IsExisting(start, ende, BetrachtungBilanz.Handelsbilanz))
			{
				return null;
			}

            bu.Buchungsdatum = ende;
            // Outside the acquisition period, both the opening and the current value start from
            // the previous year's closing book value.
            if (!AfaZeitraum.IsDatuminZeitraum(this.Anschaffungszeitraum, ende))
            {
                bu.RestbuchwertBeginnWj = bu.BuchwertEndeVorjahr;
                bu.BuchwertAktuell = bu.BuchwertEndeVorjahr;
            }
            // A booking dated exactly on start replaces the book value; the DateTime comparison
            // includes the time of day, and when several match, the last one in the collection
            // wins.
            foreach (AfaBuchung buchung in this.buchungenHbCol)
            {
                if (buchung.Buchungsdatum == start)
                {
                    bu.BuchwertAktuell = buchung.BuchwertAktuell;
                }
            }

            return bu;
        }

		/// <summary>
		/// Tax-balance counterpart of GetBeginnWjBerechungHb, reading buchungenSbCol.
		/// </summary>
		private AfaBerichtsBuchung GetBeginnWjBerechungSb(DateTime start, DateTime ende,
			List<AfaAbschreibungsZeileEStG> zeilen, AfaBerichtsBuchung bu)
		{
            if (!IsExisting(start, ende, BetrachtungBilanz.Steuerbilanz))
			{
				return null;
			}

            bu.Buchungsdatum = ende;
            if (!AfaZeitraum.IsDatuminZeitraum(this.Anschaffungszeitraum, ende))
            {
                bu.RestbuchwertBeginnWj = bu.BuchwertEndeVorjahr;
                bu.BuchwertAktuell = bu.BuchwertEndeVorjahr;
            }
            foreach (AfaBuchungEStG buchung in this.buchungenSbCol)
            {
                if (buchung.Buchungsdatum == start)
                {
                    bu.BuchwertAktuell = buchung.BuchwertAktuell;
                }
            }

            return bu;
        }
       
        /// <summary>
        /// Aggregates a low-value asset's EStG lines for a period. Nothing changes when there is no
        /// current period or no AfA month matches the acquisition date, and AnschaffungsbuchungSb
        /// is read without a null check.
        /// </summary>
        private void GetVerdichtungGwg1MonatSb(DateTime start, DateTime ende, List<AfaAbschreibungsZeileEStG> zeilen, AfaBerichtsBuchung bu)
        {
			if (aktuellerZeitraum != null)
			{
				AfaMonat afaMonatZugang = aktuellerZeitraum.AfaMonate.Find(this.AnschaffungsbuchungSb.Buchungsdatum);
				if (afaMonatZugang != null)
				{
					// The line count and the counter let the loops pick out the last list entry,
					// whose values become the final book values.
					int anzahlZeilen = zeilen.Count;
					int anzahlZaehlerZeilen = 0;

					// 1. fall es liegt im zeitraum drin d.h wird
					// 2. fall es liegt nach dem zeitraum abgeschrieben
                    if (afaMonatZugang.ContainsDate(ende))
					{
                        // The acquisition month contains ende, so the period starts from zero
                        // value and sums the month's movements.
                        bu.RestbuchwertBeginnWj = 0;

						foreach (AfaAbschreibungsZeileEStG afaZeile in zeilen)
						{
							anzahlZaehlerZeilen ++;

                            if (afaZeile.AfaBuchungsart == AfaWgBuchungsart.AfaMonatlich
                               || afaZeile.AfaBuchungsart == AfaWgBuchungsart.AktBezAfaBisherJahr)
							{
								// Only monthly and year-to-date AfA is added, and it is added to
								// the value AfaLaufend already held, because it is not reset
								// first.
								bu.AfaLaufend += afaZeile.AfaLfd;
							}

							bu.Zugang += afaZeile.ZugangWj;

							if (anzahlZeilen == anzahlZaehlerZeilen)
							{
								bu.BuchwertAktuell = afaZeile.RestbuchwertAktuell;
								bu.AHK = afaZeile.AHK;
							}
						}
					}
					else
					{
						// After the acquisition month no running depreciation is reported. With an
						// empty list BuchwertAktuell stays 0.
						bu.AfaLaufend = 0;
						bu.BuchwertAktuell = 0;

						foreach (AfaAbschreibungsZeileEStG afaZeile in zeilen)
						{
							anzahlZaehlerZeilen ++;

							if (anzahlZeilen == anzahlZaehlerZeilen)
							{
								// Here the last line's AHK is stored as the original cost, unlike
								// the branch above, which sets AHK.
								bu.BuchwertAktuell = afaZeile.RestbuchwertAktuell;
								bu.AHKUrspruenglich = afaZeile.AHK;
							}
						}
					}
				}
			}
        }

        /// <summary>
        /// Hb counterpart of GetVerdichtungGwg1MonatSb, using AnschaffungsbuchungHb and the same
        /// rule that the last line wins.
        /// </summary>
        private void GetVerdichtungGwg1MonatHb(DateTime start, DateTime ende, List<AfaAbschreibungsZeile> zeilen,
                                               AfaBerichtsBuchung bu)
        {
			if (aktuellerZeitraum != null)
			{
				AfaMonat afaMonatZugang = aktuellerZeitraum.AfaMonate.Find(this.AnschaffungsbuchungHb.Buchungsdatum);
				if (afaMonatZugang != null)
				{
					int anzahlZeilen = zeilen.Count;
					int anzahlZaehlerZeilen = 0;

					// 1. fall es liegt im zeitraum drin d.h wird
					// 2. fall es liegt nach dem zeitraum abgeschrieben
                    if (afaMonatZugang.ContainsDate(ende))
					{
                        // The asset was acquired in the month containing ende, so the opening
                        // value is 0; monthly and year-to-date AfA and all additions are summed
                        // onto bu.
                        bu.RestbuchwertBeginnWj = 0;

						foreach (AfaAbschreibungsZeile afaZeile in zeilen)
						{
							anzahlZaehlerZeilen ++;

                            if (afaZeile.AfaBuchungsart == AfaWgBuchungsart.AfaMonatlich
                                || afaZeile.AfaBuchungsart == AfaWgBuchungsart.AktBezAfaBisherJahr)
							{
								bu.AfaLaufend += afaZeile.AfaLfd;
							}

							bu.Zugang += afaZeile.ZugangWj;

							if (anzahlZeilen == anzahlZaehlerZeilen)
							{
								bu.BuchwertAktuell = afaZeile.RestbuchwertAktuell;
								bu.AHK = afaZeile.AHK;
							}
						}
					}
					else
					{
						// For periods after the acquisition month, only the last line's residual
						// value and cost are carried over.
						bu.AfaLaufend = 0;
						bu.BuchwertAktuell = 0;

						foreach (AfaAbschreibungsZeile afaZeile in zeilen)
						{
							anzahlZaehlerZeilen ++;

							if (anzahlZeilen == anzahlZaehlerZeilen)
							{
								bu.BuchwertAktuell = afaZeile.RestbuchwertAktuell;
								bu.AHKUrspruenglich = afaZeile.AHK;
							}
						}
					}
				}
			}
        }

		#endregion Private Methods 
	}
}
