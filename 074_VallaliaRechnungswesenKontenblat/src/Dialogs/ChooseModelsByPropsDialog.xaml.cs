/*
 * Dialog for entering the KontoVonBis text and a date span, which can be given as explicit
 * DatumVon/DatumBis dates or as a year from Jahre plus a month, quarter or whole-year entry from
 * Zeitraeume. Property-changed callbacks send each edit to SetVonBisByDatums or
 * SetVonBisByZeitraum, and each of those writes the other side. The shared _updating flag stops
 * those writes from echoing back. KontoVonBis is validated on every change, and the result drives
 * CanSave, which in turn gates the Return-key shortcut.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Vallalia.Common.OsTools.Collections;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Rechnungswesen.Kontenblatt.Data;
using Key = System.Windows.Input.Key;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Dialogs;

internal sealed partial class ChooseModelsByPropsDialog
{
    internal ChooseModelsByPropsDialog(Window owner, string title)
    {
        InitializeComponent();
        Owner = owner;
        Title = title;
    }

    public static readonly DependencyProperty CanSaveProperty = DependencyProperty.Register
        ("CanSave", typeof(bool), typeof(ChooseModelsByPropsDialog), new PropertyMetadata(false));

    /// <summary>
    /// Every change re-runs RangeDescription.Check on the new text; a null result counts as no
    /// error and enables CanSave.
    /// </summary>
    public static readonly DependencyProperty KontoVonBisProperty = DependencyProperty.Register
        ("KontoVonBis", typeof(string), typeof(ChooseModelsByPropsDialog),
            new PropertyMetadata(null, OnValueChanged));

    public static readonly DependencyProperty DatumVonProperty = DependencyProperty.Register
        ("DatumVon", typeof(DateTime?), typeof(ChooseModelsByPropsDialog),
            new PropertyMetadata(null, OnVonBisChanged));

    public static readonly DependencyProperty DatumBisProperty = DependencyProperty.Register
        ("DatumBis", typeof(DateTime?), typeof(ChooseModelsByPropsDialog),
            new PropertyMetadata(null, OnVonBisChanged));

    public static readonly DependencyProperty RangeErrorProperty = DependencyProperty.Register
        ("RangeError", typeof(string), typeof(ChooseModelsByPropsDialog), new PropertyMetadata(null));

    /// <summary>
    /// Default choices are twelve months, four quarters and a whole year, with null entries between
    /// the groups; lookups skip the nulls, and Last() is the whole-year entry used when no period
    /// is chosen.
    /// </summary>
    public static readonly DependencyProperty ZeitraeumeProperty = DependencyProperty.Register
        ("Zeitraeume", typeof(List<Zeitraum>), typeof(ChooseModelsByPropsDialog), new PropertyMetadata(
            new List<Zeitraum>
            {
                new ("Januar", 1),
                new ("Februar", 2),
                new ("März", 3),
                new ("April", 4),
                new ("Mai", 5),
                new ("Juni", 6),
                new ("Juli", 7),
                new ("August", 8),
                new ("September", 9),
                new ("Oktober", 10),
                new ("November", 11),
                new ("Dezember", 12),
                (Zeitraum)null,
                new ("1. Quartal", 1, 3),
                new ("2. Quartal", 4, 6),
                new ("3. Quartal", 7, 9),
                new ("4. Quartal", 10, 12),
                (Zeitraum)null,
                new ("Jahr", 1, 12)
            }));

    public static readonly DependencyProperty ZeitraumProperty = DependencyProperty.Register
        ("Zeitraum", typeof(Zeitraum), typeof(ChooseModelsByPropsDialog),
            new PropertyMetadata(null, OnZeitraumChanged));

    /// <summary>
    /// Year choices come from RangeEx, counting down by one from the current year while the value
    /// stays at or above four years earlier; SetVonBisByDatums accepts a date's year only if it is
    /// in this list.
    /// </summary>
    public static readonly DependencyProperty JahreProperty = DependencyProperty.Register
        ("Jahre", typeof(List<int>), typeof(ChooseModelsByPropsDialog),
            new PropertyMetadata(new List<int>(
                new RangeEx<int>(DateTime.Now.Year, DateTime.Now.Year - 4, 
                    (c, l) => c >= l, c => c - 1))));

    /// <summary>
    /// Defaults to the year at type initialization; a null Jahr is ignored by OnYearChanged.
    /// </summary>
    public static readonly DependencyProperty JahrProperty = DependencyProperty.Register
        ("Jahr", typeof(int?), typeof(ChooseModelsByPropsDialog),
            new PropertyMetadata(DateTime.Today.Year, OnYearChanged));

    private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not ChooseModelsByPropsDialog c)
        {
            return;
        }

        c.RangeError = RangeDescription.Check(c.KontoVonBis);
        c.CanSave = c.RangeError == null;
    }

    private static void OnVonBisChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not ChooseModelsByPropsDialog c)
        {
            return;
        }

        c.SetVonBisByDatums(c.DatumVon, c.DatumBis);
    }

    private static void OnZeitraumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // A cleared period changes nothing here, so the dates stay as they are; SetVonBisByDatums
        // clears Zeitraum this way when the dates match no entry.
        if (d is not ChooseModelsByPropsDialog c || c.Zeitraum == null)
        {
            return;
        }

        c.SetVonBisByZeitraum(c.Jahr, c.Zeitraum);
    }

    private static void OnYearChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not ChooseModelsByPropsDialog c || !c.Jahr.HasValue)
        {
            return;
        }

        // Zeitraum may be null here, in which case SetVonBisByZeitraum spans the whole year.
        c.SetVonBisByZeitraum(c.Jahr, c.Zeitraum);
    }

    /// <summary>
    /// Set while one sync method writes properties, so the callbacks those writes trigger return
    /// early instead of recomputing the side just edited; it is reset in finally even if SetValue
    /// throws.
    /// </summary>
    private bool _updating;
    
    private void SetVonBisByDatums(DateTime? dialogDatumVon, DateTime? dialogDatumBis)
    {
        if (_updating)
        {
            return;
        }

        try
        {
            _updating = true;
            if (dialogDatumVon == null || dialogDatumBis == null)
            {
                SetValue(JahrProperty, null);
                SetValue(ZeitraumProperty, null);
                return;
            }

            var von = dialogDatumVon.Value;
            var bis = dialogDatumBis.Value;
            // Only a span inside one listed year can map to a year/period pair; for example,
            // 2023-11-01 to 2024-01-31 clears both choices.
            if (von.Year != bis.Year || !Jahre.Contains(von.Year))
            {
                SetValue(JahrProperty, null);
                SetValue(ZeitraumProperty, null);
                return;
            }

            SetValue(JahrProperty, von.Year);
            // Picks the entry whose bounds equal both dates: 2023-04-01 and 2023-06-30 give "2.
            // Quartal", while 2023-04-15 to 2023-06-30 keeps Jahr 2023 but leaves Zeitraum null.
            SetValue(ZeitraumProperty,
                Zeitraeume.FirstOrDefault(z => z != null && z.Von(von.Year) == von && z.Bis(von.Year) == bis));
        }
        finally
        {
            _updating = false;
        }
    }

    private void SetVonBisByZeitraum(int? jahr, Zeitraum zeitraum)
    {
        if (_updating)
        {
            return;
        }

        try
        {
            _updating = true;
            // Without a year no dates can be built, so the dates are left unchanged.
            if (jahr == null)
            {
                return;
            }

            // With Jahr 2024 and "Februar" this yields 2024-02-01 and 2024-02-29; a null period
            // falls back to January 1 through December 31 and selects the whole-year entry.
            SetValue(DatumVonProperty, zeitraum?.Von(jahr.Value) ?? new DateTime(jahr.Value, 1, 1));
            SetValue(DatumBisProperty, zeitraum?.Bis(jahr.Value) ?? new DateTime(jahr.Value, 12, 31));
            SetValue(ZeitraumProperty, zeitraum ?? Zeitraeume.Last());
        }
        finally
        {
            _updating = false;
        }
    }

    private void Cancel_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }

    private void Ok_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
        Close();
    }

    protected override void OnPreviewKeyUp(System.Windows.Input.KeyEventArgs e)
    {
        // Releasing Return accepts the dialog only when the input is valid and focus is on a
        // ButtonExt.
        if (CanSave && System.Windows.Input.FocusManager.GetFocusedElement(this) is ButtonExt)
        {
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                Ok_Click(null, null);
            }
        }

        base.OnPreviewKeyUp(e);
    }

    public bool CanSave
    {
        get => (bool)GetValue(CanSaveProperty);
        set => SetValue(CanSaveProperty, value);
    }

    public string KontoVonBis
    {
        get => (string)GetValue(KontoVonBisProperty);
        set => SetValue(KontoVonBisProperty, value);
    }

    public DateTime? DatumVon
    {
        get => (DateTime?)GetValue(DatumVonProperty);
        set => SetValue(DatumVonProperty, value);
    }

    public DateTime? DatumBis
    {
        get => (DateTime?)GetValue(DatumBisProperty);
        set => SetValue(DatumBisProperty, value);
    }

    public string RangeError
    {
        get => (string)GetValue(RangeErrorProperty);
        set => SetValue(RangeErrorProperty, value);
    }

    public List<Zeitraum> Zeitraeume
    {
        get => (List<Zeitraum>)GetValue(ZeitraeumeProperty);
        set => SetValue(ZeitraeumeProperty, value);
    }

    public Zeitraum Zeitraum
    {
        get => (Zeitraum)GetValue(ZeitraumProperty);
        set => SetValue(ZeitraumProperty, value);
    }

    public List<int> Jahre
    {
        get => (List<int>)GetValue(JahreProperty);
        set => SetValue(JahreProperty, value);
    }

    public int? Jahr
    {
        get => (int?)GetValue(JahrProperty);
        set => SetValue(JahrProperty, value);
    }
}

/// <summary>
/// A named span of months within a year; it covers a single month when bisMonat is omitted.
/// </summary>
internal sealed class Zeitraum
{
    private readonly int _vonMonat;
    private readonly int _bisMonat;
        
    public Zeitraum(string name, int vonMonat, int? bisMonat = null)
    {
        Name = name;
        _vonMonat = vonMonat;
        _bisMonat = bisMonat ?? vonMonat;
    }

    public string Name { get; }

    public DateTime Von(int jahr)
    {
        return new DateTime(jahr, _vonMonat, 1);
    }

    public DateTime Bis(int jahr)
    {
        // Ends on the last day of the end month, so February follows leap years: 28 days in 2023,
        // 29 in 2024.
        return new DateTime(jahr, _bisMonat, DateTime.DaysInMonth(jahr, _bisMonat));
    }
}
