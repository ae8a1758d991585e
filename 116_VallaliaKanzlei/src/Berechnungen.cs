/*
 * Turns the values of one depreciation report booking into display strings, and converts lengths
 * between screen pixels and millimetres. BuchungsBerechnungen holds a booking and a fiscal year,
 * plus either an account or an asset depending on the constructor used. Each property reads the
 * booking on every call, formats amounts with "N2" in the current culture, and falls back to
 * "0,00" or an empty string when no booking was given. Several properties add booking amounts
 * together or split Umbuchung by its sign. PixelBerechnungen reads the horizontal screen DPI once
 * in its static constructor and uses it in both conversion methods.
 */
using System;
using System.Drawing;
using C1.C1Preview;
using Vallalia.Anlag.Lib;
using Vallalia.Foundation.BusinessObjects;
using Vallalia.OutlookAnlagen;
using Vallalia.Rechnungswesen;
using DrariRia;
using Wirtschaftsgut = Vallalia.Rechnungswesen.Wirtschaftsgut;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Has no members of its own and only groups the two nested classes.
    /// </summary>
    public class Berechnungen
    {
        /// <summary>
        /// Nothing is cached: each property formats again on every read, so changes to the wrapped
        /// booking show up right away.
        /// </summary>
        public class BuchungsBerechnungen
        {
            /// <summary>
            /// Set only by the account constructor and stays null when the asset constructor is
            /// used.
            /// </summary>
            private readonly AfaWgKonto konto;
            /// <summary>
            /// Set only by the asset constructor. AHKHistZugang needs it, so an instance built for
            /// an account always yields "0,00" there.
            /// </summary>
            private readonly AfaWirtschaftsgut wg;
            /// <summary>
            /// May be null. Every property checks it first and returns its fallback text instead of
            /// throwing.
            /// </summary>
            readonly AfaBerichtsBuchung buch;
            private readonly Wirtschaftsjahr zeitraum;

            /// <summary>
            /// Leaves wg null, which limits AHKHistZugang to its fallback.
            /// </summary>
            public BuchungsBerechnungen(AfaWgKonto konto, Wirtschaftsjahr zeitraum, AfaBerichtsBuchung buch)
            {
                this.konto = konto;
                this.zeitraum = zeitraum;
                this.buch = buch;
            }

            /// <summary>
            /// Leaves konto null. Only this constructor gives AHKHistZugang the acquisition date it
            /// compares.
            /// </summary>
            public BuchungsBerechnungen(AfaWirtschaftsgut wg, Wirtschaftsjahr zeitraum, AfaBerichtsBuchung buch)
            {
                this.wg = wg;
                this.zeitraum = zeitraum;
                this.buch = buch;
            }


            /// <summary>
            /// Passes the booking's text through unchanged, with no number formatting.
            /// </summary>
            public string GrundAhkAbzug
            {
                get
                {
                    if (buch != null)
                        return buch.GrundAhkAbzug;
                    return string.Empty;
                }
            }

            public string GeminderteAhkSumme
            {
                get
                {
                    if (buch != null)
                        return buch.GeminderteAhkSumme.ToString("N2");
                    // The fallback is a fixed literal and ignores the culture, so under en-US a
                    // booking of zero prints "0.00" while a missing booking prints "0,00".
                    return "0,00";
                }
            }

            public string GeminderteAhkUebertragWg
            {
                get
                {
                    if (buch != null)
                        return buch.GeminderteAhkUebertragWg.ToString("N2");
                    return "0,00";
                }
            }

            public string AHKHist
            {
                get
                {
                    if (buch != null)
                        return buch.AHKUrspruenglich.ToString("N2");
                    return "0,00";
                }
            }

            public string AHK
            {
                get
                {
                    if (buch != null)
                        return buch.AHK.ToString("N2");
                    return "0,00";
                }
            }

            public string AHKAbzug
            {
                get
                {
                    if (buch != null)
                        return buch.AHKAbzugsbetrag.ToString("N2");
                    return "0,00";
                }
            }

            public string BwBeginn
            {
                get
                {
                    if (buch != null)
                        return buch.RestbuchwertBeginnWj.ToString("N2");
                    return "0,00";
                }
            }

            public string Zugang
            {
                get
                {
                    if (buch != null)
                        return buch.Zugang.ToString("N2");
                    return "0,00";
                }
            }

            public string Abgang
            {
                get
                {
                    if (buch != null)
                        return buch.Abgang.ToString("N2");
                    return "0,00";
                }
            }

            public string AbgangRBW
            {
                get
                {
                    if (buch != null)
                        return buch.AbgangRestbuchwert.ToString("N2");
                    return "0,00";
                }
            }

            public string AfaLfd
            {
                get
                {
                    if (buch != null)
                        return buch.AfaLaufend.ToString("N2");
                    return "0,00";
                }
            }

            public string EstAnteilProzent
            {
                get
                {
                    // The percentage is formatted like an amount, e.g. 50 gives "50,00" under a
                    // German culture.
                    if (buch != null)
                        return buch.EStAnteilProzent.ToString("N2");
                    return "0,00";
                }
            }

            public string EstAnteilBetrag
            {
                get
                {
                    if (buch != null)
                        return buch.EStAnteilBetrag.ToString("N2");
                    return "0,00";
                }
            }

            public string AfaKum
            {
                get
                {
                    if (buch != null)
                        return buch.AfaKum.ToString("N2");
                    return "0,00";
                }
            }

            public string Zuschreibung
            {
                get
                {
                    // Reads only the write-ups of the current fiscal year.
                    if (buch != null)
                        return buch.ZuschreibungenWj.ToString("N2");
                    return "0,00";
                }
            }

            public string RBW
            {
                get
                {
                    if (buch != null)
                        return buch.BuchwertAktuell.ToString("N2");
                    return "0,00";
                }
            }

            public string AHKHistAbgang
            {
                get
                {
                    if (buch != null)
                        return buch.AhkHistAbgang.ToString("N2");
                    return "0,00";
                }
            }

            public string RestND
            {
                get
                {
                    // The months are written as a plain integer without "N2", e.g. 37 gives "37".
                    // The fallback is still "0,00".
                    if (buch != null)
                        return buch.MonateRestnutzung.ToString();
                    return "0,00";
                }
            }

            public string SAfaVol
            {
                get
                {
                    if (buch != null)
                        return buch.SonderafaGesamt.ToString("N2");
                    return "0,00";
                }
            }

            public string SAfaGeb
            {
                get
                {
                    if (buch != null)
                        return buch.SonderafaGebucht.ToString("N2");
                    return "0,00";
                }
            }

            public string SAfaLfd
            {
                get
                {
                    if (buch != null)
                        return buch.SAfaLfd.ToString("N2");
                    return "0,00";
                }
            }

            public string SAfaKum
            {
                get
                {
                    if (buch != null)
                        return buch.SAfaKum.ToString("N2");
                    return "0,00";
                }
            }

            public string SAfaRest
            {
                get
                {
                    if (buch != null)
                        return buch.SonderafaRest.ToString("N2");
                    return "0,00";
                }
            }

            public string SAfaEnde
            {
                get
                {
                    if (buch != null)
                    {
                        // DateTime.MinValue stands for no cut-off date and produces an empty
                        // string rather than a formatted date.
                        if (buch.SonderafaStichtag > DateTime.MinValue)
                            return buch.SonderafaStichtag.ToString("dd.MM.yyyy");
                    }
                    return string.Empty;
                }
            }

            public string Umbuchung
            {
                get
                {
                    if (buch != null)
                        return buch.Umbuchung.ToString("N2");
                    return "0,00";
                }
            }

            public string LfdAfaPlusSAfa
            {
                get
                {
                    // Adds ordinary and special depreciation of the year, e.g. 1.000 + 250 gives
                    // "1.250,00".
                    if (buch != null)
                        return (buch.AfaLaufend + buch.SAfaLfd).ToString("N2");
                    return "0,00";
                }
            }

            public string KumAfaPlusSAfa
            {
                get
                {
                    // Uses SonderafaGebucht, not SAfaKum, as the cumulative special depreciation.
                    if (buch != null)
                        return (buch.AfaKum + buch.SonderafaGebucht).ToString("N2");
                    return "0,00";
                }
            }

            public string KumAfASAfAPlusAHKAbzugMinusAfaAbgangWj
            {
                get
                {
                    // Worked example: AfaKum 5.000 + SonderafaGebucht 1.000 + AHKAbzugsbetrag 200
                    // − AfaAbgaengeWj 300 gives "5.900,00".
                    if (buch != null)
                        return
                            (buch.AfaKum + buch.SonderafaGebucht + buch.AHKAbzugsbetrag -
                             buch.AfaAbgaengeWj).ToString("N2");
                    return "0,00";
                }
            }

            public string ZugaengePlusZuschreibung
            {
                get
                {
                    if (buch != null)
                        return (buch.Zugang + buch.ZuschreibungenWj).ToString("N2");
                    return "0,00";
                }
            }

            public string ZugaengePlusZuschreibungPlusUmbuchung
            {
                get
                {
                    // Only a positive Umbuchung counts as an addition. With Zugang 1.000 and no
                    // write-ups, an Umbuchung of 500 gives "1.500,00", while -500 leaves
                    // "1.000,00".
                    if (buch != null)
                        return
                            (buch.Zugang + buch.ZuschreibungenWj +
                             (buch.Umbuchung > 0 ? buch.Umbuchung : 0)).ToString("N2");
                    return "0,00";
                }
            }

            public string AbgangPlusUmbuchung
            {
                get
                {
                    // A negative Umbuchung is added as is, so it lowers the figure: Abgang 800
                    // with Umbuchung -500 gives "300,00". A positive Umbuchung is ignored here and
                    // counted in ZugaengePlusZuschreibungPlusUmbuchung instead.
                    if (buch != null)
                        return (buch.Abgang + (buch.Umbuchung < 0 ? buch.Umbuchung : 0)).ToString("N2");
                    return "0,00";
                }
            }

            public string AHKHistAbgangPlusUmbuchung
            {
                get
                {
                    // Applies the same sign rule as AbgangPlusUmbuchung to the historical cost of
                    // disposals.
                    if (buch != null)
                        return (buch.AhkHistAbgang + (buch.Umbuchung < 0 ? buch.Umbuchung : 0)).ToString("N2");
                    return "0,00";
                }
            }

            public string AHKHistZugang
            {
                get
                {
                    // All three of booking, asset and fiscal year must be present. Otherwise the
                    // result is "0,00", even when a booking exists.
                    if (buch != null && wg != null && zeitraum != null)
                    {
                        // The asset is cast to Wirtschaftsgut to read its acquisition date. Only
                        // dates are compared, and both fiscal-year bounds are inclusive. An asset
                        // acquired within the year reports that year's Zugang; one acquired
                        // earlier or later reports AHKUrspruenglich.
                        if (zeitraum.Beginndatum.Date <= ((Wirtschaftsgut)wg).Anschaffungsdatum.Date
                            && zeitraum.Endedatum.Date >= ((Wirtschaftsgut)wg).Anschaffungsdatum.Date)
                        {
                            return buch.Zugang.ToString("N2");
                        }
                        return buch.AHKUrspruenglich.ToString("N2");
                    }
                    return "0,00";
                }
            }

            public string AusserPlanAfA
            {
                get
                {
                    if (buch != null)
                        return buch.AusserPlanAfA.ToString("N2");
                    return "0,00";
                }
            }

            public string AfaKumMinusAfaAbgaengeWj
            {
                get
                {
                    // Subtracts the depreciation on this year's disposals from the cumulative
                    // depreciation, e.g. 5.000 − 300 gives "4.700,00".
                    if (buch != null)
                        return (buch.AfaKum - buch.AfaAbgaengeWj).ToString("N2");
                    return "0,00";
                }
            }

            public string LfdAfaPlusSAfaPlusAusserplAfaPlusAhkAbzug
            {
                get
                {
                    // Combines all four depreciation-like reductions of the year into one column
                    // value.
                    if (buch != null)
                        return
                            (buch.AfaLaufend + buch.SAfaLfd + buch.AusserPlanAfA + buch.AHKAbzugsbetrag).ToString("N2");
                    return "0,00";
                }
            }

            public string SAfaKumPlusAhkAbzug
            {
                get
                {
                    // Pairs the booked special depreciation, not SAfaKum, with the cost deduction.
                    if (buch != null)
                        return (buch.SonderafaGebucht + buch.AHKAbzugsbetrag).ToString("N2");
                    return "0,00";
                }
            }

            public string SAfaLfdPlusAhkAbzug
            {
                get
                {
                    if (buch != null)
                        return (buch.SAfaLfd + buch.AHKAbzugsbetrag).ToString("N2");
                    return "0,00";
                }
            }

            public string AfaKumVorjahr
            {
                get
                {
                    if (buch != null)
                        return buch.AfaKumVorjahr.ToString("N2");
                    return "0,00";
                }
            }

            public string AfaAbgaengeWj
            {
                get
                {
                    if (buch != null)
                        return buch.AfaAbgaengeWj.ToString("N2");
                    return "0,00";
                }
            }

            public string AfaKumEndeWJ
            {
                get
                {
                    // Rebuilds the year-end total from the prior-year total. Example: 4.000 +
                    // 1.000 + 0 + 500 + 0 − 300 − 200 gives "5.000,00". Write-ups reduce the total
                    // here.
                    if (buch != null)
                        return
                            (buch.AfaKumVorjahr + buch.AfaLaufend + buch.AHKAbzugsbetrag + buch.SAfaLfd +
                             buch.AusserPlanAfA - buch.AfaAbgaengeWj - buch.ZuschreibungenWj).ToString("N2");
                    return "0,00";
                }
            }

            public string AhkHistorischEndeWJAbgangWJ
            {
                get
                {
                    // Subtracts this year's historical disposals from the cost in the acquisition
                    // year, e.g. 10.000 − 2.500 gives "7.500,00".
                    if (buch != null)
                        return (buch.AhkImAnschaffungsjahr - buch.AhkHistAbgang).ToString("N2");
                    return "0,00";
                }
            }

            public string LfdAfaPlusAusserplAfa
            {
                get
                {
                    if (buch != null)
                        return (buch.AfaLaufend + buch.AusserPlanAfA).ToString("N2");
                    return "0,00";
                }
            }

            public string LfdSpalteAfaLBAufwandErloes
            {
                get
                {
                    if (buch != null)
                        return buch.AufwandErloes.ToString("N2");
                    return "0,00";
                }
            }

            public string LfdSpalteAfaLBAufwandErtrag
            {
                get
                {
                    // Despite the name, this reads the booking's GewinnVerlust value, not
                    // AufwandErloes.
                    if (buch != null)
                        return buch.GewinnVerlust.ToString("N2");
                    return "0,00";
                }
            }

            public string LfdSpalteAfaLBAufwandErtragDatum
            {
                get
                {
                    if (buch != null)
                    {
                        // Appends the partial/full disposal code after a space to the date. A
                        // missing date gives an empty string without the code.
                        if (buch.DtErloesErtrag > DateTime.MinValue)
                            return buch.DtErloesErtrag.ToString("dd.MM.yyyy") + " " + buch.TeilVollabgangKuerzel;
                    }
                    return string.Empty;
                }
            }

            public string LfdSpalteAfaAAfa
            {
                get
                {
                    if (buch != null)
                        return buch.AfaLfdAAfa.ToString("N2");
                    return "0,00";
                }
            }
        }

        /// <summary>
        /// Berechnungen für einen Bildausschnitt 
        /// </summary>
        internal class PixelBerechnungen
        {
            /// <summary>
            /// Shared by both conversions. It is set once per process and never refreshed, so later
            /// DPI changes are not picked up.
            /// </summary>
            private static int _dpiScreen;

            /// <summary>
            /// Runs once, before the first conversion call.
            /// </summary>
            static PixelBerechnungen()
            {
                _dpiScreen = 0;
                // A handle of IntPtr.Zero gives a Graphics object for the whole screen. It is
                // disposed right after DpiX is read, and the horizontal DPI is used for both
                // directions.
                using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                {
                    _dpiScreen = (int)graphics.DpiX;
                }
            }

            public static int PxToMm(double ValueInPixels)
            {
                // The screen DPI is passed on the pixel side. The result is rounded to whole
                // millimetres: at 96 DPI, 100 px is about 26.46 mm and becomes 26.
                return (int)Math.Round(C1.C1Preview.Utils.ConvertUnits(ValueInPixels, UnitTypeEnum.Pixel, UnitTypeEnum.Mm, _dpiScreen, 0));
            }

            public static int MmToPx(int lenghtInMm)
            {
                // At 96 DPI, 26 mm is about 98.27 px and becomes 98. A round trip from 100 px
                // therefore ends at 98 px, because rounding happens in both steps.
                return (int)Math.Round(C1.C1Preview.Utils.ConvertUnits(lenghtInMm, UnitTypeEnum.Mm, UnitTypeEnum.Pixel, 0, _dpiScreen));
            }

        }
    }
}
