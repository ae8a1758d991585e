namespace Vallalia.Steuern
{
  using System;
  using System.ComponentModel;
  using Vallalia.Foundation;
  using Vallalia.BusinessObjects;
  using Vallalia.Steuern;
  using Vallalia;
  
  
  
  /// <summary>
  /// Wrappertyp fuer das Steuern/EStEAGewerbebetrieb EntityObjekt.
  /// </summary>
  [global::System.SerializableAttribute()]
  public class EStEAGewerbebetrieb : Vallalia.BaseObject
  {
    /// <summary>
    /// Privates Feld fuer MandantNummer.
    /// </summary>
    private int _mandantNummer;

    /// <summary>
    /// Privates Feld fuer Name.
    /// </summary>
    private string _name;

    /// <summary>
    /// Privates Feld fuer Anschrift.
    /// </summary>
    private string _anschrift;

    /// <summary>
    /// Privates Feld fuer Gewinn.
    /// </summary>
    private decimal _gewinn;

    /// <summary>
    /// Konstruktor.
    /// </summary>
    public EStEAGewerbebetrieb()
    {
    }

    /// <summary>
    /// Gets or sets the MandantNummer.
    /// </summary>
    [global::System.ComponentModel.DisplayNameAttribute("Mandantennummer")]
    [global::Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
    public virtual int MandantNummer
    {
      get
      {
        return this._mandantNummer;
      }
      set
      {
        // Only a real change marks the object dirty and notifies.
        if ((this._mandantNummer != value))
        {
          this._mandantNummer = value;
          this.Changed = true;
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("MandantNummer"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the Name.
    /// </summary>
    [global::System.ComponentModel.DisplayNameAttribute("Name")]
    public virtual string Name
    {
      get
      {
        return this._name;
      }
      set
      {
        if ((this._name != value))
        {
          this._name = value;
          this.Changed = true;
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Name"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the Anschrift.
    /// </summary>
    [global::System.ComponentModel.DisplayNameAttribute("Anschrift")]
    public virtual string Anschrift
    {
      get
      {
        return this._anschrift;
      }
      set
      {
        if ((this._anschrift != value))
        {
          this._anschrift = value;
          this.Changed = true;
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Anschrift"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the Gewinn.
    /// </summary>
    [global::System.ComponentModel.DisplayNameAttribute("Gewinn")]
    [global::Vallalia.ComponentModel.DisplayFormatAttribute("N0")]
    public virtual decimal Gewinn
    {
      get
      {
        return this._gewinn;
      }
      set
      {
        // Decimal comparison ignores scale: 100.0 and 100.00 count as equal, so no change is
        // raised.
        if ((this._gewinn != value))
        {
          this._gewinn = value;
          this.Changed = true;
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Gewinn"));
        }
      }
    }

    /// <summary>
    /// Gibt eine Zeichenfolgendarstellung des aktuellen Objekts zurück.
    /// </summary>
    /// <returns>Der Inhalt vom MandantenNummer</returns>
    public override string ToString()
    {
		// Only the client number is shown, so two businesses with the same number print
		// identically; an unset number prints as 0.
		return MandantNummer.ToString();
    }

    /// <summary>
    /// Implementiert eine Vergleichsfunktion zwischen Instanzen von EStEAGewerbebetrieb auf Basis der Properties.
    /// </summary>
    public static bool BaseObjectEquals(EStEAGewerbebetrieb x, EStEAGewerbebetrieb y)
    {
      // Null arguments throw instead of returning false.
      if ((x == null))
      {
        throw new global::System.ArgumentNullException("x");
      }
      if ((y == null))
      {
        throw new global::System.ArgumentNullException("y");
      }
      // Compares all four values; Name and Anschrift by string contents, Gewinn by decimal value
      // regardless of scale.
      return ((((x.MandantNummer == y.MandantNummer) 
                && (x.Name == y.Name)) 
                && (x.Anschrift == y.Anschrift)) 
                && (x.Gewinn == y.Gewinn));
    }
	}
}
