using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Vallalia.Common.OsTools.Xml;
using Vallalia.Rechnungswesen;

namespace Vallalia.Data.Rechnungswesen.Models
{
	/// <summary>
	/// Modellklasse zum Export und Reimport der Zahlungsvorschau für späteren Nachimport in die Zahlungsprogrammierung
	/// </summary>
	[Serializable]
	public class PaymentPreviewExportItem
	{
		#region Constants

		private const string ELEMENT_NAME_ITEM = "PAYMENTITEM";
		private const string ELEMENT_NAME_PAYMENTDETAILS = "PAYMENTDETAILS";
		private const string ELEMENT_NAME_PAYMENTDETAIL = "PAYMENTDETAIL";

		#endregion

		/// <summary>
		/// Der Typ der Zahlungsvorschau
		/// </summary>
		public Vallalia.Fibu.Payments.Sepa.SepaPaymentType PreviewType { get; set; }

		/// <summary>
		/// Die Mandantennummer
		/// </summary>
		public long MandantId { get; set; }

		/// <summary>
		/// Die eindeutige Identifikationsnummer des OP-Beleges
		/// </summary>
		public long OposBelegId { get; set; }

		/// <summary>
		/// Die eindeutige Identifikationsnummer des OP-Zahlungsplans
		/// </summary>
		public long OposZahlungsplanId { get; set; }

		/// <summary>
		/// Die eindeutige Identifikationsnummer des OP-Kontos
		/// </summary>
		public long OposKontoId { get; set; }

		/// <summary>
		/// Die Belegnummer
		/// </summary>
		public string BelegNumber { get; set; }

		/// <summary>
		/// Das Ausführungsdatum
		/// </summary>
		public DateTime ExecutionDate { get; set; }

		/// <summary>
		/// Die Identifikationsnummer des zugehörigen Bankkontos
		/// </summary>
		public long BankKontoId { get; set; }

		/// <summary>
		/// Der Bruttobetrag der Zahlung
		/// </summary>
		public decimal PaymentAmount { get; set; }

		/// <summary>
		/// Der Typ des SKonto Wertes
		/// </summary>
		public SkontoEditType SkontoType { get; set; }

		/// <summary>
		/// Der entsprechende Wert des SKonto Typs
		/// </summary>
		public decimal SkontoValue { get; set; }

		/// <summary>
		/// Die Identifikationsnummer des Steuerschlüssels
		/// </summary>
		public long? SteuerschluesselId { get; set; }

		/// <summary>
		/// Die Identifikationsnummer des SKonto Kontos
		/// </summary>
		public long? SkontoKontoId { get; set; }

		/// <summary>
		/// Ein benutzerspezifischer Hinweistext für den Zahlungsempfänger
		/// </summary>
		public string CustomNoteToPayee { get; set; }

		/// <summary>
		/// Gibt es eine abweichende Einstellung zum bearbeiten des Zahlungslayouts
		/// </summary>
		public bool UseCustomPaymentLayout { get; set; }

		/// <summary>
		/// Die Menge der Positionsdetails für die Zahlung
		/// </summary>
		public IList<PaymentPreviewDetailsItem> DetailedPaymentItems { get; set; } = new List<PaymentPreviewDetailsItem>();

		/// <summary>
		/// Erzeugt die XElement-Instanz für die serialisierte Modellinstanz.
		/// </summary>
		/// <returns>XML-Element für die Serialisierung bzw. Deserialisierung</returns>
		public XElement ToXml()
		{
			// Each detail line becomes one PAYMENTDETAIL child; an empty list still writes an
			// empty PAYMENTDETAILS element.
			var details = new XElement(ELEMENT_NAME_PAYMENTDETAILS);
			foreach (var item in DetailedPaymentItems)
			{
				details.Add(
					new XElement(ELEMENT_NAME_PAYMENTDETAIL,
						new XElement("BETRAG", item.Betrag),
						new XElement("DISCOUNTAMOUNT", item.DiscountAmount),
						new XElement("DISCOUNTPERCENTAGE", item.DiscountPercentage),
						new XElement("KOSTENSTELLEID", item.KostenstelleId),
						new XElement("KOSTENTRAEGERID", item.KostentraegerId),
						new XElement("STEUERSCHLUESSELID", item.SteuerschluesselId),
						new XElement("SKONTOKONTOID", item.SkontoKontoId)
					));
			}
			// Element names here must match those read in LoadFromXml, since the import looks
			// children up by the same names.
			var xDoc = new XElement(ELEMENT_NAME_ITEM,
				new XElement("OPOSBELEGID", OposBelegId),
				new XElement("OPOSZAHLUNGSPLANID", OposZahlungsplanId),
				new XElement("OPOSKONTOID", OposKontoId),
				new XElement("BELEGNUMBER", BelegNumber),
				new XElement("BANKKONTOID", BankKontoId),
				new XElement("PAYMENTAMOUNT", PaymentAmount),
				new XElement("SKONTOTYPE", (int)SkontoType),
				new XElement("SKONTOVALUE", SkontoValue),
				new XElement("STEUERSCHLUESSELID", SteuerschluesselId),
				new XElement("SKONTOKONTOID", SkontoKontoId),
				new XElement("CUSTOMNOTETOPAYEE", CustomNoteToPayee),
				new XElement("USECUSTOMPAYMENTLAYOUT", UseCustomPaymentLayout),
				details
				);

			return xDoc;
		}

		/// <summary>
		/// Erzeugt eine Exportinstanz aus einem Element der Zahlungsvorschau-Datenquelle
		/// </summary>
		/// <param name="mandantId">Die eindeutige Identifikationsnummer des Mandanten</param>
		/// <param name="previewType">ENUM-Type der Payment Preview</param>
		/// <param name="executionDate">Stichtag/Ausführungsdatum des Zahlungsvorschau</param>
		/// <param name="dataItem">Modellinstanz aus der aktuellen Zahlungsvorschau-Datenquelle</param>
		/// <returns>Serialisierungsmodellinstanz</returns>
		/// <exception cref="System.ArgumentNullException">Übergebenes Datenquellenelement ist NULL</exception>
		/// <exception cref="System.ArgumentException">
		/// Die übergebene Mandanteninstanz enthält einen ungültigen Identifikationswert, der Zahlungs-ENUM-Wert ist nicht definiert, Das übergebene Ausführungsdatum liegt in der Vergangenheit
		/// </exception>
		public static PaymentPreviewExportItem CreateFromDataItem(long mandantId, Vallalia.Fibu.Payments.Sepa.SepaPaymentType previewType, DateTime executionDate, PaymentPreviewDataItem dataItem)
		{
			if (dataItem == null)
				throw new ArgumentNullException(nameof(dataItem));

			if (mandantId <= 0)
				throw new ArgumentException("Die Mandantennummer muss größer als 0 sein.", nameof(mandantId));

			if (previewType == default(Vallalia.Fibu.Payments.Sepa.SepaPaymentType))
				throw new ArgumentException("Es wurde kein gültiger Typ für den Zahlungslauf übergeben.", nameof(previewType));

			// Compared with today's date at midnight, so an execution date of today is still
			// accepted.
			if (executionDate < DateTime.Today)
				throw new ArgumentException("Das Ausführungsdatum kann nur in der Zukunft liegen.", nameof(executionDate));

			// Unassigned or incomplete rows return null instead of throwing; callers must skip
			// null results.
			if (dataItem.IsAssigned == false)
				return null;

			if (dataItem.PayingBankAccount == null ||
				dataItem.BruttoPaymentAmount.HasValue == false)
				return null;

			// DetailedPaymentItems takes the data item's list as is, so both instances share the
			// same list object.
			return new PaymentPreviewExportItem
			{
				PreviewType = previewType,
				MandantId = mandantId,
				OposBelegId = dataItem.OposBelegId,
				OposZahlungsplanId = dataItem.OposZahlungsplanId,
				OposKontoId = dataItem.OposId,
				BelegNumber = dataItem.BelegNumber,
				ExecutionDate = executionDate,
				BankKontoId = dataItem.PayingBankAccount.KontoId,
				PaymentAmount = dataItem.BruttoPaymentAmount.Value,
				SkontoType = dataItem.DiscountType,
				SkontoValue = (dataItem.DiscountType == SkontoEditType.Amount ? dataItem.DiscountAmount : dataItem.DiscountPercentage) ?? 0,
				SteuerschluesselId = dataItem.SteuerschluesselId,
				SkontoKontoId = dataItem.SkontoKontoId,
				CustomNoteToPayee = dataItem.CustomNoteToPayee,
				UseCustomPaymentLayout = dataItem.UseCustomPaymentLayout,
				DetailedPaymentItems = dataItem.DetailedPaymentItems
			};
		}

		/// <summary>
		/// Importiert alle Datensätze aus dem übergebenen XML-Element
		/// </summary>
		/// <param name="parent">XML-Element</param>
		/// <param name="mandantId">Die eindeutige Identifikationsnummer des Mandanten</param>
		/// <param name="type">Der Typ der Zahlungsvorschau</param>
		/// <returns>Die Menge der importierten Datensätze</returns>
		public static IList<PaymentPreviewExportItem> LoadFromXml(XElement parent, long mandantId, Vallalia.Fibu.Payments.Sepa.SepaPaymentType type)
		{
			var rs = new List<PaymentPreviewExportItem>();
			// Descendants also finds items nested at any depth below the parent, not only direct
			// children.
			var items = parent.Descendants(ELEMENT_NAME_ITEM);

			foreach (var item in items)
			{
				// Missing numeric children fall back to 0 or false; nullable ids stay null when
				// absent so AssignToDataItems can keep the current value.
				var aItem = new PaymentPreviewExportItem
				{
					PreviewType = type,
					MandantId = mandantId,
					OposBelegId = item.ToChild("OPOSBELEGID").ToLong(0),
					OposKontoId = item.ToChild("OPOSKONTOID").ToLong(0),
					OposZahlungsplanId = item.ToChild("OPOSZAHLUNGSPLANID").ToLong(0),
					BelegNumber = (string)item.ToChild("BELEGNUMBER"),
					BankKontoId = item.ToChild("BANKKONTOID").ToLong(0),
					PaymentAmount = item.ToChild("PAYMENTAMOUNT").ToDecimal(decimal.Zero),
					SkontoType = (SkontoEditType)item.ToChild("SKONTOTYPE").ToInteger(0),
					SkontoValue = item.ToChild("SKONTOVALUE").ToDecimal(decimal.Zero),
					SteuerschluesselId = item.ToChild("STEUERSCHLUESSELID").ToLong(),
					SkontoKontoId = item.ToChild("SKONTOKONTOID").ToLong(),
					CustomNoteToPayee = item.ToChild("CUSTOMNOTETOPAYEE").ToValue(),
					UseCustomPaymentLayout = item.ToChild("USECUSTOMPAYMENTLAYOUT").ToBool(false)
				};

				// Descendants is scoped to this item, so detail lines of other payment items are
				// not mixed in.
				foreach (var details in item.Descendants(ELEMENT_NAME_PAYMENTDETAIL))
				{
					var bItem = new PaymentPreviewDetailsItem
					{
						Betrag = details.ToChild("BETRAG").ToDecimal(decimal.Zero),
						DiscountAmount = details.ToChild("DISCOUNTAMOUNT").ToDecimal(),
						DiscountPercentage = details.ToChild("DISCOUNTPERCENTAGE").ToDecimal(),
						KostenstelleId = details.ToChild("KOSTENSTELLEID").ToLong(0),
						KostentraegerId = details.ToChild("KOSTENTRAEGERID").ToLong(0),
						SteuerschluesselId = details.ToChild("STEUERSCHLUESSELID").ToLong(),
						SkontoKontoId = details.ToChild("SKONTOKONTOID").ToLong(0)
					};

					aItem.DetailedPaymentItems.Add(bItem);
				}

				rs.Add(aItem);
			}
			return rs;
		}

		/// <summary>
		/// Weißt die importierten Felder dem eigentlichen Preview-Datensatz zu
		/// </summary>
		/// <param name="dataItems">Preview items im Modelformat der Fibu.Payments</param>
		/// <param name="exportItems">Preview-Daten die beim Export generiert wurden</param>
		/// <param name="bankAccounts">Banken der jeweiligen Mandanten</param>
		public static void AssignToDataItems(IList<PaymentPreviewDataItem> dataItems, IList<PaymentPreviewExportItem> exportItems, IList<Vallalia.Fibu.Payments.IPaymentMandantTransferAccount> bankAccounts)
		{
			foreach (var imported in exportItems)
			{
				// Rows are matched only by OposBelegId; if several rows share a Beleg, only the
				// first one receives the imported values, and imported entries without a match are
				// ignored.
				var aData = dataItems.FirstOrDefault(x => x.OposBelegId == imported.OposBelegId);
				if (aData == null) 
					continue;

				// If the stored bank account no longer exists for the Mandant, the paying account
				// becomes null.
				aData.PayingBankAccount = bankAccounts.FirstOrDefault(x => x.KontoId == imported.BankKontoId);
				// Null ids keep the current value, whereas the amount and the layout flag always
				// overwrite it.
				aData.SteuerschluesselId = imported.SteuerschluesselId ?? aData.SteuerschluesselId;
				aData.SkontoKontoId = imported.SkontoKontoId ?? aData.SkontoKontoId;
				aData.BruttoPaymentAmount = imported.PaymentAmount;
				if (string.IsNullOrWhiteSpace(imported.CustomNoteToPayee) == false)
				{
					aData.CustomNoteToPayee = imported.CustomNoteToPayee;
				}
				aData.UseCustomPaymentLayout = imported.UseCustomPaymentLayout;

				// Only the discount field matching the stored type is set; any other type leaves
				// both discount fields untouched.
				switch (imported.SkontoType)
				{
					case SkontoEditType.Percentage:
						aData.DiscountPercentage = imported.SkontoValue;
						break;

					case SkontoEditType.Amount:
						aData.DiscountAmount = imported.SkontoValue;
						break;
				}

				// Clear before AddRange so the imported detail lines replace the current ones
				// instead of being appended.
				aData.DetailedPaymentItems.Clear();
				aData.DetailedPaymentItems.AddRange(imported.DetailedPaymentItems);
				// Without a custom layout the details are reset after being copied, so imported
				// detail lines only last when the custom layout flag is set.
				if (aData.UseCustomPaymentLayout == false)
				{
					aData.ResetPaymentDetails();
				}
			}
		}
	}
}
