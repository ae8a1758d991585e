/*
 * Extends a bank account with its ledger Konto: number and name, a general interim account with
 * optional debtor and creditor overrides, and SEPA export paths. The Get methods pick the interim
 * account or path for a payment direction. Refresh takes over data from another instance of the
 * same Konto, and both GetErrorMessage variants add interim checks to the base bank checks.
 */
using System;
using Vallalia.Fibu.Payments;
using Vallalia.Fibu.Payments.Sepa;

namespace Vallalia.Data.Rechnungswesen.Models
{
    [Serializable]
    public class BankAccountKontoModel : BankAccountModel, ISepaPaymentMandantTransferBankAccount
    {
        public long KontoId { get; set; }
        public string KontoNumber { get; set; }
        public string KontoName { get; set; }
        public string DisplayName => IBAN + ", " + BankName;
        public long InterimKontoId { get; set; }
        public string InterimKontoNumber { get; set; }
        public long InterimKontoDebitorId { get; set; }
        public string InterimKontoDebitorNumber { get; set; }
        public long InterimKontoKreditorId { get; set; }
        public string InterimKontoKreditorNumber { get; set; }
        public string ExportPathLastschrift { get; set; }
        public string ExportPathUeberweisung { get; set; }
        public string CustomSepaFileName { get; set; }
        /// <summary>
        /// KontoId 0 means no bank is chosen and yields a placeholder text instead of number and
        /// name.
        /// </summary>
        public string FullName => KontoId == 0 ? "--- Keine Bank gewählt ---" : KontoNumber + " " + KontoName;

        /// <summary>
        /// An override id of 0 or less falls back to the general interim account:
        /// InterimKontoDebitorId 0 with InterimKontoId 17 gives 17. The number getters below also
        /// decide by the id, not by the number.
        /// </summary>
        public long GetInterimKontoIdDebitor() => InterimKontoDebitorId <= 0 ? InterimKontoId : InterimKontoDebitorId;
        public long GetInterimKontoIdKreditor() => InterimKontoKreditorId <= 0 ? InterimKontoId : InterimKontoKreditorId;
        public string GetInterimKontoNumberDebitor() => InterimKontoDebitorId <= 0 ? InterimKontoNumber : InterimKontoDebitorNumber;
        public string GetInterimKontoNumberKreditor() => InterimKontoKreditorId <= 0 ? InterimKontoNumber : InterimKontoKreditorNumber;
        /// <summary>
        /// Incoming and FinanceIncoming use the Ueberweisung path, and every other type uses the
        /// Lastschrift path.
        /// </summary>
        public string GetExportPath(SepaPaymentType type) => type == SepaPaymentType.Incoming || type == SepaPaymentType.FinanceIncoming ? ExportPathUeberweisung : ExportPathLastschrift;

        public void Refresh(IPaymentMandantTransferAccount model)
        {
            // A model for another KontoId is silently ignored, but a matching model that is not a
            // BankAccountKontoModel throws.
            if (model is null || model.KontoId != KontoId)
                return;

            if (!(model is BankAccountKontoModel Model))
                throw new ArgumentException("model muss zwingend von Typ BankAccountKontoModel sein.");

            // This runs before Id is copied, so its Id check uses the old Id, and bank data are
            // taken over only when the Ids already match.
            base.Refresh(Model);
            this.Id = Model.Id;
            this.KontoNumber = Model.KontoNumber;
            this.InterimKontoId = Model.InterimKontoId;
            this.InterimKontoNumber = Model.InterimKontoNumber;
            this.InterimKontoDebitorId = Model.InterimKontoDebitorId;
            this.InterimKontoDebitorNumber = Model.InterimKontoDebitorNumber;
            this.InterimKontoKreditorId = Model.InterimKontoKreditorId;
            this.InterimKontoKreditorNumber = Model.InterimKontoKreditorNumber;
            this.KontoName = Model.KontoName;
            this.ExportPathLastschrift = Model.ExportPathLastschrift;
            this.ExportPathUeberweisung = Model.ExportPathUeberweisung;
            this.CustomSepaFileName = Model.CustomSepaFileName;
        }

        public override string GetErrorMessage()
        {
            var s = base.GetErrorMessage();
            // The text is appended with ", ": a bad IBAN and InterimKontoId 0 give "keine gültige
            // IBAN angegeben, kein Interimskonto vorhanden".
            if (InterimKontoId == 0)
            {
                if (s != null)
                    s += ", ";

                s += "kein Interimskonto vorhanden";
            }

            return s;
        }

        public string GetErrorMessage(SepaPaymentType type)
        {
            // The base version is called directly, so the override's general interim check is not
            // added on top of the type-specific one.
            var errorMessage = base.GetErrorMessage();

            switch (type)
            {
                case SepaPaymentType.DirectDebits:
                case SepaPaymentType.DirectDebitsWithMandat:
                    if (InterimKontoId == 0 && InterimKontoDebitorId == 0)
                    {
                        if (errorMessage != null)
                            errorMessage += ", ";
                        errorMessage += "kein Interimskonto definiert";
                    }

                    break;
                case SepaPaymentType.Incoming:
                case SepaPaymentType.FinanceIncoming:
                    if (InterimKontoId == 0 && InterimKontoKreditorId == 0)
                    {
                        if (errorMessage != null)
                            errorMessage += ", ";
                        errorMessage += "kein Interimskonto definiert";
                    }

                    break;
            }

            return errorMessage;
        }
    }
}
