using System;
using System.IO;
using System.Text;
using Galvira.Sepa;
using Galvira.Swift;

namespace Galvira.FinTS {
    /// <summary>
    /// Provides a wrapper for SEPA XML credit transfer document or SEPA direct debit document. 
	/// The wrapper is used in saving and restoring orders.
	/// </summary>
	public class FinSepaRemitt {

		FinAcct m_aOrderingCustAcct;
		string m_sSepaFormat;
		SwiftAmt m_tAmt;
		SepaTriState m_nBtchBookg;
		int m_nCount;
		string m_sPayeePayerIBAN;
		string m_sPayeePayerBIC;
		SwiftDate m_tScheduledDate;
		string m_sOrderID;

		FinByteBuffer m_aSepaBuffer;
		SepaDocument m_aSepaDocument;

		/// <summary>
		/// Initializes a new instance of FinSepaRemitt.
		/// </summary>
		public FinSepaRemitt() {
		}

		/// <summary>
		/// Initializes a new instance of FinSepaRemitt using supplied SEPA document and account.
		/// </summary>
		public FinSepaRemitt(FinAcct aAcct, SepaDocument aSepaDoc) {

			if (aAcct == null || aSepaDoc == null) {
				throw new ArgumentNullException();
			}
			SepaPaymentInitiation aPaymentInitiation = aSepaDoc.Message as SepaPaymentInitiation;
			// Exactly one payment information block is accepted, since the wrapper records a
			// single batch booking flag and payee.
			if (aPaymentInitiation == null || aPaymentInitiation.PaymentInformations.Count != 1) {
				// Batch booking mode must be decided so that there is only one payment informantion
				throw new ArgumentException();
			}

			SepaPaymentInformation aPmtInf = aPaymentInitiation.PaymentInformations[0];
			// Empty payment information is rejected, so the count is always at least 1.
			if (aPmtInf.NumberOfTransactions == 0) {
				throw new ArgumentException();
			}

			m_aOrderingCustAcct = aAcct;
			m_sSepaFormat = aSepaDoc.MessageInfo.PainIdentifier;
			// The amount is always recorded in EUR using the control sum of the whole initiation.
			m_tAmt = new SwiftAmt(aPaymentInitiation.ControlSum, "EUR");
			m_nBtchBookg = aPmtInf.BatchBooking;
			m_nCount = aPmtInf.NumberOfTransactions;
			// The payee or payer fields are filled only for single transactions; for multiple
			// transactions they stay null.
			if (m_nCount == 1) {

				// Transaction entry mode Summarized as single amount payment is not supported.
				// Instead all payment infos are set to MultipleTransactions, so that user gets to see
				// every single transaction that is about to be sent to bank in HITANSn step up authorisation prompt.
				// Therefore getting payee payer from first payment info is reasonable.
				SepaTransactionInformation aTransInf = aPmtInf.TransactionInformations[0];
				if (aSepaDoc.MessageType == SepaMessageType.SepaCreditTransfer) {
					SepaCreditTransferTransactionInformation aCT = (SepaCreditTransferTransactionInformation)aTransInf;
					m_sPayeePayerIBAN = aCT.CreditorAccountIBAN.IBAN;
					m_sPayeePayerBIC = aCT.CreditorAgentBIC.BIC;
				} else if (aSepaDoc.MessageType == SepaMessageType.SepaDirectDebit) {
					SepaDirectDebitTransactionInformation aDD = (SepaDirectDebitTransactionInformation)aTransInf;
					m_sPayeePayerIBAN = aDD.DebtorAccountIBAN.IBAN;
					m_sPayeePayerBIC = aDD.DebtorAgentBIC.BIC;
				}
			}
			m_aSepaDocument = aSepaDoc;
		}

		/// <summary>
		/// Gets or sets the ordering customer account.  (MANDATORY)
		/// </summary>
		public FinAcct OrderingCustAcct {
			get {
				return m_aOrderingCustAcct;
			}
			set {
				if (value == null) {
					throw new ArgumentNullException();
				}
				m_aOrderingCustAcct = value;
			}
		}

		public string SepaFormat {
			get {
				return m_sSepaFormat;
			}
			set {
				m_sSepaFormat = value;
			}
		}

		/// <summary>
		/// Gets or sets the transfer amount.  (MANDATORY)
		/// </summary>
		public SwiftAmt Amount {
			get {
				return m_tAmt;
			}
			set {
				m_tAmt = value;
			}
		}

		/// <summary>
		/// Gets or sets the batch booking element for the transfer.
		/// </summary>
		public SepaTriState BatchBooking {
			get {
				return m_nBtchBookg;
			}
			set {
				m_nBtchBookg = value;
			}
		}

		/// <summary>
		/// Gets or sets the dated transfer's due date. (MANDATORY for dated transfers)
		/// </summary>
		public SwiftDate ScheduleDate {
			get {
				return m_tScheduledDate;
			}
			set {
				m_tScheduledDate = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of transfers. (MANDATORY)
		/// </summary>
		public int Count {
			get {
				return m_nCount;
			}
			set {
				m_nCount = value;
			}
		}

		/// <summary>
		/// Gets or sets the beneficiary IBAN.
		/// </summary>
		public string PayeePayerIBAN {
			get {
				return m_sPayeePayerIBAN;
			}
			set {
				m_sPayeePayerIBAN = value;
			}
		}

		/// <summary>
		/// Gets or sets the beneficiary party financial institution.
		/// </summary>
		public string PayeePayerBIC {
			get {
				return m_sPayeePayerBIC;
			}
			set {
				m_sPayeePayerBIC = value;
			}
		}

		public string OrderID {
			get {
				return m_sOrderID;
			}
			set {
				m_sOrderID = value;
			}
		}

		/// <summary>
		/// Gets a raw SEPA doc.
		/// </summary>
		public FinByteBuffer SepaBuffer {
			get {
				// The document is serialised on first read and the bytes are cached; setting
				// either representation clears the other, so the two never disagree.
				if (m_aSepaBuffer == null && m_aSepaDocument != null) {
					byte[] vbSepaDoc = null;
					using (MemoryStream aMemStream = new MemoryStream(4000)) {
						m_aSepaDocument.WriteDocument(aMemStream);
						vbSepaDoc = aMemStream.ToArray();
					}
					m_aSepaBuffer = new FinByteBuffer(vbSepaDoc);
				}
				return m_aSepaBuffer;
			}

			set {
				m_aSepaBuffer = value;
				m_aSepaDocument = null;
			}
		}

		/// <summary>
		/// Gets a parsed SEPA doc.
		/// </summary>
		public SepaDocument SepaDocument {
			get {
				if (m_aSepaDocument == null && m_aSepaBuffer != null) {
					using (TextReader aTextReader = _CreateReader(m_aSepaBuffer.Bytes, m_aSepaBuffer.Offset, m_aSepaBuffer.Length)) {
						m_aSepaDocument = SepaDocument.NewDocument(aTextReader);
						aTextReader.Close();
					}
				}
				return m_aSepaDocument;
			}
			set {
				m_aSepaDocument = value;
				m_aSepaBuffer = null;
			}
		}

		private TextReader _CreateReader(byte[] vbData, int nOffset, int nLength) {
			// Before sending XML data to SepaDocument parser, data encoding must be detected.
			// XML wants to read/proces unicode encoding, but banking institutes expect documents to be sent as 8-bit ISO 8859-1 or Windows-1252,
			// so one needs to detect encoding before hand.

			// Note! TextReader also afterwards needs to be closed by the caller of this method!

			bool bIsValidUTF8 = _IsValidUTF8(vbData, nOffset, nLength);

			// When the bytes are not valid UTF-8, they are read as Windows-1252, so 8-bit bank
			// files still parse.
			Encoding aEncoding = bIsValidUTF8 ? Encoding.UTF8 : Encoding.GetEncoding(1252);

			MemoryStream aMemStream = new MemoryStream(vbData, nOffset, nLength, false);

			StreamReader aReader = new StreamReader(aMemStream, aEncoding);

			return aReader;
		}

		private bool _IsValidUTF8(byte[] vbData, int nOffset, int nLength) {
			int nBytesLeftInSeq = 0;
			
			bool bIsValidUTF8 = true;
			// The check is structural only and does not reject overlong three- or four-byte forms;
			// pure ASCII counts as valid.
			for (int i = nOffset; i < nOffset + nLength; i++ ) {
				byte b = vbData[i];
				if (nBytesLeftInSeq > 0) {
					if (b >= 128 && b < 192) {
						nBytesLeftInSeq--;
					} else {
						bIsValidUTF8 = false;
						break;
					}
				} else if (b >= 128) {
					// Lead bytes 194 to 223 start two-byte sequences, 224 to 239 three-byte, and
					// 240 to 244 four-byte; 192, 193 and 245 and above are never valid leads.
					if (b >= 194 && b <= 244) {
						if (b < 224) {
							nBytesLeftInSeq = 1;
						} else if (b < 240) {
							nBytesLeftInSeq = 2;
						} else {
							nBytesLeftInSeq = 3;
						}
					} else {
						bIsValidUTF8 = false;
						break;
					}
				}
			}
			// Input that ends inside a sequence, e.g. a trailing 0xC3, is not valid.
			if (nBytesLeftInSeq > 0) {
				bIsValidUTF8 = false;
			}
			return bIsValidUTF8;
		}

	}
}
