/*
 * Produces one cell of a fixed-asset report. Given a column type and one report booking, it reads
 * or combines amounts from the booking's Buchung, its Wirtschaftsgut and, for a few columns, the
 * report's Stichtag or Wirtschaftsjahr. When inTEuro is set, money amounts are divided by 1000.
 * Both a formatted string and the raw value come back through out parameters. Control runs through
 * a chain of if-blocks on col: the first block that matches sets both outputs and returns. Most
 * blocks first test IsTemporaryNull and emit a formatted zero instead of reading Buchung. A column
 * that no block handles returns false with both outputs null.
 */
using C1.C1Zip;
using Vallalia.Anlag.Buchen;
using Vallalia.Anlag.Lib;
using Vallalia.Automatisierung.Lib;
using Vallalia.Automatisierung.Lib.Evaluation;
using Vallalia.BilanzenLib;
using Vallalia.BMF.Lib;
using Vallalia.ComponentModel;
using Vallalia.DALC;
using Vallalia.Interfaces;
using Vallalia.Korrespondenz;
using Vallalia.Korrespondenz.Bausteine;
using Vallalia.Languages.Data;
using Vallalia.Reisekosten.Lib;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Buchen;
using Vallalia.Rechnungswesen.Buchungen;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Rechnungswesen.Einstellungen;
using Vallalia.Rechnungswesen.Korrespondenz.Bausteine;
using Vallalia.Wizards.Lohn;
using Vallalia.Wizards.Potential2017;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager : IDisposable, INotifyStatusChanged
    {
        /// <summary>
        /// Returns true when col is a column this method handles. The only handled column that can
        /// still return false is AfaAfaProz, when it has no usable Wirtschaftsgut. On false, both
        /// out values are null. On true, valueOriginal holds a boxed number, DateTime or string
        /// depending on the column, and valueDisplay holds its text. The source argument is read
        /// only by the AfaAHK column.
        /// </summary>
        protected bool GetAfaBerichtBuchungValue(ReportTableList tableList, ReportDataManager.AfaBerichtsbuchung berichtsBuchung, ReportColumnType col, bool inTEuro, ReportAfAWgSources? source, out string valueDisplay, out object valueOriginal)
        {
            // Both checks run before any column is examined. A null tableList is rejected even for
            // columns that never read it; only AfaAHK, AfaAHKHistListeAktWg and
            // AfaAfaKumListeAktWg use it.
            if (tableList == null)
                throw new ArgumentNullException(nameof(tableList));
            if (berichtsBuchung == null)
                throw new ArgumentNullException(nameof(berichtsBuchung));
            // Example: a Zugang of 12,345.67 with inTEuro set becomes 12.34567. valueOriginal
            // keeps that full quotient, and only valueDisplay is shaped by toStringFormatN2.
            if (col == ReportColumnType.Zugang)
            {
                // For a placeholder booking, valueOriginal is a boxed int 0, while the normal path
                // stores a boxed decimal. Code that reads valueOriginal therefore meets two
                // different runtime types in the same column.
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    // The divisor is cast to decimal, so the division stays in decimal arithmetic.
                    // When inTEuro is false the amount is divided by 1 and stays unchanged.
                    decimal betrag = berichtsBuchung.Buchung.Zugang / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // This column has no IsTemporaryNull test. The sum comes from GetSummeFkZinsen on the
            // report booking itself, not from a property of Buchung.
            if (col == ReportColumnType.AfaFkZinsen)
            {
                decimal betrag = berichtsBuchung.GetSummeFkZinsen() / (decimal)(inTEuro ? 1000 : 1);
                valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                valueOriginal = betrag;
                return true;
            }
            // Outflow amount of the booking, with the same placeholder and thousand-scaling rule
            // as the inflow column above.
            if (col == ReportColumnType.Abgang)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.Abgang / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Reports AfaAbgaengeWj for the fiscal year, scaled the same way.
            if (col == ReportColumnType.AfaAbgang)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.AfaAbgaengeWj / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Reports ZuschreibungenWj alone; other columns further down add it to inflows or
            // transfers.
            if (col == ReportColumnType.AfaZuschreibungen)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.ZuschreibungenWj / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // The AHK column has three outcomes. The first is TatsaechlicheAHK, for a narrow case
            // tied to source. The second is the full sum starting from AHKUrspruenglich. The third
            // is that sum without AHKUrspruenglich when the asset was acquired in the period
            // containing the Stichtag. The division by 1000 is applied once, after the choice.
            if (col == ReportColumnType.AfaAHK)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal ahk = 0.0M;
                    // Betrachtung is nullable. It is copied here so that the next condition can
                    // check HasValue before using Value.
                    BetrachtungBilanz? nullable = berichtsBuchung.Betrachtung;
                    // Every part must hold: source is given and equals ZugewiesenAktuellesWJ,
                    // Betrachtung has a value, Wirtschaftsgut is non-null and its IAB flag is set,
                    // CheckIsPoolGwg holds for that Betrachtung, and HasParent is true. Because &&
                    // short-circuits, the null test on Wirtschaftsgut guards the cast and the
                    // later member calls. A null source always falls through to the else branch.
                    if (source.HasValue && nullable.HasValue && source.Value == ReportAfAWgSources.ZugewiesenAktuellesWJ && berichtsBuchung.Wirtschaftsgut != null && ((Wirtschaftsgut)berichtsBuchung.Wirtschaftsgut).IAB && berichtsBuchung.Wirtschaftsgut.CheckIsPoolGwg(nullable.Value) && berichtsBuchung.Wirtschaftsgut.HasParent)
                    {
                        ahk = berichtsBuchung.Wirtschaftsgut.TatsaechlicheAHK;
                    }
                    else
                    {
                        // Example: AHKUrspruenglich 10,000, Zugang 2,000, Umbuchung -500 and
                        // AfaKumUmbuchung 0 give 11,500. A negative transfer lowers the result.
                        ahk = berichtsBuchung.Buchung.AHKUrspruenglich + berichtsBuchung.Buchung.Zugang + berichtsBuchung.Buchung.Umbuchung + berichtsBuchung.Buchung.AfaKumUmbuchung;
                        // Betrachtung is read again into the same variable, then compared with
                        // Steuerbilanz just below.
                        nullable = berichtsBuchung.Betrachtung;
                        BetrachtungBilanz betrachtungBilanz = BetrachtungBilanz.Steuerbilanz;
                        // The Steuerbilanz acquisition booking is used only when Betrachtung has a
                        // value equal to Steuerbilanz. A null Betrachtung or any other value uses
                        // the Hb acquisition booking. The & operator evaluates both operands, but
                        // both are plain bools, so neither has side effects. With no
                        // Wirtschaftsgut, isUebernahme is false and neither booking is read.
                        bool isUebernahme = berichtsBuchung.Wirtschaftsgut != null && (nullable.GetValueOrDefault() == betrachtungBilanz & nullable.HasValue
                            ? berichtsBuchung.Wirtschaftsgut.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Uebernahme
                            : berichtsBuchung.Wirtschaftsgut.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Uebernahme);
                        // This override applies only when all of these hold: the asset has an
                        // Anschaffungszeitraum, tableList.Stichtag falls inside it, the asset is
                        // not marked AusVorprogramm, and it is not an Uebernahme. The original AHK
                        // is then dropped. With the numbers above, the result is 2,000 - 500 + 0 =
                        // 1,500 instead of 11,500.
                        if (berichtsBuchung.Wirtschaftsgut != null && berichtsBuchung.Wirtschaftsgut.Anschaffungszeitraum != null && AfaZeitraum.IsDatuminZeitraum(berichtsBuchung.Wirtschaftsgut.Anschaffungszeitraum, tableList.Stichtag) && !((Wirtschaftsgut)berichtsBuchung.Wirtschaftsgut).AusVorprogramm && !isUebernahme)
                            ahk = berichtsBuchung.Buchung.Zugang + berichtsBuchung.Buchung.Umbuchung + berichtsBuchung.Buchung.AfaKumUmbuchung;
                    }
                    // Scaling comes after both branches. This keeps TatsaechlicheAHK and the
                    // summed amounts on the same unit.
                    decimal betrag = ahk;
                    if (inTEuro)
                        betrag /= 1000M;
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Historical AHK as stored in AHKUrspruenglich, with no inflows or transfers added.
            if (col == ReportColumnType.AfaAHKHist)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.AHKUrspruenglich / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Only a positive Umbuchung counts as an addition here; a negative one contributes 0.
            // Example: Zugang 1,000 and Zuschreibungen 200 give 1,200 when Umbuchung is -300, and
            // 1,500 when it is +300.
            if (col == ReportColumnType.AfaZugaengeZuschreibungUmbuchung)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.Zugang + berichtsBuchung.Buchung.ZuschreibungenWj + (berichtsBuchung.Buchung.Umbuchung > 0.0M ? berichtsBuchung.Buchung.Umbuchung : 0.0M);
                    if (inTEuro)
                        betrag /= 1000M;
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Same rule as the previous column without Zugang: Zuschreibungen 200 plus a +300
            // transfer gives 500, and plus a -300 transfer gives 200.
            if (col == ReportColumnType.AfaZuschreibungUmbuchung)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.ZuschreibungenWj + (berichtsBuchung.Buchung.Umbuchung > 0.0M ? berichtsBuchung.Buchung.Umbuchung : 0.0M);
                    if (inTEuro)
                        betrag /= 1000M;
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Reports SummeAHKMinderungen directly. The last column subtracts it outside the
            // acquisition period.
            if (col == ReportColumnType.AfaSummeAHKMinderungen)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.SummeAHKMinderungen / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Residual book value of outflows, taken from AbgangRestbuchwert and scaled.
            if (col == ReportColumnType.AfaAbgangRBW)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.AbgangRestbuchwert / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Historical AHK of outflows, taken from AhkHistAbgang.
            if (col == ReportColumnType.AfaAHKHistAbgang)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.AhkHistAbgang / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Mirrors the positive-only rule above: only a negative Umbuchung is added, while
            // AfaKumUmbuchung is always added. Example: AhkHistAbgang 5,000, Umbuchung -800 and
            // AfaKumUmbuchung 300 give 4,500.
            if (col == ReportColumnType.AfaAHKHistAbgangUmbuchung)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.AhkHistAbgang + (berichtsBuchung.Buchung.Umbuchung < 0.0M ? berichtsBuchung.Buchung.Umbuchung : 0.0M) + berichtsBuchung.Buchung.AfaKumUmbuchung;
                    if (inTEuro)
                        betrag /= 1000M;
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Math.Abs turns a negative transfer into a positive addition, so outgoing transfers
            // increase the outflow book value. Example: AbgangRestbuchwert 2,000 with Umbuchung
            // -800 gives 2,800. A positive Umbuchung adds 0.
            if (col == ReportColumnType.AfaAbgangRbwUmbuchung)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.AbgangRestbuchwert + Math.Abs(berichtsBuchung.Buchung.Umbuchung < 0.0M ? berichtsBuchung.Buchung.Umbuchung : 0.0M);
                    if (inTEuro)
                        betrag /= 1000M;
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Share of the current amount belonging to inflows, read from LfdAfaAnteilZugaenge.
            if (col == ReportColumnType.AfaLfdZugaenge)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.LfdAfaAnteilZugaenge / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // AHK at the end of the fiscal year as held in AhkEndeWj, scaled.
            if (col == ReportColumnType.AfaAHKEndeWJBilRuG)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.AhkEndeWj / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Adds four deductions for the year: AfaLaufend, SAfaLfd, AusserPlanAfA and
            // AHKAbzugsbetrag. Scaling happens after the sum, so the four parts are not divided
            // one by one.
            if (col == ReportColumnType.AfaLfdAfaPlusSAfaPlusAusserplAfaPlusAhkAbzug)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.AfaLaufend + berichtsBuchung.Buchung.SAfaLfd + berichtsBuchung.Buchung.AusserPlanAfA + berichtsBuchung.Buchung.AHKAbzugsbetrag;
                    if (inTEuro)
                        betrag /= 1000M;
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Cumulative amount carried over from the previous year, unchanged apart from scaling.
            if (col == ReportColumnType.AfaKumVorjahr)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.AfaKumVorjahr / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Rolls the previous-year cumulative amount forward. The year's four deductions are
            // added, outflows and write-ups are subtracted, and the cumulative transfer is added.
            // Example: 4,000 + 1,000 + 0 + 500 + 0 - 300 - 200 + 0 = 5,000.
            if (col == ReportColumnType.AfaKumEndeAktJahr)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.AfaKumVorjahr + berichtsBuchung.Buchung.AfaLaufend + berichtsBuchung.Buchung.AHKAbzugsbetrag + berichtsBuchung.Buchung.SAfaLfd + berichtsBuchung.Buchung.AusserPlanAfA - berichtsBuchung.Buchung.AfaAbgaengeWj - berichtsBuchung.Buchung.ZuschreibungenWj + berichtsBuchung.Buchung.AfaKumUmbuchung;
                    if (inTEuro)
                        betrag /= 1000M;
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Subtraction happens before division. Example: AhkImAnschaffungsjahr 20,000 and
            // AhkHistAbgang 5,000 give 15,000, or 15 with inTEuro.
            if (col == ReportColumnType.AfaAHKHistEndeWj)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = (berichtsBuchung.Buchung.AhkImAnschaffungsjahr - berichtsBuchung.Buchung.AhkHistAbgang) / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Signed Umbuchung: negative transfers appear as negative amounts here, unlike the
            // split columns above.
            if (col == ReportColumnType.AfaUmbuchungen)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.Umbuchung / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Signed cumulative transfer amount from AfaKumUmbuchung.
            if (col == ReportColumnType.AfaKumUmbuchungen)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.AfaKumUmbuchung / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Net transfer effect: Umbuchung plus AfaKumUmbuchung, summed before scaling. Example:
            // -800 and 300 give -500.
            if (col == ReportColumnType.AfaRbwUmbuchungen)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = (berichtsBuchung.Buchung.Umbuchung + berichtsBuchung.Buchung.AfaKumUmbuchung) / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Wirtschaftsgut is checked before IsTemporaryNull. Without an asset, or for an
            // IsVerdichtetGwg asset, this handled column returns false with null outputs rather
            // than a zero.
            if (col == ReportColumnType.AfaAfaProz)
            {
                if (berichtsBuchung.Wirtschaftsgut == null || berichtsBuchung.Wirtschaftsgut.IsVerdichtetGwg)
                {
                    valueDisplay = null;
                    valueOriginal = null;
                    return false;
                }
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    // The rate comes from the Hb or Sb setting depending on Buchungsart. Any other
                    // Buchungsart leaves it at 0. A rate is not a money amount, so inTEuro is
                    // ignored for this column.
                    decimal satz = 0.0M;
                    if (berichtsBuchung.Buchung.Buchungsart == BetrachtungBilanz.Handelsbilanz)
                        satz = berichtsBuchung.Wirtschaftsgut.AfaArtSatzHb;
                    else if (berichtsBuchung.Buchung.Buchungsart == BetrachtungBilanz.Steuerbilanz)
                        satz = berichtsBuchung.Wirtschaftsgut.AfaArtSatzSb;
                    // A year with no current amount shows a rate of 0 even when the asset has a
                    // configured rate.
                    if (berichtsBuchung.Buchung.AfaLaufend == 0.0M)
                        satz = 0.0M;
                    valueDisplay = satz.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = satz;
                }
                return true;
            }
            // AHKAbzugsbetrag on its own. Several sums in this method also include it.
            if (col == ReportColumnType.AfaLBAHKAbzug)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.AHKAbzugsbetrag / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Book value at the start of the fiscal year, from RestbuchwertBeginnWj.
            if (col == ReportColumnType.AfaLBBwBeginn)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.RestbuchwertBeginnWj / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Current-year amount AfaLaufend alone, scaled.
            if (col == ReportColumnType.AfaLBAfaLfd)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.AfaLaufend / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Cumulative amount AfaKum, scaled.
            if (col == ReportColumnType.AfaLBAfaKum)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.AfaKum / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Current book value, from BuchwertAktuell.
            if (col == ReportColumnType.AfaLBRBW)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.BuchwertAktuell / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Remaining useful life in months is a count, not an amount. It is neither scaled nor
            // formatted with toStringFormatN2; plain ToString is used.
            if (col == ReportColumnType.AfaLBRestND)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString();
                    valueOriginal = 0;
                }
                else
                {
                    valueDisplay = berichtsBuchung.Buchung.MonateRestnutzung.ToString();
                    valueOriginal = berichtsBuchung.Buchung.MonateRestnutzung;
                }
                return true;
            }
            // SonderafaGesamt, the total of this special allowance, scaled.
            if (col == ReportColumnType.AfaLBSAfaVol)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.SonderafaGesamt / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // SonderafaGebucht, the booked part, scaled.
            if (col == ReportColumnType.AfaLBSAfaGeb)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.SonderafaGebucht / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Current-year part SAfaLfd, scaled.
            if (col == ReportColumnType.AfaLBSAfaLfd)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.SAfaLfd / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Cumulative part SAfaKum, scaled.
            if (col == ReportColumnType.AfaLBSAfaKum)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.SAfaKum / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Remaining part SonderafaRest, scaled.
            if (col == ReportColumnType.AfaLBSAfaRest)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.SonderafaRest / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // A date column: DateTime.MinValue marks "no date". In the custom format the dots are
            // literal characters, so the text has the form dd.MM.yyyy. When no date is shown,
            // valueOriginal is DateTime.MinValue, not 0 or an empty string.
            if (col == ReportColumnType.AfaLBSAfaEnde)
            {
                if (!berichtsBuchung.IsTemporaryNull && berichtsBuchung.Buchung.SonderafaStichtag > DateTime.MinValue)
                {
                    valueDisplay = berichtsBuchung.Buchung.SonderafaStichtag.ToString("dd.MM.yyyy");
                    valueOriginal = berichtsBuchung.Buchung.SonderafaStichtag;
                }
                else
                {
                    valueDisplay = string.Empty;
                    valueOriginal = DateTime.MinValue;
                }
                return true;
            }
            // Current-year amount plus current special amount, summed before division.
            if (col == ReportColumnType.AfaLBLfdAfASAfA)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = (berichtsBuchung.Buchung.AfaLaufend + berichtsBuchung.Buchung.SAfaLfd) / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Cumulative amount plus the booked special amount. Example: AfaKum 6,000 and
            // SonderafaGebucht 1,000 give 7,000.
            if (col == ReportColumnType.AfaLBKumAfASAfA)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = (berichtsBuchung.Buchung.AfaKum + berichtsBuchung.Buchung.SonderafaGebucht) / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Zugang plus ZuschreibungenWj, without any transfer.
            if (col == ReportColumnType.AfaLBZugaengeZuschreibung)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = (berichtsBuchung.Buchung.Zugang + berichtsBuchung.Buchung.ZuschreibungenWj) / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // The acquisition date is compared by date only, and both ends of TimeRange are
            // inclusive. Inside the range, the value is Zugang plus a positive Umbuchung.
            // Otherwise it is AHKUrspruenglich. Example: acquisition inside the range, Zugang
            // 3,000 and Umbuchung -200 give 3,000; outside the range, AHKUrspruenglich is shown.
            if (col == ReportColumnType.AfaLBAHKHistZugang)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag;
                    if (berichtsBuchung.Wirtschaftsgut != null && berichtsBuchung.TimeRange.Beginn.Date <= ((Wirtschaftsgut)berichtsBuchung.Wirtschaftsgut).Anschaffungsdatum.Date && berichtsBuchung.TimeRange.Ende.Date >= ((Wirtschaftsgut)berichtsBuchung.Wirtschaftsgut).Anschaffungsdatum.Date)
                        betrag = (berichtsBuchung.Buchung.Zugang + (berichtsBuchung.Buchung.Umbuchung > 0.0M ? berichtsBuchung.Buchung.Umbuchung : 0.0M)) / (decimal)(inTEuro ? 1000 : 1);
                    else
                        betrag = berichtsBuchung.Buchung.AHKUrspruenglich / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Same date test and first branch as the previous column. Outside the range, it falls
            // back to Buchung.AHK rather than AHKUrspruenglich.
            if (col == ReportColumnType.AfaLBAHKZugangUmbuchung)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag;
                    if (berichtsBuchung.Wirtschaftsgut != null && berichtsBuchung.TimeRange.Beginn.Date <= ((Wirtschaftsgut)berichtsBuchung.Wirtschaftsgut).Anschaffungsdatum.Date && berichtsBuchung.TimeRange.Ende.Date >= ((Wirtschaftsgut)berichtsBuchung.Wirtschaftsgut).Anschaffungsdatum.Date)
                        betrag = (berichtsBuchung.Buchung.Zugang + (berichtsBuchung.Buchung.Umbuchung > 0.0M ? berichtsBuchung.Buchung.Umbuchung : 0.0M)) / (decimal)(inTEuro ? 1000 : 1);
                    else
                        betrag = berichtsBuchung.Buchung.AHK / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Unscheduled amount AusserPlanAfA alone, scaled.
            if (col == ReportColumnType.AfaLBAusserPlanAfA)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.AusserPlanAfA / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Cumulative amount reduced by outflows of the year. Example: AfaKum 6,000 and
            // AfaAbgaengeWj 500 give 5,500.
            if (col == ReportColumnType.AfaLBAfaKumMinusAfaAbgaengeWj)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = (berichtsBuchung.Buchung.AfaKum - berichtsBuchung.Buchung.AfaAbgaengeWj) / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Booked special amount plus AHKAbzugsbetrag, summed before scaling.
            if (col == ReportColumnType.AfaLBSAfaGebPlusAhkAbzug)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = (berichtsBuchung.Buchung.SonderafaGebucht + berichtsBuchung.Buchung.AHKAbzugsbetrag) / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // AfaLaufend plus AusserPlanAfA. The AfaLBAfaAAfa column further down computes the
            // same sum.
            if (col == ReportColumnType.AfaLBLfdAfaPlusAusserplAfa)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = (berichtsBuchung.Buchung.AfaLaufend + berichtsBuchung.Buchung.AusserPlanAfA) / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // A percentage, so inTEuro does not divide it. Only the EStAnteilBetrag column below
            // is scaled.
            if (col == ReportColumnType.AfaEstAnteilProzent)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    valueDisplay = berichtsBuchung.Buchung.EStAnteilProzent.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = berichtsBuchung.Buchung.EStAnteilProzent;
                }
                return true;
            }
            // The amount form of that share, scaled like other money values.
            if (col == ReportColumnType.AfaEstAnteilBetrag)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.EStAnteilBetrag / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Profit or loss from GewinnVerlust, which can be negative, scaled.
            if (col == ReportColumnType.AfaLBAufwandErtrag)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.GewinnVerlust / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // AufwandErloes, scaled.
            if (col == ReportColumnType.AfaLBAufwandErloes)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.AufwandErloes / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // The date is joined with a space and TeilVollabgangKuerzel. valueOriginal repeats
            // that same string rather than a DateTime, and is empty when there is no date.
            if (col == ReportColumnType.AfaLBAufwandErtragDatum)
            {
                if (!berichtsBuchung.IsTemporaryNull && berichtsBuchung.Buchung.DtErloesErtrag > DateTime.MinValue)
                {
                    valueDisplay = berichtsBuchung.Buchung.DtErloesErtrag.ToString("dd.MM.yyyy") + " " + berichtsBuchung.Buchung.TeilVollabgangKuerzel;
                    valueOriginal = valueDisplay;
                }
                else
                {
                    valueDisplay = string.Empty;
                    valueOriginal = string.Empty;
                }
                return true;
            }
            // Same formula as AfaLBLfdAfaPlusAusserplAfa: AfaLaufend plus AusserPlanAfA.
            if (col == ReportColumnType.AfaLBAfaAAfa)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = (berichtsBuchung.Buchung.AfaLaufend + berichtsBuchung.Buchung.AusserPlanAfA) / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Current special amount plus AHKAbzugsbetrag.
            if (col == ReportColumnType.AfaSAfaLfdPlusAhkAbzug)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = (berichtsBuchung.Buchung.SAfaLfd + berichtsBuchung.Buchung.AHKAbzugsbetrag) / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // A text column: the placeholder case yields empty strings rather than a formatted
            // zero. The stored GrundAhkAbzug is passed through unformatted.
            if (col == ReportColumnType.AfaGrundAhkAbzug)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = string.Empty;
                    valueOriginal = string.Empty;
                }
                else
                {
                    valueDisplay = berichtsBuchung.Buchung.GrundAhkAbzug;
                    valueOriginal = berichtsBuchung.Buchung.GrundAhkAbzug;
                }
                return true;
            }
            // GeminderteAhkSumme, scaled.
            if (col == ReportColumnType.AfaAHKSummeGeminderteAHK)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.GeminderteAhkSumme / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // GeminderteAhkUebertragWg, scaled.
            if (col == ReportColumnType.AfaAHKGeminderteAHK)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal betrag = berichtsBuchung.Buchung.GeminderteAhkUebertragWg / (decimal)(inTEuro ? 1000 : 1);
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Tests whether the acquisition date lies inside the report's Wirtschaftsjahr,
            // inclusive and date-only. This differs from the TimeRange test used by the AfaLB
            // columns above.
            if (col == ReportColumnType.AfaAHKHistListeAktWg)
            {
                if (berichtsBuchung.IsTemporaryNull)
                {
                    valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = 0;
                }
                else
                {
                    decimal ahk;
                    if (berichtsBuchung.Wirtschaftsgut != null && tableList.Wirtschaftsjahr.Beginndatum.Date <= ((Wirtschaftsgut)berichtsBuchung.Wirtschaftsgut).Anschaffungsdatum.Date && tableList.Wirtschaftsjahr.Endedatum.Date >= ((Wirtschaftsgut)berichtsBuchung.Wirtschaftsgut).Anschaffungsdatum.Date)
                    {
                        // Inside the fiscal year: a positive Umbuchung adds both itself and
                        // AfaKumUmbuchung, while a zero or negative one adds nothing. Example:
                        // Zugang 4,000, Umbuchung 1,000 and AfaKumUmbuchung -300 give 4,700; with
                        // Umbuchung -1,000 the result is 4,000.
                        ahk = berichtsBuchung.Buchung.Zugang + (berichtsBuchung.Buchung.Umbuchung > 0.0M ? berichtsBuchung.Buchung.Umbuchung + berichtsBuchung.Buchung.AfaKumUmbuchung : 0.0M);
                    }
                    else
                    {
                        // Outside the fiscal year, the original AHK plus this year's inflow is
                        // shown, and transfers are ignored.
                        ahk = berichtsBuchung.Buchung.AHKUrspruenglich + berichtsBuchung.Buchung.Zugang;
                    }
                    decimal betrag = ahk;
                    if (inTEuro)
                        betrag /= 1000M;
                    valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                    valueOriginal = betrag;
                }
                return true;
            }
            // Only AfaAfaKumListeAktWg remains, so any other column value returns false with null
            // outputs.
            if (col != ReportColumnType.AfaAfaKumListeAktWg)
            {
                valueDisplay = null;
                valueOriginal = null;
                return false;
            }
            // A missing Wirtschaftsgut gives a formatted zero here, unlike AfaAfaProz, which
            // returns false in that case.
            if (berichtsBuchung.IsTemporaryNull || berichtsBuchung.Wirtschaftsgut == null)
            {
                valueDisplay = 0.ToString(ReportDataManager.toStringFormatN2);
                valueOriginal = 0;
            }
            else
            {
                // The acquisition-period test uses the end date of the report's Wirtschaftsjahr,
                // not Stichtag.
                bool imAnschaffungszeitraum = AfaZeitraum.IsDatuminZeitraum(berichtsBuchung.Wirtschaftsgut.Anschaffungszeitraum, tableList.Wirtschaftsjahr.Endedatum);
                // Only a positive AfaKumUmbuchung is added. Booked special amounts and AHK
                // reductions are subtracted only outside the acquisition period. Example:
                // AfaKumVorjahr 0, AfaLaufend 1,000, SonderafaGebucht 400 and SummeAHKMinderungen
                // 200 give 1,000 inside the acquisition period and 400 outside it.
                decimal betrag = berichtsBuchung.Buchung.AfaKumVorjahr + berichtsBuchung.Buchung.AfaLaufend + (berichtsBuchung.Buchung.AfaKumUmbuchung > 0.0M ? berichtsBuchung.Buchung.AfaKumUmbuchung : 0.0M) - berichtsBuchung.Buchung.ZuschreibungenWj + berichtsBuchung.Buchung.AusserPlanAfA - (imAnschaffungszeitraum ? 0.0M : berichtsBuchung.Buchung.SonderafaGebucht) - (imAnschaffungszeitraum ? 0.0M : berichtsBuchung.Buchung.SummeAHKMinderungen);
                // Scaling comes last, after the signed sum, as in the other multi-part columns.
                if (inTEuro)
                    betrag /= 1000M;
                valueDisplay = betrag.ToString(ReportDataManager.toStringFormatN2);
                valueOriginal = betrag;
            }
            return true;
        }
    }
}
