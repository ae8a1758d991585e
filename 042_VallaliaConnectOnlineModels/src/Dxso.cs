/*
 * Data object for a job as exchanged in JSON through Newtonsoft.Json, with its id, job id, client
 * id, status, protocol entries and timestamps. Within the code shown, the DxsoJobId is used to
 * name the archive folder and as the key logged in archiv.dat.
 */
using vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Vallalia.ConnectOnline.Models
{
    public class Dxso
    {
        #region Properties

        [JsonProperty(PropertyName = "Id")]
        public long Id
        {
            get;
            set;
        }

        [JsonProperty(PropertyName = "DxsoJobId")]
        public string DxsoJobId
        {
            get;
            set;
        }

        [JsonProperty(PropertyName = "ClientId")]
        public string ClientId
        {
            get;
            set;
        }

        [JsonProperty(PropertyName = "Status")]
        public DxsoJobStatus Status
        {
            get;
            set;
        }

        [JsonProperty(PropertyName = "ProtocolEntriesJson")]
        public string ProtocolEntriesJson
        {
            get;
            set;
        }

        /// <summary>
        /// This has no JsonProperty attribute, but as a public property it is still serialized by
        /// Newtonsoft.Json under its own name, next to the ProtocolEntriesJson string.
        /// </summary>
        public List<DxsoProtocolEntry> ProtocolEntries
        {
            get;
            set;
        }

        [JsonProperty(PropertyName = "Created")]
        public DateTime Created
        {
            get;
            set;
        }

        [JsonProperty(PropertyName = "LastUpdate")]
        public DateTime LastUpdate
        {
            get;
            set;
        }

        #endregion Properties

    }
}
