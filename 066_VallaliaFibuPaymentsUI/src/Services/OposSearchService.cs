/*
 * Finds an open item document for a posting, either by amount or by document number, and writes
 * its account, amount, debit/credit side and payment details back onto the posting. The public
 * entry points lead into private searches that first make sure the posting's Wirtschaftsjahr is
 * loaded. They then query the repository for at most two hits. A single hit is used directly; zero
 * or several open the selection dialog with a wider limit. OposSearchRules flags decide whether
 * amount and side may change and whether amounts match by absolute value. SetBuchungsInformationen
 * finally replaces the posting's OPOS list with one entry.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Interop;

using Vallalia.Common.Ui.Utils;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Fibu.Payments.UI.Models;
using Vallalia.Fibu.Payments.UI.Utils.Extensions;
using Vallalia.Fibu.Payments.UI.Views.Starters;
using Vallalia.Rechnungswesen;

using Konto = Vallalia.Rechnungswesen.Konto;

namespace Vallalia.Fibu.Payments.UI.Services
{
	public sealed class OposSearchService : ServiceBase
	{
		/// <summary>
		/// The sh argument is not used; the search runs with NoChangesAllowed and the given betrag.
		/// </summary>
		[Obsolete("Überladung mit OposSearchRules verwenden. Aufruf verwendet OposSearchRules.NoChangesAllowed.")]
		public bool FindByBetrag(Window owner, IBuchung buchung, decimal betrag, SollHabenKennzeichen sh)
		{
			return FindByBetrag(owner.ToWin32Window(), buchung, OposSearchRules.NoChangesAllowed, betrag);
		}

		[Obsolete("Überladung mit OposSearchRules verwenden. Aufruf verwendet OposSearchRules.NoChangesAllowed.")]
		public bool FindByBetrag(IWin32Window owner, IBuchung buchung, decimal betrag, SollHabenKennzeichen sh)
		{
			return FindByBetrag(owner, buchung, OposSearchRules.NoChangesAllowed, betrag);
		}

		public bool FindByBetrag(Window owner, IBuchung buchung, OposSearchRules searchRules)
		{
			return FindByBetrag(owner.ToWin32Window(), buchung, searchRules);
		}

		public bool FindByBetrag(IWin32Window owner, IBuchung buchung, OposSearchRules searchRules)
		{
			// A null buchung yields 0 here, but the private overload then throws
			// ArgumentNullException before the amount is used.
			return FindByBetrag(owner, buchung, searchRules, buchung?.Betrag ?? 0.0m);
		}

		private bool FindByBetrag(IWin32Window owner, IBuchung buchung, OposSearchRules searchRules, decimal betrag)
		{
			if (buchung == null)
			{
				throw new ArgumentNullException(nameof(buchung));
			}

			// Without CanChangeBetrag a zero amount cannot match anything, so no query runs. With
			// CanChangeBetrag a zero amount goes on, and SetBuchungsInformationen later takes the
			// document's open sum.
			if ((searchRules & OposSearchRules.CanChangeBetrag) == OposSearchRules.None && betrag == 0.0m)
			{
				return false;
			}

			// Must run before FindZahlungsbeleg, which reads Wirtschaftsjahr.KontenplanId.
			LoadWirtschaftsjahrIfNotExits(buchung);

			// A limit of two is enough to tell exactly one hit from several.
			var parameters =
				new ZahlungsbelegSearchParameters
				{
					Betrag = betrag,
					LimitResultCount = 2,
					BetragType = (searchRules & OposSearchRules.SearchAbsoluterBetrag) > 0
						? ZahlungsbelegSearchBetragType.AbsoluterBetragWithPositiveNegativeResult
						: ZahlungsbelegSearchBetragType.Exact
				};

			if ((searchRules & OposSearchRules.CanChangeSollHaben) == 0)
			{
				// Positive Soll or negative Haben searches incoming payments, anything else
				// outgoing. For example, -50 on Haben gives Incoming, 50 on Haben gives Outgoing,
				// and a zero amount gives Outgoing.
				parameters.PaymentType =
					(betrag > 0.0m && buchung.SollHaben == SollHabenKennzeichen.Soll) ||
					(betrag < 0.0m && buchung.SollHaben == SollHabenKennzeichen.Haben)
					? ZahlungsbelegSearchPaymentType.Incoming : ZahlungsbelegSearchPaymentType.Outgoing;
			}

			var skontoBetrag = 0.0m;

			int resultCount;
			var item = FindZahlungsbeleg(buchung, parameters, out resultCount);
			if (item == null)
			{
				// With no hit at all the dialog searches by absolute amount. With several hits the
				// original amount type is kept and the user picks one.
				if (resultCount == 0)
				{
					parameters.BetragType = ZahlungsbelegSearchBetragType.AbsoluterBetragWithPositiveNegativeResult;
				}

				item = SelectZahlungsbeleg(owner, buchung, searchRules, parameters.ResetLimitResultCount(), out skontoBetrag);
			}

			if (item == null)
			{
				// Abbruch oder Suche ohne Ergebnis.
				return false;
			}

			// skontoBetrag stays 0 when the single hit was taken without the dialog.
			SetBuchungsInformationen(buchung, item, searchRules, betrag, skontoBetrag);

			return true;
		}

		[Obsolete("Überladung mit OposSearchRules verwenden. Aufruf verwendet OposSearchRules.NoChangesAllowed.")]
		public bool FindByBelegnummer(Window owner, IBuchung buchung, string belegNummer)
		{
			return FindByBelegnummer(owner, buchung, OposSearchRules.NoChangesAllowed, belegNummer);
		}

		[Obsolete("Überladung mit OposSearchRules verwenden. Aufruf verwendet OposSearchRules.NoChangesAllowed.")]
		public bool FindByBelegnummer(IWin32Window owner, IBuchung buchung, string belegNummer)
		{
			return FindByBelegnummer(owner, buchung,  OposSearchRules.NoChangesAllowed, belegNummer);
		}

		public bool FindByBelegnummer(Window owner, IBuchung buchung, OposSearchRules searchRules, string belegNummer)
		{
			return FindByBelegnummer(owner.ToWin32Window(), buchung, searchRules, belegNummer);
		}

		public bool FindByBelegnummer(IWin32Window owner, IBuchung buchung, OposSearchRules searchRules, string belegNummer)
		{
			if (buchung == null)
			{
				throw new ArgumentNullException(nameof(buchung));
			}

			if (string.IsNullOrWhiteSpace(belegNummer))
			{
				return false;
			}

			// The document number decides the match, so the amount must stay as the posting has
			// it.
			if ((searchRules & OposSearchRules.CanChangeBetrag) > 0)
			{
				throw new ArgumentException("Bei der Suche über eine Belegnummer darf der Betrag nicht verändert werden.",
					nameof(searchRules));
			}

			decimal skontobetrag;
			var item = FindByBelegnummer(owner, buchung, searchRules, belegNummer, out skontobetrag);
			if (item == null)
			{
				// Abbruch oder Suche ohne Eregnis.
				return false;
			}

			// betrag is left null, so SetBuchungsInformationen derives the amount from the posting
			// itself.
			SetBuchungsInformationen(buchung, item, searchRules, skonto: skontobetrag);

			return true;
		}

		public bool FindAndAssignByBelegnummer(IWin32Window owner, IBuchung buchung, string belegNummer)
		{
			if (buchung == null)
			{
				throw new ArgumentNullException(nameof(buchung));
			}

			if (string.IsNullOrWhiteSpace(belegNummer))
			{
				return false;
			}

			decimal skontobetrag = 0.0m;
			var item = FindByBelegnummer(owner, buchung, OposSearchRules.CanChangeAll, belegNummer, out skontobetrag);
			if (item == null)
			{
				// Abbruch oder Suche ohne Eregnis.
				return false;
			}

			// Passing 0 lets SetBuchungsInformationen take the document's open sum when the rules
			// allow amount changes.
			SetBuchungsInformationen(buchung, item, OposSearchRules.CanChangeAll, betrag: 0.0m, skonto: skontobetrag);

			return true;
		}

		private OposZahlungsbeleg FindByBelegnummer(IWin32Window owner, IBuchung buchung, 
			OposSearchRules searchRules, string belegNummer, out decimal skontoBetrag)
		{
			LoadWirtschaftsjahrIfNotExits(buchung);

			skontoBetrag = 0.0m;

			var parameters =
				new ZahlungsbelegSearchParameters
				{
					BelegnummerExact = belegNummer,
					LimitResultCount = 2,
					BetragType = (searchRules & OposSearchRules.SearchAbsoluterBetrag) > 0 ? ZahlungsbelegSearchBetragType.AbsoluterBetragWithPositiveNegativeResult : ZahlungsbelegSearchBetragType.Exact
				};

			if ((searchRules & OposSearchRules.CanChangeSollHaben) == 0)
			{
				// A Soll entry searches incoming payments; a Haben entry searches outgoing
				// payments.
				parameters.PaymentType =
					buchung.SollHaben == SollHabenKennzeichen.Soll
						? ZahlungsbelegSearchPaymentType.Incoming : ZahlungsbelegSearchPaymentType.Outgoing;
			}

			int resultCount;
			var item = FindZahlungsbeleg(buchung, parameters, out resultCount);
			if (item != null)
			{
				// Signed amount: the posting's absolute amount, negated for a credit note. The
				// side used for that check comes from the item when CanChangeSollHaben is set,
				// otherwise from the posting.
				var betrag = OposAusgleichService.IsGutschrift((searchRules & OposSearchRules.CanChangeSollHaben) > 0 ? OposAusgleichService.GetSollHaben(item) : buchung.SollHaben,
					item.KontoTyp, true) ? -Math.Abs(buchung.Betrag) : Math.Abs(buchung.Betrag);
				
				// Discount is offered only when the open sum is larger in magnitude and has the
				// same sign. Example: amount 97 and open sum 100 give skonto 3 and p = 300 / 100 =
				// 3.00%. With -97 and -100, skonto is -3 and p is again 3.00%.
				if (betrag != item.SummeOffen && Math.Abs(item.SummeOffen) > Math.Abs(betrag) && 
				  ((betrag > 0.0m && item.SummeOffen > 0.0m) || (betrag < 0.0m && item.SummeOffen < 0.0m)))
				{
					skontoBetrag = item.SummeOffen - betrag;

					var p = Math.Round(skontoBetrag * 100.0m / (betrag + skontoBetrag), 2, MidpointRounding.AwayFromZero);

					if (MessageBox.Show(
						$"Es steht noch ein Restbetrag von {skontoBetrag:N2} EUR der zugeordneten sowie skontierfähigen Belegen in Höhe von {betrag:N2} EUR zur Zahlung offen.\n\n" +
						$"Soll der Restbetrag in Höhe von {p:N2}% als Skonto verbucht werden?", "Soll Skonto verbucht werden?", MessageBoxButton.YesNo,
						MessageBoxImage.Question, MessageBoxResult.Yes) == MessageBoxResult.No)
					{
						// Answering No keeps the found item but books no discount.
						skontoBetrag = 0.0m;
					}
				}
			}

			// Es wird nach einem Beleg gesucht.
			if (item == null)
			{
				// Zero hits widen the dialog's search to numbers containing the text. With several
				// hits the dialog keeps the exact number.
				if (resultCount == 0)
				{
					// Suche nach Beleg ohne Erfolg, daher versuche Suche über Belegnummer beinhaltet.
					parameters.BelegnummerContains = parameters.BelegnummerExact;
					parameters.BelegnummerExact = null;
				}

				// skontoBetrag is overwritten with the discount chosen in the dialog.
				item = SelectZahlungsbeleg(owner, buchung, searchRules, parameters, out skontoBetrag);
			}

			return item;
		}

		public bool IsPartiallyAssigned(IBuchung buchung)
		{
			if (buchung == null)
			{
				throw new ArgumentNullException(nameof(buchung));
			}

			// Compares the signed posting amount with the sum of assigned payment amounts. For
			// example, a credit note of 100 against entries summing to -60 gives true. An empty
			// list with a nonzero amount also gives true.
			return (OposAusgleichService.IsGutschrift(buchung) ? -buchung.Betrag : buchung.Betrag) != 
				buchung.ZusatzInfo.OposList.Sum(x => x.Zahlungsbetrag);
		}

		private void LoadWirtschaftsjahrIfNotExits(IBuchungBase buchung)
		{
			if (buchung.Wirtschaftsjahr != null)
			{
				return;
			}

			using (var repository = ResolveRepository<IFibuStammRepository>())
			{
				buchung.Wirtschaftsjahr = repository.GetWirtschaftsjahr(buchung.MandantId, buchung.WirtschaftsjahrId, true);
			}
		}

		private OposZahlungsbeleg FindZahlungsbeleg(IBuchungBase buchung, ZahlungsbelegSearchParameters parameters, out int resultCount)
		{
			resultCount = 0;

			if (parameters == null)
			{
				throw new ArgumentNullException(nameof(parameters));
			}

			// Without any criterion no query is made, and resultCount stays 0.
			if (!parameters.HasSearchParameters)
			{
				// Nicht suchen.
				return null;
			}

			using (var repository = ResolveRepository<IOposBelegRepository>())
			{
				var list = repository.GetZahlungsbelege(buchung.MandantId, buchung.Wirtschaftsjahr.KontenplanId, parameters);

				resultCount = list.Count;

				// Zero hits, or two (the limit), return null; callers tell these apart by
				// resultCount.
				return list.Count == 1 ? list.First() : null;
			}
		}

		private OposZahlungsbeleg SelectZahlungsbeleg(IWin32Window owner, IBuchungBase buchung, 
			OposSearchRules searchRules, ZahlungsbelegSearchParameters parameters, out decimal skontoBetrag)
		{
			if (buchung == null)
			{
				throw new ArgumentNullException(nameof(buchung));
			}

			if (parameters == null)
			{
				throw new ArgumentNullException(nameof(parameters));
			}

			// Raises the limit on the caller's parameters object so the dialog can list up to 500
			// documents.
			parameters.LimitResultCount = 500;

			return OposBelegSucheStarter.ShowBelegSucheDialog(owner, buchung, searchRules, out skontoBetrag, parameters);
		}

		private void SetBuchungsInformationen(IBuchung buchung, OposZahlungsbeleg beleg, OposSearchRules rules, 
			decimal? betrag = null, decimal skonto = 0.0m)
		{
			// If the account is then not found, the method returns with GKontoId already changed.
			if (buchung.GKonto?.Id != beleg.KontoId)
			{
				buchung.GKontoId = beleg.KontoId;
			}

			if (buchung.GKonto == null)
			{
				using (var repository = ResolveRepository<IKontoRepository>())
				{
					var konto = repository.GetKonto(beleg.KontoId);
					if (konto == null)
					{
						return;
					}

					buchung.GKonto = konto;
				}
			}

			// Without CanChangeBetrag, or with no amount given, the posting's amount is used,
			// negated for credit notes. An explicit 0 with CanChangeBetrag takes the open sum.
			if ((rules & OposSearchRules.CanChangeBetrag) == 0 || !betrag.HasValue)
			{
				var gutschrift = OposAusgleichService.IsGutschrift(buchung);

				betrag = gutschrift ? -Math.Abs(buchung.Betrag) : Math.Abs(buchung.Betrag);
			}
			else if (betrag == 0.0m)
			{
				betrag = beleg.SummeOffen;
			}

			// Clamps the amount to lie between 0 and the open sum. Example: open sum 100 and
			// amount 120 give 100, while -20 gives 0 and the method stops. An open sum of 0 leaves
			// the amount unclamped.
			if (beleg.SummeOffen > 0.0m)
			{
				betrag = Math.Min(Math.Max(0.0m, betrag.Value), beleg.SummeOffen);
			}
			else if (beleg.SummeOffen < 0.0m)
			{
				betrag = Math.Max(Math.Min(0.0m, betrag.Value), beleg.SummeOffen);
			}

			// Nothing is assigned for a zero amount.
			if (betrag.Value == 0.0m)
			{
				return;
			}

			// Betrag is stored unsigned; the sign becomes the debit/credit side below.
			if ((rules & OposSearchRules.CanChangeBetrag) > 0 && Math.Abs(betrag.Value) != buchung.Betrag)
			{
				buchung.Betrag = Math.Abs(betrag.Value);
			}

			var sollHaben = GetSollHabenKennzeichen(buchung.GKonto.Typ, betrag.Value);
			if (buchung.SollHaben != sollHaben)
			{
				// If the side would have to change but the rules forbid it, the method stops.
				// Account and amount changes made above remain.
				if ((rules & OposSearchRules.CanChangeSollHaben) == 0)
				{
					return;
				}

				buchung.SollHaben = sollHaben;
			}

			// No "Beleg:" text for balance-model postings or for split parts whose Eingangsbuchung
			// is one.
			var isPersonalkonto = buchung is IBuchungBilanzModel;
			var klaerung = buchung as BuchungsaufteilungTeilbuchung;
			if (isPersonalkonto || (klaerung != null && klaerung.Eingangsbuchung is IBuchungBilanzModel))
			{
				// Kein Zusatztext für Vebuchung von Personalkonten bzw. Aufteilung auf erstes Personalkonto.
				// Bzw. Text wird wo anders gesetzt.
			}
			else
			{
				buchung.Zusatztext = "Beleg: " + beleg.Belegnummer;
			}

			var info =
				new BuchungZusatzinfoOpos 
				{
					ZahlungsplanId = beleg.ZahlungsplanId,
					Zahlungsbetrag = betrag.Value,
					Skontobetrag = skonto,
					Skontokonto = null
				};

			using (var repository = ResolveRepository<IOposBelegRepository>())
			{
				// Nicht ersetzen durch zum Beispiel per Constructor.
				info.Zahlungsplan = repository.GetZahlungsplan(beleg.ZahlungsplanId);
			}

			// Bisherige OPOS-Informationen entfernen und neue OPOS-Informationen hinzufügen.
			buchung.ZusatzInfo.OposListClear();
			// After clearing, the posting carries exactly this one OPOS entry.
			buchung.ZusatzInfo.OposListAdd(info);
		}

		/// <summary>
		/// On a Sachkonto a positive amount is Soll, on other account types Haben. Zero maps to
		/// Haben on a Sachkonto and to Soll otherwise.
		/// </summary>
		private SollHabenKennzeichen GetSollHabenKennzeichen(KontenTypen kontoTyp, decimal betrag)
		{
			if (kontoTyp != KontenTypen.Sachkonto)
			{
				return betrag > 0.0m ? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll;
			}
			
			return betrag > 0.0m ? SollHabenKennzeichen.Soll : SollHabenKennzeichen.Haben;
		}
	}
}
