using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Sepa.Specification;

namespace Vallalia.Common.Sepa
{
    /// <summary>
    /// Klasse zur Verwaltung von Lastschriften.
    /// </summary>
    public class SepaLastschrift : ISepaValidator
    {
        #region Constructors

        /// <summary>
        /// Erzeugt ein neues Lastschrift-Objekt mit der Identifikation in der XML-Datei.
        /// </summary>
        /// <param name="identifier">Referenz auf den Auftraggeber in der Datei</param>
        public SepaLastschrift(String identifier) : this()
        {
            // The wrapped direct debit has to exist before Identifier is set, because the setter
            // writes straight into its group header.
            DirectDebit = new SepaDirectDebit();

            // A null identifier throws. The value is stored as the message id in the group header,
            // not in a field of this class.
            Identifier = identifier ?? throw new ArgumentNullException(nameof(identifier));
        }

        /// <summary>
        /// Erzeugt aus einem bestehenden SepaDirectDebit-Objekt ein SepaLastschrift-Objekt.
        /// </summary>
        /// <param name="directDebit">DirectDebit-Objekt</param>
        private SepaLastschrift(SepaDirectDebit directDebit) : this()
        {
            // Only the import uses this constructor. The wrapper shares the imported object, so
            // later changes made here alter that object.
            DirectDebit = directDebit ?? throw new ArgumentNullException(nameof(directDebit));

            // Builds one collector wrapper per payment information block, in file order, so the
            // wrapper list and the underlying list start out matching.
            foreach (SepaDirectDebitPaymentInfo paymentInfo in directDebit.PaymentInformations)
            {
                Sammlers.Add(new SepaLastschriftSammler(paymentInfo));
            }
        }

        /// <summary>
        /// Both constructors chain here so the collector list exists before either of them fills
        /// it.
        /// </summary>
        private SepaLastschrift()
        {
            Sammlers = new List<SepaLastschriftSammler>();
        }

        #endregion

        #region Properties and private fields

        /// <summary>
        /// Ein Lastschrift-Objekt mit der Identifikation in der SEPA-XML-Datei.
        /// </summary>
        protected SepaDirectDebit DirectDebit { get; }

        /// <summary>
        /// Eindeutige Identifikation der Zahlungsaufgabe in der Datei als Referenz auf den Auftraggeber.
        /// </summary>
        public String Identifier
        {
            // Reads and writes go through to the group header, so there is no second copy to keep
            // in step.
            get => DirectDebit.GroupHeader.MessageId;
            protected set => DirectDebit.GroupHeader.MessageId = value;
        }

        /// <summary>
        /// Kreditorname bzw. Auftraggebername
        /// </summary>
        public String InitiatingPartyName
        {
            get => DirectDebit.GroupHeader.InitiatingParty.Name;
            set => DirectDebit.GroupHeader.InitiatingParty.Name = value;
        }

        /// <summary>
        /// Datum der der Auftragserstellung bzw. Erzeugung der Zahlung.
        /// </summary>
        public DateTime CreationDateTime
        {
            get => DirectDebit.GroupHeader.CreationDateTime;
            set => DirectDebit.GroupHeader.CreationDateTime = value;
        }

        /// <summary>
        /// Liste aller Sammler in der Lastschrift.
        /// </summary>
        protected List<SepaLastschriftSammler> Sammlers { get; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Liefert alle vorhandenen Sammler in der Lastschrift.
        /// </summary>
        public IEnumerable<SepaLastschriftSammler> GetSammlers()
        {
            // AsEnumerable hides the list type, but the result still shows later additions and
            // removals.
            return Sammlers.AsEnumerable();
        }

        /// <summary>
        /// Erzeugt bzw. holt einen SepaLastschriftSammler aus der Liste der vorhandenen Sammler.
        /// </summary>
        public SepaLastschriftSammler GetOrCreateSammler(String bic, String iban, String creditorName,
            DateTime requestedCollectionDate, String creditorIdentifier = null,
            SepaPaymentSequenceType paymentSequenceType = SepaPaymentSequenceType.OnlyOnce,
            SepaLocalInstrument localInstrument = SepaLocalInstrument.Core)
        {
            // Spaces are stripped from BIC and IBAN before matching, so "DE12 3456" and "DE123456"
            // find the same collector.
            SepaLastschriftSammler sammler = new SepaLastschriftSammler()
            {
                BIC = bic.ReplaceSpaces(),
                IBAN = iban.ReplaceSpaces(),
                RequestedCollectionDate = requestedCollectionDate,
                CreditorName = creditorName,
                CreditorIdentifier = creditorIdentifier,
                PaymentSequenceType = paymentSequenceType,
                LocalInstrumentCode = localInstrument
            };

            // A match needs the same creditor name, BIC, IBAN, creditor identifier, sequence type
            // and calendar day of collection. Strings are compared case-insensitively. The local
            // instrument is not part of the match.
            SepaLastschriftSammler obj = Sammlers.FirstOrDefault(x => x.Equals(x, sammler));

            // Only a new collector is registered. An existing match is returned with its earlier
            // values, and the arguments passed here are dropped.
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
        /// Fügt einen Sammler der Lastschrift hinzu.
        /// </summary>
        /// <param name="sammler">Der hinzuzufügende Sammler</param>
        public void AddSammler(SepaLastschriftSammler sammler)
        {
            if (sammler == null)
            {
                throw new ArgumentNullException(nameof(sammler));
            }

            // An empty identifier becomes the BIC, an underscore and the current local time. The
            // hour has no leading zero, so 9:05:07 is written as "90507". If that value is already
            // used in the file, an underscore and a running number are appended.
            if (String.IsNullOrWhiteSpace(sammler.PaymentInfo.PaymentInformationIdentification))
            {
                String baseId = $"{sammler.BIC.ReplaceSpaces()}_{DateTime.Now:yyyyMMddHmmss}";
                String id = baseId;
                for (int i = 1; DirectDebit.PaymentInformations.Any(p => p.PaymentInformationIdentification == id); i++)
                {
                    id = $"{baseId}_{i}";
                }

                sammler.PaymentInfo.PaymentInformationIdentification = id;
            }

            // The wrapper list and the underlying list are checked separately, so adding the same
            // collector twice leaves no duplicate in either.
            if (!DirectDebit.PaymentInformations.Contains(sammler.PaymentInfo))
            {
                DirectDebit.PaymentInformations.Add(sammler.PaymentInfo);
            }

            if (!Sammlers.Contains(sammler))
            {
                Sammlers.Add(sammler);
            }
        }

        /// <summary>
        /// Entfernt einen Sammler aus der Lastschrift.
        /// </summary>
        public void RemoveSammler(SepaLastschriftSammler sammler)
        {
            if (sammler == null)
            {
                throw new ArgumentNullException(nameof(sammler));
            }

            // Removes the collector from both lists. A collector that is not present is ignored.
            DirectDebit.PaymentInformations.Remove(sammler.PaymentInfo);
            Sammlers.Remove(sammler);
        }

        /// <summary>
        /// Liefert das erzeugte XML-Dokument der Lastschriftaufgabe zurück.
        /// </summary>
        public XDocument GetXmlDocument()
        {
            return DirectDebit.GetXmlDocument();
        }

        /// <summary>
        /// Speichert die Lastschriftaufgabe als SEPA-XML-Datei ab.
        /// </summary>
        /// <param name="fileName">Name der Datei (inkl. Pfad)</param>
        /// <param name="allowOverwrite">True wenn eine vorhandene Datei überschrieben werden soll, sonst false</param>
        public void SaveXmlToFile(String fileName, Boolean allowOverwrite)
        {
            DirectDebit.SaveXmlToFile(fileName, allowOverwrite);
        }

        /// <summary>
        /// Liefert alle Validierungsmeldungen der Lastschrift zurück.
        /// </summary>
        public IEnumerable<SepaValidationMessage> GetValidationMessages()
        {
            return DirectDebit.GetValidationMessages();
        }

        /// <summary>
        /// importiert eine vorhandene Sepa-XML-Datei erzeugt daraus ein Lastschrift-Objekt.
        /// </summary>
        public static SepaLastschrift ImportXmlDocument(XDocument document)
        {
            try
            {
                // Any error other than a SepaException is wrapped, so callers only need to catch
                // that one type. The original error is kept as the inner exception.
                return new SepaLastschrift(SepaDirectDebit.ImportXmlDocument(document));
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
