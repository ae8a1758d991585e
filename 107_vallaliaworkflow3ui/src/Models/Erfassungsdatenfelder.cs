/*
 * Lists the fields of the document entry form, and each field's attributes give its display label,
 * whether it is mandatory, whether it is read-only and, through FieldUsages, whether it appears in
 * the header, in positions or in both. Values 0 to 17 are the form fields. Dummy and the values
 * from 1000000 upward have no such attributes. The type is registered with
 * DescriptiveEnumConverter as its TypeConverter, which is used when values are converted to or
 * from text.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Vallalia.Common.OsTools.Attributes;
using Vallalia.ComponentModel;
using Vallalia.Workflow;

namespace vallalia.workflow3.ui.Models
{
    /// <summary>
    /// muss auf der Serverseite auch bekannt sein!
    /// Neues Feld auch im Server-Projekt eintragen!
    /// </summary>
    [Description("Erfassungsdatenfelder")]
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum Erfassungsdatenfelder
    {
        // Header und Position
        [Description("Betrag EUR")] [PflichtFeld(true)] [FieldUsage(FieldUsages.HeaderAndPosition)] Betrag = 0,

        // Header oder Position
        [FieldUsage(FieldUsages.PositionOrHeader)] [Description("G-Konto")] [PflichtFeld(true)] Gkonto = 1,

        // Header
        [FieldUsage(FieldUsages.HeaderOnly)] [Description("Beleg Nr 1")] [PflichtFeld(true)] BelegNr1 = 2,
        /// <summary>
        /// Datum and Konto are mandatory header fields, while Faellig lacks PflichtFeld and may
        /// stay empty.
        /// </summary>
        [FieldUsage(FieldUsages.HeaderOnly)] [Description("Datum")] [PflichtFeld(true)] Datum = 3,
        /// <summary>
        /// The explicit numbers keep each value's integer fixed even if members are reordered.
        /// </summary>
        [Description("Fällig am")] [FieldUsage(FieldUsages.HeaderOnly)] Faellig = 4,
        [Description("Konto")] [FieldUsage(FieldUsages.HeaderOnly)] [PflichtFeld(true)] Konto = 5,

        // als Vorgabe in Position
        [Description("Erfassungstext")]
        [FieldUsage(FieldUsages.PositionPerhapsHeader)]
        [PflichtFeld(true)]
        Erfassungstext = 6,

        // Header
        [FieldUsage(FieldUsages.HeaderOnly)] [Description("Beleg Nr 2")] BelegNr2 = 7,

        // als Vorgabe in Position
        [Description("Kostenstelle")] [FieldUsage(FieldUsages.PositionPerhapsHeader)] Solmerex = 8,
        /// <summary>
        /// Ktr is labelled Kostenträger, while Solmerex above carries the Kostenstelle label.
        /// </summary>
        [Description("Kostenträger")] [FieldUsage(FieldUsages.PositionPerhapsHeader)] Ktr = 9,

        // Header
        [FieldUsage(FieldUsages.HeaderOnly)]
        [Description("Skonto 1 EUR")]
        Skonto = 10,
        /// <summary>
        /// Skonto and Skonto2 are optional header amounts, since neither has PflichtFeld.
        /// </summary>
        [FieldUsage(FieldUsages.HeaderOnly)] [Description("Skonto 2 EUR")] Skonto2 = 11,
        /// <summary>
        /// ZurWeiterberechnung is marked ReadOnly(true), as are Gutschrift through Buchungsnummer
        /// below.
        /// </summary>
        [FieldUsage(FieldUsages.HeaderOnly)] [Description("Zur Weiterberechnung")] [ReadOnly(true)] ZurWeiterberechnung = 12,

        // als Vorgabe in Position
        [Description("Steuerschlüssel")]
        [FieldUsage(FieldUsages.PositionOrHeader)]   // dann im Header auch ausfüllen
        Steuerschluessel = 13,

        // Header
        [Description("Gutschrift")] [ReadOnly(true)] [FieldUsage(FieldUsages.HeaderOnly)] Gutschrift = 14,
        [Description("Weiterberechnet")] [ReadOnly(true)] [FieldUsage(FieldUsages.HeaderOnly)] Weiterberechnet = 15,
        [Description("Buchungstext")] [ReadOnly(true)] [FieldUsage(FieldUsages.HeaderOnly)] Buchungstext = 16,
        [Description("Buchungsnummer")] [ReadOnly(true)] [FieldUsage(FieldUsages.HeaderOnly)] Buchungsnummer = 17,

        /// <summary>
        /// Dummy and the values after it carry no Description, PflichtFeld or FieldUsage, unlike
        /// fields 0 to 17.
        /// </summary>
        Dummy = 999999,
        /// <summary>
        /// Starting at 1000000 leaves a wide numeric gap above the form fields, so new fields
        /// numbered after 17 do not collide with these values.
        /// </summary>
        Erfassungsnummer = 1000000,
        PositionsIndex = 1000001,
        /// <summary>
        /// BetragSumme, Skonto1Summe and Skonto2Summe match by name the amount fields Betrag,
        /// Skonto and Skonto2.
        /// </summary>
        BetragSumme = 1000002,
        Skonto1Summe = 1000003,
        Skonto2Summe = 1000004,
    }
}
