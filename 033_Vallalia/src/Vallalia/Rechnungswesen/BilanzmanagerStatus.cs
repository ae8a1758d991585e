/*
 * Holds a status record that links a fiscal year (Wirtschaftsjahr) with an item and a status
 * value, and marks itself as changed with property-change notifications when these are set. The
 * fiscal year is kept both as an object reference and as a numeric id. Setting the reference also
 * sets the id. Setting an id that differs from a loaded reference drops that reference, so the id
 * then stands alone. SetWirtschaftsjahr lets internal code set both values without setting
 * Changed, and BaseObjectEquals compares records by id, item and status.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Vallalia.ApplicationServices;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen 
{
  [global::System.Serializable()]
	public class BilanzmanagerStatus : BaseObject 
  {
    
    private DrariRia.Wirtschaftsjahr _wirtschaftsjahr;
    
    private BilanzmgrStatusItem _item;
    
    private BilanzmgrStatus _status;
    
    private bool _wirtschaftsjahrLoaded = false;
    
    private Int64 _wirtschaftsjahrId = 0;

    public BilanzmanagerStatus() {
		}
    
    [OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
    [Required(true)]
    [DefaultValue(null)]
    public virtual DrariRia.Wirtschaftsjahr Wirtschaftsjahr
    {
      get
      {
        return _wirtschaftsjahr;
      }
      set
      {
        if (!ReferenceEquals(this._wirtschaftsjahr, value))
        {
          _wirtschaftsjahr = value;
          // A null reference stores id 0. Because _wirtschaftsjahr already holds value, the id
          // setter finds matching ids and does not clear the reference again.
          this.Changed = true; WirtschaftsjahrId = value == null ? 0 : value.Id; OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsjahr"));
        }
      }
    }
    
    public virtual BilanzmgrStatusItem Item {
      get {
        return this._item;
      }
      set {
        if ((this._item != value)) {
          this._item = value;
          this.Changed = true; OnPropertyChanged(new PropertyChangedEventArgs("Item")); 
        }
      }
    }
    
    public virtual BilanzmgrStatus Status {
      get {
        return this._status;
      }
      set {
        if ((this._status != value)) {
          this._status = value;
          this.Changed = true; OnPropertyChanged(new PropertyChangedEventArgs("Status")); 
        }
      }
    }

    [Browsable(false)]
    public bool WirtschaftsjahrLoaded {
      get
      {
        return this._wirtschaftsjahrLoaded;
      }
      set
      {
        this._wirtschaftsjahrLoaded = value;
      }
    }
    
    public virtual Int64 WirtschaftsjahrId
    {
      set
      {
        if (this._wirtschaftsjahrId != value)
        {
          this._wirtschaftsjahrId = value;
          this.OnPropertyChanged("WirtschaftsjahrId");
          this.Changed = true;
          // A loaded reference whose id differs from the new id is cleared. Setting
          // Wirtschaftsjahr to null runs this setter again with 0. For example, with reference id
          // 5 and new id 7, the id drops to 0 and is then restored to 7 below.
          if ( (this._wirtschaftsjahr != null) && (this._wirtschaftsjahr.Id != value) )
          {
            this.Wirtschaftsjahr = null;
            this._wirtschaftsjahrLoaded = false;
            this._wirtschaftsjahrId = value;
            this.OnPropertyChanged("WirtschaftsjahrId");
          }
        }
      }
      get
      {
          // A loaded reference takes precedence over the stored id.
          return this.Wirtschaftsjahr == null ? this._wirtschaftsjahrId : this.Wirtschaftsjahr.Id;
      }
    }
    
    /// <summary>
    /// Unlike the property setters, this does not set Changed, and it notifies only when asked.
    /// </summary>
    protected internal void SetWirtschaftsjahr(DrariRia.Wirtschaftsjahr value, bool raisePropertyChanged)
    {
      this._wirtschaftsjahr = value;
      if (value == null)
      {
        this._wirtschaftsjahrId = 0;
      }
      else
      {
        this._wirtschaftsjahrId = value.Id;
      }
      if (raisePropertyChanged)
      {
        this.OnPropertyChanged("Wirtschaftsjahr");
      }
    }
        
    public static bool BaseObjectEquals(BilanzmanagerStatus x, BilanzmanagerStatus y)
    {
      return BaseObjectEquals(x, y, true);
    }
    
    public static bool BaseObjectEquals(BilanzmanagerStatus x, BilanzmanagerStatus y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
    {
      // Both null, or the same instance, counts as equal. A property for which ignoreProperty
      // returns true is skipped.
      return (
      ReferenceEquals(x, y) ||
      x != null
      && y != null
			&& (ignoreProperty != null && ignoreProperty("WirtschaftsjahrId") || x.WirtschaftsjahrId == y.WirtschaftsjahrId)
			&& (ignoreProperty != null && ignoreProperty("Item") || x.Item == y.Item)
			&& (ignoreProperty != null && ignoreProperty("Status") || x.Status == y.Status)
      );
    }


    // user der den datensatz angelegt hat. darf nicht oeffentlich sein, darum kein set !
    public IDbUser ErstelltVonUser { get; internal set; }
    // im serverteil mit dem user, der speichert, gefuellt.
    public IDbUser GeandertVonUser { get; internal set; }
	}
}
