/*
 * Declares the contract for a text brick and the enum of value kinds it can hold. Only Id, Cn,
 * Format, Value and IsLeaf reach JSON; every other member is marked JsonIgnore and serves editing
 * and display.
 */
using System;
using System.Collections.ObjectModel;
using Vallalia.Common.OsTools.Annotations;
using Newtonsoft.Json;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine
{
    public interface ITextbaustein
    {
        /// <summary>
        /// Include makes Id and Cn be written even at their defaults, such as Id 0, whatever
        /// default handling the serializer settings choose.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
        int Id { get; }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include, Order = 1)]
        [UsedImplicitly]
        string Cn { get; }

        /// <summary>
        /// Order 4 and 5 place Format and Value after Id and Cn in the written JSON.
        /// </summary>
        [JsonProperty(Order = 4)]
        string Format { get; set; }

        [JsonProperty(Order = 5)]
        string Value { get; set; }

        [JsonIgnore]
        string Name { get; set; }

        [JsonIgnore]
        string Description { get; set; }

        [JsonIgnore]
        string Typ { get; set; }

        [JsonIgnore]
        VariableFieldTypes FieldType { get; set; }

        [JsonIgnore]
        BrickOrigin BrickOrigin { get; set; }

        [JsonIgnore]
        BausteineVerwendung Verwendung { get; }

        [JsonIgnore]
        bool Runtime { get; set; }

        [JsonIgnore]
        int SpecialChar { get; set; }

        [JsonIgnore]
        char AlternateChar { get; }

        /// <summary>
        /// Without JsonIgnore this is serialized; DefaultValue(true) only lets it be left out when
        /// the settings ignore default values.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        bool IsLeaf { get; }

        [JsonIgnore]
        bool CanEditName { get; }

        [JsonIgnore]
        bool CanEditValue { get; }

        [JsonIgnore]
        bool CanFormat { get; }
        

        [JsonIgnore]
        bool CanFormatText { get; }

        [JsonIgnore]
        ObservableCollection<FormatItem> TextFormats { get; set; }

        [JsonIgnore]
        bool IsGlobal { get; }

        [JsonIgnore]
        bool IsVisible { [UsedImplicitly] get; set; }

        [JsonIgnore]
        [UsedImplicitly]
        string Display { get; }

        ITextbaustein Clone();
    }

    /// <summary>
    /// Lists the value kinds that FieldType can take.
    /// </summary>
    public enum VariableFieldTypes
    {
        Text,
        Ganzzahl,
        Waehrung,
        Datum,
        DatumZeit,
        Boolesch,
        Guid,
        Monat,
        Quartal
    }
}
