/*
 * Defines the options and results nested in AccessBuchungManager: which booking sources an export
 * or import covers, which import steps run, and how a run ended. Most are bit flags, so members
 * combine with | and are tested with & or HasFlag.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
    public sealed partial class AccessBuchungManager : BuchungBilanzManager
    {
        [TypeConverter(typeof(DescriptiveEnumConverter))]
        [Flags]
        public enum ExportHerkunft
        {
            [Description("-")]
            None = 0,
            [Description("Umbuchungen Handelsbilanz")]
            UmbHb = 1,
            [Description("Umbuchungen Steuerbilanz")]
            UmbSb = 2,
            [Description("EB/JVZ Handelsbilanz")]
            EbJvzHb = 4,
            [Description("EB/JVZ Steuerbilanz")]
            EbJvzSb = 8,
            /// <summary>
            /// 15 is 1|2|4|8, so all four export sources are selected together.
            /// </summary>
            Default = 15
        }

        [TypeConverter(typeof(DescriptiveEnumConverter))]
        [Flags]
        public enum ImportHerkunft
        {
            [Description("-")]
            None = 0,
            [Description("Fibu")]
            Fibu = 1,
            [Description("Handelsbilanz")]
            Handelsbilanz = 2,
            [Description("Steuerbilanz")]
            Steuerbilanz = 4,
            [Description("Bilanz EB / JVZ")]
            BilanzEbJvz = 8,
            /// <summary>
            /// Equals 6; Fibu is left out of both defaults and must be requested separately.
            /// </summary>
            Default = Steuerbilanz | Handelsbilanz,
            /// <summary>
            /// Equals 14, which is the default plus the EB/JVZ bit.
            /// </summary>
            DefaultBilanz = Steuerbilanz | Handelsbilanz | BilanzEbJvz
        }

        [Flags]
        public enum ImportActions
        {
            None = 0,
            ImportDocuments = 1,
            ImportMOSS = 2,
            /// <summary>
            /// Value 4 is unassigned, so a combination that contains it has no member name for that
            /// bit.
            /// </summary>
            IgnoreWjFibuMaskeAktiv = 8,
            IgnoreWjGesperrt = 16
        }

        [TypeConverter(typeof(DescriptiveEnumConverter))]
        public enum ImportExportAbortErrors
        {
            [Description("keine Fehler")]
            None = 0,
            [Description("PG Mandant konnte nicht geladen werden")]
            NoPgMandant = 1,
            [Description("VB Mandant konnte nicht geladen werden")]
            NoVbMandant = 2
        }

        [Flags]
        public enum ImportExportWarnings
        {
            None = 0,
            MissingKontonummer = 1,
            MissingKonten = 2,
            MissingKostenstellen = 4,
            MissingKostentraeger = 8,
            MissingSteuerschluessel = 16,
            Calculation = 32,
            Unidentified = 64,
            CalculationGewinnverb = 128,
            ErrorOpos = 256
        }

        /// <summary>
        /// Members take implicit values 0, 1 and 2 in declared order, so None is the default value.
        /// </summary>
        private enum ImportPgSqlIdDbAction
        {
            None,
            Delete,
            Update
        }
    }
}
