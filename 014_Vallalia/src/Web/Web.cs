/*
 * WCF message and data contracts for the license service: a PDF upload with a stream body, a
 * license request and response, a transaction request and response, and a serializable error
 * record. The private parameterless constructors give the serializer a way to create instances,
 * while the other constructors set the readonly fields.
 */
using System;
using System.IO;
using System.ServiceModel;
using Vallalia.Lizenzen;

namespace Vallalia.Web
{
    /// <summary>
    /// Routing data travels in headers so that the PDF can be the single streamed body member.
    /// </summary>
    [MessageContract]
    public sealed class SavePdfRequest
    {
        [MessageHeader]
        public readonly string Adresscode;

        [MessageHeader]
        public readonly string Artikelnummer;

        [MessageHeader]
        public readonly DateTime Monat;

        [MessageBodyMember]
        public readonly Stream Content;

        internal SavePdfRequest(string adresscode, string artikelnummer, DateTime monat, Stream content)
        {
            Content = content;
            Adresscode = adresscode;
            Artikelnummer = artikelnummer;
            Monat = monat;
        }

        private SavePdfRequest() { }
    }

    /// <summary>
    /// Serializable pair of an error code and a message for data contract transfer.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class LicenseTransactionError
    {
        public LicenseTransactionError(TransactionErrorCode code, string message)
        {
            this.Code = code;
            this.Message = message;
        }

        [System.Runtime.Serialization.DataMember]
        public TransactionErrorCode Code { get; private set; }

        [System.Runtime.Serialization.DataMember]
        public string Message { get; private set; }
    }

    [MessageContract]
    public class LicenseRequestMessage
    {
        [MessageHeader]
        public readonly Guid Kunde;

        [MessageHeader]
        public readonly Guid FirmaId;

        [MessageHeader]
        public readonly long RemoteId;

        private LicenseRequestMessage() { }

        public LicenseRequestMessage(Guid kunde, Guid firmaId, long remoteId)
        {
            Kunde = kunde;
            FirmaId = firmaId;
            RemoteId = remoteId;
        }
    }

    [MessageContract]
    public class LicenseRequestResponse
    {
        [MessageHeader]
        public readonly LicenseRequestResponseCode ResultCode;

        [MessageBodyMember]
        public readonly string Response;

        private LicenseRequestResponse() { }

        /// <summary>
        /// Rejects Ok with ArgumentException. The string constructor sets Ok and puts the license
        /// into Response, so Response holds either an error text or the license, depending on
        /// ResultCode.
        /// </summary>
        public LicenseRequestResponse(LicenseRequestResponseCode code, string error)
        {
            if (code == LicenseRequestResponseCode.Ok)
                throw new ArgumentException("Statuscode kann im Fehlerfall nicht Ok sein.");
            ResultCode = code;
            Response = error;
        }

        public LicenseRequestResponse(string license)
        {
            ResultCode = LicenseRequestResponseCode.Ok;
            Response = license;
        }
    }

    [MessageContract]
    public class TransactionMessage
    {
        [MessageBodyMember]
        public readonly LicenseTransaction Transaction;

        internal TransactionMessage(LicenseTransaction transaction)
        {
            Transaction = transaction;
        }

        private TransactionMessage() { }
    }

    [MessageContract]
    public class TransactionResponse
    {
        private Stream protocol;

        /// <summary>
        /// ContainsChanges, Warnings and PendingTransaction travel as headers beside the streamed
        /// protocol body.
        /// </summary>
        [MessageHeader]
        public bool ContainsChanges;

        [MessageHeader]
        public string[] Warnings { get; set; }

        [MessageHeader]
        public PendingTransaction PendingTransaction;

        /// <summary>
        /// Created on first read as an empty MemoryStream, so a response with no protocol still has
        /// a body stream instead of null.
        /// </summary>
        [MessageBodyMember]
        public Stream Protocol
        {
            get
            {
                if (protocol == null)
                    protocol = new MemoryStream();
                return protocol;
            }
            set
            {
                protocol = value;
            }
        }
    }
}
