/*
 * Decodes one Windows Installer progress record into a message type and the tick values that
 * MsiInstallerService.ProcessProgressMessage adds up. Field 1 picks the type and decides which
 * later fields are read; a record without fields or with an unknown type becomes Invalid, which
 * the consumer ignores.
 */
using System;
using Microsoft.Deployment.WindowsInstaller;

namespace Vallalia.Deployment
{
    /// <summary>
    /// Fortschrittsnachricht vom WindowsInstaller an den Dienst.
    /// </summary>
    [Serializable]
    internal sealed class MsiProgressBarMessage
    {
        internal MsiProgressBarMessage(Record record)
        {
            // An empty record is marked Invalid and no other field is read.
            if (record.FieldCount < 1)
            {
                this.Type = MessageType.Invalid;
                return;
            }

            // Any integer is cast; values other than 0 to 3 reach the default case and become
            // Invalid, for example 7.
            this.Type = (MessageType)record.GetInteger(1);
            // \see https://msdn.microsoft.com/en-us/library/aa370354%28v=vs.85%29.aspx#ProgressReport_Format
            switch (this.Type)
            {
                case MessageType.Reset:
                    this.TotalTicks = record.GetInteger(2);
                    this.Backward = record.GetInteger(3) == 1;
                    break;
                case MessageType.Info:
                    // For Info, field 3 decides the style: 0 means ProgressReport with no ticks,
                    // and any other value means ActionData with field 2 as the ticks for each
                    // later action data message.
                    if (record.GetInteger(3) == (int)MsiProgressBarMessage.ProgressStyle.ProgressReport)
                        this.Style = ProgressStyle.ProgressReport;
                    else
                    {
                        this.Style = ProgressStyle.ActionData;
                        this.ActionDataTicks = record.GetInteger(2);
                    }
                    break;
                case MsiProgressBarMessage.MessageType.Increment:
                    this.Ticks = record.GetInteger(2);
                    break;
                case MsiProgressBarMessage.MessageType.AddToTotal:
                    this.AddToTotal = record.GetInteger(2);
                    break;
                default:
                    this.Type = MessageType.Invalid;
                    break;
            }
        }

        public MessageType Type
        {
            get;
            private set;
        }

        public int TotalTicks
        {
            get;
            private set;
        }

        public int Ticks
        {
            get;
            private set;
        }

        public bool Backward
        {
            get;
            private set;
        }

        /// <summary>
        /// Set only for Info messages; every other type keeps the default 0, which is
        /// ProgressReport.
        /// </summary>
        public ProgressStyle Style
        {
            get;
            private set;
        }

        public int ActionDataTicks
        {
            get;
            private set;
        }

        public int AddToTotal
        {
            get;
            private set;
        }

        [Serializable]
        internal enum MessageType
        {
            /// <summary>
            /// -1 lies outside the values 0 to 3 the constructor accepts, so it cannot be confused
            /// with a real type.
            /// </summary>
            Invalid = -1,
            Reset = 0,
            Info = 1,
            Increment = 2,
            AddToTotal = 3,
        }

        internal enum ProgressStyle
        {
            ProgressReport = 0,
            ActionData = 1,
        }
    }
}
