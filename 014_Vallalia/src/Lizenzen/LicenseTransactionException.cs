/*
 * Exception for failed license transactions. It carries a TransactionErrorCode, an internal
 * message and optionally the Kunde and LicenseTransaction involved. FromCode builds one with a
 * fixed German message per code, and the serialization constructor and GetObjectData carry the
 * code and internal message across serialization.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Vallalia.Lizenzen
{
    [Serializable]
    public class LicenseTransactionException : Exception
    {
        /// <summary>
        /// The protected constructors leave Code at the enum's default value; public callers go
        /// through the code-based constructor or FromCode.
        /// </summary>
        protected LicenseTransactionException()
        { }

        protected LicenseTransactionException(string message)
            : base(message)
        { }

        protected LicenseTransactionException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// message becomes Exception.Message, while internalMessage is kept separately in
        /// InternalMessage.
        /// </summary>
        public LicenseTransactionException(TransactionErrorCode code, string message, string internalMessage = null, Kunde kunde = null,
            LicenseTransaction transaction = null, Exception innerException = null)
            : base(message, innerException)
        {
            Code = code;
            InternalMessage = internalMessage;
            Transaction = transaction;
            Kunde = kunde;
        }

        /// <summary>
        /// Never sets an internal message or inner exception. Unknown, and any code without its own
        /// case, uses the enum name as the message.
        /// </summary>
        public static LicenseTransactionException FromCode(TransactionErrorCode code, Kunde kunde = null, LicenseTransaction transaction = null)
        {
            switch (code)
            {
                case TransactionErrorCode.InvalidArgs:
                    return new LicenseTransactionException(code, "Ungültige Argumente", null, kunde, transaction);
                case TransactionErrorCode.KeinVertrag:
                    return new LicenseTransactionException(code,
                        "Es gibt noch kein unterschriebener Nutzungsvertrag für die Online-Dienste. Sie können erst Bestellungen durchführen, wenn der Vertrag in unserem System erfasst wurde.", null,
                        kunde, transaction);
                case TransactionErrorCode.InvalidKanzleiKennung:
                    return new LicenseTransactionException(code, "Ungültige Kanzleilizenz.", null, kunde, transaction);
                case TransactionErrorCode.UnpreparedTransaction:
                    return new LicenseTransactionException(code, "Diese Transaktion wurde noch nicht vorbereitet.", null, kunde, transaction);
                case TransactionErrorCode.InternalError:
                    return new LicenseTransactionException(code, "Interner Fehler in Lizenz-Dienst. Rufen Sie uns an.", null, kunde, transaction);
                case TransactionErrorCode.Unknown:
                default:
                    return new LicenseTransactionException(code, code.ToString(), null, kunde, transaction);
            }
        }

        /// <summary>
        /// Reads back what GetObjectData writes: Code as an int and InternalMessage as a string.
        /// Kunde and Transaction are not part of it and stay null after deserialization.
        /// </summary>
        protected LicenseTransactionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            Code = (TransactionErrorCode)info.GetInt32("Code");
            InternalMessage = info.GetString("InternalMessage");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("Code", (int)Code);
            info.AddValue("InternalMessage", this.InternalMessage);
        }

        public TransactionErrorCode Code { get; private set; }

        /// <summary>
        /// Browsable false hides this property from property grids.
        /// </summary>
        [Browsable(false)]
        public string InternalMessage { get; private set; }

        public Kunde Kunde { get; private set; }

        public LicenseTransaction Transaction { get; private set; }
    }
}
