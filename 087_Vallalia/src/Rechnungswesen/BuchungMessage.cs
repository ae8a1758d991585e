/*
 * Carries a serializable broadcast naming one Mandant id, a combination of action flags, and two
 * lists of affected ids that start empty and are filled by the sender after construction.
 */
using System;
using System.Collections.Generic;
using Vallalia.Messaging;

namespace Vallalia.Rechnungswesen
{
    [Serializable]
    public class BuchungMessage : BroadcastMessage
    {
        /// <summary>
        /// Each value is a distinct bit, so actions combine, for example AddOrChanged |
        /// StammSachkonten gives 9.
        /// </summary>
        [Flags]
        public enum BuchungActions
        {
            None = 0,
            AddOrChanged = 1,
            Deleted = 2,
            StammMandant = 4,
            StammSachkonten = 8,
            Documents = 16,
        }

        private readonly Int64 mandantId;
        private readonly BuchungActions action;
        private readonly List<Int64> wirtschaftsjahrIds;
        private readonly List<Int64> kontenIds;

        private BuchungMessage()
        {
            this.wirtschaftsjahrIds = new List<long>();
            this.kontenIds = new List<long>();
        }

        /// <summary>
        /// Chains to the private constructor so both id lists exist before any caller adds ids.
        /// </summary>
        public BuchungMessage(Int64 mandantId, BuchungActions action)
            : this()
        {
            this.mandantId = mandantId;
            this.action = action;
        }

        public Int64 MandantId
        {
            get { return this.mandantId; }
        }

        public BuchungActions Action
        {
            get { return this.action; }
        }

        /// <summary>
        /// Only the reference is readonly, so callers add ids to the returned list directly.
        /// </summary>
        public List<Int64> WirtschaftsjahrIds
        {
            get { return this.wirtschaftsjahrIds; }
        }

        public List<Int64> KontenIds
        {
            get { return this.kontenIds; }
        }
    }
}
