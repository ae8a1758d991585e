using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen.Messaging;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    /// <summary>
    /// Raised by IDataModel.BuchungenChanged: the kind of change and the changed posting and
    /// account ids per booking type.
    /// </summary>
    public sealed class BuchungenChangedEventArgs : EventArgs
    {
        public BuchungenChangedEventArgs(ReweMessageType messageType, IDictionary<BuchungBilanzTypen, List<long>> typBuchungsIds, IDictionary<BuchungBilanzTypen, List<long>> typKontoIds)
        {
            MessageType = messageType;
            TypBuchungsIds = typBuchungsIds;
            TypKontoIds = typKontoIds;
        }

        public ReweMessageType MessageType { get; }

        public IDictionary<BuchungBilanzTypen, List<long>> TypBuchungsIds { get; }

        public IDictionary<BuchungBilanzTypen, List<long>> TypKontoIds { get; }
    }
}
