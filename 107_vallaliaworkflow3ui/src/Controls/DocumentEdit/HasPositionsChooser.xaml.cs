/*
 * Links a BelegPositionenVerwendung value two ways with an integer Value, a 1-based option index
 * whose meaning depends on which combination of the three Belegbuchung settings in the Ini is
 * active. The DataContext supplies an OptionsModel. Its Ini is watched through a weak
 * PropertyChanged subscription, and UpdateFromIni turns the three settings into one of Is123,
 * Is12, Is13 or Is23 and then derives Value from the enum. Changing the enum recomputes Value
 * through UpdateValue, and changing Value recomputes the enum through OnValueChanged. SetValueEx
 * writes only changed values, which ends the back-and-forth between the two callbacks.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using vallalia.workflow3.ui.Models;
using Vallalia;
using Vallalia.Common.Ui.Models;
#pragma warning disable 618

namespace vallalia.workflow3.ui.Controls.DocumentEdit
{
  sealed partial class HasPositionsChooser
  {
    public static readonly DependencyProperty Is123Property = DependencyProperty.Register(
      nameof(Is123), typeof(bool), typeof(HasPositionsChooser), new PropertyMetadata(default(bool)));
    public static readonly DependencyProperty Is12Property = DependencyProperty.Register(
      nameof(Is12), typeof(bool), typeof(HasPositionsChooser), new PropertyMetadata(default(bool)));
    public static readonly DependencyProperty Is13Property = DependencyProperty.Register(
      nameof(Is13), typeof(bool), typeof(HasPositionsChooser), new PropertyMetadata(default(bool)));
    public static readonly DependencyProperty Is23Property = DependencyProperty.Register(
      nameof(Is23), typeof(bool), typeof(HasPositionsChooser), new PropertyMetadata(default(bool)));

    /// <summary>
    /// Defaults to 1, the first option in every mode; each change runs OnValueChanged, which maps
    /// the index back onto the enum.
    /// </summary>
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
      nameof(Value), typeof(int), typeof(HasPositionsChooser), new PropertyMetadata(1, OnValueChanged));

      /// <summary>
      /// Registered as attached but used only through the instance accessor; the NaN default is
      /// what LengthConverter produces for "Auto", and the converter also lets XAML give a length
      /// with a unit.
      /// </summary>
      private static readonly DependencyProperty LabelWidthProperty = DependencyProperty.RegisterAttached(nameof(LabelWidth),
          typeof(double), typeof(HasPositionsChooser),
          new FrameworkPropertyMetadata(double.NaN) {DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged});

      [TypeConverterAttribute(typeof(LengthConverter))]
    public double LabelWidth
    {
      get => (double) GetValue(LabelWidthProperty);
      set => SetValue(LabelWidthProperty, value);
    }
    /// <summary>
    /// Binds two-way by default, so an enum value derived from Value flows back to the bound source
    /// without Mode=TwoWay.
    /// </summary>
    public static readonly DependencyProperty BelegPositionenVerwendungProperty = DependencyProperty.Register (
      nameof(BelegPositionenVerwendung), typeof(BelegPositionenVerwendung), typeof(HasPositionsChooser), new FrameworkPropertyMetadata(default(BelegPositionenVerwendung), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnBelegPositionenVerwendungChanged));

    public BelegPositionenVerwendung BelegPositionenVerwendung
    {
      get => (BelegPositionenVerwendung)GetValue(BelegPositionenVerwendungProperty);
      set => SetValueEx(BelegPositionenVerwendungProperty, value);
    }
    public bool Is123
    {
      get => (bool)GetValue(Is123Property);
      set => SetValueEx(Is123Property, value);
    }
    public bool Is12
    {
      get => (bool)GetValue(Is12Property);
      set => SetValueEx(Is12Property, value);
    }
    public bool Is13
    {
      get => (bool)GetValue(Is13Property);
      set => SetValueEx(Is13Property, value);
    }
    public bool Is23
    {
      get => (bool)GetValue(Is23Property);
      set => SetValueEx(Is23Property, value);
    }
    public int Value
    {
      get => (int)GetValue(ValueProperty);
      set => SetValueEx(ValueProperty, value);
    }

    private static void OnBelegPositionenVerwendungChanged(DependencyObject dependencyObject,
      DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
    {
      if (!(dependencyObject is HasPositionsChooser chooser)) return;
      UpdateValue(chooser);
    }

    /// <summary>
    /// Turns the enum into the option index for the active mode; at most one flag is true, so at
    /// most one branch writes. Example: with Is13, Positionen gives 2 and OhneDetails gives 1; with
    /// Is23, OhneDetails has no slot and falls to 1. With no flag set, Value is left alone.
    /// </summary>
    private static void UpdateValue (HasPositionsChooser chooser)
    {
      if (chooser.Is123) chooser.SetValueEx(ValueProperty, chooser.BelegPositionenVerwendung switch
      {
        BelegPositionenVerwendung.OhneDetails => 1,
        BelegPositionenVerwendung.Summenzeilen => 2,
        BelegPositionenVerwendung.Positionen => 3,
        _ => 1
      });

      if (chooser.Is12) chooser.SetValueEx(ValueProperty, chooser.BelegPositionenVerwendung switch
      {
        BelegPositionenVerwendung.OhneDetails => 1,
        BelegPositionenVerwendung.Summenzeilen => 2,
        _ => 1
      });

      if (chooser.Is13) chooser.SetValueEx(ValueProperty, chooser.BelegPositionenVerwendung switch
      {
        BelegPositionenVerwendung.OhneDetails => 1,
        BelegPositionenVerwendung.Positionen => 2,
        _ => 1
      });

      if (chooser.Is23) chooser.SetValueEx(ValueProperty, chooser.BelegPositionenVerwendung switch
      {
        BelegPositionenVerwendung.Summenzeilen => 1,
        BelegPositionenVerwendung.Positionen => 2,
        _ => 1
      });
    }

    /// <summary>
    /// Inverse of UpdateValue. Example: with Is23, 1 gives Summenzeilen and 2 gives Positionen, and
    /// an out-of-range index such as 3 gives OhneDetails. The write re-enters UpdateValue through
    /// the enum's callback, and the chain stops once both sides agree.
    /// </summary>
    private static void OnValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
    {
      if (!(dependencyObject is HasPositionsChooser chooser)) return;

      if (chooser.Is123) chooser.SetValueEx(BelegPositionenVerwendungProperty, chooser.Value switch
      {
        1 => BelegPositionenVerwendung.OhneDetails,
        2 => BelegPositionenVerwendung.Summenzeilen,
        3 => BelegPositionenVerwendung.Positionen,
        _ => BelegPositionenVerwendung.OhneDetails
      });
      if (chooser.Is12) chooser.SetValueEx(BelegPositionenVerwendungProperty, chooser.Value switch
      {
        1 => BelegPositionenVerwendung.OhneDetails,
        2 => BelegPositionenVerwendung.Summenzeilen,
        _ => BelegPositionenVerwendung.OhneDetails
      });

      if (chooser.Is13) chooser.SetValueEx(BelegPositionenVerwendungProperty, chooser.Value switch
      {
        1 => BelegPositionenVerwendung.OhneDetails,
        2 => BelegPositionenVerwendung.Positionen,
        _ => BelegPositionenVerwendung.OhneDetails
      });

      if (chooser.Is23) chooser.SetValueEx(BelegPositionenVerwendungProperty, chooser.Value switch
      {
        1 => BelegPositionenVerwendung.Summenzeilen,
        2 => BelegPositionenVerwendung.Positionen,
        _ => BelegPositionenVerwendung.OhneDetails
      });
    }
    
    /// <summary>
    /// The OptionsModel whose Ini is currently watched; set in OnDataContextChanged and read by
    /// UpdateFromIni.
    /// </summary>
    OptionsModel optionsModel;

    public HasPositionsChooser()
    {
      InitializeComponent();

      DataContextChanged += OnDataContextChanged;
    }
    
    void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // The context may be a WorkflowItemModel, which supplies its workflow's OptionsModel, or an
      // OptionsModel itself; anything else gives null.
      OptionsModel newValue = (DataContext as WorkflowItemModel)?.WorkflowModel.OptionsModel ?? DataContext as OptionsModel;
      // Unsubscribes from the previous Ini before switching; PropertyChangedEventManager holds the
      // listener weakly, so the Ini does not keep this control alive.
      if(optionsModel != null)
      {
        PropertyChangedEventManager.RemoveHandler(
          source: optionsModel.WorkflowModel.SystemModel.Ini,
          handler: OnIniPropertyChanged,
          propertyName: string.Empty);
      }
      // A null context leaves the control unsubscribed, with its flags and Value unchanged.
      if(newValue == null) return;
      optionsModel = newValue;
      // An empty property name subscribes to every change the Ini raises; OnIniPropertyChanged
      // filters them.
      PropertyChangedEventManager.AddHandler(
        source  : newValue.WorkflowModel.SystemModel.Ini,
        handler : OnIniPropertyChanged,
        propertyName: string.Empty);
      UpdateFromIni();
    }
    void UpdateFromIni()
    {
      Ini ini = optionsModel.SystemModel.Ini;
      // Each flag matches exactly one combination of the three settings, so at most one is true;
      // with fewer than two settings on, all four are false.
      SetValueEx(Is123Property, ini.BelegbuchungOhnePositionen && ini.BelegbuchungMitSummenzeilen && ini.BelegbuchungMitPositionszeilen);
      SetValueEx(Is12Property , ini.BelegbuchungOhnePositionen && ini.BelegbuchungMitSummenzeilen && !ini.BelegbuchungMitPositionszeilen);
      SetValueEx(Is13Property , ini.BelegbuchungOhnePositionen && !ini.BelegbuchungMitSummenzeilen && ini.BelegbuchungMitPositionszeilen);
      SetValueEx(Is23Property , !ini.BelegbuchungOhnePositionen && ini.BelegbuchungMitSummenzeilen && ini.BelegbuchungMitPositionszeilen);
      // Only the three-option mode allows index 3. Example: going from Is123 with Value 3
      // (Positionen) to Is12 clamps Value to 2, and OnValueChanged turns that into Summenzeilen.
      if (!Is123)
      {
        SetValueEx(ValueProperty, Math.Min(Value, 2));
      }
      UpdateValue(this);
    }

    void OnIniPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case nameof(Ini.BelegbuchungOhnePositionen):
        case nameof(Ini.BelegbuchungMitSummenzeilen):
        case nameof(Ini.BelegbuchungMitPositionszeilen):
        // A null name means any property may have changed, so the flags are read again; names of
        // other properties are ignored.
        case null:
          UpdateFromIni();
          break;
      }
    }
    
    /// <summary>
    /// The values arrive boxed, and Equals compares a boxed int, bool or enum by value, so writing
    /// an equal value raises no change callback.
    /// </summary>
    void SetValueEx(DependencyProperty dependencyProperty, object value)
    {
      if(!Equals(GetValue(dependencyProperty), value))
      {
        SetValue(dependencyProperty, value);
      }
    }
  }
}
