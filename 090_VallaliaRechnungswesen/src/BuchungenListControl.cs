/*
 * These are helper types of a Windows Forms control that lists bookings in a C1FlexGrid.
 * EnumDisplay turns enum values into labelled entries for selection lists. MonatJahr is a
 * month/year value that also has a whole-year mode and an empty mode. Bilanzbuchungen collects the
 * bookings of checked grid rows. UStVAMinderungPruefung loads a booking through the control's
 * management and works out which UStVA-Minderung marking applies. It then posts the result through
 * an AsyncOperation to fill a context-menu item, and its click handler saves or deletes the
 * marking, clears the control's value cache and refreshes the grid.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Interfaces;
using Vallalia.Data;
using Vallalia.Data.Interfaces;
using Vallalia.Data.Rechnungswesen;
using Vallalia.Data.Stammdaten;
using Vallalia.Common.UI;
using Vallalia.Fibu.Payments.UI;
using Vallalia.Rechnungswesen.Lib;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.UStVA;
using DrariRia;

using Newtonsoft.Json;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Steuerelement zum Aufzeigen der bereits existierenden Buchungen
    /// </summary>
    public partial class BuchungenListControl : UserControl
    {
        #region Zwischenklassen
        /// <summary>
        /// Pairs an enum value with its display text; ToString returns only the text, so a list
        /// control bound to these objects shows the text.
        /// </summary>
        private sealed class EnumDisplay
        {
            /// <summary>
            /// The constructor is private, so instances come only from the static factory methods
            /// below.
            /// </summary>
            private EnumDisplay(Enum enumValue, string enumText)
            {
                EnumValue = enumValue;
                EnumText = enumText;
            }
            public Enum EnumValue { get; }
            public string EnumText { get; }
            public override string ToString() => EnumText;

            /// <summary>
            /// Lists every BuchungListeOrderBy value except those in exclude, labelled through
            /// DescriptiveEnumConverter; a null exclude keeps all values.
            /// </summary>
            internal static EnumDisplay[] GetBuchungListeOrderBy(IEnumerable<BuchungListeOrderBy> exclude)
            {
                DescriptiveEnumConverter dec = new DescriptiveEnumConverter(typeof(BuchungListeOrderBy));
                return Enum.GetValues(typeof(BuchungListeOrderBy))
                    .OfType<BuchungListeOrderBy>()
                    .Where(x => exclude == null || !exclude.Contains(x))
                    .Select(x => new EnumDisplay(x, dec.ConvertToString(x)))
                    .ToArray();
            }

            /// <summary>
            /// Returns two fixed entries, descending first; startWert is set to true so the caller
            /// can preselect the entry whose value is BooleanDefaultable.True, "Absteigend".
            /// </summary>
            internal static EnumDisplay[] GetBuchungListeOrderByDescending(out bool startWert)
            {
                startWert = true; // !!! AufAbsteigend
                return new EnumDisplay[] {
                    new EnumDisplay(BooleanDefaultable.True, "Absteigend"),
                    new EnumDisplay(BooleanDefaultable.False, "Aufsteigend"),
                };
            }

            internal static EnumDisplay[] GetBuchungListeQuellen()
            {
                DescriptiveEnumConverter dec = new DescriptiveEnumConverter(typeof(BuchungListeQuellen));
                return Enum.GetValues(typeof(BuchungListeQuellen))
                    .OfType<BuchungListeQuellen>()
                    .Select(x => new EnumDisplay(x, x == 0 ? "<Herkunft>" : dec.ConvertToString(x)))
                    .ToArray();
            }

            internal static EnumDisplay[] GetBuchungSearchDates(BuchungSearchDates? onlyThis)
            {
                DescriptiveEnumConverter dec = new DescriptiveEnumConverter(typeof(BuchungSearchDates));
                // With onlyThis set, the list has exactly that one entry, even if it is
                // Spezifisch; otherwise it has every value except Spezifisch.
                if (onlyThis != null)
                {
                    return new EnumDisplay[]
                    {
                        new EnumDisplay(onlyThis.Value, dec.ConvertToString(onlyThis.Value))
                    };
                }
                else
                {
                    return Enum.GetValues(typeof(BuchungSearchDates))
                        .OfType<BuchungSearchDates>()
                        .Where(x => x != BuchungSearchDates.Spezifisch)
                        .Select(x => new EnumDisplay(x, dec.ConvertToString(x)))
                        .ToArray();
                }
            }
        }

        /// <summary>
        /// Month 0 means the whole year, and year 0 with month 0 means empty. FirstDay, LastDay and
        /// ToString are cached in fields that both setters reset, so a changed value never returns
        /// a stale date or text.
        /// </summary>
        private struct MonatJahr : IComparable, IComparable<MonatJahr>, IEquatable<MonatJahr>
        {
            /// <summary>
            /// A never-assigned static struct, so it holds jahr 0 and monat 0 and IsEmpty is true.
            /// </summary>
            public static MonatJahr Empty;

            private int monat;
            private int jahr;
            [NonSerialized]
            private DateTime firstDay;
            [NonSerialized]
            private DateTime lastDay;
            [NonSerialized]
            private string toString;

            public MonatJahr(int jahr, int monat)
            {
                // A struct constructor must assign every field before it may call the property
                // setters; the setters then validate the arguments.
                this.jahr = 0;
                this.monat = 0;
                firstDay = DateTime.MinValue;
                lastDay = DateTime.MinValue;
                toString = null;
                Jahr = jahr;
                Monat = monat;
            }

            public int Jahr
            {
                get => jahr;
                set
                {
                    // Year 0 skips the range check so the empty value can be built; any other year
                    // outside 1900 to 2100 throws.
                    if (value != 0)
                    {
                        if (value < 1900 || value > 2100)
                            throw new ArgumentOutOfRangeException(nameof(Jahr), value, "Jahr muss zwischen 1900 und 2100 liegen");
                    }
                    jahr = value;
                    firstDay = DateTime.MinValue;
                    lastDay = DateTime.MinValue;
                    toString = null;
                }
            }

            public int Monat
            {
                get => monat;
                set
                {
                    // The range 0 to 12 includes 0 for the whole-year mode.
                    if (value < 0 || value > 12)
                        throw new ArgumentOutOfRangeException(nameof(Monat), value, "Monat muss zwischen 0 und 12 liegen.");
                    monat = value;
                    firstDay = DateTime.MinValue;
                    lastDay = DateTime.MinValue;
                    toString = null;
                }
            }

            public bool IsEmpty => jahr == 0 && monat == 0;

            public DateTime FirstDay
            {
                get
                {
                    if (IsEmpty) return DateTime.MinValue;
                    // DateTime.MinValue serves as "not yet computed"; for monat 0 the first day is
                    // 1 January.
                    if (firstDay == DateTime.MinValue)
                    {
                        if (monat == 0)
                        {
                            firstDay = new DateTime(jahr, 1, 1);
                        }
                        else
                        {
                            firstDay = new DateTime(jahr, monat, 1);
                        }
                    }
                    return firstDay;
                }
            }

            public DateTime LastDay
            {
                get
                {
                    if (IsEmpty) return DateTime.MinValue;
                    if (lastDay == DateTime.MinValue)
                    {
                        if (monat == 0)
                        {
                            lastDay = new DateTime(jahr, 12, 31);
                        }
                        else
                        {
                            // Example: jahr 2024, monat 2 gives 1 Feb 2024, plus one month is 1
                            // Mar 2024, minus one day is 29 Feb 2024, so leap years come out
                            // right.
                            lastDay = new DateTime(jahr, monat, 1).AddMonths(1).AddDays(-1);
                        }
                    }
                    return lastDay;
                }
            }

            public override string ToString()
            {
                if (toString == null)
                {
                    // Example texts: empty gives "<Monat>", (2024, 0) gives "2024", and (2024, 3)
                    // gives "03.2024".
                    if (IsEmpty)
                    {
                        toString = "<Monat>";
                    }
                    else if (monat == 0)
                    {
                        toString = jahr.ToString("0000");
                    }
                    else
                    {
                        toString = string.Format("{0}.{1}", monat.ToString("00"), jahr);
                    }
                }
                return toString;
            }

            #region Vergleiche
            public override bool Equals(object obj) => obj is MonatJahr && Equals((MonatJahr)obj);

            /// <summary>
            /// Example: 2024/3 gives 202403. Because monat is at most 12, distinct values never
            /// share this number.
            /// </summary>
            public override int GetHashCode() => (100 * jahr + monat).GetHashCode();

            public static bool operator ==(MonatJahr a, MonatJahr b) => a.jahr == b.jahr && a.monat == b.monat;
            public static bool operator !=(MonatJahr a, MonatJahr b) => !(a == b);

            /// <summary>
            /// Years compare first. Within the same year the whole-year value (monat 0) sorts after
            /// every month, so (2024, 12) &lt; (2024, 0), and two whole-year values are not less
            /// than each other.
            /// </summary>
            public static bool operator <(MonatJahr a, MonatJahr b)
            {
                if (a.jahr < b.jahr) return true;
                if (a.jahr == b.jahr)
                {
                    if (a.monat == 0) return false;
                    if (b.monat == 0) return true;
                    return a.monat < b.monat;
                }
                return false;
            }

            public static bool operator >(MonatJahr a, MonatJahr b) => b < a;

            /// <summary>
            /// Returns 0 on equality, -1 if this sorts before other, and otherwise 1.
            /// </summary>
            public int CompareTo(MonatJahr other)
            {
                if (this == other) return 0;
                if (this < other) return -1;
                return 1;
            }

            public int CompareTo(object obj)
            {
                // Anything that is not a MonatJahr, null included, throws ArgumentException
                // instead of returning an order.
                if (obj is MonatJahr)
                    return CompareTo((MonatJahr)obj);
                throw new ArgumentException("MonatJahr kann nur mit MonatJahr verglichen werden.");
            }

            public bool Equals(MonatJahr other) => jahr == other.jahr && monat == other.monat;
            #endregion Vergleiche
        }
        #endregion Zwischenklassen

        #region Bilanzbuchungen aus Grid holen
        /// <summary>
        /// Lazily yields, in grid row order, the UserData of each row whose check cell holds a
        /// boxed true and whose UserData is a BuchungBilanz; rows failing either test are skipped.
        /// </summary>
        private IEnumerable<BuchungBilanz> Bilanzbuchungen
        {
            get
            {
                foreach (Row row in listGrid.Rows)
                {
                    if(row[colCheck.Index] is bool b && b)
                    {
                        if (row.UserData is BuchungBilanz buchung)
                            yield return buchung;
                    }
                }
            }
        }
        #endregion  Bilanzbuchungen aus Grid holen

        #region Automatische UStVA-Minderungscheck im Kontextmenü
        /// <summary>
        /// The creator must set control, buchung and _ao before calling Pruefen; _ao carries the
        /// context that the results are posted back to.
        /// </summary>
        private sealed class UStVAMinderungPruefung
        {
            public BuchungenListControl control;
            public BuchungBilanz buchung;
            public AsyncOperation _ao;
            public UStVAMinderungPruefung()
            {
            }

            internal void Pruefen()
            {
                try
                {
                    int uStVAMinderungMoeglich = 0;
                    int uStVAMinderungGesetzt = 0;
                    UStVAMinderungKonten minderungFuer = default(UStVAMinderungKonten);
                    // The booking is reloaded by Id, so a missing, deleted or uncheckable booking
                    // leaves uStVAMinderungMoeglich at 0, and the menu item is then hidden.
                    BuchungBilanz buchCheck = control.management.LoadBuchung(buchung.Id);
                    if (buchCheck != null && !buchCheck.Geloescht && UStVAMinderungUtils.CanCheckUStVAMinderung(buchCheck))
                    {
                        uStVAMinderungMoeglich = control.management.IstUStVAMinderungMoeglich(buchCheck, out minderungFuer);
                        // The possible value is compared below with Kennz 37 and 50, so it also
                        // acts as the number of the one applicable marking; the set state is only
                        // queried when that number is not 0.
                        if (uStVAMinderungMoeglich != 0)
                        {
                            uStVAMinderungGesetzt = control.management.IstUStVAMinderungGesetzt(buchCheck.Id);
                        }
                    }
                    _ao.Post(_ =>
                    {
                        if (control.IsDisposed)
                            return;
                        // The menu's Tag acts as a token. If it no longer references this booking,
                        // the result is stale and dropped. Clearing it marks the check as
                        // finished.
                        if (!ReferenceEquals(control.ustvaMinderungStripMenu.Tag, buchung))
                            return;

                        control.ustvaMinderungStripMenu.Tag = null;
                        if (uStVAMinderungMoeglich == 0)
                        {
                            control.ustvaMinderungStripMenu.Visible = false;
                            control.ustvaMinderungStripMenu.Enabled = false;
                            return;
                        }
                        
                        control.ustvaMinderungStripMenu.Text = "UStVA-Minderung";
                        control.ustvaMinderungStripMenu.Enabled = true;
                        control.ustvaMinderungStripMenu.Visible = true;
                        foreach (var b in new[]{
                            (Kennz: 37, Text: "Markierung zu 'Minderung der abziehbaren VSt-Beträge' UStVA Kennz. 37"),
                            (Kennz: 50, Text: "Markierung zu 'Minderung der Bemessungsgrundlage' UStVA Kennz. 50")
                        })

                        {
                        
                            int kennz = b.Kennz;
                            string text = b.Text;
                            // An item is enabled only if its Kennz is the possible one, the
                            // booking has UStVAZeitraum 0, and any existing marking is neither
                            // cancelled nor a cancellation booking; Checked shows whether this
                            // Kennz is currently set.
                            bool enabled = ((BuchungBilanzBase)buchCheck).UStVAZeitraum == 0 && kennz == uStVAMinderungMoeglich &&
                                (null == buchCheck.UStVAMinderung || !(buchCheck.UStVAMinderung.IsStorniert || buchCheck.UStVAMinderung.IsStornobuchung));
                            control.ustvaMinderungStripMenu.DropDownItems.Add(new ToolStripMenuItem(text, null, (sender, e) => Ustva_Minderung_Click(sender, buchCheck, minderungFuer))
                            {
                                CheckOnClick = true,
                                Checked = uStVAMinderungGesetzt == kennz,
                                Tag = kennz,
                                Enabled = enabled,
                            });
                        }
                    }, null);
                }
                catch (Exception ex)
                {
                    // On any exception the same staleness and disposal checks apply; the menu item
                    // then shows an error text, is disabled, and the error is displayed for the
                    // control.
                    _ao.Post(_ =>
                    {
                        if (control.IsDisposed)
                            return;
                        if (!ReferenceEquals(control.ustvaMinderungStripMenu.Tag, buchung))
                            return;

                        control.ustvaMinderungStripMenu.Tag = null;
                        control.ustvaMinderungStripMenu.Text = "Fehler bei Prüfung UStVA-Minderung aufgetreten!";
                        control.ustvaMinderungStripMenu.Enabled = false;
                        ClientExceptionHelper.ShowError(control, ex);
                    }, null);
                }
            }

            /// <summary>
            /// Items use CheckOnClick, so Checked already holds the new state when this runs.
            /// Unchecked deletes the stored marking, and checked saves it with Kennz 37 or 50; any
            /// other Tag does nothing.
            /// </summary>
            private void Ustva_Minderung_Click(object sender, BuchungBilanz buchCheck, UStVAMinderungKonten minderungFuer)
            {
                if (!(sender is ToolStripMenuItem tsmi))
                    return;
                if (!(tsmi.Tag is int minderungKennz))
                    return;

                switch (minderungKennz)
                {
                    case 37:
                    case 50:
                        {
                            if (!tsmi.Checked)
                            {
                                control.management.LoeschenUStVAMinderung(buchCheck.Id);
                                buchCheck.UStVAMinderung = null;
                                buchung.UStVAMinderung = null;
                            }
                            else
                            {
                                control.management.SpeichernUStVAMinderung(buchCheck, minderungKennz, minderungFuer, 0L);
                                // Both the reloaded booking and the grid row's booking get the new
                                // marking, so the grid shows it after the refresh without loading
                                // again.
                                buchCheck.UStVAMinderung = new BuchungInfoUStVAMinderung(minderungKennz, minderungFuer, false, false, 0L);
                                buchung.UStVAMinderung = new BuchungInfoUStVAMinderung(minderungKennz, minderungFuer, false, false, 0L);
                            }
                            // Clearing werteCache before Refresh makes the grid recompute the row
                            // values instead of reusing cached ones.
                            control.werteCache?.Clear();
                            control.listGrid?.Refresh();
                            break;
                        }
                    
                }
            }
        }
        #endregion Automatische UStVA-Minderungscheck im Kontextmenü

        /// <summary>
        /// Kinds of booking list the control can show.
        /// </summary>
        public enum BuchungenListTyp
        {
            Bilanzbuchungen,
            Dauerbuchungen,
            Rechnungsabgrenzungen
        }
        
        /// <summary>
        /// Image kinds for grid cells; None is the first member and so has the value 0.
        /// </summary>
        private enum UmbImages
        {
            None,
            SbExport,
            Kommentar,
            Dokumente,
            MultiVerrechnung,
            FibuAusschluss,
            InfoBriefKommentar
        }
    }
}
