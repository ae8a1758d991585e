using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Sepa.Specification;

namespace Vallalia.Common.Sepa
{
    /// <summary>
    /// Klasse zur Verwaltung einer Überweisungsaufgabe.
    /// </summary>
    public class SepaUeberweisung : ISepaValidator
    {
        #region Constructors

        /// <summary>
        /// Erzeugt ein Überweisungs-Objekt mit der Identifikation in der XML-Datei.
        /// </summary>
        /// <param name="identifier">Die Identifikation in der XML-Datei</param>
        public SepaUeberweisung(String identifier) : this()
        {
            // The credit transfer has to exist before Identifier is set, because the setter writes
            // into its group header.
            CreditTransfer = new SepaCreditTransfer();

            // A null identifier throws. The value becomes the message id in the group header.
            Identifier = identifier ?? throw new ArgumentNullException(nameof(identifier));
        }

        /// <summary>
        /// Erzeugt aus einem bestehenden SepaCreditTransfer-Objekt ein SepaUeberweisung-Objekt.
        /// </summary>
        /// <param name="creditTransfer">Die bestehender SepaCreditTransfer</param>
        private SepaUeberweisung(SepaCreditTransfer creditTransfer) : this()
        {
            // Only the import uses this constructor. The imported object is shared, not copied.
            CreditTransfer = creditTransfer ?? throw new ArgumentNullException(nameof(creditTransfer));

            // One collector wrapper per payment information block, in file order.
            foreach (SepaCreditTransferPaymentInfo paymentInfo in creditTransfer.PaymentInformations)
            {
                Sammlers.Add(new SepaUeberweisungSammler(paymentInfo));
            }
        }

        /// <summary>
        /// Both constructors chain here so the collector list exists before it is filled.
        /// </summary>
        private SepaUeberweisung()
        {
            Sammlers = new List<SepaUeberweisungSammler>();
        }

        #endregion

        #region Properties und private methods

        /// <summary>
        /// Ein Überweisungs-Objekt mit der Identifikation in der SEPA-XML-Datei.
        /// </summary>
        protected SepaCreditTransfer CreditTransfer { get; }

        /// <summary>
        /// Eindeutige Identifikation der Zahlungsaufgabe in der Datei als Referenz auf den Auftraggeber.
        /// </summary>
        public String Identifier
        {
            // Reads and writes go through to the group header, with no second copy.
            get => CreditTransfer.GroupHeader.MessageId;
            protected set => CreditTransfer.GroupHeader.MessageId = value;
        }

        /// <summary>
        /// Kreditorname bzw. Auftraggebername
        /// </summary>
        public String InitiatingPartyName
        {
            get => CreditTransfer.GroupHeader.InitiatingParty.Name;
            set => CreditTransfer.GroupHeader.InitiatingParty.Name = value;
        }

        /// <summary>
        /// Datum der der Auftragserstellung bzw. Erzeugung der Zahlung.
        /// </summary>
        public DateTime CreationDateTime
        {
            get => CreditTransfer.GroupHeader.CreationDateTime;
            set => CreditTransfer.GroupHeader.CreationDateTime = value;
        }

        /// <summary>
        /// Liste aller Sammler in der Überweisung.
        /// </summary>
        protected List<SepaUeberweisungSammler> Sammlers { get; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Holt alle vorhandenen Sammler in der Überweisung ab.
        /// </summary>
        public IEnumerable<SepaUeberweisungSammler> GetSammlers()
        {
            // The returned sequence still shows later changes to the list.
            return Sammlers.AsEnumerable();
        }

        /// <summary>
        /// Erzeugt bzw. holt einen SepaUeberweisungSammler aus der Liste aller Sammelzahlungen.
        /// </summary>
        public SepaUeberweisungSammler GetOrCreateSammler(String bic, String iban, String debtorName,
            DateTime requestedExecutionDate)
        {
            // Spaces are stripped from BIC and IBAN before matching, so spaced and unspaced input
            // find the same collector.
            SepaUeberweisungSammler sammler = new SepaUeberweisungSammler
            {
                BIC = bic.ReplaceSpaces(),
                IBAN = iban.ReplaceSpaces(),
                RequestedExecutionDate = requestedExecutionDate,
                DebtorName = debtorName
            };

            // A match needs the same debtor name, BIC and IBAN, ignoring case, and the same
            // calendar day of execution.
            SepaUeberweisungSammler obj = Sammlers.FirstOrDefault(x => x.Equals(x, sammler));

            // Only a new collector is registered. An existing match is returned unchanged.
            if (obj == null)
            {
                AddSammler(sammler);
            }

            if (obj == null)
            {
                obj = sammler;
            }

            return obj;
        }

        /// <summary>
        /// Fügt der Überweisung einen Sammler hinzu.
        /// </summary>
        public void AddSammler(SepaUeberweisungSammler sammler)
        {
            if (sammler == null)
            {
                throw new ArgumentNullException(nameof(sammler));
            }

            // An empty identifier becomes the BIC, an underscore and the current local time, with
            // the hour written without a leading zero.
            if (String.IsNullOrWhiteSpace(sammler.PaymentInfo.PaymentInformationIdentification))
            {
                String baseId = $"{sammler.BIC.ReplaceSpaces()}_{DateTime.Now:yyyyMMddHmmss}";
                String id = baseId;
                Int32 suffix = 0;
                while (CreditTransfer.PaymentInformations.Any(p => p.PaymentInformationIdentification == id))
                {
                    id = $"{baseId}_{++suffix}";
                }

                sammler.PaymentInfo.PaymentInformationIdentification = id;
            }

            // Each list is checked separately, so adding the same collector again creates no
            // duplicate.
            if (!CreditTransfer.PaymentInformations.Contains(sammler.PaymentInfo))
            {
                CreditTransfer.PaymentInformations.Add(sammler.PaymentInfo);
            }

            if (!Sammlers.Contains(sammler))
            {
                Sammlers.Add(sammler);
            }
        }

        /// <summary>
        /// Entfernt einen Sammler aus der Überweisung.
        /// </summary>
        /// <param name="sammler">Aus der Überweisung zu entfernender Sammler.</param>
        public void RemoveSammler(SepaUeberweisungSammler sammler)
        {
            if (sammler == null)
            {
                throw new ArgumentNullException(nameof(sammler));
            }

            // Removes the collector from both lists. A collector that is not present is ignored.
            CreditTransfer.PaymentInformations.Remove(sammler.PaymentInfo);
            Sammlers.Remove(sammler);
        }

        /// <summary>
        /// Holt das erzeugte XML-Dokument der Überweisungsaufgabe ab.
        /// </summary>
        public XDocument GetXmlDocument()
        {
            return CreditTransfer.GetXmlDocument();
        }

        /// <summary>
        /// Speichert die Überweisungsaufgabe als SEPA-XML-Datei ab.
        /// </summary>
        /// <param name="fileName">Name der Datei (inkl. Pfad)</param>
        /// <param name="allowOverwrite">True wenn eine vorhandene Datei überschrieben werden soll, sonst false</param>
        public void SaveXmlToFile(String fileName, Boolean allowOverwrite)
        {
            CreditTransfer.SaveXmlToFile(fileName, allowOverwrite);
        }

        /// <summary>
        /// Holt alle Validierungsmeldungen der Überweisung ab.
        /// </summary>
        public IEnumerable<SepaValidationMessage> GetValidationMessages()
        {
            return CreditTransfer.GetValidationMessages();
        }

        /// <summary>
        /// importiert eine vorhandene Sepa-XML-Datei erzeugt daraus ein Überweisungs-Objekt.
        /// </summary>
        /// <param name="document">Das zu importierende XDocument-Objekt</param>
        public static SepaUeberweisung ImportXmlDocument(XDocument document)
        {
            try
            {
                // Errors other than SepaException are wrapped, so callers only need to catch one
                // type. The cause is kept as the inner exception.
                return new SepaUeberweisung(SepaCreditTransfer.ImportXmlDocument(document));
            }
            catch (SepaException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new SepaException("Es ist ein Fehler beim Import einer SEPA-Datei aufgetreten.", ex);
            }
        }

        #endregion
    }
}
