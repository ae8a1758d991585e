/*
 * Stores the figures for one group entry of a position, keyed by development column, in three
 * parallel maps: the entered values, a per-column user-edit flag, and values from the
 * cross-calculation. Every stored amount is rounded to two decimals, and storing null deletes the
 * entry instead of keeping a null. Errors come from comparing the entered value with the
 * calculated one, column by column. Public SetValue records a user edit, while SetValueInternal
 * also lets callers clear that flag and run Position.Tabelle.Calculation() afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Xbrl.Anlagenspiegel {
    [Serializable]
    public sealed class XbrlAnlagenspiegelPositionWg {
        internal XbrlAnlagenspiegelPositionWg(
            long wgId
            , long WgNummer
            , string wgBezeichnung
            , long konsoMandantId
            , long konsoMandantNr
            , XbrlAnlagenspiegelPosition position
        ) {
            // Position is required because HasErros and SetValueInternal both reach through
            // Position.Tabelle, so a null here would only fail later.
            if(position == null) { throw new ArgumentNullException(nameof(position)); }
            this.WgId = wgId;
            this.WgNummer = WgNummer;
            this.WgBezeichnung = wgBezeichnung;
            this.KonsoMandantId = konsoMandantId;
            this.KonsoMandantNr = konsoMandantNr;
            this.Position = position;

            // All three maps use the same column objects as keys, so a column can be looked up in
            // each. A column missing from a map means "no value", not zero.
            this.valuesAnlag = new Dictionary<XbrlAnlagenspiegelEntwicklung, decimal>();
            this.valuesAnlagUserEdits = new Dictionary<XbrlAnlagenspiegelEntwicklung, bool>();
            this.valuesCalculation = new Dictionary<XbrlAnlagenspiegelEntwicklung, decimal>();
        }

        public long WgId { get; }
        public long WgNummer { get; }
        public string WgBezeichnung { get; }
        public long KonsoMandantId { get; }
        public long KonsoMandantNr { get; }
        public XbrlAnlagenspiegelPosition Position { get; }

        private readonly Dictionary<XbrlAnlagenspiegelEntwicklung, decimal> valuesAnlag;
        private readonly Dictionary<XbrlAnlagenspiegelEntwicklung, bool> valuesAnlagUserEdits;
        private readonly Dictionary<XbrlAnlagenspiegelEntwicklung, decimal> valuesCalculation;

        /// <summary>
        /// Walks every column of the owning table and stops at the first one whose GetErrorText
        /// list is non-empty. Columns without both an entered and a calculated value can never
        /// count as errors.
        /// </summary>
        public bool HasErros {
            get {
                foreach(var ent in this.Position.Tabelle.Entwicklungen) {
                    var errors = this.GetErrorText(ent);
                    if(errors.Count > 0) { return true; }
                }
                return false;
            }
        }

        public List<string> GetErrorText(XbrlAnlagenspiegelEntwicklung entwicklung) {
            if(entwicklung == null) { throw new ArgumentNullException(nameof(entwicklung)); }
            decimal? value = GetValue(entwicklung);
            decimal? valueCalculation = GetValueCalculation(entwicklung);
            var erros = new List<string>();
            // Both values must be present and must differ. For example, an entered 100.00 and a
            // calculated 99.50 give a message showing both amounts and a difference of 0.50. The
            // N2 formatting follows the current culture.
            if(entwicklung.CheckCalculationErrors
                && value != null && valueCalculation != null
                && value != valueCalculation
            ) {
                erros.Add(Vallalia.Common.Strings.RemoveLineBreaks(entwicklung.Caption)
                    + ": '"
                    + (value ?? 0M).ToString("N2")
                    + "' weicht von der Querrechnung '"
                    + (valueCalculation ?? 0M).ToString("N2")
                    + "' ab.\r\nDifferenz: "
                    + ((value ?? 0M) - (valueCalculation ?? 0M)).ToString("N2")
                    + " "
                );
            }
            return erros;
        }

        private static decimal? GetValue(Dictionary<XbrlAnlagenspiegelEntwicklung, decimal> values, XbrlAnlagenspiegelEntwicklung entwicklung) {
            if(entwicklung == null) { throw new ArgumentNullException(nameof(entwicklung)); }
            if(!values.TryGetValue(entwicklung, out var value)) { return null; }
            return value;
        }

        /// <summary>
        /// Shared by the entered-value and calculation maps. A non-null value is rounded half away
        /// from zero, so 12.345 becomes 12.35 and -12.345 becomes -12.35. Null removes any existing
        /// entry, and null on a missing key changes nothing.
        /// </summary>
        private static void SetValue(Dictionary<XbrlAnlagenspiegelEntwicklung, decimal> values, XbrlAnlagenspiegelEntwicklung entwicklung, decimal? value) {
            if(entwicklung == null) { throw new ArgumentNullException(nameof(entwicklung)); }

            if(value.HasValue) {
                value = Math.Round(value.Value, 2, MidpointRounding.AwayFromZero);
            }

            if(!value.HasValue && values.ContainsKey(entwicklung)) {
                values.Remove(entwicklung);
            } else if(value.HasValue) {
                if(values.ContainsKey(entwicklung)) {
                    values[entwicklung] = value.Value;
                } else {
                    values.Add(entwicklung, value.Value);
                }
            }
        }

        public decimal? GetValue(XbrlAnlagenspiegelEntwicklung entwicklung) { return XbrlAnlagenspiegelPositionWg.GetValue(valuesAnlag, entwicklung); }
        public bool GetUserEdit(XbrlAnlagenspiegelEntwicklung entwicklung) {
            if(entwicklung == null) { throw new ArgumentNullException(nameof(entwicklung)); }
            // TryGetValue leaves userEdit at false when the column was never flagged, so unknown
            // columns read as "not edited".
            this.valuesAnlagUserEdits.TryGetValue(entwicklung, out var userEdit);
            return userEdit;
        }
        public decimal? GetValueCalculation(XbrlAnlagenspiegelEntwicklung entwicklung) { return XbrlAnlagenspiegelPositionWg.GetValue(valuesCalculation, entwicklung); }
        internal void SetValueCalculation(XbrlAnlagenspiegelEntwicklung entwicklung, decimal? value) {
            XbrlAnlagenspiegelPositionWg.SetValue(valuesCalculation, entwicklung, value);
        }

        /// <summary>
        /// User input path: the column is marked as edited and no recalculation is started, so the
        /// caller decides when to run it.
        /// </summary>
        public void SetValue(XbrlAnlagenspiegelEntwicklung entwicklung, decimal? value) {
            SetValueInternal(entwicklung, value, true, false);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public void SetValueInternal(XbrlAnlagenspiegelEntwicklung entwicklung, decimal? value, bool userEdit, bool startCalculation) {
            // The value is written before the flag, so a null value with userEdit true removes the
            // amount but still leaves the column flagged as edited.
            XbrlAnlagenspiegelPositionWg.SetValue(valuesAnlag, entwicklung, value);

            if(!userEdit) {
                this.valuesAnlagUserEdits.Remove(entwicklung);
            } else {
                this.valuesAnlagUserEdits[entwicklung] = true;
            }

            // The table calculation runs only after value and flag are both updated, so it sees
            // the new state.
            if(startCalculation) {
                this.Position.Tabelle.Calculation();
            }
        }
    }
}
