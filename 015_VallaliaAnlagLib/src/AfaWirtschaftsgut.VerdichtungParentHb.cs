namespace Vallalia.Anlag.Lib
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;

	using Vallalia.ApplicationServices;
	using Vallalia.Rechnungswesen;

	/// <summary>
	/// Klasse für Wirtschaftsguter.
	/// </summary>
	public partial class AfaWirtschaftsgut : Wirtschaftsgut, INotifyPropertyChanged
	{
		/// <summary>
		/// Condenses the commercial-balance bookings of this asset into one report line for
		/// start..ende. Returns null when there are no grouped lines or when depreciation begins
		/// after ende. If bu is null, a new line is built from the first grouped line. Otherwise
		/// the given line is changed in place and returned.
		/// </summary>
		private AfaBerichtsBuchung GetVerdichtungParentHb(DateTime start, DateTime ende,
		                                                  AfaBerichtsBuchung bu, AuswertungMonatlichEnum typMonatlicheAuswertung, Boolean reloadChildBuchungen)
		{
			// Any value other than NichtMonatlich selects the monthly grouping. Only Fuer also
			// switches to the per-month display, which is handled by GetFuerMonatBerechungHb.
			Boolean isMonatlicheAuswertung = (typMonatlicheAuswertung != AuswertungMonatlichEnum.NichtMonatlich);
			var wgs =
				AfaCalculator.GetAfaParentWgHB(this.stammMand, this, true, false, isMonatlicheAuswertung, reloadChildBuchungen);
			Boolean monatlicheAnzeige = (typMonatlicheAuswertung == AuswertungMonatlichEnum.Fuer);

			List<AfaAbschreibungsZeile> col;
			if (isMonatlicheAuswertung)
			{
				col = new List<AfaAbschreibungsZeile>(wgs
					.GetGruppiertMonatlich(this, monatlicheAnzeige, start, ende));
			}
			else
			{
				col = new List<AfaAbschreibungsZeile>(wgs.GetGruppiert(this));
			}


			// With nothing to group there is no report line, and the caller gets null instead of
			// an empty one.
			if (col.Count == 0)
			{
				return null;
			}

			AfaAbschreibungsZeile azZeileVorher = null;
			AfaZeitraum zr = this.stammMand.ZeitraumCollection.GetZeitraumByDate(start);
			Boolean buchungExistInZeitraum = false;

			// This check only runs after grouping, so an asset that has not started depreciating
			// still pays for the GetAfaParentWgHB call.
			if (BeginnAbschreibung > ende)
			{
				return null;
			}

			#region foreach (AfaAbschreibungsZeile az in col)

			foreach (AfaAbschreibungsZeile az in col)
			{
				#region if (bu == null)

				if (bu == null)
				{
					// Only the first grouped line creates the report line. Every later line adds
					// to or overwrites this one object.
					bu = new AfaBerichtsBuchung(az.Basisbuchung, null);

					// If the seed is itself an annual or catch-up booking, its amount is reset
					// here. Otherwise it would be counted twice when the loop adds az.AfaLfd for
					// the same line.
					if ((az.Basisbuchung.AfaBuchungsart == AfaWgBuchungsart.AfaJahresbuchung) ||
					    (az.Basisbuchung.AfaBuchungsart == AfaWgBuchungsart.Aufholung))
					{
						bu.AfaLaufend = 0;
					}
				}

				#endregion

				if (monatlicheAnzeige)
				{
					// The per-month display returns during the first iteration, so the remaining
					// lines and all of the post-processing below are skipped.
					return this.GetFuerMonatBerechungHb(start, ende, col, bu);
				}

				// This defaults to true when there is no value store or no
				// BereinigteMonatlicheAnzeige entry, so the catch-up amounts then stay included.
				Boolean AfaRueckstandMitenthalten = true;
				Decimal anschaffungskorrektur = 0.0M;

				AfaWerteSpeicher speicher;

				if (this.stammMand.WerteSpeicherCollection != null)
				{
					speicher = this.stammMand.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp
						.BereinigteMonatlicheAnzeige);

					if (speicher == null)
					{
						AfaRueckstandMitenthalten = true;
					}
					else
					{
						AfaRueckstandMitenthalten = speicher.WertBool;
					}
				}

				if (isMonatlicheAuswertung)
				{
					// A report line booked before the period start carries no current depreciation
					// for this month. The same applies to any period that contains a disposal.
					if (start.Date > bu.Buchungsdatum.Date)
					{
						bu.AfaLaufend = 0;
					}

					if (this.CheckHasBuchung(start, ende, AfaWgBuchungsart.AbgangWg))
					{
						bu.AfaLaufend = 0;
					}

					if (!AfaRueckstandMitenthalten)
					{
						#region AfaRueckstandMitenthalten == false

						// In the adjusted display, acquisitions booked inside the period zr are
						// added to Zugang, except the report line's own booking. zr is taken from
						// the start date, and it is dereferenced here without a null check.
						foreach (AfaBuchung buchungun in this.buchungenHbCol)
						{
							if (bu.Id != buchungun.Id)
							{
								if ((buchungun.Buchungsdatum >= zr.Beginn.Date) &&
								    (buchungun.Buchungsdatum <= zr.Ende.Date))
								{
									if ((buchungun.AfaBuchungsart == AfaWgBuchungsart.AnschaffungWg) ||
									    (buchungun.AfaBuchungsart == AfaWgBuchungsart.AnschaffungBaWg))
									{
										bu.Zugang += buchungun.Zugang;
									}
								}
							}

							// When the period has a disposal, AfaLaufend is rebuilt from every
							// annual and catch-up booking. The own booking is included too,
							// because this test sits outside the Id comparison.
							if (this.CheckHasBuchung(start, ende, AfaWgBuchungsart.AbgangWg))
							{
								if ((buchungun.AfaBuchungsart == AfaWgBuchungsart.AfaJahresbuchung) ||
								    (buchungun.AfaBuchungsart == AfaWgBuchungsart.Aufholung))
								{
									bu.AfaLaufend += buchungun.AfaLaufend;
								}
							}
						}

						#endregion
					}
					else
					{
						#region AfaRueckstandMitenthalten == true

						foreach (AfaBuchung buchung2 in this.buchungenHbCol)
						{
							if (bu.Id != buchung2.Id)
							{
								#region if (buchung2.Buchungsdatum >= ende)

								// Acquisitions dated on or after ende are collected, to be taken
								// off BuchwertAktuell further down. For example, a booked value of
								// 10000 with a later acquisition of 2000 is shown as 8000.
								if (buchung2.Buchungsdatum >= ende)
								{
									if ((buchung2.AfaBuchungsart == AfaWgBuchungsart.AnschaffungWg) ||
									    (buchung2.AfaBuchungsart == AfaWgBuchungsart.AnschaffungBaWg))
									{
										anschaffungskorrektur += buchung2.Zugang;
									}
								}

								#endregion
							}

							if (this.CheckHasBuchung(start, ende, AfaWgBuchungsart.AbgangWg))
							{
								if ((buchung2.AfaBuchungsart == AfaWgBuchungsart.AfaJahresbuchung) ||
								    (buchung2.AfaBuchungsart == AfaWgBuchungsart.Aufholung))
								{
									bu.AfaLaufend += buchung2.AfaLaufend;
								}
							}
						}

						#endregion
					}
				}

				// AhkEndeWj is taken from AHK before the grouped lines change the line. The later
				// zeroing of AHK in the acquisition period does not reach it.
				bu.AhkEndeWj = bu.AHK;

				// Only grouped lines dated inside start..ende feed the current values. Lines
				// outside the range only move azZeileVorher forward.
				if ((start <= az.Buchungsdatum) && (ende >= az.Buchungsdatum))
				{
					buchungExistInZeitraum = true;

					#region if (az.Buchungsdatum <= ende)

					if (az.Buchungsdatum <= ende)
					{
						if ((az.AfaBuchungsart == AfaWgBuchungsart.AfaJahresbuchung) ||
						    (az.AfaBuchungsart == AfaWgBuchungsart.Aufholung) ||
						    (az.AfaBuchungsart == AfaWgBuchungsart.SonstigeAenderung))
						{
							// Closing values are taken only from an annual, catch-up or
							// other-change line dated exactly on the period end. Lines earlier in
							// the period leave them as they are.
							if (az.Buchungsdatum.Date == ende.Date)
							{
								bu.BuchwertAktuell = az.RestbuchwertAktuell;
								bu.AfaKum = az.AfaKumuliert;
								bu.AbzuschreibendeMonate = az.AbzuschreibendeMonate;
								bu.MonateRestnutzung = az.MonateRestnutzung;
							}
						}
					}

					#endregion

					bu.Bemessungsgrundlage = az.Bemessungsgrundlage;
					bu.AHKUrspruenglich = az.AHKUrspruenglich;

					#region switch (az.AfaBuchungsart)

					// When a disposal and an annual or catch-up booking fall in the same period,
					// the disposal's depreciation is left out so it is not counted twice.
					if (az.AfaBuchungsart == AfaWgBuchungsart.AbgangWg)
					{
						bu.AbgangRestbuchwert = az.AbgangRBW;

						if (!this.CheckHasBuchung(start, ende, AfaWgBuchungsart.AfaJahresbuchung) &&
						    !this.CheckHasBuchung(start, ende, AfaWgBuchungsart.Aufholung))
						{
							bu.AfaLaufend += az.AfaLfd;
						}
					}
					else
					{
						bu.AfaLaufend += az.AfaLfd;
					}

					#endregion

					#region switch (az.AfaBuchungsart)

					// Acquisitions other than the seed booking add to Zugang. The seed's own
					// amount is already held in the line.
					if (bu.Id != az.Basisbuchung.Id)
					{
						if ((az.AfaBuchungsart == AfaWgBuchungsart.AnschaffungWg) ||
						    (az.AfaBuchungsart == AfaWgBuchungsart.AnschaffungBaWg))
						{
							bu.Zugang += az.ZugangWj;
						}
					}

					// A report line dated before the period start shows no additions, including
					// any just added above.
					if (start > bu.Buchungsdatum)
					{
						bu.Zugang = 0;
					}

					#endregion

					if (isMonatlicheAuswertung)
					{
						if (!monatlicheAnzeige)
						{
							#region if (AfaZeitraum.IsDatuminZeitraum(this.aktuellerZeitraum, anschaffungsbuchungHb.Buchungsdatum))

							// If the asset was acquired in the current period, the opening book
							// value depends on the kind of acquisition booking. A new purchase
							// starts at 0, while a transfer-in or shortfall starts at its current
							// book value.
							if (AfaZeitraum.IsDatuminZeitraum(this.aktuellerZeitraum,
							                                  this.AnschaffungsbuchungHb.Buchungsdatum))
							{
								#region switch (anschaffungsbuchungHb.AfaBuchungsart)

								if ((this.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Anschaffung) ||
								    (this.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.AnschaffungEG) ||
								    (this.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.AnschaffungFrei))
								{
									bu.RestbuchwertBeginnWj = 0.0M;
								}
								else if ((this.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Anlagenabgang) ||
								         (this.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Fehlbetrag))
								{
									bu.RestbuchwertBeginnWj = this.AnschaffungsbuchungHb.BuchwertAktuell;
								}

								#endregion
							}
							else
							{
								// For a line in the period's first month, the opening value is
								// worked back from the closing value. For example, 8000 remaining
								// + 500 depreciation + 200 unplanned − 100 write-up gives 8600.
								// Booked special depreciation is added on top when a SAfaBeschluss
								// exists.
								if (az.Buchungsdatum.Month == this.aktuellerZeitraum.Beginn.Month)
								{
									bu.RestbuchwertBeginnWj = az.RestbuchwertAktuell
									                          + az.AfaLfd + az.AusserPlanAfA - az.ZuschreibungWj;

									if (this.CheckHasBuchung(start, bu.Buchungsdatum,
									                         AfaWgBuchungsart.SAfaBeschluss))
									{
										bu.RestbuchwertBeginnWj += az.SonderAfaGebucht;
									}
								}
							}

							#endregion

							bu.BuchwertAktuell -= anschaffungskorrektur;
						}
					}
					else if ((start <= Anschaffungsdatum) && (ende >= Anschaffungsdatum))
					{
						bu.RestbuchwertBeginnWj = 0.0M;
					}
					else
					{
						bu.RestbuchwertBeginnWj = az.RestbuchwertBeginnWj;
					}
				}

				#region if (azZeileVorher == null)

				// azZeileVorher ends up as the grouped line with the latest date. When dates are
				// equal, the later line in the list wins because of the >= test.
				if (azZeileVorher == null)
				{
					azZeileVorher = az;
				}

				#endregion

				if ((azZeileVorher != null)
				    && (az.Buchungsdatum >= azZeileVorher.Buchungsdatum))
				{
					azZeileVorher = az;
				}
			}

			#endregion

			#region if (!buchungExistInZeitraum)

			// When no grouped line falls in the period, the closing values are carried over from
			// the latest line. Current depreciation stays only for a disposal line dated strictly
			// inside the period.
			if (!buchungExistInZeitraum && azZeileVorher != null)
			{
				if ((bu.AfaBuchungsart == AfaWgBuchungsart.AbgangWg) &&
				    (start < bu.Buchungsdatum) && (bu.Buchungsdatum < ende))
				{
					bu.AfaLaufend = azZeileVorher.AfaLfd;
				}
				else
				{
					bu.AfaLaufend = 0;
				}

				bu.AfaKum = azZeileVorher.AfaKumuliert;
				bu.BuchwertAktuell = azZeileVorher.RestbuchwertAktuell;
				bu.MonateRestnutzung = azZeileVorher.MonateRestnutzung;
			}

			#endregion

			// In the acquisition period the opening value and both cost figures are shown as 0, so
			// the cost appears as an addition rather than as an opening balance.
			if ((start <= Anschaffungsdatum) && (ende >= Anschaffungsdatum))
			{
				bu.RestbuchwertBeginnWj = 0.0M;
				bu.AHK = 0.0M;
				bu.AHKUrspruenglich = 0.0M;
			}

			// A disposal or a deduction at book value in the period leaves nothing on the books at
			// the period end.
			if (this.CheckHasBuchung(start, ende, AfaWgBuchungsart.AbgangWg) ||
			    this.CheckHasBuchung(start, ende, AfaWgBuchungsart.AbzugSachwert))
			{
				bu.BuchwertAktuell = 0.0M;
			}

			// This must run after AbgangRestbuchwert is set in the loop and before it is cleared
			// below. For example, proceeds of 1200 against a remaining book value of 1000 give a
			// gain of 200.
			bu.GewinnVerlust = bu.AufwandErloes - bu.AbgangRestbuchwert;

			if ((start <= Anschaffungsdatum) && (ende >= Anschaffungsdatum))
			{
				bu.AHKUrspruenglich = 0.0M;
			}

			#region switch (bu.AfaBuchungsart)

			// The residual value on disposal is kept only when the period holds a transfer, a
			// disposal or a deduction at book value.
			if (!this.CheckHasBuchung(start, ende, AfaWgBuchungsart.Umbuchung) &&
			    !this.CheckHasBuchung(start, ende, AfaWgBuchungsart.AbgangWg) &&
			    !this.CheckHasBuchung(start, ende, AfaWgBuchungsart.AbzugSachwert))
			{
				bu.AbgangRestbuchwert = 0.0M;
			}

			#endregion

			// Cost deductions are reported only in periods that hold one of these three booking
			// kinds. Otherwise values carried in from the seed booking are cleared.
			if ((!this.CheckHasBuchung(start, ende, AfaWgBuchungsart.AnschaffungBaWg)) &&
			    (!this.CheckHasBuchung(start, ende, AfaWgBuchungsart.ErhaltinvestEG)) &&
			    (!this.CheckHasBuchung(start, ende, AfaWgBuchungsart.VerzichtZuschuss)))
			{
				bu.AHKAbzugsbetrag = 0.0M;
				bu.AHKAbzugsbetragZuschuss = 0.0M;
			}

			if (!this.CheckHasBuchung(start, ende, AfaWgBuchungsart.AusserplanmAfa))
			{
				bu.AusserPlanAfA = 0.0M;
			}

			// Additions are shown only if a commercial-balance AnschaffungWg booking lies in the
			// period. This clears values from the other acquisition kinds that were added above.
			if (!this.CheckHasBuchung(start, ende, AfaWgBuchungsart.AnschaffungWg,
			                          BetrachtungBilanz.Handelsbilanz))
			{
				bu.Zugang = 0.0M;
			}

			AfaBuchung abgangbu = FindBuchungHb(start, ende, AfaWgBuchungsart.AbgangWg);
			AfaBuchung beschlussBu = FindBuchungHb(start, ende, AfaWgBuchungsart.BeschlussSonderAfa);

			// When a special-depreciation resolution falls in the period, the previous period is
			// condensed into a new line by recursion, and the cost change against it is recorded.
			if ((beschlussBu != null) && (zr != null))
			{
				AfaZeitraum zrvorher = this.stammMand.ZeitraumCollection.GetPreviousZeitraum(zr);

				if (zrvorher != null)
				{
					AfaBerichtsBuchung busummVorjahr = GetVerdichtungParentHb
						(zrvorher.Beginn, zrvorher.Ende, null, AuswertungMonatlichEnum.NichtMonatlich,
						 reloadChildBuchungen);

					if (busummVorjahr != null)
					{
						// If the previous period ended within the acquisition period, the
						// comparison uses the cost from the acquisition year instead of the
						// previous year's AHK.
						if (AfaZeitraum.IsDatuminZeitraum(this.Anschaffungszeitraum, zrvorher.Ende))
						{
							bu.SonstAenderungenAhkZumVorjahr = busummVorjahr.AhkImAnschaffungsjahr - bu.AHK;
						}
						else
						{
							bu.SonstAenderungenAhkZumVorjahr = busummVorjahr.AHK - bu.AHK;
						}
					}
				}
			}

			if (this.CheckHasBuchung(start, ende, AfaWgBuchungsart.Fehlbetrag) ||
			    this.CheckHasBuchung(start, ende, AfaWgBuchungsart.Anlagenabgang))
			{
				// For a transfer-in or shortfall period, the prior-year accumulated amount is the
				// sum of the acquisition booking's depreciation, special depreciation, unplanned
				// depreciation and cost deduction.
				bu.AfaKumVorjahr = this.AnschaffungsbuchungHb.AfaKum + this.AnschaffungsbuchungHb.SonderafaGebucht +
				                   this.AnschaffungsbuchungHb.AusserPlanAfA + this.AnschaffungsbuchungHb.AHKAbzugsbetrag;
			}
			else if (this.Anschaffungszeitraum.Ende < start)
			{
				Decimal mindestkostenummVorjahr = 0.0M;
				AfaZeitraum zrVorher;

				#region switch (AnschaffungsbuchungHb.AfaBuchungsart)

				// The Fehlbetrag or Anlagenabgang case was already handled by the branch above
				// whenever such a booking lies inside the period. Outside that case, these cost
				// reductions are added at the end of this branch, but only if there is no
				// disposal.
				if ((this.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Fehlbetrag) ||
				    (this.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Anlagenabgang))
				{
					if (Anschaffungsdatum < start)
					{
						foreach (AfaBuchungEStG abag in this.AHKMinderungen)
						{
							mindestkostenummVorjahr += abag.AHKAbzugsbetrag;
						}
					}
				}

				#endregion

				// zr can be null here if no period is found for start. What GetPreviousZeitraum
				// does with a null argument is not shown.
				zrVorher = this.stammMand.ZeitraumCollection.GetPreviousZeitraum(zr);

				if (zrVorher != null)
				{
					#region if (beschlussBu != null)

					// A resolution booking supplies the prior-year values directly. Otherwise they
					// come from a fresh, non-monthly condensation of the previous period.
					if (beschlussBu != null)
					{
						bu.AfaKumVorjahr = beschlussBu.AfaKum;
						bu.BuchwertEndeVorjahr = beschlussBu.BuchwertAktuell;
						bu.AHK = beschlussBu.AHK;
						bu.AHKUrspruenglich = beschlussBu.AHKUrspruenglich;
					}
					else if (this.stammMand.ZeitraumCollection.IsPreviousZeitraum(this.aktuellerZeitraum, zrVorher))
					{
						// This recursion starts from a new line (null), so it does not change bu.
						// It only runs when zrVorher is the period directly before the current
						// one.
						AfaBerichtsBuchung busummVorjahr = GetVerdichtungParentHb
							(zrVorher.Beginn, zrVorher.Ende, null, AuswertungMonatlichEnum.NichtMonatlich,
							 reloadChildBuchungen);

						if (busummVorjahr != null)
						{
							// For example, 3000 accumulated plus 500 booked special depreciation
							// gives 3500.
							bu.AfaKumVorjahr = busummVorjahr.AfaKum + busummVorjahr.SonderafaGebucht;
							bu.BuchwertEndeVorjahr = busummVorjahr.BuchwertAktuell;
						}
					}

					#endregion

					// In monthly mode, for the period right after acquisition, an opening value
					// still at 0 is filled from the previous year's closing book value.
					if ((AfaZeitraum.CompareZeitraeume(Anschaffungszeitraum, zrVorher)) &&
					    ((isMonatlicheAuswertung)) &&
					    (bu.RestbuchwertBeginnWj == 0))
					{
						bu.RestbuchwertBeginnWj = bu.BuchwertEndeVorjahr;
					}
				}
				else
				{
					// With no earlier period, the prior-year amount is worked back from this
					// period's figures. For example, 5000 + 0 − 0 − 1000 − 0 + 200 + 0 gives 4200.
					bu.AfaKumVorjahr = bu.AfaKum + bu.SonderafaGebucht - bu.SAfaLfd - bu.AfaLaufend -
					                   bu.AusserPlanAfA + this.AnschaffungsbuchungHb.AHKAbzugsbetrag +
					                   bu.ZuschreibungenWj;

					if (this.CheckHasBuchung(start, ende, AfaWgBuchungsart.Umbuchung,
					                         BetrachtungBilanz.Handelsbilanz))
					{
						bu.AfaKumVorjahr += bu.AfaAbgaengeWj;
					}
				}

				#region if (abgangbu == null)

				if (abgangbu == null)
				{
					bu.AfaKumVorjahr += mindestkostenummVorjahr;
				}

				#endregion
			}

			// The calculation base is set last, after every field it might read has been
			// finalised.
			this.SetBerechnungsgrundlageHb(bu, start, ende);

			return bu;
		}
		/// <summary>
		/// Liefert zum Zeitraum die Sonder-Abschreibungsbuchung einer Wirtschaftsgut in der Steuerbilanz.
		/// </summary>
		/// <param name="fibuZr">Der Zielzeitraum.</param>
		/// <returns>
		/// Returnwert ist null, falls noch keine Buchung vorliegt.
		/// </returns>
		public AfaBuchungEStG SonderAbschreibungSb(AfaZeitraum fibuZr)
		{
			#region if (fibuZr == null)

			if (fibuZr == null)
			{
				throw new ArgumentNullException("fibuZr");
			}

			#endregion

			// Returns null if the tax balance holds no special-depreciation booking for the
			// period.
			return this.buchungenSbCol.FindSonderAbschreibung(fibuZr);
		}

		/// <summary>
		/// Liefert die Sonder-Abschreibungsbuchung zu einem festgelegten Zeitpunkt einer Wirtschaftsgut in der Steuerbilanz.
		/// </summary>
		/// <param name="zeitpunkt">Der Zeitpunkt</param>
		/// <returns>Returnwert ist null, falls noch keine Buchung vorliegt.</returns>
		public AfaBuchungEStG SonderAbschreibungSb(DateTime zeitpunkt)
		{
			#region if (zeitpunkt == DateTime.MinValue)

			// DateTime.MinValue is treated as "no date". It is reported as an
			// ArgumentNullException even though DateTime cannot be null.
			if (zeitpunkt == DateTime.MinValue)
			{
				throw new ArgumentNullException("zeitpunkt");
			}

			#endregion

			return this.buchungenSbCol.FindSonderAbschreibung(zeitpunkt);
		}

		/// <summary>
		/// Liefert die Jahresabschreibung einer Wirtschaftsgut in der Handelsbilanz.
		/// </summary>
		/// <param name="fibuZr">Der Zielzeitraum.</param>
		/// <returns>
		/// Returnwert ist null, falls noch keine Buchung vorliegt.
		/// </returns>
		public AfaBuchung AbschreibungHb(AfaZeitraum fibuZr)
		{
			#region if (fibuZr == null)

			if (fibuZr == null)
			{
				throw new ArgumentNullException("fibuZr");
			}

			#endregion

			return this.buchungenHbCol.FindJahresAbschreibung(fibuZr);
		}

		/// <summary>
		/// Liefert die Jahresabschreibung einer Wirtschaftsgut in der Handelsbilanz.
		/// </summary>
		/// <param name="endeDatumWirtschaftsjahr">Das Ende des Wirtschaftjahres in den gesucht werden soll.</param>
		/// <returns>
		/// Returnwert ist null, falls noch keine Buchung vorliegt.
		/// </returns>
		public AfaBuchung AbschreibungHb(DateTime endeDatumWirtschaftsjahr)
		{
			return this.buchungenHbCol.FindJahresAbschreibung(endeDatumWirtschaftsjahr);
		}

		public AfaBuchungEStG FindBuchungSb(DateTime dtBeginn, DateTime dtEnde, AfaWgBuchungsart afaWgBuchungsart)
		{
			return this.buchungenSbCol.FindBuchung(dtBeginn, dtEnde, afaWgBuchungsart);
		}

		public AfaBuchungEStG FindLetzteBuchungSb(DateTime dtBeginn, DateTime dtEnde, AfaWgBuchungsart afaWgBuchungsart)
		{
			return this.buchungenSbCol.FindLetzeBuchung(dtBeginn, dtEnde, afaWgBuchungsart);
		}

		public IEnumerable<AfaBuchungEStG> FindBuchungenSb(DateTime dtBeginn, DateTime dtEnde,
		                                                         AfaWgBuchungsart afaWgBuchungsart)
		{
			return this.buchungenSbCol.FindBuchungen(dtBeginn, dtEnde, afaWgBuchungsart);

		}

		public AfaBuchung FindBuchungHb(DateTime dtBeginn, DateTime dtEnde, AfaWgBuchungsart afaWgBuchungsart)
		{
			return this.buchungenHbCol.FindBuchung(dtBeginn, dtEnde, afaWgBuchungsart);
		}

		public AfaBuchung FindLetzteBuchungHb(DateTime dtBeginn, DateTime dtEnde, AfaWgBuchungsart afaWgBuchungsart)
		{
			return this.buchungenHbCol.FindLetzeBuchung(dtBeginn, dtEnde, afaWgBuchungsart);
		}

		public IEnumerable<AfaBuchung> FindBuchungenHb(DateTime dtBeginn, DateTime dtEnde,
		                                                         AfaWgBuchungsart afaWgBuchungsart)
		{
			return this.buchungenHbCol.FindBuchungen(dtBeginn, dtEnde, afaWgBuchungsart);
			
		}


		/// <summary>
		/// Liefert den Abschreibungsbetrag Handelbilanz für einem festgelegten Zeitraum einer Wirtschaftsgut.
		/// </summary>
		/// <param name="von">Das Startdatum.</param>
		/// <param name="bis">Das Endedatum.</param>
		/// <returns>Der Abschreibungsbetrag für den festgelegten Zeitraum.</returns>
		public Decimal AbschreibungsBetragHb(DateTime von, DateTime bis)
		{
			return this.buchungenHbCol.GetJahresAbschreibungBetrag(von, bis);
		}

		/// <summary>
		/// Holt die Abschreibung für einen bestimmten Zeitraum. Eine ggf. Sonder-AfA wird mit berücksichtigt.
		/// </summary>
		/// <param name="von">Startdatum</param>
		/// <param name="bis">Endedatum</param>
		/// <returns>Die Abschreibung in der Handelsbilanz für diesen Zeitraum</returns>
		public Decimal AbschreibungsBetragHbGebucht(DateTime von, DateTime bis)
		{
			return this.buchungenHbCol.GetJahresAbschreibungBetragGebucht(von, bis);
		}

		/// <summary>
		/// Holt die sonst. AfA für einen bestimmten Zeitraum. 
		/// </summary>
		/// <param name="von">Startdatum</param>
		/// <param name="bis">Endedatum</param>
		/// <returns>Die Abschreibung in der Steuerbilanz für diesen Zeitraum</returns>
		public Decimal AbschreibungsBetragSbGebucht(DateTime von, DateTime bis)
		{
			return this.buchungenSbCol.GetJahresAbschreibungBetragGebucht(von, bis);
		}

		/// <summary>
		/// Liefert den Abschrebungsbetrag Handelsbilanz einem festgelegten Zeitpunkt einer Wirtschaftsgut.
		/// </summary>
		/// <param name="zeitpunkt">Der Zeitpunkt.</param>
		/// <returns>Der Abschreibungsbetrag gebucht zum festgelegten Zeitpunkt.</returns>
		public Decimal AbschreibungsBetragHb(DateTime zeitpunkt)
		{
			#region if (zeitpunkt == DateTime.MinValue)

			if (zeitpunkt == DateTime.MinValue)
			{
				throw new ArgumentNullException("zeitpunkt");
			}

			#endregion

			return this.buchungenHbCol.GetAbschreibungBetrag(zeitpunkt);
		}

		/// <summary>
		/// Liefert den Kalk. Abschreibungsbetrag Handelsbilanz  eine festgelegten Zeitpunkt einer Wirtschaftsgut.
		/// </summary>
		/// <param name="zeitpunkt">Der Zeitpunkt.</param>
		/// <returns>Der Abschreibungsbetrag gebucht zum festgelegten Zeitpunkt.</returns>
		public Decimal KalkAbschreibungsBetragHb(DateTime zeitpunkt)
		{
			#region if (zeitpunkt == DateTime.MinValue)

			if (zeitpunkt == DateTime.MinValue)
			{
				throw new ArgumentNullException("zeitpunkt");
			}

			#endregion

			return this.buchungenHbCol.GetKalkAbschreibungBetrag(zeitpunkt);
		}

		/// <summary>
		/// Liefert den Kalk. Abschreibungsbetrag Steuerbilanz  eine festgelegten Zeitpunkt einer Wirtschaftsgut.
		/// </summary>
		/// <param name="zeitpunkt">Der Zeitpunkt.</param>
		/// <returns>Der Abschreibungsbetrag gebucht zum festgelegten Zeitpunkt.</returns>
		public Decimal KalkAbschreibungsBetragSb(DateTime zeitpunkt)
		{
			#region if (zeitpunkt == DateTime.MinValue)

			if (zeitpunkt == DateTime.MinValue)
			{
				throw new ArgumentNullException("zeitpunkt");
			}

			#endregion

			return this.buchungenSbCol.GetKalkAbschreibungBetrag(zeitpunkt);
		}

		/// <summary>
		/// Liefert die Jahresabschreibung einer Wirtschaftsgut in der Handelsbilanz.
		/// </summary>
		/// <param name="endeDatumWirtschaftsjahr">Das Ende des Wirtschaftjahres in den gesucht werden soll.</param>
		/// <param name="herkunft">ART der Jahresbuchung.</param>
		/// <returns>
		/// Returnwert ist null, falls noch keine Buchung vorliegt.
		/// </returns>
		public AfaBuchung AbschreibungHb(DateTime endeDatumWirtschaftsjahr, Buchungsarten herkunft)
		{
			return this.buchungenHbCol.FindJahresAbschreibungsbuchung(endeDatumWirtschaftsjahr, herkunft);
		}

		public AfaBuchung UnterjaehreigeJahresAbschreibungHb(DateTime startWirtschaftsjahr, DateTime endeDatumWirtschaftsjahr, Buchungsarten herkunft)
		{
			return this.buchungenHbCol.FindUnterJaehrigeJahresAbschreibungsbuchung(startWirtschaftsjahr, endeDatumWirtschaftsjahr, herkunft, this);
		}

		public AfaBuchung AbschreibungKalkHb(DateTime endeDatumWirtschaftsjahr, Buchungsarten herkunft)
		{
			return this.buchungenHbCol.FindKalkJahresAbschreibung(endeDatumWirtschaftsjahr, herkunft);
		}

		/// <summary>
		/// Liefert die Buchung zu einem bestimmten Datum.
		/// </summary>
		/// <param name="datum">das  Datum</param>
		/// <returns>Die letzte Buchung</returns>
		public AfaBuchung LetzteBuchungHb(DateTime datum)
		{
			return this.buchungenHbCol.FindLetzeBuchung(datum);
		}

		/// <summary>
		/// Liefert die Buchung zu einem bestimmten Datum ohne Besonderheiten im Wg.
		/// </summary>
		/// <param name="datum">Das Datum.</param>
		/// <param name="afaWgBuchungsart">Die Buchungsart die gesucht wird.</param>
		/// <remarks>Falls bei einem Wg. innerhalb kurzer Zeit  das Wg. wertgemindert wachrungsbezogen aufgewertet angeschafft wreden soll.</remarks>
		/// <returns>Die letzte Buchung</returns>
		internal AfaBuchung LetzteBuchungHbOhneBa(DateTime datum, AfaWgBuchungsart afaWgBuchungsart)
		{
			return this.buchungenHbCol.FindLetzeBuchungOneBa(datum, afaWgBuchungsart);
		}

		/// <summary>
		/// Liefert die Buchung zu einem bestimmten Datum ohne Besonderheiten im Wg.
		/// </summary>
		/// <param name="datum">Das Datum.</param>
		/// <param name="afaWgBuchungsarten">Alle Buchungsarten die gesucht werden.</param>
		/// <remarks>Falls bei einem Wg. innerhalb kurzer Zeit  das Wg. wertgemindert wachrungsbezogen aufgewertet angeschafft wreden soll.</remarks>
		/// <returns>Die letzte Buchung</returns>
		internal AfaBuchung LetzteBuchungHbOhneBas(DateTime datum, IEnumerable<AfaWgBuchungsart> afaWgBuchungsarten)
		{
			return this.buchungenHbCol.FindLetzeBuchungOneBas(datum, afaWgBuchungsarten);
		}

		/// <summary>
		/// Liefert die Zugangsbuchungen oder BA's zu einem bestimmten Zeitraum Handelsbilanz.
		/// </summary>
		/// <param name="von">Das Startdatum.</param>
		/// <param name="bis">Das Enddatum.</param>
		/// <returns>Die letzte gefundenen Zugangsbuchungen.</returns>
		public AfaBuchung GetLastZugangHbMinderungAHK(DateTime von, DateTime bis)
		{
			return this.buchungenHbCol.FindLetztenZugangMinderungAHK(von, bis);
		}

		/// <summary>
		/// Liefert die Buchung zu einem bestimmten Zeitraum Handelsbilanz.
		/// </summary>
		/// <param name="von">Das Startdatum.</param>
		/// <param name="bis">Das Enddatum.</param>
		/// <returns>Die letzte gefundenen Buchungen (in diesem Zeitraum).</returns>
		internal AfaBuchung GetLastUmbuchungHb(DateTime von, DateTime bis)
		{
			return this.buchungenHbCol.FindLetzteUmbuchung(von, bis);
		}

		/// <summary>
		/// Liefert die Zugangsbuchungen oder AHK-Rücklage Minderungen zu einem bestimmten Zeitraum Steuerbilanz.
		/// </summary>
		/// <param name="von">Das Startdatum.</param>
		/// <param name="bis">Das Enddatum.</param>
		/// <returns>Die letzte gefundenen Zugangsbuchungen.</returns>
		public AfaBuchungEStG GetLastZugangSbMinderungAHKMitIABMinderung(DateTime von, DateTime bis)
		{
			return this.buchungenSbCol.FindLetztenZugangMinderungAHKMitIABMinderung(von, bis);
		}

		/// <summary>
		/// Liefert die Zugangsbuchungen oder AHK-Rücklage Minderungen zu einem bestimmten Zeitraum Steuerbilanz.
		/// </summary>
		/// <param name="von">Das Startdatum.</param>
		/// <param name="bis">Das Enddatum.</param>
		/// <returns>Die letzte gefundenen Zugangsbuchungen.</returns>
		internal AfaBuchungEStG GetLastZugangSbMinderungAHK(DateTime von, DateTime bis)
		{
			return this.buchungenSbCol.FindLetztenZugangMinderungAHK(von, bis);
		}

		/// <summary>
		/// Liefert die Buchung zu einem bestimmten Zeitraum Steuerbilanz.
		/// </summary>
		/// <param name="von">Das Startdatum.</param>
		/// <param name="bis">Das Enddatum.</param>
		/// <returns>Die letzte gefundenen Buchungen (in diesem Zeitraum).</returns>
		internal AfaBuchungEStG GetLastZugangSbMinderungAHKUmbuchung(DateTime von, DateTime bis)
		{
			return this.buchungenSbCol.FindLetztenZugangMinderungAHKUmbuchung(von, bis);
		}

		internal AfaBuchungEStG GetLastUmbuchungSb(DateTime von, DateTime bis)
		{
			return this.buchungenSbCol.FindLetzteUmbuchung(von, bis);
		}

		/// <summary>
		/// Ermittelt die Buchungen einer Buchungsart und Herkunft im Zeitraum.
		/// </summary>
		/// <param name="buchart">Buchungsart Handelsbilanz.</param>
		/// <param name="herkunft">Buchungherkunft.</param>
		/// <param name="von">Startdatum.</param> 
		/// <param name="bis">Enddatum.</param>
		/// <returns>
		/// Eine Liste mit Buchungen Handelsbilanz.
		/// </returns>
		public List<AfaBuchung> GetBuchungenHB(AfaWgBuchungsart buchart,
		                                             Buchungsarten herkunft, DateTime von, DateTime bis)
		{
			// With no booking collection an empty list is returned, so callers can enumerate the
			// result without a null check.
			if (buchungenHbCol == null)
			{
				return new List<AfaBuchung>();
			}

			return buchungenHbCol.GetBuchungen(buchart, herkunft, von, bis);
		}

		/// <summary>
		/// Ermittelt die Buchungen einer Buchungsart und Herkunft im Zeitraum.
		/// </summary>
		/// <param name="buchart">Buchungsart Steuerbilanz.</param>
		/// <param name="herkunft">Buchungherkunft.</param>
		/// <param name="von">Startdatum.</param>
		/// <param name="bis">Enddatum.</param>
		/// <returns>
		/// Eine Liste mit Buchungen v der Steuerbilanz.
		/// </returns>
		public List<AfaBuchungEStG> GetBuchungenSB(AfaWgBuchungsart buchart,
															  Buchungsarten herkunft, DateTime von, DateTime bis)
		{
			// The guard tests the commercial collection, but the result is read from the tax
			// collection.
			if (buchungenHbCol == null)
			{
				return new List<AfaBuchungEStG>();
			}

			return buchungenSbCol.GetBuchungen(buchart, herkunft, von, bis);
		}

		/// <summary>
		/// Sums the current depreciation of the tax balance for one period, matched by period
		/// number. Acquisitions, unplanned depreciation and special depreciation are not counted.
		/// fibuZr must not be null.
		/// </summary>
		public decimal SumAbschreibungSB(AfaZeitraum fibuZr)
		{
			var summeAbschreibung = 0.0m;

			foreach (var b in this.buchungenSbCol)
			{
				if (b.ZeitraumNummer == fibuZr.Nummer)
				{
					if (b.AfaBuchungsart == AfaWgBuchungsart.AfaJahresbuchung ||
						b.AfaBuchungsart == AfaWgBuchungsart.Umbuchung ||
						b.AfaBuchungsart == AfaWgBuchungsart.AbgangWg ||
						b.AfaBuchungsart == AfaWgBuchungsart.SonstigeAenderung ||
						b.AfaBuchungsart == AfaWgBuchungsart.AbzugSachwert
						)
					{
						summeAbschreibung = summeAbschreibung + b.AfaLaufend;
					}
				}
			}

			return summeAbschreibung;
		}

		/// <summary>
		/// Sums only the SAfaLfd of special-depreciation resolutions. Any other booking kind
		/// contributes 0.
		/// </summary>
		public decimal SumAbschreibungSonderAfa(AfaZeitraum fibuZr)
		{
			var summeAbschreibung = 0.0m;

			foreach (var b in this.buchungenSbCol)
			{
				if (b.ZeitraumNummer == fibuZr.Nummer)
				{
					if (b.AfaBuchungsart == AfaWgBuchungsart.SAfaBeschluss)
					{
						summeAbschreibung = summeAbschreibung + b.SAfaLfd;
					}
				}
			}

			return summeAbschreibung;
		}
		/// <summary>
		/// This is the commercial-balance counterpart of SumAbschreibungSB and uses the same five
		/// booking kinds.
		/// </summary>
		public decimal SumAbschreibungHB(AfaZeitraum fibuZr)
		{
			var summeAbschreibung = 0.0m;

			foreach (var b in this.buchungenHbCol)
			{
				if (b.ZeitraumNummer == fibuZr.Nummer)
				{
					if (b.AfaBuchungsart == AfaWgBuchungsart.AfaJahresbuchung ||
						b.AfaBuchungsart == AfaWgBuchungsart.Umbuchung ||
						b.AfaBuchungsart == AfaWgBuchungsart.AbgangWg ||
						b.AfaBuchungsart == AfaWgBuchungsart.SonstigeAenderung ||
						b.AfaBuchungsart == AfaWgBuchungsart.AbzugSachwert)
					{
						summeAbschreibung = summeAbschreibung + b.AfaLaufend;
					}
				}
			}

			return summeAbschreibung;
		}

		/// <summary>
		/// Liefert die Buchungen im Zeitraum Handelsbilanz.
		/// </summary>
		/// <param name="von">Der Zeitraum von.</param>
		/// <param name="bis">Der Zeitraum bis.</param>
		/// <returns>Die gefundenen Buchungen im Zeitraum.</returns>
		public List<AfaBuchung> GetZeitraumsBuchungenHb(DateTime von,
															 DateTime bis)
		{
			if (buchungenHbCol == null)
			{
				return new List<AfaBuchung>();
			}

			return buchungenHbCol.GetZeitraumsBuchungen(von, bis);
		}

		/// <summary>
		/// Liefert die Buchungen im Zeitraum (von... bis...) Steuerbilanz.
		/// </summary>
		/// <param name="von">Der Zeitraum von.</param>
		/// <param name="bis">Der Zeitraum bis.</param>
		/// <returns>Die Buchungen der Wirtschaftsguts im Zeitraum.</returns>
		public List<AfaBuchungEStG> GetZeitraumsBuchungenSb(DateTime von,
		                                                        DateTime bis)
		{
			// The guard tests the commercial collection, but the result is read from the tax
			// collection.
			if (buchungenHbCol == null)
			{
				return new List<AfaBuchungEStG>();
			}

			return buchungenSbCol.GetZeitraumsBuchungen(von, bis);
		}

		/// <summary>
		/// Liefert den Aufholbetrag zur Handelsbilanz.
		/// </summary>
		/// <param name="von">Der Zeitraum von.</param>
		/// <param name="bis">Der Zeitraum bis.</param>
		/// <returns>Der Aufholbetrag.</returns>
		public Decimal GetBuchungHbAufholbetrag(DateTime von, DateTime bis)
		{
			// The catch-up amount is the planned current depreciation minus the amount booked. It
			// covers only planned annual bookings dated within von..bis, with both ends included.
			// For example, 1200 planned and 900 booked gives 300. The result can be negative.
			Decimal Aufholung = 0.0M;
			Decimal gebucht = 0.0M;
			Decimal lfd = 0.0M;

			foreach (AfaBuchung bu in this.buchungenHbCol)
			{
				if ((von <= bu.Buchungsdatum) && (bu.Buchungsdatum <= bis))
				{
					#region switch (bu.AfaBuchungsart)

					if ((bu.AfaBuchungsart == AfaWgBuchungsart.AfaJahresbuchung) && (bu.Buchungsherkunft == Buchungsarten.Planwerte))
					{
						lfd += bu.AfaLaufend;
						gebucht += bu.AfaGebucht;
					}

					#endregion
				}
			}

			#region if (lfd != gebucht)

			if (lfd != gebucht)
			{
				Aufholung = lfd - gebucht;
			}

			#endregion

			return Aufholung;
		}

		/// <summary>
		/// Liefert den Aufholbetrag zur Steuerbilanz.
		/// </summary>
		/// <param name="von">Der Zeitraum von.</param>
		/// <param name="bis">Der Zeitraum bis.</param>
		/// <returns>Der Aufholbetrag.</returns>
		public Decimal GetBuchungSbAufholbetrag(DateTime von, DateTime bis)
		{
			// This uses the same rule as the commercial version, applied to the tax-balance
			// bookings. For example, 1200 planned and 900 booked gives 300.
			Decimal Aufholung = 0.0M;
			Decimal gebucht = 0.0M;
			Decimal lfd = 0.0M;

			foreach (AfaBuchungEStG bu in this.buchungenSbCol)
			{
				if ((von <= bu.Buchungsdatum) && (bu.Buchungsdatum <= bis))
				{
					#region switch (bu.AfaBuchungsart)

					if ((bu.AfaBuchungsart == AfaWgBuchungsart.AfaJahresbuchung) && (bu.Buchungsherkunft == Buchungsarten.Planwerte))
					{
						lfd += bu.AfaLaufend;
						gebucht += bu.AfaGebucht;
					}

					#endregion
				}
			}

			#region if (lfd != gebucht)

			if (lfd != gebucht)
			{
				Aufholung = lfd - gebucht;
			}

			#endregion

			return Aufholung;
		}

		/// <summary>
		/// Löscht die Jahresabschreibung einer Wirtschaftsgut in der Handelsbilanz.
		/// </summary>
		/// <param name="dateTime">Das Ende des Wirtschaftjahres in den gesucht werden soll.</param>
		/// <param name="buchungsart">Art der Buchung.</param>
		/// <returns>Returnwert ist null, falls noch keine Buchung vorliegt.</returns>
		public AfaBuchung RemoveAbschreibungHb(DateTime dateTime, Buchungsarten buchungsart)
		{
			AfaBuchung bu = buchungenHbCol.FindJahresAbschreibungsbuchung(dateTime, buchungsart);

			if (bu != null)
			{
				// The booking is only flagged and stays in the collection. existsBuchungenToDelete
				// tells the later save step to remove it.
				bu.Geloescht = true;
				this.existsBuchungenToDelete = true;
			}

			return bu;
		}

		public void RemoveDummyJahresAbschreibungHb(DateTime dateTime)
		{
			AfaBuchung bu = buchungenHbCol.FindDummyJahresAbschreibungsbuchung(dateTime);

			if (bu != null)
			{
				bu.Geloescht = true;
				this.existsBuchungenToDelete = true;
			}
		}

		/// <summary>
		/// Löscht die Jahresabschreibung einer Wirtschaftsgut in der Steuerbilanz.
		/// </summary>
		/// <param name="dateTime">Das Ende des Wirtschaftjahres in den gesucht werden soll.</param>
		/// <param name="buchungsart">Art der Buchung.</param>
		/// <returns>Returnwert ist null, falls noch keine Buchung vorliegt.</returns>
		public AfaBuchungEStG RemoveAbschreibungSb(DateTime dateTime, Buchungsarten buchungsart)
		{
			AfaBuchungEStG bu = buchungenSbCol.FindJahresAbschreibungsbuchung(dateTime, buchungsart);

			if (bu != null)
			{
				bu.Geloescht = true;
				this.existsBuchungenToDelete = true;
			}

			return bu;
		}

		public void RemoveDummyJahresAbschreibungSb(DateTime dateTime)
		{
			AfaBuchungEStG bu = buchungenSbCol.FindDummyJahresAbschreibungsbuchung(dateTime);

			if (bu != null)
			{
				bu.Geloescht = true;
				this.existsBuchungenToDelete = true;
			}
		}

		#region Prüfen und weitere Buchungsart ausgeben Handelsbilanz

		/// <summary>
		/// Prüft ob eine bestimmte Buchungsart in einem Zeitraum verwendet worden ist.
		/// </summary>
		/// <param name="begin">Startdatum</param>
		/// <param name="ende">Endedatum</param>
		/// <param name="buchungsart">Die Buchungsart</param>
		/// <returns>True falls alle Buchungen von dieser oder keiner Buchungsart sind.</returns>
		public Boolean CheckIsOnlyBuchungsartHb(DateTime begin, DateTime ende, AfaWgBuchungsart buchungsart)
		{
			// An empty collection returns false, although an empty match inside the range returns
			// true below.
			if (buchungenHbCol == null || buchungenHbCol.Count == 0)
			{
				return false;
			}

			foreach (AfaBuchung b in buchungenHbCol)
			{
				// The acquisition booking is ignored, so a period holding only the acquisition
				// still counts as true. This throws if AnschaffungsbuchungHb is null.
				if (b.Id != AnschaffungsbuchungHb.Id)
				{
					#region if (begin.Date <= b.Buchungsdatum.Date)

					// Only the date part is compared, so bookings on the boundary days belong to
					// the range.
					if (begin.Date <= b.Buchungsdatum.Date)
					{
						if (ende.Date >= b.Buchungsdatum.Date)
						{
							if (b.AfaBuchungsart != buchungsart)
							{
								return false;
							}
						}
					}

					#endregion
				}
			}

			return true;
		}

		#endregion

		#region Prüfen und weitere Buchungsart ausgeben Steuerbilanz

		/// <summary>
		/// Prüft ob eine bestimmte Buchungsart in einem Zeitraum verwendet worden ist.
		/// </summary>
		/// <param name="begin">Startdatum</param>
		/// <param name="ende">Endedatum</param>
		/// <param name="buchungsart">Die Buchungsart</param>
		/// <returns>True falls alle Buchungen von dieser oder keiner Buchungsart sind.</returns>
		public bool CheckIsOnlyBuchungsartSb(DateTime begin, DateTime ende, AfaWgBuchungsart buchungsart)
		{
			if (buchungenSbCol == null || buchungenSbCol.Count == 0)
			{
				return false;
			}

			foreach (AfaBuchungEStG b in buchungenSbCol)
			{
				// The acquisition booking is ignored, so a period holding only the acquisition
				// still counts as true. This throws if AnschaffungsbuchungSb is null.
				if (b.Id != AnschaffungsbuchungSb.Id)
				{
					#region if (begin.Date <= b.Buchungsdatum.Date)

					if (begin.Date <= b.Buchungsdatum.Date)
					{
						if (ende.Date >= b.Buchungsdatum.Date)
						{
							if (b.AfaBuchungsart != buchungsart)
							{
								return false;
							}
						}
					}

					#endregion
				}
			}

			return true;
		}

		#endregion

		/// <summary>
		/// Liefert die außerplanmäßige Abschreibung Handelsbilanz für einem festgelegten Zeitraum einer Wirtschaftsgut.
		/// </summary>
		/// <param name="von">Das Startdatum.</param>
		/// <param name="bis">Das Endedatum.</param>
		/// <returns>Der Abschreibungsbetrag für den festgelegten Zeitraum.</returns>
		public Decimal GetAusserPlanAfaBetragHb(DateTime von, DateTime bis)
		{
			Decimal betrag = 0;

			foreach (AfaBuchung bu in this.buchungenHbCol)
			{
				// Both bounds are inclusive and compared by date, so bookings on von and on bis
				// are counted.
				if (bu.Buchungsdatum.Date >= von.Date)
				{
					if (bu.Buchungsdatum.Date <= bis.Date)
					{
						if (bu.AfaBuchungsart == AfaWgBuchungsart.AusserplanmAfa)
						{
							betrag += bu.AusserPlanAfA;
						}
					}
				}
			}

			return betrag;
		}

		/// <summary>
		/// Liefert die außerplanmäßige Abschreibung Steuerbilanz für einem festgelegten Zeitraum einer Wirtschaftsgut.
		/// </summary>
		/// <param name="von">Das Startdatum.</param>
		/// <param name="bis">Das Endedatum.</param>
		/// <returns>Der Abschreibungsbetrag für den festgelegten Zeitraum.</returns>
		public Decimal GetAusserPlanAfaBetragSb(DateTime von, DateTime bis)
		{
			Decimal betrag = 0;

			foreach (AfaBuchungEStG bu in this.buchungenSbCol)
			{
				if (bu.Buchungsdatum.Date >= von.Date)
				{
					if (bu.Buchungsdatum.Date <= bis.Date)
					{
						if (bu.AfaBuchungsart == AfaWgBuchungsart.AusserplanmAfa)
						{
							betrag += bu.AusserPlanAfA;
						}
					}
				}
			}

			return betrag;
		}

		/// <summary>
		/// Liefert TRUE falls für einem festgelegten Zeitraum Buchungen vorhanden sind.
		/// </summary>
		/// <param name="von">Das Startdatum.</param>
		/// <param name="bis">Das Endedatum.</param>
		/// <returns>True, falls Buchungen im Zeitraum vorhanden sind.</returns>
		public Boolean ExistBuchungInZeitraumHb(DateTime von, DateTime bis)
		{
			foreach (AfaBuchung bu in this.buchungenHbCol)
			{
				if (bu.Id != AnschaffungsbuchungHb.Id)
				{
					// Unlike the other range checks, both bounds are exclusive here. Bookings
					// dated exactly on von or bis are not counted, and neither are dummy bookings
					// nor the acquisition booking.
					if (bu.Buchungsdatum.Date > von.Date)
					{
						if ((bu.Buchungsdatum.Date < bis.Date) &&
						    (!IsDummyBuchungHb(bu, bis)))
						{
							return true;
						}
					}
				}
			}

			return false;
		}
	}
}
