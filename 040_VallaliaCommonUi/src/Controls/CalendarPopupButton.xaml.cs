/*
 * Implements a button whose toggle, Toddler, opens a popup calendar bound to SelectedDate and
 * DisplayDate, both two-way by default. Quick buttons set SelectedDate to now plus a day offset
 * taken from their Tag. The mouse wheel pages DisplayDate in step with the calendar's mode.
 * Selection changes and popup closing are passed on as DateChanged and CalendarClosed, and focus
 * entering the calendar moves to an enclosing DatumTextBox.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Common.Ui.Controls
{
  /// <summary>
  /// Interaktionslogik für CalendarPopupButton.xaml
  /// </summary>
  [Description("Kalender Button mit aufklappbaren Kalender")]
  public sealed partial class CalendarPopupButton
  {
    public static readonly DependencyProperty SelectedDateProperty =
      DependencyProperty.Register("SelectedDate", typeof(DateTime?), typeof(CalendarPopupButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    /// <summary>
    /// The DateTime.Now default is taken once, when the property is registered, not for each
    /// instance.
    /// </summary>
    public static readonly DependencyProperty DisplayDateProperty =
      DependencyProperty.Register("DisplayDate", typeof(DateTime), typeof(CalendarPopupButton), new FrameworkPropertyMetadata(DateTime.Now, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public event SelectionChangedEventHandler DateChanged;
    public event EventHandler CalendarClosed;

    public CalendarPopupButton()
    {
      // The resource path is built from the lower-cased class name, so renaming the class means
      // renaming the XAML resource too.
      this.LoadXamlFromUri("/Vallalia;component/040_vallaliacommonui/src/controls/" + nameof(CalendarPopupButton).ToLower() + ".xaml");
    }

    /// <summary>
    /// Das ausgewählte Datum
    /// </summary>
    public DateTime? SelectedDate
    {
      get => (DateTime?)GetValue(SelectedDateProperty);
      set => SetValue(SelectedDateProperty, value);
    }

    /// <summary>
    /// Die zuerst angezeigte Kalenderseite
    /// </summary>
    public DateTime DisplayDate
    {
      get => (DateTime)GetValue(DisplayDateProperty);
      set => SetValue(DisplayDateProperty, value);
    }


    /// <summary>
    /// The default text and its date are built once at registration, so they show the day the type
    /// was initialised. The same holds for the four tooltips below, and setting the property
    /// replaces the text.
    /// </summary>
    public static readonly DependencyProperty ButtonM1WTooltipProperty =
      DependencyProperty.Register("ButtonM1WTooltip", typeof(string), typeof(CalendarPopupButton), new PropertyMetadata("Heute vor einer Woche: " + DateTime.Now.AddDays(-7).ToShortDateString()));
    /// <summary>
    /// Hilfetext wird dynamisch definiert, daher der Default-Value
    /// </summary>
    public string ButtonM1WTooltip
    {
      get => (string)GetValue(ButtonM1WTooltipProperty);
      set => SetValue(ButtonM1WTooltipProperty, value);
    }


    public static readonly DependencyProperty ButtonM1DTooltipProperty =
      DependencyProperty.Register("ButtonM1DTooltip", typeof(string), typeof(CalendarPopupButton), new PropertyMetadata("Gestern: " + DateTime.Now.AddDays(-1).ToShortDateString()));
    /// <summary>
    /// Hilfetext wird dynamisch definiert, daher der Default-Value
    /// </summary>
    public string ButtonM1DTooltip
    {
      get => (string)GetValue(ButtonM1DTooltipProperty);
      set => SetValue(ButtonM1DTooltipProperty, value);
    }

    public static readonly DependencyProperty ButtonHTooltipProperty =
      DependencyProperty.Register("ButtonHTooltip", typeof(string), typeof(CalendarPopupButton), new PropertyMetadata("Heute: " + DateTime.Now.ToShortDateString()));
    /// <summary>
    /// Hilfetext wird dynamisch definiert, daher der Default-Value
    /// </summary>
    public string ButtonHTooltip
    {
      get => (string)GetValue(ButtonHTooltipProperty);
      set => SetValue(ButtonHTooltipProperty, value);
    }

    public static readonly DependencyProperty ButtonP1DTooltipProperty =
      DependencyProperty.Register("ButtonP1DTooltip", typeof(string), typeof(CalendarPopupButton), new PropertyMetadata("Morgen: " + DateTime.Now.AddDays(1).ToShortDateString()));
    /// <summary>
    /// Hilfetext wird dynamisch definiert, daher der Default-Value
    /// </summary>
    public string ButtonP1DTooltip
    {
      get => (string)GetValue(ButtonP1DTooltipProperty);
      set => SetValue(ButtonP1DTooltipProperty, value);
    }

    public static readonly DependencyProperty ButtonP1WTooltipProperty =
      DependencyProperty.Register("ButtonP1WTooltip", typeof(string), typeof(CalendarPopupButton), new PropertyMetadata("Heute in einer Woche: " + DateTime.Now.AddDays(7).ToShortDateString()));
    /// <summary>
    /// Hilfetext wird dynamisch definiert, daher der Default-Value
    /// </summary>
    public string ButtonP1WTooltip
    {
      get => (string)GetValue(ButtonP1WTooltipProperty);
      set => SetValue(ButtonP1WTooltipProperty, value);
    }

    public static readonly DependencyProperty DisplayModeProperty =
      DependencyProperty.Register("DisplayMode", typeof(CalendarMode), typeof(CalendarPopupButton), new PropertyMetadata(CalendarMode.Month));

    /// <summary>
    /// Wechselt den Kalender wie ein Zahlenrade. z.B. Wenn Monateauswahl Rad dreht, dann wird ein Monat weiter geklappt
    /// </summary>
    public CalendarMode DisplayMode
    {
      get => (CalendarMode)GetValue(DisplayModeProperty);
      set => SetValue(DisplayModeProperty, value);
    }

    private void Calendar_OnSelectedDatesChanged(object sender, SelectionChangedEventArgs e)
    {
      // Passes the calendar's selection arguments through unchanged, so handlers see the added and
      // removed dates.
      DateChanged?.Invoke(this, e);
    }

    /// <summary>
    /// prüft ob der PopUp sichtbar ist
    /// </summary>
    public bool IsPopupOpen => Equals(Toddler.IsChecked, true);


    /// <summary>Closes the popup.</summary>
    public void ClosePopup()
    {
      // Unchecking the toggle closes the popup; IsPopupOpen reads the same flag.
      this.Toddler.IsChecked = false;
    }

    /// <summary>
    /// Schließt den Popup, sobald die Maus ihn verlässt
    /// </summary>
    private void Popup_OnMouseLeave(object sender, MouseEventArgs e)
    {
      Toddler.IsChecked = false;
    }

    private void Popup_Closed(object sender, EventArgs e)
    {
      CalendarClosed?.Invoke(this, e);
    }

    /// <summary>
    /// Schnellauswahl Datum
    /// </summary>
    private void QuickDayClicked(object sender, RoutedEventArgs e)
    {
      // Ignores senders that are not a ButtonExt and Tags that are not integer strings. A Tag of
      // "-7" selects a week ago, and DateTime.Now keeps the current time of day.
      if (!(sender is ButtonExt t))
      {
        return;
      }

      if (!int.TryParse(t.Tag as string, out var tg))
      {
        return;
      }

      SelectedDate = DateTime.Now.AddDays(tg);
    }

    /// <summary>
    /// Steps follow the inner Calendar's mode, not this control's DisplayMode: one month, one year
    /// or ten years. A negative Delta (wheel toward the user) moves forward and a positive one
    /// moves back, so Delta -120 in Decade mode adds ten years. Near DateTime.MinValue or MaxValue
    /// the date is pinned to that limit, and Century mode changes nothing.
    /// </summary>
    private void Calendar_OnMouseWheel(object sender, MouseWheelEventArgs e)
    {
      //Rad im gleichen Rythmus, wie im Kalender auch
      switch (Calendar.DisplayMode)
      {
        case CalendarMode.Month:
          if (e.Delta > 0)
          {
            if (DisplayDate < DateTime.MinValue.AddMonths(1))
            {
              DisplayDate = DateTime.MinValue;
              return;
            }
          }

          if (e.Delta < 0)
          {
            if (DisplayDate > DateTime.MaxValue.AddMonths(-1))
            {
              DisplayDate = DateTime.MaxValue;
              return;
            }
          }
          DisplayDate = DisplayDate.AddMonths(e.Delta < 0 ? 1 : -1);
          break;

        case CalendarMode.Year:
          if (e.Delta > 0)
          {
            if (DisplayDate < DateTime.MinValue.AddYears(1))
            {
              DisplayDate = DateTime.MinValue;
              return;
            }
          }
          if (e.Delta < 0)
          {
            if (DisplayDate > DateTime.MaxValue.AddYears(-1))
            {
              DisplayDate = DateTime.MaxValue;
              return;
            }
          }
          DisplayDate = DisplayDate.AddYears(e.Delta < 0 ? 1 : -1);
          break;

        case CalendarMode.Decade:
          if (e.Delta > 0)
          {
            if (DisplayDate < DateTime.MinValue.AddYears(10))
            {
              DisplayDate = DateTime.MinValue;
              return;
            }
          }

          if (e.Delta < 0)
          {
            if (DisplayDate > DateTime.MaxValue.AddYears(-10))
            {
              DisplayDate = DateTime.MaxValue;
              return;
            }
          }
          DisplayDate = DisplayDate.AddYears(e.Delta < 0 ? 10 : -10);
          break;
      }
    }

    private void Calendar_OnGotFocus(object sender, RoutedEventArgs e)
    {
      // Focus goes to the nearest DatumTextBox ancestor found by GetParent; if there is none, the
      // calendar keeps focus.
      this.GetParent<DatumTextBox>()?.Focus();
    }
  }
}
