using System;
using Vallalia.Anlag.Lib;
using Vallalia.Rechnungswesen.Design;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager
    {
        /// <summary>
        /// One column of an asset list read from the asset itself (its master data, IAB and subsidy data); the
        /// columns of the period's bookings are not handled here (false), the caller then reads them from the
        /// condensed booking (GetAfaBerichtBuchungValue). <paramref name="wertHerkunft"/> chooses the commercial
        /// balance values (Handelsbilanz) or the tax ones (any other); <paramref name="isValidIab"/> whether the IAB
        /// columns count for this asset. On false both outputs are null.
        /// Written from its callers (AfAWgListe, AfAFmListe; not in the first commit).
        /// </summary>
        protected bool GetAfaWgValue(ReportTableList tableList, AfaWirtschaftsgut wg, ReportColumnType col, bool inTEuro, BuchungBilanzTypen wertHerkunft, bool isValidIab, out string valueDisplay, out object valueOriginal)
        {
            if (tableList == null)
                throw new ArgumentNullException(nameof(tableList));
            if (wg == null)
                throw new ArgumentNullException(nameof(wg));
            bool hb = wertHerkunft == BuchungBilanzTypen.Handelsbilanz;
            decimal divisor = inTEuro ? 1000M : 1M;

            if (col == ReportColumnType.AfaAnschaffungsdatum)
                return SetWgDate(wg.Anschaffungsdatum, out valueDisplay, out valueOriginal);
            if (col == ReportColumnType.AfaAbschreibungsbeginn)
                return SetWgDate(wg.BeginnAbschreibung, out valueDisplay, out valueOriginal);
            if (col == ReportColumnType.AfaWgStandort)
                return SetWgText(wg.WgStandort != null ? wg.WgStandort.StandortBezeichnung : wg.StandortTxt, out valueDisplay, out valueOriginal);
            if (col == ReportColumnType.AfaArt)
            {
                var art = hb ? wg.AfaArtHGB : wg.AfaArt;
                return SetWgText(art != null ? art.Bezeichnung : null, out valueDisplay, out valueOriginal);
            }
            if (col == ReportColumnType.AfaSAfAArt)
                return SetWgText(wg.AfaArtSonder != null ? wg.AfaArtSonder.Bezeichnung : null, out valueDisplay, out valueOriginal);
            if (col == ReportColumnType.AfaErstesjahr)
                return SetWgText((hb ? wg.ErstesJahrHGB : wg.ErstesJahr).ToString(), out valueDisplay, out valueOriginal);
            if (col == ReportColumnType.AfaErinnerungswert)
                return SetWgText((hb ? wg.ErinnerungswertHGB : wg.Erinnerungswert).ToString(), out valueDisplay, out valueOriginal);
            if (col == ReportColumnType.AfaMonate)
            {
                int monate = hb ? wg.AfaMonateHGB : wg.AfaMonate;
                valueDisplay = monate.ToString();
                valueOriginal = monate;
                return true;
            }
            if (col == ReportColumnType.AfaAfaProz)
                return SetWgAmount(hb ? wg.AfaArtSatzHb : wg.AfaArtSatzSb, 1M, out valueDisplay, out valueOriginal);
            // guess: the legal basis is the additional name of the depreciation kind (e.g. "§ 7 Abs. 1 EStG")
            if (col == ReportColumnType.AfaGesetzlicheGrundlage)
                return SetWgText(hb ? wg.AfaArtZusatzBezeichnungHb : wg.AfaArtZusatzBezeichnungSb, out valueDisplay, out valueOriginal);
            if (col == ReportColumnType.AfaGesetzlicheGrundlageSAfA)
                return SetWgText(wg.AfaArtZusatzBezeichnungSonder, out valueDisplay, out valueOriginal);
            // guess: marked when the commercial and the tax depreciation differ in kind or useful life
            if (col == ReportColumnType.AfaKzAbwWerte)
                return SetWgText(wg.AfaArtHGBId != wg.AfaArtId || wg.AfaMonateHGB != wg.AfaMonate ? "X" : string.Empty, out valueDisplay, out valueOriginal);

            // Subsidy (Foerdermittel) data of the asset.
            if (col == ReportColumnType.AfaFoerdererBetrag || col == ReportColumnType.AfaFoerdererBetragProzent
                || col == ReportColumnType.AfaFoerdererBemerkung || col == ReportColumnType.AfaFoerdererVeraeusserungSperre)
            {
                WgFoerdermittelDaten fm = wg.FoerdermittelDaten;
                if (fm == null)
                    return SetWgNone(out valueDisplay, out valueOriginal);
                if (col == ReportColumnType.AfaFoerdererBetrag)
                    return SetWgAmount(fm.FoerderBetrag, divisor, out valueDisplay, out valueOriginal);
                if (col == ReportColumnType.AfaFoerdererBetragProzent)
                    return SetWgAmount(fm.FoerderProzent, 1M, out valueDisplay, out valueOriginal);
                if (col == ReportColumnType.AfaFoerdererBemerkung)
                    return SetWgText(fm.FoerdererTxt, out valueDisplay, out valueOriginal); // guess: the subsidiser's text
                return SetWgDate(fm.VeraeusserungsSperre, out valueDisplay, out valueOriginal);
            }

            // Investment deduction (IAB) data, only where it counts for this asset.
            if (col == ReportColumnType.AfaIABVoraussichtlichAHK || col == ReportColumnType.AfaIABGebildetFuerJahr
                || col == ReportColumnType.AfaIABProzent || col == ReportColumnType.AfaIABAbzugsbetrag
                || col == ReportColumnType.AfaIABFunktion || col == ReportColumnType.AfaIABHinzurechnungsbetrag
                || col == ReportColumnType.AfaIABGeminderteAHK || col == ReportColumnType.AfaIABBetragRueckgaengigmachung
                || col == ReportColumnType.AfaIABJahrRueckgaengigmachung)
            {
                if (!isValidIab || !wg.IAB)
                    return SetWgNone(out valueDisplay, out valueOriginal);
                if (col == ReportColumnType.AfaIABVoraussichtlichAHK)
                    // the deduction is the percentage of the expected costs, so these are the deduction scaled back
                    return SetWgAmount(wg.IAPProzent != 0M ? Math.Round(wg.IABBetrag * 100M / wg.IAPProzent, 2) : 0M, divisor, out valueDisplay, out valueOriginal);
                if (col == ReportColumnType.AfaIABGebildetFuerJahr)
                {
                    valueDisplay = wg.IABDatumJahr.ToString();
                    valueOriginal = wg.IABDatumJahr;
                    return true;
                }
                if (col == ReportColumnType.AfaIABProzent)
                    return SetWgAmount(wg.IAPProzent, 1M, out valueDisplay, out valueOriginal);
                if (col == ReportColumnType.AfaIABAbzugsbetrag)
                    return SetWgAmount(wg.IabAbzugsbetrag, divisor, out valueDisplay, out valueOriginal);
                if (col == ReportColumnType.AfaIABFunktion)
                    return SetWgText(wg.IABFunktion, out valueDisplay, out valueOriginal);
                if (col == ReportColumnType.AfaIABHinzurechnungsbetrag)
                    return SetWgAmount(wg.IabHinzurechnungsbetrag, divisor, out valueDisplay, out valueOriginal);
                if (col == ReportColumnType.AfaIABGeminderteAHK)
                    return SetWgAmount(wg.IabGeminderteAHK, divisor, out valueDisplay, out valueOriginal);
                if (col == ReportColumnType.AfaIABBetragRueckgaengigmachung)
                    return SetWgAmount(wg.IABBetragRGM, divisor, out valueDisplay, out valueOriginal);
                // the year of a full reversal, else of a partial one (0: none)
                int jahr = wg.IABJahrVollRGM != 0 ? wg.IABJahrVollRGM : wg.IABJahrTeilwRGM;
                if (jahr == 0)
                    return SetWgNone(out valueDisplay, out valueOriginal);
                valueDisplay = jahr.ToString();
                valueOriginal = jahr;
                return true;
            }

            return SetWgNone(out valueDisplay, out valueOriginal);
        }

        private static bool SetWgAmount(decimal value, decimal divisor, out string valueDisplay, out object valueOriginal)
        {
            decimal betrag = value / divisor;
            valueDisplay = betrag.ToString(toStringFormatN2);
            valueOriginal = betrag;
            return true;
        }

        private static bool SetWgText(string text, out string valueDisplay, out object valueOriginal)
        {
            valueDisplay = text ?? string.Empty;
            valueOriginal = valueDisplay;
            return true;
        }

        /// <summary>A date; DateTime.MinValue means none and leaves the cell empty (false).</summary>
        private static bool SetWgDate(DateTime date, out string valueDisplay, out object valueOriginal)
        {
            if (date == DateTime.MinValue)
                return SetWgNone(out valueDisplay, out valueOriginal);
            valueDisplay = date.ToString("dd.MM.yyyy");
            valueOriginal = date;
            return true;
        }

        private static bool SetWgNone(out string valueDisplay, out object valueOriginal)
        {
            valueDisplay = null;
            valueOriginal = null;
            return false;
        }
    }
}
