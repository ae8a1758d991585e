/*
 * Generic view-model for one field of a transfer document, holding a Title, visibility, read-only
 * state, a list of error texts and a value Wert. Wert is stored locally unless StammProperty is
 * set. In that case it is read and written by reflection on the property of that name on
 * StammObject, and writes may first go through the SetStammWert callback. A second item,
 * WertStammdaten, is the target of AssignItemValueToStamm, and CanAssignItemValuesToStamm tracks
 * whether that target is editable. Dependent properties are re-announced whenever a source
 * changes, and subscriptions to StammObject are added and removed through the interface methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Input;
using Vallalia;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels.Items
{
  public abstract class TransferDokumentItemModel<T> : INotifyPropertyChanged, ITransferDokumentItemModel
  {
    private string title;
    private bool isReadOnly;
    private bool isVisible;
    private T wert;
    private BaseObject stammObject;
    private string stammProperty;
    private bool stammObjectPropertyChangedIsAbo;
    private TransferDokumentItemModel<T> wertStammdaten;
    private readonly List<string> errorList;
    /// <summary>
    /// The default command copies this item's value to WertStammdaten via AssignItemValueToStamm.
    /// Items start visible.
    /// </summary>
    internal TransferDokumentItemModel()
    {
      this.errorList = new List<string>();
      this.Errors = new ReadOnlyCollection<string>(this.errorList);
      this.AssignItemValueToStammCommand = new DelegateCommand((Action<object>) (x => this.AssignItemValueToStamm()), (Predicate<object>) null);
      this.IsVisible = true;
    }

    /// <summary>
    /// Lets the caller supply the command action instead. A null action throws
    /// ArgumentNullException before any state is set.
    /// </summary>
    internal TransferDokumentItemModel(Action<object> assignItemValueToStammCommand)
    {
      if (assignItemValueToStammCommand == null)
        throw new ArgumentNullException(nameof (assignItemValueToStammCommand));
      this.errorList = new List<string>();
      this.Errors = new ReadOnlyCollection<string>(this.errorList);
      this.AssignItemValueToStammCommand = new DelegateCommand(assignItemValueToStammCommand, (Predicate<object>) null);
      this.IsVisible = true;
    }

    public string Title
    {
      get => this.title;
      internal set
      {
        if (!(this.title != value))
          return;
        this.title = value;
        this.OnPropertyChanged("Title");
      }
    }

    public virtual bool IsReadOnly
    {
      // An item bound to a StammProperty but with no StammObject yet counts as read-only, since
      // Wert has nothing to read or write.
      get => this.isReadOnly || !string.IsNullOrEmpty(this.StammProperty) && this.StammObject == null;
      internal set
      {
        if (this.isReadOnly == value)
          return;
        this.isReadOnly = value;
        this.OnPropertyChanged("IsReadOnly");
        this.OnPropertyChanged("CanAssignItemValuesToStamm");
      }
    }

    public bool IsVisible
    {
      get => this.isVisible;
      internal set
      {
        if (this.isVisible == value)
          return;
        this.isVisible = value;
        this.OnPropertyChanged("IsVisible");
      }
    }

    public virtual T Wert
    {
      get
      {
        // Without StammProperty, the local field is the value. Otherwise the value is fetched from
        // StammObject on each read, so the getter returns default(T) when the object or the
        // property is missing.
        if (string.IsNullOrEmpty(this.StammProperty))
          return this.wert;
        T value;
        this.GetStammValue(out value);
        return value;
      }
      set
      {
        if (string.IsNullOrEmpty(this.StammProperty))
        {
          // Equal values are ignored, so a set that changes nothing raises no notifications.
          if (EqualityComparer<T>.Default.Equals(this.wert, value))
            return;
          this.wert = value;
          this.OnPropertyChanged("Wert");
          this.OnPropertyChanged("CanAssignItemValuesToStamm");
        }
        else
        {
          // SetStammWert can take over the write. True means it handled the value and
          // notifications are raised. False means it declined and nothing is raised. Any other
          // result falls through to the reflection write below.
          if (this.SetStammWert != null)
          {
            BooleanDefaultable stammWert = this.SetStammWert((ITransferDokumentItemModel) this, value);
            switch (stammWert)
            {
              case BooleanDefaultable.True:
                this.OnPropertyChanged("Wert");
                this.OnPropertyChanged("CanAssignItemValuesToStamm");
                return;
              case BooleanDefaultable.False:
                return;
            }
          }
          this.SetStammValue(value, false);
          this.OnPropertyChanged("Wert");
          this.OnPropertyChanged("CanAssignItemValuesToStamm");
        }
      }
    }

    /// <summary>
    /// Reads StammProperty from StammObject by reflection. A null property value gives default(T)
    /// and true, and a value already of type T is cast. A BaseObject becomes its ToString text only
    /// when T is string. Anything else, including a missing or unreadable property, gives
    /// default(T) and false.
    /// </summary>
    private bool GetStammValue(out T value)
    {
      if (this.StammObject == null)
      {
        value = default (T);
        return false;
      }
      PropertyInfo property = this.StammObject.GetType().GetProperty(this.StammProperty);
      if (property == null || !property.CanRead)
      {
        value = default (T);
        return false;
      }
      object propertyValue = property.GetValue(this.StammObject, null);
      if (propertyValue == null)
      {
        value = default (T);
        return true;
      }
      if (propertyValue is T)
      {
        value = (T) propertyValue;
        return true;
      }
      if (!(propertyValue is BaseObject baseObject) || !(typeof (T) == typeof (string)))
      {
        value = default (T);
        return false;
      }
      object text = baseObject.ToString();
      value = (T) text;
      return true;
    }

    /// <summary>
    /// Writes only when the property's declared type is exactly T. For example, T = decimal?
    /// against a decimal property returns false without writing. With onlyCheckPossible true, it
    /// only reports whether the write would happen.
    /// </summary>
    private bool SetStammValue(T value, bool onlyCheckPossible)
    {
      if (this.StammObject == null)
        return false;
      PropertyInfo property = this.StammObject.GetType().GetProperty(this.StammProperty);
      if (property == null || !property.CanWrite)
        return false;
      if (property.PropertyType == typeof (T))
      {
        if ((object) value == null && (object) default (T) == null || (object) value != null && property.PropertyType == typeof (T))
        {
          if (!onlyCheckPossible)
            property.SetValue(this.StammObject, value, null);
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// False when no StammObject is set.
    /// </summary>
    public bool StammChanged => this.StammObject?.Changed ?? false;

    public string StammChangedTooltip { get; set; }

    internal virtual BaseObject StammObject
    {
      get => this.stammObject;
      set
      {
        if (this.stammObject == value)
          return;
        this.stammObject = value;
        this.OnPropertyChanged(nameof (StammObject));
        // Wert, IsReadOnly and StammChanged are all computed from StammObject, so each is
        // re-announced when it changes.
        this.OnPropertyChanged("Wert");
        this.OnPropertyChanged("IsReadOnly");
        this.OnPropertyChanged("StammChanged");
        this.OnPropertyChanged("CanAssignItemValuesToStamm");
      }
    }

    internal virtual string StammProperty
    {
      get => this.stammProperty;
      set
      {
        if (!(this.stammProperty != value))
          return;
        this.stammProperty = value;
        this.OnPropertyChanged(nameof (StammProperty));
      }
    }

    /// <summary>
    /// Optional hook that the Wert setter consults when StammProperty is set; the setter decides
    /// what to do from its result.
    /// </summary>
    internal Func<ITransferDokumentItemModel, T, BooleanDefaultable> SetStammWert { get; set; }

    public TransferDokumentItemModel<T> WertStammdaten
    {
      get => this.wertStammdaten;
      set
      {
        if (this.wertStammdaten == value)
          return;
        // Moves the handler from the old target to the new one, so only the current WertStammdaten
        // can trigger CanAssignItemValuesToStamm.
        if (this.wertStammdaten != null)
          this.wertStammdaten.PropertyChanged -= new PropertyChangedEventHandler(this.wertStammdaten_PropertyChanged);
        this.wertStammdaten = value;
        if (value != null)
          value.PropertyChanged += new PropertyChangedEventHandler(this.wertStammdaten_PropertyChanged);
        this.OnPropertyChanged("WertStammdaten");
        this.OnPropertyChanged("CanAssignItemValuesToStamm");
      }
    }

    ITransferDokumentItemModel ITransferDokumentItemModel.WertStamm => (ITransferDokumentItemModel) this.WertStammdaten;

    private void wertStammdaten_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only IsReadOnly changes on the target matter here, since CanAssignItemValuesToStamm
      // depends on the target's IsReadOnly.
      if (string.Equals(e.PropertyName, "IsReadOnly"))
        this.OnPropertyChanged("CanAssignItemValuesToStamm");
    }

    public virtual bool CanAssignItemValuesToStamm => this.WertStammdaten != null && !this.WertStammdaten.IsReadOnly;

    public ReadOnlyCollection<string> Errors { get; }

    public string ErrorsAsText { get; private set; }

    void ITransferDokumentItemModel.AddStammObjectPropertyChanged()
    {
      // The flag prevents subscribing twice. Remove detaches from whatever StammObject is current,
      // so it should run before StammObject is replaced.
      if (this.stammObjectPropertyChangedIsAbo || this.StammObject == null)
        return;
      ((INotifyPropertyChanged) this.StammObject).PropertyChanged += new PropertyChangedEventHandler(this.stammObject_PropertyChanged);
      this.stammObjectPropertyChangedIsAbo = true;
    }

    void ITransferDokumentItemModel.RemoveStammObjectPropertyChanged()
    {
      if (!this.stammObjectPropertyChangedIsAbo || this.StammObject == null)
        return;
      ((INotifyPropertyChanged) this.StammObject).PropertyChanged -= new PropertyChangedEventHandler(this.stammObject_PropertyChanged);
      this.stammObjectPropertyChangedIsAbo = false;
    }

    private void stammObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // A change to the bound property re-announces Wert, and a change to Changed re-announces
      // StammChanged. Other property names are ignored.
      if (!string.Equals(e.PropertyName, this.StammProperty))
      {
        if (!string.Equals(e.PropertyName, "Changed"))
          return;
        this.OnPropertyChanged("StammChanged");
      }
      else
        this.OnPropertyChanged("Wert");
    }

    void ITransferDokumentItemModel.AddError(string error)
    {
      // Duplicate texts are dropped. ErrorsAsText is rebuilt as all errors joined by line breaks,
      // so two errors give two lines.
      if (this.errorList.Contains(error))
        return;
      this.errorList.Add(error);
      this.ErrorsAsText = string.Join(Environment.NewLine, (IEnumerable<string>) this.errorList);
      this.OnPropertyChanged("Errors");
      this.OnPropertyChanged("ErrorsAsText");
    }

    void ITransferDokumentItemModel.ClearErrors()
    {
      // Clearing an empty list raises nothing; otherwise ErrorsAsText becomes null.
      if (this.errorList.Count <= 0)
        return;
      this.errorList.Clear();
      this.ErrorsAsText = null;
      this.OnPropertyChanged("Errors");
      this.OnPropertyChanged("ErrorsAsText");
    }

    public void AssignItemValueToStamm()
    {
      // Nothing happens without a target. The copy goes through the target's Wert setter, so the
      // value may end up in the target's StammObject.
      if (this.WertStammdaten == null)
        return;
      this.WertStammdaten.Wert = this.Wert;
    }

    public ICommand AssignItemValueToStammCommand { get; }

    public event PropertyChangedEventHandler PropertyChanged;

    protected internal virtual void OnPropertyChanged(string propertyName)
    {
      // Copies the handler to a local, so an unsubscribe between the null check and the call
      // cannot cause a null invocation.
      PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
      if (propertyChanged == null)
        return;
      propertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
