/*
 * Turns asset depreciation into monthly balance bookings (BuchungBilanz), either for the
 * commercial balance (Handelsbilanz) or the tax balance (Steuerbilanz). GenerateAfaFibuKonto walks
 * the months of the client's current depreciation period up to the requested month and asks
 * per-account helpers to add each account's amount to a by-ref total and to record the assets
 * involved in a shared map keyed by account id. It then creates or reuses a balance booking, runs
 * the calculation, saves it when it is new or changed, and books residual-value reductions and
 * manual corrections for the recorded assets. CreateAfaFibuHbSolmeRex computes the Handelsbilanz
 * amounts for one account and month and adds them to caller-owned totals per cost centre and per
 * account. The dictionary of existing balance bookings is shared by all steps, and each saved
 * booking is removed from it.
 */
namespace Vallalia.Anlag.Lib {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Vallalia.Common;
	using Vallalia.BusinessObjects;
	using Vallalia.Rechnungswesen;

	#region Imports
	#endregion

	public partial class AfaBuchungBilanzFibuManager : BuchungBilanzManager {

		#region Methoden

		/// <summary>
		/// Erstellt die Abschreibung für das Fibukonto
		/// </summary>
		/// <param name="mandant">Mandant</param>
		/// <param name="positionen">Gedrehte AfA-Positionen</param>
		/// <param name="mEingabe">Monat</param>
		/// <param name="bilmog">Handelsbilanz (sonst Steuerbilanz)</param>
		/// <param name="direkt">Direkt</param>
		/// <param name="afaBuchungenBilanzBase">Dictionary mit bereits existierenden Buchungen</param>
		/// <param name="buchBilMgr">Bilanzbuchungsmanager</param>
		/// <param name="sts99">Steuerschlüssel</param>
		/// <param name="lstGespeicherteBuchungen">Liste mit bereits gespeicherten BuchungBilanz (wird benötigt, da zuerst nur Dictionary mit bestehenden Buchungen aus DB geladen wurde, das hier jedoch weiterverwendet werden kann)</param>
		/// <param name="progressChanged">Fortschrittsanzeige</param>
		/// <param name="cancel">Kann der Vorgang abgebrochen werden</param>
		private void GenerateAfaFibuKonto(AfaMandant mandant, AfaWgPositionCollection positionen, AfaMonat mEingabe, bool bilmog, bool direkt, Dictionary<long, BuchungBilanz> afaBuchungenBilanzBase, BuchungBilanzManager buchBilMgr, Steuerschluessel sts99, List<BuchungBilanz> lstGespeicherteBuchungen, ProgressChangedDelegate progressChanged, CancelDelegate cancel) {

			// Written by the closure below and read by the month and account loops; a cancel
			// request noticed during any progress report makes the next loop check return.
			bool cancelled = false;
			// Handed down to the helpers in place of progressChanged, so that every progress
			// report also polls cancel.
			ProgressChangedDelegate setProgress = delegate(string statusText, int percentComplete) {
				if (cancel.Invoke()) {
					cancelled = true;
				}

				if (progressChanged != null) {
					progressChanged(statusText, percentComplete);
				}
			};
			cancelled = false;

			// A null list is replaced by a local one so the Add calls below work; in that case the
			// caller does not see which bookings were saved.
			if (lstGespeicherteBuchungen == null) {
				lstGespeicherteBuchungen = new List<BuchungBilanz>();
			}

			// Account id to the assets the helpers collected, filled through ref parameters. It is
			// never cleared, so assets from earlier months are still in it in later months.
			Dictionary<long, AfaWirtschaftsgutCollection> wgs = new Dictionary<long, AfaWirtschaftsgutCollection>();
			AfaWirtschaftsgutManager wgMgr = this.Pool.GetManager<AfaWirtschaftsgutManager>();

			// Running total that the helpers add to by ref; it is reset for every month, and in
			// direct mode also for every account.
			decimal abzuschreibenderBetrag = 0;
			// Booking account pair. In calculated (non-direct) mode both come once from the client
			// settings and serve every month; in direct mode they are recomputed for each account.
			Sachkonto gKonto = null;
			Sachkonto gPKonto = null;

			// The Handelsbilanz and Steuerbilanz branches follow the same steps and differ only in
			// the managers, helpers and balance view they use.
			if (bilmog) {
				AfaAfaBuchungManager afaMgr = this.Pool.GetManager<AfaAfaBuchungManager>();

				if (!direkt) {
					// Both missing gives the combined message; the single checks come after it, so
					// that case does not report only one of the two accounts.
					GetKontenKalkAfa(mandant, out gKonto, out gPKonto);
					if ((gKonto == null) && (gPKonto == null)) {
						throw new Exception("Bitte legen Sie Konto und Gegenkonto für die kalkulatorische Abschreibung im Mandantenstamm/Anlagenbuchhaltung fest");
					}
					if (gPKonto == null) {
						throw new Exception("Bitte legen Sie das Konto für die kalkulatorische Abschreibung im Mandantenstamm/Anlagenbuchhaltung fest");
					}
					if (gKonto == null) {
						throw new Exception("Bitte legen Sie das Gegenkonto für die kalkulatorische Abschreibung im Mandantenstamm/Anlagenbuchhaltung fest");
					}
				}

				// The method returns at the first month that ends after the requested month, so no
				// later month in the list is processed. A cancel request also ends it here.
				foreach (AfaMonat m in mandant.AktuellerAfaZeitraum.AfaMonate) {
					//Wenn der AfA-Monat nach dem geöffneten AfA-Monat liegt, dann muss die Erstellung der AfAs stoppen!
					if (cancelled || (m.Ende > mEingabe.Ende)) {
						return;
					}

					abzuschreibenderBetrag = 0;

					foreach (AfaWgKonto k in positionen.Konten) {
						if (cancelled) {
							return;
						}
						// In direct mode each account gets its own booking against its own counter
						// account, so the total is reset for every account.
						if (direkt) {//Sofortabschreibung bzw. Saldenwirksam
							abzuschreibenderBetrag = 0;
							// Das nicht auf Positionsebene machen, nehme den ersten Sachkontozuordnung in Position
							gKonto = GetGegenkontoDirekteAfa(mandant, k, positionen);
							gPKonto = k.PgSachkonto; // wird in GetKontenKalkAfa gesetzt. muss einfach aber vor der Bebuchung gesetzt sein!

							// nur Buchen wenn Gegenkonto da ist
							if (gKonto != null) {
								CreateAfaFibuHb(AfaWgBuchungsart.Sofort, positionen, mandant, k, gKonto, m, afaMgr, wgMgr, ref wgs, ref abzuschreibenderBetrag, afaBuchungenBilanzBase, sts99, buchBilMgr, setProgress, cancel);

								if (abzuschreibenderBetrag != 0) {
									// Gets the existing-bookings dictionary, so a matching earlier
									// booking can be reused instead of a new one being created.
									// The text is "AfA " followed by the month end as
									// day.month.year.
									BuchungBilanz bb = CreateAfaFibuBuchungBilanz(afaBuchungenBilanzBase, abzuschreibenderBetrag, m, gKonto, gPKonto, null, mandant, sts99, "AfA " + m.Ende.ToString("dd.MM.yyyy"));
									// A booking is saved only when the calculation returns None
									// and it is new (Id 0) or changed. A soft-deleted booking is
									// undeleted first. After saving it is listed as saved and
									// removed from the existing-bookings dictionary; unchanged
									// bookings stay in the dictionary.
									if (buchBilMgr.Berechnung(bb, m.Ende) == BuchungBilanzManager.BerechnungResults.None) {
										if ((bb.Id == 0) || bb.Changed) {
											if ((bb.Id != 0) && bb.Geloescht) {
												bb.Geloescht = false;
												afaMgr.Undelete(bb.Id);
											}
											buchBilMgr.SaveBuchungBilanz(new BuchungBilanz[] { bb });
											lstGespeicherteBuchungen.Add(bb);
											afaBuchungenBilanzBase.Remove(bb.Id);
										}
									}
									// Linked to the month and account even when the calculation
									// returned another result or nothing was saved.
									SetBuchungBilanzFibu(BetrachtungBilanz.Handelsbilanz, bb, m, k);

									AfaWirtschaftsgutCollection wgcoll = null;
									// Uses the assets the helper recorded for this account in any
									// month so far, because the map keeps its entries.
									if (wgs.TryGetValue(k.Id, out wgcoll)) {
										foreach (AfaWirtschaftsgut wg in wgcoll) {
											BuchenMinderungRBWFibuHb(mandant, positionen, sts99, m, k, wg, afaBuchungenBilanzBase, setProgress, cancel);

											// Manuelle Korrekturbuchungen buchen
											// Manuelle Korrekturen müssen vom Erstelldatum der ursprünglichen AfA bis jetzt (inklusive) erfolgen!
											AfaBuchung manAfaKorrektur = wg.GetManuelleAfaKorrekturHb(this.Pool, m.Ende, m.Ende);
											// The lookup is given the month end as both bounds.
											if (manAfaKorrektur != null) {
												// bb now holds the correction booking. Its amount is
												// the correction's running value, and its text falls
												// back to a generated one when the correction has a
												// blank text.
												bb = CreateAfaAnpassungFibuBuchungBilanz(afaBuchungenBilanzBase, manAfaKorrektur.AfaLaufend, m, gKonto, gPKonto, null, mandant, sts99, string.IsNullOrWhiteSpace(manAfaKorrektur.Buchungstext) ? "Manuelle AfA-Korrektur " + m.Ende.ToString("dd.MM.yyyy") : manAfaKorrektur.Buchungstext);
												if (buchBilMgr.Berechnung(bb, m.Ende) == BuchungBilanzManager.BerechnungResults.None) {
													if ((bb.Id == 0) || bb.Changed) {
														if ((bb.Id != 0) && bb.Geloescht) {
															bb.Geloescht = false;
															afaMgr.Undelete(bb.Id);
														}
														buchBilMgr.SaveBuchungBilanz(new BuchungBilanz[] { bb });
														lstGespeicherteBuchungen.Add(bb);
														// Setting the booked value equal to the running
														// value makes the difference zero.
														// CreateAfaFibuHbSolmeRex treats a nonzero
														// difference between these two values as a pending
														// correction.
														manAfaKorrektur.AfaGebucht = manAfaKorrektur.AfaLaufend;
														manAfaKorrektur.Buchungsherkunft = Buchungsarten.Fibu;
														GetManager<AfaBuchungManager>().UpdateExisting(manAfaKorrektur);
														afaBuchungenBilanzBase.Remove(bb.Id);
													}
												}
												SetBuchungBilanzManuelleAfaKorrekturFibu(BetrachtungBilanz.Handelsbilanz, bb, m, k);
											}
										}
									}
								}
							}
						} else {//Ganz normaler Eintrag in die Bilanzbuchung (in Kalkulatorische Abschreibung)
							// In calculated mode the helper only adds to the monthly total; the
							// single booking for all accounts is made after this loop.
							CreateAfaFibuHb(AfaWgBuchungsart.Kalkulatorisch, positionen, mandant, k, gKonto, m, afaMgr, wgMgr, ref wgs, ref abzuschreibenderBetrag, afaBuchungenBilanzBase, sts99, buchBilMgr, setProgress, cancel);
						}
					}

					// One booking per month on the client's calculated-depreciation accounts. When
					// the total is zero, no booking is made and no residual-value reductions are
					// booked for that month.
					if (!direkt && abzuschreibenderBetrag != 0) {
						BuchungBilanz bb = CreateAfaFibuBuchungBilanz(afaBuchungenBilanzBase, abzuschreibenderBetrag, m, gKonto, gPKonto, null, mandant, sts99, "AfA " + m.Ende.ToString("dd.MM.yyyy"));
						if (buchBilMgr.Berechnung(bb, m.Ende) == BuchungBilanzManager.BerechnungResults.None) {
							if ((bb.Id == 0) || bb.Changed) {
								if ((bb.Id != 0) && bb.Geloescht) {
									bb.Geloescht = false;
									afaMgr.Undelete(bb.Id);
								}
								buchBilMgr.SaveBuchungBilanz(new BuchungBilanz[] { bb });
								lstGespeicherteBuchungen.Add(bb);
								afaBuchungenBilanzBase.Remove(bb.Id);
							}
						}
						// Linked to the whole position collection, because the booking covers all
						// accounts together.
						SetBuchungBilanzKalkFibu(BetrachtungBilanz.Handelsbilanz, bb, m, positionen);

						// Residual-value reductions are booked per asset only after the month's
						// combined booking has been handled.
						foreach (AfaWgKonto k in positionen.Konten) {
							AfaWirtschaftsgutCollection wgcoll = null;
							if (wgs.TryGetValue(k.Id, out wgcoll)) {
								foreach (AfaWirtschaftsgut wg in wgcoll) {
									BuchenMinderungRBWFibuHb(mandant, positionen, sts99, m, k, wg, afaBuchungenBilanzBase, setProgress, cancel);
								}
							}
						}

						abzuschreibenderBetrag = 0;
					}
				}
			} else {
				// Tax-balance branch: the same steps using the EStG managers, the Sb helpers and
				// BetrachtungBilanz.Steuerbilanz.
				AfaAfaBuchungEstManager afaMgr = this.Pool.GetManager<AfaAfaBuchungEstManager>();

				if (!direkt) {
					GetKontenKalkAfa(mandant, out gKonto, out gPKonto);
					if ((gKonto == null) && (gPKonto == null)) {
						throw new Exception("Bitte legen Sie Konto und Gegenkonto für die kalkulatorische Abschreibung im Mandantenstamm/Anlagenbuchhaltung fest");
					}
					if (gPKonto == null) {
						throw new Exception("Bitte legen Sie das Konto für die kalkulatorische Abschreibung im Mandantenstamm/Anlagenbuchhaltung fest");
					}
					if (gKonto == null) {
						throw new Exception("Bitte legen Sie das Gegenkonto für die kalkulatorische Abschreibung im Mandantenstamm/Anlagenbuchhaltung fest");
					}
				}

				// Same stop rule as the Handelsbilanz branch: the method returns at the first
				// month after the requested one.
				foreach (AfaMonat m in mandant.AktuellerAfaZeitraum.AfaMonate) {
					//Wenn der AfA-Monat nach dem geöffneten AfA-Monat liegt, dann muss die Erstellung der AfAs stoppen!
					if (cancelled || (m.Ende > mEingabe.Ende)) {
						return;
					}

					abzuschreibenderBetrag = 0;

					foreach (AfaWgKonto k in positionen.Konten) {
						if (cancelled) {
							return;
						}
						// Direct mode: one booking per account against that account's own counter
						// account.
						if (direkt) {//Sofortabschreibung bzw. Saldenwirksam
							abzuschreibenderBetrag = 0;
							// Das nicht auf Positionsebene machen, nehme den ersten Sachkontozuordnung in Position
							gKonto = GetGegenkontoDirekteAfa(mandant, k, positionen);
							gPKonto = k.PgSachkonto; // wird in GetKontenKalkAfa gesetzt. muss einfach aber vor der Bebuchung gesetzt sein!

							// nur Buchen wenn Gegenkonto da ist
							if (gKonto != null) {
								CreateAfaFibuSb(AfaWgBuchungsart.Sofort, positionen, mandant, k, gKonto, m, afaMgr, wgMgr, ref wgs, ref abzuschreibenderBetrag, afaBuchungenBilanzBase, sts99, buchBilMgr, setProgress, cancel);

								// Saves, undeletes and removes from the dictionary under the same
								// conditions as the Handelsbilanz branch.
								if (abzuschreibenderBetrag != 0) {
									BuchungBilanz bb = CreateAfaFibuBuchungBilanz(afaBuchungenBilanzBase, abzuschreibenderBetrag, m, gKonto, gPKonto, null, mandant, sts99, "AfA " + m.Ende.ToString("dd.MM.yyyy"));
									if (buchBilMgr.Berechnung(bb, m.Ende) == BuchungBilanzManager.BerechnungResults.None) {
										if ((bb.Id == 0) || bb.Changed) {
											if ((bb.Id != 0) && bb.Geloescht) {
												bb.Geloescht = false;
												afaMgr.Undelete(bb.Id);
											}
											buchBilMgr.SaveBuchungBilanz(new BuchungBilanz[] { bb });
											lstGespeicherteBuchungen.Add(bb);
											afaBuchungenBilanzBase.Remove(bb.Id);
										}
									}
									SetBuchungBilanzFibu(BetrachtungBilanz.Steuerbilanz, bb, m, k);

									AfaWirtschaftsgutCollection wgcoll = null;
									if (wgs.TryGetValue(k.Id, out wgcoll)) {
										foreach (AfaWirtschaftsgut wg in wgcoll) {
											BuchenMinderungRBWFibuSb(mandant, positionen, sts99, m, k, wg, afaBuchungenBilanzBase, setProgress, cancel);

											// Manuelle Korrekturbuchungen buchen
											// Manuelle Korrekturen müssen vom Erstelldatum der ursprünglichen AfA bis jetzt (inklusive) erfolgen!
											AfaBuchungEStG manAfaKorrektur = wg.GetManuelleAfaKorrekturSb(this.Pool, m.Ende, m.Ende);
											if (manAfaKorrektur != null) {
												bb = CreateAfaAnpassungFibuBuchungBilanz(afaBuchungenBilanzBase, manAfaKorrektur.AfaLaufend, m, gKonto, gPKonto, null, mandant, sts99, string.IsNullOrWhiteSpace(manAfaKorrektur.Buchungstext) ? "Manuelle AfA-Korrektur " + m.Ende.ToString("dd.MM.yyyy") : manAfaKorrektur.Buchungstext);
												if (buchBilMgr.Berechnung(bb, m.Ende) == BuchungBilanzManager.BerechnungResults.None) {
													if ((bb.Id == 0) || bb.Changed) {
														if ((bb.Id != 0) && bb.Geloescht) {
															bb.Geloescht = false;
															afaMgr.Undelete(bb.Id);
														}
														buchBilMgr.SaveBuchungBilanz(new BuchungBilanz[] { bb });
														lstGespeicherteBuchungen.Add(bb);
														// Marks the correction as fully booked from Fibu so
														// that a later run sees no difference left.
														manAfaKorrektur.AfaGebucht = manAfaKorrektur.AfaLaufend;
														manAfaKorrektur.Buchungsherkunft = Buchungsarten.Fibu;
														GetManager<AfaBuchungEStGManager>().UpdateExisting(manAfaKorrektur);
														afaBuchungenBilanzBase.Remove(bb.Id);
													}
												}
												SetBuchungBilanzManuelleAfaKorrekturFibu(BetrachtungBilanz.Steuerbilanz, bb, m, k);
											}
										}
									}
								}
							}
						} else {//Ganz normaler Eintrag in die Bilanzbuchung (in Kalkulatorische Abschreibung)
							// Calculated mode only adds this account's amount to the monthly
							// total.
							CreateAfaFibuSb(AfaWgBuchungsart.Kalkulatorisch, positionen, mandant, k, gKonto, m, afaMgr, wgMgr, ref wgs, ref abzuschreibenderBetrag, afaBuchungenBilanzBase, sts99, buchBilMgr, setProgress, cancel);
						}
					}

					// Combined monthly booking for all accounts, followed by the residual-value
					// reductions for every recorded asset.
					if (!direkt && abzuschreibenderBetrag != 0) {
						BuchungBilanz bb = CreateAfaFibuBuchungBilanz(afaBuchungenBilanzBase, abzuschreibenderBetrag, m, gKonto, gPKonto, null, mandant, sts99, "AfA " + m.Ende.ToString("dd.MM.yyyy"));
						if (buchBilMgr.Berechnung(bb, m.Ende) == BuchungBilanzManager.BerechnungResults.None) {
							if ((bb.Id == 0) || bb.Changed) {
								if ((bb.Id != 0) && bb.Geloescht) {
									bb.Geloescht = false;
									afaMgr.Undelete(bb.Id);
								}
								buchBilMgr.SaveBuchungBilanz(new BuchungBilanz[] { bb });
								lstGespeicherteBuchungen.Add(bb);
								afaBuchungenBilanzBase.Remove(bb.Id);
							}
						}
						SetBuchungBilanzKalkFibu(BetrachtungBilanz.Steuerbilanz, bb, m, positionen);

						foreach (AfaWgKonto k in positionen.Konten) {
							AfaWirtschaftsgutCollection wgcoll = null;
							if (wgs.TryGetValue(k.Id, out wgcoll)) {
								foreach (AfaWirtschaftsgut wg in wgcoll) {
									BuchenMinderungRBWFibuSb(mandant, positionen, sts99, m, k, wg, afaBuchungenBilanzBase, setProgress, cancel);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Erstellt die Kalku- oder Sofortabschreibung für das Fibukonto in der Handelsbilanz
		/// </summary>
		/// <param name="abschreibung">Art der Abschreibung (kalkulatorisch oder sofort)</param>
		/// <param name="positionen">Gedrehte AfA-Positionen</param>
		/// <param name="mandant">Mandant</param>
		/// <param name="k">Aktuelles Konto</param>
		/// <param name="gKonto">Gegenkonto</param>
		/// <param name="m">Monat</param>
		/// <param name="buchMgr">Afa-Buchungsmanager</param>
		/// <param name="wgMgr">Wg-Manager</param>
		/// <param name="wgs">Liste mit Wiritschaftsgütern (aus alter AFA-Berechnung)</param>
		/// <param name="afaBuchungenBilanzBase">Dictionary mit vorhandenen AFA-Buchungen (zur Laufzeit)</param>
		/// <param name="sts99">Steuerschlüssel</param>
		/// <param name="buchBilMgr">BuchungBilanzmanager</param>
		/// <param name="setProgress">Fortschrittsanzeige</param>
		/// <param name="cancel">Kann der Vorgang abgebrochen werden</param>
		private void CreateAfaFibuHbSolmeRex(AfaWgBuchungsart abschreibung, AfaWgPositionCollection positionen, AfaMandant mandant, AfaWgKonto k, Sachkonto gKonto, AfaMonat m, AfaAfaBuchungManager buchMgr, AfaWirtschaftsgutManager wgMgr, ref Dictionary<long, AfaWirtschaftsgutCollection> wgs, Dictionary<Kostenstelle, decimal> kostenstellenBetraege, Dictionary<AfaWgKonto, decimal> kontoBetraege, Dictionary<long, BuchungBilanz> afaBuchungenBilanzBase, Dictionary<AfaWgKonto, BuchungBilanz> dictKontoBuchungen, Steuerschluessel sts99, BuchungBilanzManager buchBilMgr, ProgressChangedDelegate setProgress, CancelDelegate cancel) {
			// Collects the Handelsbilanz depreciation of one account for one month. The amounts go
			// into the caller's cost-centre and per-account dictionaries, and the first linked
			// balance booking per account goes into dictKontoBuchungen; nothing is returned. The
			// assets handled are also merged into wgs under the account id.
			AfaWirtschaftsgutCollection wgsWk = new AfaWirtschaftsgutCollection();
			decimal abzuschreibenderBetrag = 0;
			decimal abzuschreibenderBetragTemp = 0;
			AfaBuchung ab = null;

			#region Korrigiere alles, das in diesem Monat eine Beginnänderung hat
			// First pass: assets whose commercial depreciation start changed as of the month end.
			// A parent is expanded into its children, and each of them is handled on its own.
			wgsWk.AddRange(k.GetWirtschaftsgueterBeginnAfaHbChanged(m.Ende));
			foreach (AfaWirtschaftsgut wg in wgsWk) {
				if (wg.IsParent) {
					foreach (AfaWirtschaftsgut subwg in wg.Wirtschaftsgueter) {
						HandleBeginnDirektAbschreibungChangedHb(positionen, mandant, m, afaBuchungenBilanzBase, buchMgr, wgMgr, k, gKonto, subwg, sts99, buchBilMgr);
					}
				} else {
					HandleBeginnDirektAbschreibungChangedHb(positionen, mandant, m, afaBuchungenBilanzBase, buchMgr, wgMgr, k, gKonto, wg, sts99, buchBilMgr);
				}
			}
			#endregion

			// The same collection is reused for the assets to depreciate this month, so the first
			// pass's assets are dropped from it.
			wgsWk.Clear();
			wgsWk.AddRange(k.GetAbzuschreibendeWgHandelsrecht(m.Ende));

			foreach (AfaWirtschaftsgut wg in wgsWk) {
				// A parent with children and a pool method other than Methode2 is handled per
				// child. Any other asset, including Methode2 pool parents and parents without
				// children, is handled as a whole in the else branch.
				if ((wg.IsParent) && (wg.GwgBerechnungsMethode != GwgPoolBerechnungsMethode.Methode2) && (wg.ChildsCount > 0)) {
					foreach (AfaWirtschaftsgut subwg in wg.Wirtschaftsgueter) {
						// Reset for each child, so each child's amount is added to the totals on
						// its own.
						abzuschreibenderBetrag = 0;
						abzuschreibenderBetragTemp = 0;

						// The bookings are reloaded before the check, so it sees the current state
						// in the database.
						subwg.RefreshAfaBuchungenHb(buchMgr.LoadBuchungen<AfaBuchung>(new long[] { subwg.Id }, false));
						if (subwg.CheckIsAbzuschreibenHb(m.Ende)) {
							AfaAccessFibuBuchung ab1 = new AfaAccessFibuBuchung();
							ab1.AfaWgBuchungsart = abschreibung;
							ab1.Datum = m.Ende;
							ab1.BuchungHbSb = BetrachtungBilanz.Handelsbilanz;
							ab1.BuchungsArt = Buchungsarten.Fibu;

							AfaBuchung letzteAb = subwg.LetzteBuchungHb(m.Ende);
							// Only a last booking that lies inside the current period and has the
							// same kind as the requested depreciation is considered.
							if ((letzteAb != null) && (letzteAb.Buchungsdatum > mandant.AktuellerAfaZeitraum.Beginn) && (letzteAb.AfaBuchungsart == abschreibung)) {
								//Entfernen der künstlich zum Berechnen erstellten AfaBuchung (muss entfernt werden, da sonst die richtige AfA-Buchung nicht dazu addiert werden kann
								if ((letzteAb.Buchungsherkunft == Buchungsarten.AfA) && (letzteAb.Erfassungsnummer == 0)) {
									if ((letzteAb.BilanzBuchungId == 0) || ((letzteAb.BilanzBuchungId > 0) && ((letzteAb.BilanzBuchung == null) || ((letzteAb.BilanzBuchung != null) && letzteAb.BilanzBuchung.Geloescht)))) {
										if ((letzteAb.Buchungsdatum > mandant.AktuellerAfaZeitraum.Beginn) && (letzteAb.Buchungsdatum <= mandant.AktuellerAfaZeitraum.Ende)) {
											buchMgr.RemoveExisting(letzteAb);
										}
									}
								}

								// A pending difference turns the new booking into a correction
								// that carries the old entry number. For example, running 120 and
								// booked 100 gives 20, which replaces the computed amount below.
								if ((!letzteAb.Geloescht) && (letzteAb.AfaLaufend != letzteAb.AfaGebucht)) {
									ab1.Erfassungsnummer = letzteAb.Erfassungsnummer;
									ab1.IsKorrektur = true;
									abzuschreibenderBetragTemp = letzteAb.AfaLaufend - letzteAb.AfaGebucht;
								}
							}

							// Books the depreciation and reloads the bookings, so that the amount
							// getters below include the new booking.
							AfaCalculator.BuchenAbschreibung(this.Pool, mandant, positionen, subwg, ab1);
							subwg.RefreshAfaBuchungenHb(buchMgr.LoadBuchungen<AfaBuchung>(new long[] { subwg.Id }, false));

							//Sonderfall: Gebuchte AfA-Buchung ist größer als berechnete AfA
							if (abzuschreibenderBetragTemp != 0) {
								abzuschreibenderBetrag += abzuschreibenderBetragTemp;
							} else {
								if (abschreibung == AfaWgBuchungsart.Kalkulatorisch) {
									abzuschreibenderBetrag += subwg.KalkAbschreibungsBetragHb(m.Ende);
								} else {
									abzuschreibenderBetrag += subwg.AbschreibungsBetragHb(m.Ende);
								}
							}

							// Only a positive amount is reduced by what is already booked in the
							// month. For example, computed 50 with 30 already booked gives 20; a
							// negative amount is kept as it is.
							if (abzuschreibenderBetrag > 0) {
								abzuschreibenderBetrag -= subwg.AbschreibungsBetragHbGebucht(m.MonatsZeitraum.Beginn, m.MonatsZeitraum.Ende);
							}

							//Nach Kostenstelle gruppiert da verschiedene Gegenkonten
							if (subwg.Kostenstelle != null) {
								if (!kostenstellenBetraege.ContainsKey(subwg.Kostenstelle)) {
									kostenstellenBetraege.Add(subwg.Kostenstelle, abzuschreibenderBetrag);
								} else {
									kostenstellenBetraege[subwg.Kostenstelle] += abzuschreibenderBetrag;
								}
							} else {//Kumulieren der Afa-Werte für jedes Wirtschaftsgut des Kontos (für das Klippen des Verteilerkontos)
								ab = subwg.AbschreibungHb(m.Ende);
								if ((ab != null) && (ab.BilanzBuchungId > 0) && (!dictKontoBuchungen.ContainsKey(k))) {
									BuchungBilanz bb = null;
									afaBuchungenBilanzBase.TryGetValue(ab.BilanzBuchungId, out bb);
									dictKontoBuchungen.Add(k, bb);
								}
								if (!kontoBetraege.ContainsKey(k)) {
									kontoBetraege.Add(k, abzuschreibenderBetrag);
								} else {
									kontoBetraege[k] += abzuschreibenderBetrag;
								}
							}
						}
					}
				} else {
					// Hat dieses WG eine OK?
					abzuschreibenderBetrag = 0;
					abzuschreibenderBetragTemp = 0;
					// Whole-asset path. Unlike the child path, this path does not subtract the
					// amounts already booked in the month.
					AfaAccessFibuBuchung ab1 = new AfaAccessFibuBuchung();
					ab1.AfaWgBuchungsart = abschreibung;
					ab1.Datum = m.Ende;
					ab1.BuchungHbSb = BetrachtungBilanz.Handelsbilanz;
					ab1.BuchungsArt = Buchungsarten.Fibu;

					AfaBuchung letzteAb = wg.LetzteBuchungHb(m.Ende);

					// Bilanzbuchung einlesen (da sonst das Afabetrag zu hoch ausfällt)
					if ((letzteAb != null) && (letzteAb.BilanzBuchungId > 0)) {
						Dictionary<long, BuchungBilanzBase> dict = this.Pool.GetManager<BuchungBilanzBaseManager>().LoadList(new long[] { letzteAb.BilanzBuchungId });
						letzteAb.BilanzBuchung = dict.FirstOrDefault().Value;
					}

					if ((letzteAb != null) && (letzteAb.Buchungsdatum > mandant.AktuellerAfaZeitraum.Beginn) && (letzteAb.AfaBuchungsart == abschreibung)) {
						//Entfernen der künstlich zum Berechnen erstellten AfaBuchung (muss entfernt werden, da sonst die richtige AfA-Buchung nicht dazu addiert werden kann
						if (letzteAb.Buchungsherkunft == Buchungsarten.AfA) {
							// Same removal rule as for children; here the entry-number check sits
							// together with the date range check.
							if ((letzteAb.BilanzBuchungId == 0) || ((letzteAb.BilanzBuchungId > 0) && ((letzteAb.BilanzBuchung == null) || ((letzteAb.BilanzBuchung != null) && letzteAb.BilanzBuchung.Geloescht)))) {
								if ((letzteAb.Erfassungsnummer == 0) && (letzteAb.Buchungsdatum > mandant.AktuellerAfaZeitraum.Beginn) && (letzteAb.Buchungsdatum <= mandant.AktuellerAfaZeitraum.Ende)) {
									buchMgr.RemoveExisting(letzteAb);
								}
							}
						}

						if ((!letzteAb.Geloescht) && (letzteAb.AfaLaufend != letzteAb.AfaGebucht)) {
							ab1.Erfassungsnummer = letzteAb.Erfassungsnummer;
							ab1.IsKorrektur = true;
							// The correction also carries the existing balance booking, converted
							// to the AfA balance booking type.
							ab1.BilanzBuchung = AfaBuchungBilanzBaseManager.ConvertToAfaBuchungBilanzBase(letzteAb.BilanzBuchung);
							abzuschreibenderBetragTemp = letzteAb.AfaLaufend - letzteAb.AfaGebucht;
						}
					}

					AfaCalculator.BuchenAbschreibung(this.Pool, mandant, positionen, wg, ab1);
					// Reloaded through the loader. Methode2 pool parents also refresh their
					// parent-level bookings.
					wg.RefreshAfaBuchungenHb(AfaLoader.LoadAfaBuchungen(this.Pool, wg.Id).Values);

					if (wg.IsParent && (wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)) {
						wg.RefreshParentWgAfaBuchungenHb(buchMgr.LoadBuchungen<AfaBuchung>(new long[] { wg.Id }, false));
					}

					//Sonderfall: Gebuchte AfA-Buchung ist größer als berechnete AfA
					if (abzuschreibenderBetragTemp != 0) {
						abzuschreibenderBetrag += abzuschreibenderBetragTemp;
					} else {
						if (abschreibung == AfaWgBuchungsart.Kalkulatorisch) {
							abzuschreibenderBetrag += wg.KalkAbschreibungsBetragHb(m.Ende);
						} else {
							abzuschreibenderBetrag += wg.AbschreibungsBetragHb(m.Ende);
						}
					}

					// Only nonzero amounts reach the totals here, whereas the child path also adds
					// zero amounts.
					if (abzuschreibenderBetrag != 0) {
						//Dazu getrennte Betrachtung der Kosten (Kalku oder AfA): wenn gebuchte AfA bzw. Kalku größer als soll, dann kommt
						//die Differenz von Konto sonst von Kostenstelle
						decimal abzuschreibenderBetragKs = abzuschreibenderBetrag;

						//Nach Kostenstelle gruppiert da verschiedene Gegenkonten
						if (wg.Kostenstelle != null) {
							if (!kostenstellenBetraege.ContainsKey(wg.Kostenstelle)) {
								kostenstellenBetraege.Add(wg.Kostenstelle, abzuschreibenderBetragKs);
							} else {
								kostenstellenBetraege[wg.Kostenstelle] += abzuschreibenderBetragKs;
							}
						} else {//Kumulieren der Afa-Werte für jedes Wirtschaftsgut des Kontos (für das Klippen des Verteilerkontos)
							ab = wg.AbschreibungHb(m.Ende);
							if ((ab != null) && (ab.BilanzBuchungId > 0) && (!dictKontoBuchungen.ContainsKey(k))) {
								BuchungBilanz bb = null;
								afaBuchungenBilanzBase.TryGetValue(ab.BilanzBuchungId, out bb);
								dictKontoBuchungen.Add(k, bb);
							}
							if (!kontoBetraege.ContainsKey(k)) {
								kontoBetraege.Add(k, abzuschreibenderBetrag);
							} else {
								kontoBetraege[k] += abzuschreibenderBetrag;
							}
						}

					}
				}
			}

			#region zurückgestelle WGs holen

			// Die VK Wgs müssen mit in die Wgs, die für die Buchungen dieses Kontos benötigt werden!
			wgsWk.AddRange(k.GetWgsAbgangRbwKeineAfaHandelsrecht(m.Start, m.Ende));
			// Together with the call before it, adds three kinds of disposals in the month (no
			// depreciation, fully rebooked, depreciation starting later) to the assets depreciated
			// above.
			wgsWk.AddRange(k.GetWgsAbgangRbwVollUmgebuchtHandelsrecht(m.Start, m.Ende));
			wgsWk.AddRange(k.GetWgsAbgangRbwBeginnAfaLaterHandelsrecht(m.Start, m.Ende));

			// A new account id takes this collection as it is. For an existing id, only assets not
			// already present are added, so repeated months do not duplicate assets.
			if (!wgs.ContainsKey(k.Id)) {
				wgs.Add(k.Id, wgsWk);
			} else {
				foreach (AfaWirtschaftsgut wg in wgsWk) {
					if (!wgs[k.Id].Exist(wg)) {
						wgs[k.Id].Add(wg);
					}
				}
			}
			#endregion

		}

		#endregion

	}
}
