/*
 * Implements a right-aligned entry box for nullable decimal amounts on top of ValueTextBox, with
 * an optional debit/credit marker in SollHaben. Each edit is checked by TestText, accepted text
 * becomes Value in ParseValue, pasted text goes through TestClipboard and keys through TestKey.
 * While the box has no focus, any change to Value, SollHaben or IncludeSollHaben rewrites Text
 * with Formatted. AccountingDecimals decides whether digits typed without a decimal separator
 * count as cents.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Globalization;

using Vallalia.Common.Ui.Utils;
using Vallalia.Common.Ui.Models;

namespace Vallalia.Common.Ui.Controls
{
  /// <summary>
  /// Betragseingabe
  /// Wenn SollHaben mit im Spiel ist dann:
  /// Eingabe von '+' setzt SollHaben auf Haben
  /// Eingabe von '\n' setzt SollHaben auf Soll (wird direkt verwendet)
  /// </summary>
  public sealed class BetragTextBox : ValueTextBox<decimal?>
  {

    /// <summary>
    /// Null lets the shared CommonOptionsModel setting BuchhalterischeDezimalstellen decide; true
    /// or false overrides it for this box in both ParseValue and UnFormatted.
    /// </summary>
    public static readonly DependencyProperty AccountingDecimalsProperty =
      DependencyProperty.Register("AccountingDecimals", typeof(bool?), typeof(BetragTextBox), new PropertyMetadata(null));

    /// <summary>
    /// Only read in TestKey: with a value present, a plus key executes this command with the
    /// current text instead of making the amount positive.
    /// </summary>
    public static readonly DependencyProperty CalcCommandProperty =
      DependencyProperty.Register("CalcCommand", typeof(ICommand), typeof(BetragTextBox));

    public static readonly DependencyProperty IncludeSollHabenProperty =
      DependencyProperty.Register("IncludeSollHaben", typeof(bool), typeof(BetragTextBox), new PropertyMetadata(false, (o, args) =>
      {
        var t = o as BetragTextBox;
        if (t == null)
        {
          return;
        }
        // Switching on gives an unset marker the default Soll, and switching off clears it to
        // Unbekannt. Clearing to Unbekannt does not switch IncludeSollHaben back on, so the two
        // callbacks do not loop.
        if (t.IncludeSollHaben)
        {
          if (t.SollHaben == SollHabenKennzeichen.Unbekannt)
          {
            t.SetValue(SollHabenProperty, SollHabenKennzeichen.Soll);
          }
        }
        else
        {
          t.SetValue(SollHabenProperty, SollHabenKennzeichen.Unbekannt);
        }
        // Text is only refreshed without focus, so the text the user is typing is not replaced.
        if (!t.HasFocus)
        {
          t.Text = t.Formatted();
        }
      }));

    public static readonly DependencyProperty SollHabenProperty =
      DependencyProperty.Register("SollHaben", typeof(SollHabenKennzeichen), typeof(BetragTextBox), new FrameworkPropertyMetadata(SollHabenKennzeichen.Unbekannt, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (o, args) =>
      {
        var t = o as BetragTextBox;
        if (t == null)
        {
          return;
        }
        // Any concrete marker turns IncludeSollHaben on. For example, binding Haben sets it to
        // true, and that callback keeps Haben because it only replaces Unbekannt.
        if (t.SollHaben != SollHabenKennzeichen.Unbekannt)
        {
          t.SetValue(IncludeSollHabenProperty, true);
        }
        if (!t.HasFocus)
        {
          t.Text = t.Formatted();
        }
      }));

    /// <summary>
    /// Feste nachkommastellenanzahl
    /// </summary>
    public bool? AccountingDecimals
    {
      get => (bool?)GetValue(AccountingDecimalsProperty);
      set => SetValue(AccountingDecimalsProperty, value);
    }

    /// <summary>
    /// Eine Prüfung für das aktuelle Fenster
    /// </summary>
    public ICommand CalcCommand
    {
      private get => (ICommand)GetValue(CalcCommandProperty);
      set => SetValue(CalcCommandProperty, value);
    }


    /// <summary>
    /// Soll / Haben beachten
    /// </summary>
    public bool IncludeSollHaben
    {
      get => (bool)GetValue(IncludeSollHabenProperty);
      set => SetValue(IncludeSollHabenProperty, value);
    }

    /// <summary>
    /// Soll Haben Kennzeichen
    /// </summary>
    public SollHabenKennzeichen SollHaben
    {
      get => (SollHabenKennzeichen)GetValue(SollHabenProperty);
      set => SetValue(SollHabenProperty, value);
    }


    public BetragTextBox()
    {
      SetValue(TextAlignmentProperty, TextAlignment.Right);
    }

    /// <summary>
    /// Decides what an emptied box means. It reads the bound source property by reflection and
    /// returns 0 when it holds a double, decimal, float, long, int or short, and null otherwise,
    /// including a nullable property holding null.
    /// </summary>
    private decimal? GetDefaultValue()
    {
      var be = GetBindingExpression(ValueProperty);
      var o = be?.ResolvedSource;
      if (o == null)
      {
        return null;
      }

      var pn = be.ResolvedSourcePropertyName;
      if (string.IsNullOrWhiteSpace(pn))
      {
        return null;
      }
      var pv = o.GetType().GetProperty(pn)?.GetValue(o);
      return pv is double || pv is decimal || pv is float || pv is long || pv is int || pv is short
        ? 0
        : (decimal?)null;
    }

    protected override void ParseValue(string text)
    {
      // Empty text, a lone minus and a lone decimal separator count as valid and take the value
      // from GetDefaultValue.
      if (string.IsNullOrEmpty(text))
      {
        IsValueValid = true;
        Value = GetDefaultValue();
        return;
      }
      if (IncludeSollHaben)
      {
        // A trailing S or H is only stripped here, so "12,50 H" becomes "12,50"; typing does not
        // change the marker.
        if (text.EndsWith("s", StringComparison.InvariantCultureIgnoreCase) || text.EndsWith("h", StringComparison.InvariantCultureIgnoreCase))
        {
          text = text.Substring(0, text.Length - 1).TrimEnd();
        }
      }

      if (text == "-")
      {
        IsValueValid = true;
        Value = GetDefaultValue();
        return;
      }

      if (text == CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator)
      {
        IsValueValid = true;
        Value = GetDefaultValue();
        return;
      }

      //Wer kann, der darf! Buchhalterische Sicht
      if (AccountingDecimals ?? CommonOptionsModel.Instance.BuchhalterischeDezimalstellen)
      {
        // Text without the separator is read as cents. Under a comma culture "1234" gives 12.34,
        // and "12,34" stays 12.34.
        if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture.NumberFormat, out var d))
        {
          Value = text.Contains(CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator) ? d : d / 100M;
          IsValueValid = true;
        }
        else
        {
          IsValueValid = false;
        }
        return;
      }
      if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture.NumberFormat, out var x))
      {
        IsValueValid = true;
        Value = x;
        return;
      }
      IsValueValid = false;
    }

    protected override decimal? CoerceValue(decimal? baseValue)
    {
      //nur freigeben!
      return baseValue;
    }

    protected override void ValueChanged(DependencyPropertyChangedEventArgs eventArgs, decimal? oldValue,
      decimal? newValue)
    {
      if (!HasFocus)
      {
        Text = Formatted();
      }
    }

    /// <summary>
    /// Returns null for text that is not a number. With markers on, a trailing S or H after another
    /// character picks the marker: "100 H" yields 100 and Haben, and a plain number sets Soll. The
    /// marker is written only after parsing succeeds.
    /// </summary>
    protected override decimal? TestClipboard(string text)
    {

      if (string.IsNullOrEmpty(text))
      {
        return null;
      }

      var soll = SollHabenKennzeichen.Soll;
      if (text.Length > 1 && IncludeSollHaben)
      {
        if (text.EndsWith("H", StringComparison.InvariantCultureIgnoreCase) || text.EndsWith("S", StringComparison.InvariantCultureIgnoreCase))
        {
          soll = text.ToLowerInvariant().Last() == 's' ? SollHabenKennzeichen.Soll : SollHabenKennzeichen.Haben;
          text = text.Remove(text.Length - 1).Trim();
        }
      }

      if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture.NumberFormat, out var d))
      {
        return null;
      }

      if (IncludeSollHaben)
      {
        SetValue(SollHabenProperty, soll);
      }

      return d;
    }

    protected override bool TestKey(Key key, string text, int selectionStart, int selectionLength)
    {

      if (IncludeSollHaben)
      {
        // With markers on, plus sets Haben and, after a 5 ms Dispatcher.Delay, sends a Return
        // key-up through Utilities.Send; Return sets Soll.
        if (key == Key.Add || key == Key.OemPlus)
        {
          SetValue(SollHabenProperty, SollHabenKennzeichen.Haben);
          Dispatcher.Delay(TimeSpan.FromMilliseconds(5), () =>
          {
            Utils.Utilities.Send(Key.Return, UIElement.KeyUpEvent);
          });
          return false;
        }
        if (key == Key.Return || key == Key.Return)
        {
          SetValue(SollHabenProperty, SollHabenKennzeichen.Soll);
          return false;
        }
      }

      if (!Value.HasValue)
      {
        return true;
      }

      switch (key)
      {
        case Key.Add:
        case Key.OemPlus:
          // Without CalcCommand and without markers, plus makes the amount positive, so -15.00
          // becomes 15.00.
          if (CalcCommand == null)
          {
            if (!IncludeSollHaben)
            {
              //Add(s+) macht kein Betrag 'minus'
              Value = Math.Abs(Value.Value);
            }
          }
          else
          {
            CalcCommand.Execute(text);
          }
          return false;
      }
      return true;
    }

    /// <summary>
    /// Builds the text the edit would produce: it removes length characters from start and inserts
    /// newText there. For example, "12" with start 2 and ",5" gives "12,5". A lone minus or
    /// separator passes so that a number can begin with it.
    /// </summary>
    protected override bool TestText(string text, string newText, int start, int length)
    {
      if (string.IsNullOrWhiteSpace(text) && newText == CultureInfo.CurrentCulture.NumberFormat.NegativeSign)
      {
        //sonst kommt Exceltext ins Feld, z.B. "-123456";
        return true;
      }

      var target = text ?? "";

      if (length > 0)
      {
        target = target.Remove(start, length);
      }

      target = target.Insert(start, newText);

      return target == "-"
      || target == CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator
             || decimal.TryParse(target, NumberStyles.Number, CultureInfo.CurrentCulture.NumberFormat, out _);
    }


    protected override string Formatted()
    {
      // N2 groups and rounds to two places in the current culture, so 1234.5 gives "1.234,50"
      // under de-DE. With markers on, a space plus H or S follows; Unbekannt leaves only the
      // space.
      return Value.HasValue ? Value.Value.ToString("N2") + (IncludeSollHaben ? " " + (SollHaben == 0 ? "" : SollHaben == SollHabenKennzeichen.Haben ? "H" : "S") : "") : string.Empty;
    }

    protected override string UnFormatted()
    {
      // Accounting mode gives the amount times 100 with no decimals: 12.34 becomes "1234", which
      // ParseValue reads back as 12.34. Otherwise the text shows up to ten decimals without
      // trailing zeros, and read-only boxes show the formatted text.
      return !IsReadOnly ? Value is null ? string.Empty : AccountingDecimals ?? CommonOptionsModel.Instance.BuchhalterischeDezimalstellen ? (Value.Value * 100M).ToString("F0") : Value.Value.ToString("0.##########") : Formatted();
    }

    /// <summary>
    /// Unbekannt is 0, which Formatted tests for directly.
    /// </summary>
    [Description("Soll / Haben Kennzeichen")]
    public enum SollHabenKennzeichen
    {
      [Description("")]
      Unbekannt = 0,
      [Description("S")]
      Soll = 1,
      [Description("H")]
      Haben = 2
    }
  }
}
