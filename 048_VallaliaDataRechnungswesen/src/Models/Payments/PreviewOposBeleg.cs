/*
 * Holds one payment-plan row of an open-item receipt for the payment preview. The constructor
 * keeps the plan and copies its dates and amounts through Refresh(OposZahlungsplan). Create builds
 * an instance from an OposBelegErfassungsInfo and its account model. It then calls
 * Refresh(OposBelegErfassungsInfo), which repeats the plan-level copy and adds receipt text,
 * attachment flag, payment block and alternative bank or mandate values. The derived properties
 * compute dates and balances from the stored fields on every read.
 */
using System;
using Vallalia.Fibu.Payments;
using Vallalia.Rechnungswesen;

namespace Vallalia.Data.Rechnungswesen.Models.Payments
{
	/// <summary>
	/// Die Modellklasse für einen OP-Beleg in der Zahlungsvorschau
	/// </summary>
	[Serializable]
	public class PreviewOposBeleg
	{
		/// <summary>
		/// Konstruktor mit Angebe eines Zahlungsplans
		/// </summary>
		/// <param name="plan">Zahlungsplan</param>
		/// <exception cref="ArgumentNullException">Der übergebene Zahlungsplan ist nicht gültig = NULL</exception>
		public PreviewOposBeleg(OposZahlungsplan plan)
		{
			OposZahlungsplan = plan ?? throw new ArgumentNullException(nameof(plan));
			// Overload resolution uses the parameter's static type OposZahlungsplan here, so only
			// plan-level fields are set at construction time.
			Refresh(plan);

		}

		public long MandantId { get; set; }

		public long OposBelegId => OposZahlungsplan.OposBelegId;
		public long OposZahlungsplanId => OposZahlungsplan.Id;

		public OposZahlungsplan OposZahlungsplan { get; }

		public long KontoId { get; set; }
		public string KontoNr { get; set; }
		public string KontoName { get; set; }

		public string Tag { get; set; }
		public string BelegNumber { get; set; }
		public DateTime BelegDate { get; set; }

		public DateTime? NetPaymentDate { get; set; }
		public DateTime? Zahlplandatum { get; set; }

		/// <summary>
		/// Uses the first date that is set, in this order: payment-plan date, then net due date,
		/// then receipt date. For example, a plan date that is not after the invoice date is stored
		/// as null (see Refresh), so the due date is used instead.
		/// </summary>
		public DateTime PayingDate => Zahlplandatum ?? NetPaymentDate ?? BelegDate;
		public DateTime? DiscountDate { get; set; }

		public decimal RemainingAmount { get; set; }

		public decimal BelegAmount { get; set; }

		/// <summary>
		/// Counts discounts as paid as well as payments. With BelegAmount 1000 and RemainingAmount
		/// 480, the result is 520.
		/// </summary>
		public decimal BelegAmountPaid => BelegAmount - RemainingAmount;
		public decimal BelegAmountPaidPayment { get; set; }
		public decimal BelegAmountPaidDiscount { get; set; }

		public bool IgnoreSkonto { get; set; }

		public decimal SkontoMaxBetrag { get; set; }
		public decimal SkontoInProzent { get; set; }

		public string Buchungstext { get; set; }

		public bool HasAttachment { get; set; }
		public int? AttachmentZeitraumNumber { get; set; }
		public ulong? AttachmentErfassungsNumber { get; set; }

		public bool IsBalanced => RemainingAmount == decimal.Zero;
		/// <summary>
		/// True only when nothing is open and the invoice total itself is zero, unlike a receipt
		/// that has been paid off.
		/// </summary>
		public bool IsEmpty => IsBalanced && BelegAmount == decimal.Zero;
		public bool IsZahlungssperre { get; set; }
		public long AbwBankverbindungId { get; set; }
		public long AbwSepaMandatId { get; set; }
		public LastschriftArten AbwLastschriftart { get; set; }

		public bool IsCorrected { get; set; }
		public decimal CorrectedSummeRechnungsbetrag { get; set; }
		public decimal CorrectedSummeZahlungsbetrag { get; set; }
		public decimal CorrectedSummeSkontobetrag { get; set; }

		public long? AlternativeBankAccountId { get; set; }
		public long? AlternativeSepaMandatId { get; set; }

		/// <summary>
		/// Setzt die Modellinstanz aus einer Datenbank-OP-Infodatenreihe
		/// </summary>
		/// <param name="info">OP-Info</param>
		/// <exception cref="ArgumentNullException">Wenn die OP-Infoinstanz nicht gültig ist.</exception>
		public void Refresh(OposBelegErfassungsInfo info)
		{
			if (info == null)
				throw new ArgumentNullException(nameof(info));

			// The plan overload runs first and sets BelegNumber from the linked receipt. The
			// assignment below then replaces it with the info's Belegnummer.
			Refresh((OposZahlungsplan)info);

			Tag = info.TagBeleg;
			BelegNumber = info.Belegnummer;
			Buchungstext = info.Buchungstext;
			HasAttachment = info.HasDocuments;
			IsZahlungssperre = info.IsZahlungssperre;
			AbwBankverbindungId = info.AbwBankverbindungId;
			AbwSepaMandatId = info.AbwSepaMandatId;
			AbwLastschriftart = info.AbwLastschriftart;
		}

		/// <summary>
		/// Setzt die Modellinstanz aus einer Datenbank-OP-Infodatenreihe
		/// </summary>
		/// <param name="info">OP-Info</param>
		/// <exception cref="ArgumentNullException">Wenn die OP-Infoinstanz nicht gültig ist.</exception>
		public void Refresh(OposZahlungsplan info)
		{
			if (info == null)
				throw new ArgumentNullException(nameof(info));

			BelegNumber = info.OposBeleg?.Belegnummer;
			BelegDate = info.Rechnungsdatum;
			// A due date equal to the invoice date is kept (>=). The discount date and the plan
			// date below must be strictly later than the invoice date, otherwise they become null.
			NetPaymentDate = info.Faelligkeitsdatum >= info.Rechnungsdatum ? info.Faelligkeitsdatum : (DateTime?)null;
			DiscountDate = info.Skontoziel > info.Rechnungsdatum ? info.Skontoziel : (DateTime?)null;
			// Open balance equals invoice total minus payments minus discounts. For example, 1000
			// - 500 - 20 = 480.
			RemainingAmount = (info.SummeRechnungsbetrag - info.SummeZahlungsbetrag - info.SummeSkontobetrag);
			Zahlplandatum = info.Zahlplandatum > info.Rechnungsdatum ? info.Zahlplandatum : (DateTime?) null;
			BelegAmount = info.SummeRechnungsbetrag;

			BelegAmountPaidDiscount = info.SummeSkontobetrag;
			BelegAmountPaidPayment = info.SummeZahlungsbetrag;
			IgnoreSkonto = info.IgnoreSkonto;
			SkontoMaxBetrag = info.SummeSkontoMaxBetrag;
			SkontoInProzent = info.SkontoInProzent;
		}

		/// <summary>
		/// Erzeugt eine Instanz von PreviewOposBeleg und vollführt ein Initialisieren
		/// </summary>
		/// <param name="konto">Konto dem der OP-Beleg zugerodnet ist</param>
		/// <param name="info">OP-Info des Belegs</param>
		/// <returns>OP-Beleg Instanz</returns>
		/// <exception cref="ArgumentNullException">Wenn die OP-Infoinstanz oder die Konto-Modellinstanz nicht gültig sind.</exception>
		public static PreviewOposBeleg Create(PreviewOposKonto konto, OposBelegErfassungsInfo info)
		{
			if (konto == null)
				throw new ArgumentNullException(nameof(konto));

			if (info == null)
				throw new ArgumentNullException(nameof(info));

			var rs = new PreviewOposBeleg(info)
			{
				MandantId = konto.MandantId,
				KontoId = info.KontoId,
				KontoNr = konto.Number,
				KontoName = konto.Name,
				IsCorrected = info.IsCorrected,
				CorrectedSummeRechnungsbetrag = info.CorrectedSummeRechnungsbetrag,
				CorrectedSummeZahlungsbetrag = info.CorrectedSummeZahlungsbetrag,
				CorrectedSummeSkontobetrag = info.CorrectedSummeSkontobetrag
			};

			// Must follow construction, because the constructor only applied the plan overload.
			// This call fills Tag, text, attachment and alternative bank fields from the info.
			rs.Refresh(info);

			return rs;
		}
	}
}
