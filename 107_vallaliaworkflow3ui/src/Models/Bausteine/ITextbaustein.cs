/*
 * Declares the shape of a text brick together with its JSON serialization. Only Id, Cn, Format and
 * Value are given an order, from 0 to 5. Id and Cn are written even when they hold default values.
 * Members marked JsonIgnore, such as Name, Typ, FieldType, BrickOrigin and Runtime, stay out of
 * the JSON. The enums classify where a brick comes from and the kind of value its field holds.
 * Clone returns an ITextbaustein.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Windows;

namespace vallalia.workflow3.ui.Models.Bausteine
{
    internal enum BrickOrigin
    {
        Structure,
        Document,
        Workflow,
        Constant
    }

    internal enum VariableFieldTypes
    {
        Text,
        Ganzzahl,
        Waehrung,
        Datum,
        DatumZeit,
        Boolesch,
        Guid
    }

    internal interface ITextbaustein
    {
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
        int Id { get; }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include, Order = 1)]
        string Cn { get; }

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
        bool Runtime { get; set; }

        [JsonIgnore]
        int SpecialChar { get; set; }

        [JsonIgnore]
        char AlternateChar { get; }

        [DefaultValue(true)]
        bool IsLeaf { get; }

        bool CanEditName { get; }

        bool CanEditValue { get; }

        bool CanFormat { get; }

        bool IsGlobal { get; }

        Visibility Visibility { get; set; }

        ITextbaustein Clone();
    }
}
