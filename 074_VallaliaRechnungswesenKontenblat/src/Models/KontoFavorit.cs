/*
 * Serializable account favourite holding an id, a fiscal-year id, a number and a name. JSON
 * deserialization uses the year-id constructor. Because WirtschaftsJahr is not serialized, it
 * stays null after loading until it is assigned.
 */
using System;

using Vallalia.Data;
using Vallalia.Common.OsTools.Annotations;
using Newtonsoft.Json;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models {
    [Serializable]
    internal sealed class KontoFavorit : ISearchResult {
        
        [JsonConstructor, PublicAPI]
        public KontoFavorit(long id, long wirtschaftsJahrId, string number, string name) {
            Id = id;
            WirtschaftsJahrId = wirtschaftsJahrId;
            Number = number;
            Name = name;
        }
       
        /// <summary>
        /// The year id is copied only when a year is given; otherwise it keeps its default of 0.
        /// </summary>
        public KontoFavorit(long id, WirtschaftsJahr wirtschaftsJahr, string nummer, string name) {
            Id = id;
            WirtschaftsJahr = wirtschaftsJahr;
            if (wirtschaftsJahr != null) WirtschaftsJahrId = wirtschaftsJahr.Id;
            Number = nummer;
            Name = name;
        }
        public long Id { get; private set; }
        public long WirtschaftsJahrId { get; private set; }
        public string Number { get; private set; }
        public string Name { get; private set; }
        [JsonIgnore]
        public WirtschaftsJahr WirtschaftsJahr { get; set; }
    }
}
