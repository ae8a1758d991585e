/*
 * Extends Button so that, with IsAutoQuery set, a left click reaches normal Button handling only
 * after an earlier single click and a wait of at least 400 ms. WantSecondClick shows the armed
 * state, and _firstClicked holds the time of the last swallowed click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Vallalia.Common.Ui.Controls
{
  public class ButtonExt : Button
  {
    public static readonly DependencyProperty IsAutoQueryProperty =
      DependencyProperty.Register("IsAutoQuery", typeof(bool), typeof(ButtonExt), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
    public static readonly DependencyProperty WantSecondClickProperty =
      DependencyProperty.Register("WantSecondClick", typeof(bool), typeof(ButtonExt), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    private DateTime _firstClicked;
    static ButtonExt()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonExt), new FrameworkPropertyMetadata(typeof(ButtonExt)));
    }

    public ButtonExt()
    {
      HorizontalContentAlignment = HorizontalAlignment.Center;
    }

    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.Category("Apperance")]
    public bool IsAutoQuery
    {
      get => (bool)GetValue(IsAutoQueryProperty);
      set => SetValue(IsAutoQueryProperty, value);
    }

    [System.ComponentModel.Browsable(false)]
    public bool WantSecondClick
    {
      get => (bool)GetValue(WantSecondClickProperty);
      private set => SetValue(WantSecondClickProperty, value);
    }

    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      if (!IsAutoQuery)
      {
        base.OnMouseLeftButtonDown(e);
        return;
      }
      // Doppelklick wird ignoriert!!!!
      if (e.ClickCount > 1)
      {
        // A double click disarms the button, so the sequence starts over.
        WantSecondClick = false;
        e.Handled = true;
        return;
      }

      if (!WantSecondClick)
      {
        _firstClicked = DateTime.Now;
        WantSecondClick = true;
        e.Handled = true;
        return;
      }
      // A click within 400 ms of the last one is swallowed and restarts the wait, so clicks at 0,
      // 300 and 600 ms never trigger. A click 400 ms or more later triggers and disarms.
      if (DateTime.Now - _firstClicked < TimeSpan.FromMilliseconds(400))
      {
        _firstClicked = DateTime.Now;
        e.Handled = true;
        return;
      }

      base.OnMouseLeftButtonDown(e);
      WantSecondClick = false;
    }

    protected override void OnMouseLeave(MouseEventArgs e)
    {
      if (!IsAutoQuery)
      {
        base.OnMouseLeave(e);
        return;
      }
      // Leaving the button disarms it as well.
      WantSecondClick = false;
      base.OnMouseLeave(e);
    }
  }
}
