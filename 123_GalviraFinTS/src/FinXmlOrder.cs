/*
 * Wraps an order supplied as an XML element. The constructor turns the XML into the order segment
 * through the order transmogrifier, then reads the ordering account, amount, challenge data and
 * visualization parameters out of the same XML. After execution, OnExecuteComplete builds a
 * "Response" document from three parts: a request reference, the status segment converted by the
 * shared static HIRMS transmogrifier, and the response segments converted by the optional response
 * transmogrifier. ResponseXml can be read only once the order has executed. Helper lookups search
 * the XML tree depth-first by local name.
 */
using System;
using System.Text;
using System.Xml;
using Galvira.Swift;

namespace Galvira.FinTS {
	/// <summary>
	/// A customized order with optional XML serialization.
	/// </summary>
	public class FinXmlOrder : FinOrder {

		FinTransmogrifier	m_aOrderTransmogrifier;
		/// <summary>
		/// May be null; the response document then holds only the request reference and status.
		/// </summary>
		FinTransmogrifier	m_aResponseTransmogrifier;
		XmlElement			m_xmlOrder;
		XmlDocument			m_xmlResponse;

		/// <summary>
		/// Gets the XML representation of the order response.
		/// </summary>
		public XmlDocument ResponseXml {
			get {
				// m_xmlResponse is assigned only in OnExecuteComplete, so reading before execution
				// is rejected.
				if (!Executed)
					throw new InvalidOperationException();
				return m_xmlResponse;
			}
		}
		
		/// <summary>
		/// Shared by all instances; its template describes the HIRMS status segment, version 2, and
		/// is used to render status segments as XML.
		/// </summary>
		static FinTransmogrifier g_aStatusTransmogrifier = new FinTransmogrifier("<seg t=\"Status\" s=\"HIRMS\" v=\"2\"><deg t=\"RequestRespState\" n=\"99\"><de t=\"RespCode\" f=\"dig\" a=\"4\" b=\"4\"/><de t=\"ElementRef\" m=\"0\" f=\"an\" b=\"7\"/><de t=\"RespText\" f=\"an\" b=\"80\"/><de t=\"RespParam\" m=\"0\" n=\"10\" f=\"an\" b=\"35\"/></deg></seg>");

		/// <summary>
		/// Initializes a new instance of FinXmlOrder.
		/// </summary>
		public FinXmlOrder(XmlElement xmlOrderSegment, FinTransmogrifier aOrderTransmogrifier, FinTransmogrifier aResponseTransmogrifier) : base(null, "FinXmlOrder") {

			// Only the order transmogrifier is required; the response transmogrifier may be null.
			if (xmlOrderSegment == null || aOrderTransmogrifier == null) {
				throw new ArgumentNullException();
			}

			m_xmlOrder = xmlOrderSegment;
			m_aOrderTransmogrifier = aOrderTransmogrifier;
			m_aResponseTransmogrifier = aResponseTransmogrifier;

			// The order segment is set from the transmogrified XML before any parameters are
			// extracted, so the wire segment and the exposed properties come from the same
			// element.
			FinSegment aSegment = m_aOrderTransmogrifier.Transmogrify(xmlOrderSegment);
			SetOrderSegment(aSegment);
			
			// Extract order parameters to expose via properties and to visualize

			OrderAcct = _ExtractAcct(xmlOrderSegment, "OrderingCustAcct");			// Could be null if not present in the XML order
			OrderAmount = _ExtractAmount(xmlOrderSegment);							// Could be null (no amt) if not present in the XML order
			OrderChallengeClass = m_aOrderTransmogrifier.ChallengeClass;
			OrderChallengeParameter = m_aOrderTransmogrifier.ChallengeParameter;

			int nVisClass = m_aOrderTransmogrifier.VisualizationClass;
			// A visualization class of 0 skips this block, leaving OrderVisualizationClass and its
			// parameters unset. Classes without a case below still set the class but add no
			// parameters.
			if (nVisClass != 0) {
				FinAcct aPayeeAcct = _ExtractAcct(xmlOrderSegment, "PayeeAcct");
				FinAcct aPayerAcct = _ExtractAcct(xmlOrderSegment, "PayerAcct");
				XmlElement aSchedDate = (XmlElement)_FindChildNode(xmlOrderSegment, "ScheduledDate");
				// The switch both assigns OrderVisualizationClass and branches on it, so the class
				// is stored before its parameters are added.
				switch (OrderVisualizationClass = m_aOrderTransmogrifier.VisualizationClass) {
					case 4:
					case 16:
					case 34:
						// OrderVisParam {Double Amount} {String PayeePayerBankCode} {String PayeePayerAcctNo}
						AddOrderVisualizationParameter(new FinDataElement(OrderAmount.Value));
						AddOrderVisualizationParameter(new FinDataElement(aPayeeAcct.BankCode));
						AddOrderVisualizationParameter(new FinDataElement(aPayeeAcct.AcctNo));
						break;
					case 5:
						// OrderVisParam {Double Amount} {String PayeePayerAcctNo}
						AddOrderVisualizationParameter(new FinDataElement(OrderAmount.Value));
						AddOrderVisualizationParameter(new FinDataElement(aPayeeAcct.AcctNo));
						break;
					// Unlike cases 4, 16 and 34, this case takes the bank code and account number
					// from the payer account.
					case 15:

						// OrderVisParam {Double Amount} {String PayeePayerBankCode} {String PayeePayerAcctNo}
						AddOrderVisualizationParameter(new FinDataElement(OrderAmount.Value));
						AddOrderVisualizationParameter(new FinDataElement(aPayerAcct.BankCode));
						AddOrderVisualizationParameter(new FinDataElement(aPayerAcct.AcctNo));
						break;
					case 22:
						// OrderVisParam {Double Amount} {String PayeePayerBankCode} {String PayeePayerAcctNo} {SwiftDate ScheduledDate}
						AddOrderVisualizationParameter(new FinDataElement(OrderAmount.Value));
						AddOrderVisualizationParameter(new FinDataElement(aPayeeAcct.BankCode));
						AddOrderVisualizationParameter(new FinDataElement(aPayeeAcct.AcctNo));
						// The scheduled date text is parsed in Ymd order.
						AddOrderVisualizationParameter(new FinDataElement(SwiftDate.Parse(aSchedDate.InnerText, SwiftDateFormat.Ymd)));
						break;
					case 40:
						// Null entries keep parameter positions occupied, so the values that
						// follow land at their expected indexes.
						AddOrderVisualizationParameter(null);
						AddOrderVisualizationParameter(new FinDataElement(OrderID));
						AddOrderVisualizationParameter(new FinDataElement(OrderAmount.Value));
						AddOrderVisualizationParameter(new FinDataElement(OrderAcct.AcctNo));
						AddOrderVisualizationParameter(null);
						AddOrderVisualizationParameter(new FinDataElement(aPayeeAcct.AcctNo));
						break;
					case 43:
						AddOrderVisualizationParameter(null);
						AddOrderVisualizationParameter(new FinDataElement(OrderAmount.Value));
						AddOrderVisualizationParameter(new FinDataElement(aPayeeAcct.BankCode));
						AddOrderVisualizationParameter(null);
						AddOrderVisualizationParameter(new FinDataElement(aPayeeAcct.AcctNo));
						break;
				}
			}
		}

		/// <summary>
		/// Overrides FinOrder to create the XML order response.
		/// </summary>
		protected override void OnExecuteComplete() {

			XmlDocument xmlResponse = new XmlDocument();
			XmlElement xmlResponseElement = xmlResponse.CreateElement("Response");
			xmlResponse.AppendChild(xmlResponseElement);

			// Builds "DialogID/MsgNo/SegNo"; for example, dialog "D1", message 3 and segment 5
			// give "D1/3/5".
			StringBuilder aBuilder = new StringBuilder();
			aBuilder.Append(DialogID);
			aBuilder.Append('/');
			aBuilder.Append(MsgNo);
			aBuilder.Append('/');
			aBuilder.Append(OrderSegment.SegNo);
			
			XmlElement xmlRequestRef = xmlResponse.CreateElement("RequestRef");
			xmlRequestRef.InnerText = aBuilder.ToString();
			xmlResponseElement.AppendChild(xmlRequestRef);

			if (StatusSegment != null) {
				XmlDocument xmlDoc = g_aStatusTransmogrifier.Transmogrify(StatusSegment.Segment);

				XmlDocumentFragment xmlFragment = xmlDoc.CreateDocumentFragment();

				// AppendChild detaches each node from its old parent, so this loop moves every
				// child and ends once the root is empty. This drops the converted document's root
				// wrapper.
				while (xmlDoc.DocumentElement.FirstChild != null) {
					xmlFragment.AppendChild(xmlDoc.DocumentElement.FirstChild);
				}

				// The fragment belongs to another XmlDocument, so it must be imported before it
				// can be appended here.
				XmlNode xmlStatus = xmlResponse.ImportNode(xmlFragment, true);
				xmlResponseElement.AppendChild(xmlStatus);
			}

			if (m_aResponseTransmogrifier != null) {
				foreach (FinSegment aRespSeg in ResponseSegments) {
					// Each response segment is rendered directly under the Response element, in
					// ResponseSegments order.
					m_aResponseTransmogrifier.Transmogrify(aRespSeg, xmlResponseElement);
				}
			}

			m_xmlResponse = xmlResponse;
		}

		/// <summary>
		/// Returns null when the tag is absent. Otherwise it returns an account holding only the
		/// fields that are present as direct children of the found node.
		/// </summary>
		static FinAcct _ExtractAcct(XmlElement xmlOrder, string sAcctTag) {
			XmlNode xmlAcct = _FindChildNode(xmlOrder, sAcctTag);
			if (xmlAcct == null) {
				return null;
			}
			FinAcct aAcct = new FinAcct();
			XmlElement xmlElement = xmlAcct["AcctNo"];
			if (xmlElement != null) {
				aAcct.AcctNo = xmlElement.InnerText;
			}
			xmlElement = xmlAcct["SubAcctCharacteristic"];
			if (xmlElement != null) {
				aAcct.SubAcctCharacteristic = xmlElement.InnerText;
			}
			xmlElement = xmlAcct["BankID"];
			if (xmlElement != null) {
				XmlElement xmlCountryCode = xmlElement["CountryCode"];
				if (xmlCountryCode != null) {
					aAcct.CountryCode = xmlCountryCode.InnerText;
				}
				XmlElement xmlBankCode = xmlElement["BankCode"];
				if (xmlBankCode != null) {
					aAcct.BankCode = xmlBankCode.InnerText;
				}
			}
			return aAcct;
		}
		
		static SwiftAmt _ExtractAmount(XmlElement xmlOrder) {
			XmlNode xmlAmt = _FindChildNode(xmlOrder, "Amount");
			if (xmlAmt == null) {
				// A missing Amount, Value or Currency yields SwiftAmt.NullAmt rather than null.
				return SwiftAmt.NullAmt;
			}
			XmlElement xmlValue = xmlAmt["Value"];
			XmlElement xmlCurrency = xmlAmt["Currency"];
			if (xmlValue == null || xmlCurrency == null) {
				return SwiftAmt.NullAmt;
			}
			return new SwiftAmt(xmlValue.InnerText, xmlCurrency.InnerText);
		}

		/// <summary>
		/// Searches depth-first in document order and matches on LocalName, so namespace prefixes
		/// are ignored. The first match at any depth wins, and the parent node itself is never
		/// compared.
		/// </summary>
		static XmlNode _FindChildNode(XmlNode xmlParentNode, string sLocalName) {
			foreach (XmlNode xmlNode in xmlParentNode) {
				if (xmlNode.LocalName == sLocalName) {
					return xmlNode;
				}
				if (xmlNode.HasChildNodes) {
					XmlNode xmlResultNode = _FindChildNode(xmlNode, sLocalName);
					if (xmlResultNode != null) {
						return xmlResultNode;
					}
				}
			}
			return null;
		}
	}
}
