using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Vallalia.Workflow
{
    /// <summary>
    /// Klasse zum Serialisieren von ProzessEdit-Objekten
    /// </summary>
    [Serializable]
    public sealed class ProzessDataModel
    {
        /// <summary>
        /// Gibt die Konten-Zuordnung für die entsprechende Anzahl an Positionen an
        /// </summary>
        [JsonProperty("Konten")]
        public Dictionary<Guid, string> KontoZuordnung;

        /// <summary>
        /// Die Id für die JSON-Serialisierung
        /// </summary>
        [JsonProperty("Id")]
        public readonly long Id;

        /// <summary>
        /// Gibt die Positions-Id des gerade bearbeiteten Datensatzes an
        /// </summary>
        [JsonProperty("Pos")]
        public Guid PosId;

        /// <summary>
        ///  Initzialisiert eine neue Isntanz der <seealso cref="ProzessDataModel"/> Klasse.
        /// </summary>
        /// <param name="id">json id</param>
        /// <param name="posId">json posid</param>
        public ProzessDataModel(long id, Guid posId)
        {
            // Id is readonly and set only here. The JSON names "Konten", "Id" and "Pos" are fixed
            // by attributes, so renaming the fields keeps stored data readable, but changing those
            // names does not.
            this.Id = id;
            this.PosId = posId;
        }
    }
}
