/*
 * One Dxso protocol entry as read from JSON, mapping the lowercase keys text, type, filename,
 * context and time onto mutable properties.
 */
using System;
using JsonProperty = Newtonsoft.Json.JsonPropertyAttribute;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
    [System.Serializable]
    public class DxsoProtocolEntry
    {
        [JsonProperty(PropertyName = "text")]
        public string Text { get; set; }

        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "filename")]
        public string Filename { get; set; }

        [JsonProperty(PropertyName = "context")]
        public string Context { get; set; }

        /// <summary>
        /// Newtonsoft.Json parses this into a DateTime, and a missing key leaves it at
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty(PropertyName = "time")]
        public DateTime Time { get; set; }
    }
}
