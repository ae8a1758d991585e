/*
 * Wraps a MandantEmpfangsvollmacht record for data binding: Person, Geloescht and the Steuerart
 * flags are read from and written to the wrapped record, and PropertyChanged is raised so bound
 * views refresh. Each Contains property toggles one flag and also announces
 * EmpfangsvollmachtenText, whose display text is built from those flags. IDataErrorInfo validation
 * checks that a person is set and that at least one Steuerart is chosen. It also checks that no
 * other entry in the shared Empfangsvollmachten collection holds the same flag. Changed and IsNew
 * are read straight from the wrapped record.
 */
using System;
using System.ComponentModel;
using System.Text;
using Vallalia;

namespace DrariRia
  {
  [Serializable]
  [System.Diagnostics.DebuggerDisplay("Empfangsvollmacht {CompleteName}")]
  public class Empfangsvollmacht : INotifyPropertyChanged, IDataErrorInfo
    {
    #region private fields
    private readonly Mandant mandant;
    private readonly MandantEmpfangsvollmacht empfangsvollmachtBase;
    /// <summary>
    /// Sibling entries scanned by the indexer for Steuerart flags used twice; if this instance is
    /// in the collection, the scan skips it by reference.
    /// </summary>
    private readonly Empfangsvollmachten empfangsvollmachten;
    #endregion private fields

    #region constructor
    /// <summary>
    /// The references are stored without checks, and nearly every member dereferences
    /// empfangsvollmachtBase, so it must not be null.
    /// </summary>
    public Empfangsvollmacht(Mandant mandant, MandantEmpfangsvollmacht empfangsvollmachtBase, Empfangsvollmachten empfangsvollmachten)
      {
      this.mandant = mandant;
      this.empfangsvollmachtBase = empfangsvollmachtBase;
      this.empfangsvollmachten = empfangsvollmachten;
      }
    #endregion constructor

    #region public properties
    public MandantEmpfangsvollmacht Base
      {
      get { return this.empfangsvollmachtBase; }
      }

    public NatuerlichePerson Person
    {
      get { return this.empfangsvollmachtBase.Person; }
      set
      {
        // Assigning the value already held raises no event.
        if (this.empfangsvollmachtBase.Person == value)
          return;

        this.empfangsvollmachtBase.Person = value;
        this.OnPropertyChanged("Person");
      }
    }

    public string CompleteName
      {
      // Formatting through "{0}" yields an empty string rather than null when no Person is set;
      // otherwise it uses the person's ToString.
      get { return String.Format("{0}", this.empfangsvollmachtBase.Person); }
      }

    public string EmpfangsvollmachtenText
    {
      get
      {
        string value = null;

        // Gewst
        if (this.ContainsGewSt)
        {
          value += Enum.GetName(typeof(EmpfangsvollmachtSteuerart), EmpfangsvollmachtSteuerart.GewSt) + ", ";
        }

        // Solmerex
        if (this.ContainsSolmerex)
        {
          value += Enum.GetName(typeof(EmpfangsvollmachtSteuerart), EmpfangsvollmachtSteuerart.SolmeRex) + ", ";
        }

        // Drops the trailing ", " from the last entry, so GewSt and SolmeRex give "GewSt, SolmeRex". With no
        // flags set the result stays null.
        if (!String.IsNullOrEmpty(value))
          value = value.Substring(0, value.Length - 2);

        return value;
      }
    }

    public bool ContainsGewSt
    {
      get
      {
        return this.empfangsvollmachtBase.Steuerart.HasFlag(EmpfangsvollmachtSteuerart.GewSt);
      }

      set
      {
        // The flag is only changed when it differs, but both notifications below still fire either
        // way. EmpfangsvollmachtenText is announced because its text derives from the flags.
        if (value && !this.empfangsvollmachtBase.Steuerart.HasFlag(EmpfangsvollmachtSteuerart.GewSt))
        {
          this.empfangsvollmachtBase.Steuerart |= EmpfangsvollmachtSteuerart.GewSt;
        }
        else if (!value && this.empfangsvollmachtBase.Steuerart.HasFlag(EmpfangsvollmachtSteuerart.GewSt))
        {
          this.empfangsvollmachtBase.Steuerart &= ~EmpfangsvollmachtSteuerart.GewSt;
        }

        this.OnPropertyChanged("ContainsGewSt");
        this.OnPropertyChanged("EmpfangsvollmachtenText");
      }
    }

    public bool ContainsSolmerex
    {
      get
      {
        return this.empfangsvollmachtBase.Steuerart.HasFlag(EmpfangsvollmachtSteuerart.SolmeRex);
      }

      set
      {
        // Same pattern as ContainsGewSt, for the SolmeRex flag.
        if (value && !this.empfangsvollmachtBase.Steuerart.HasFlag(EmpfangsvollmachtSteuerart.SolmeRex))
        {
          this.empfangsvollmachtBase.Steuerart |= EmpfangsvollmachtSteuerart.SolmeRex;
        }
        else if (!value && this.empfangsvollmachtBase.Steuerart.HasFlag(EmpfangsvollmachtSteuerart.SolmeRex))
        {
          this.empfangsvollmachtBase.Steuerart &= ~EmpfangsvollmachtSteuerart.SolmeRex;
        }

        this.OnPropertyChanged("ContainsSolmerex");
        this.OnPropertyChanged("EmpfangsvollmachtenText");
      }
    }

    public Boolean Changed
      {
      get
        {
        // Only the wrapped record's own Changed flag is consulted.
        if (this.Base.Changed)
          return true;

        return false;
        }
      }

    public Boolean Geloescht
      {
      get { return this.empfangsvollmachtBase.Geloescht; }
      set
        {
        if (this.empfangsvollmachtBase.Geloescht != value)
          {
          this.empfangsvollmachtBase.Geloescht = value;
          this.OnPropertyChanged("Geloescht");
          }
        }
      }


    public Boolean IsNew
      {
      // An Id of 0 is what marks the entry as new.
      get { return this.empfangsvollmachtBase.Id == 0; }
      }
    #endregion

    #region INotifyPropertyChanged Members
    [field: NonSerialized]
    public event PropertyChangedEventHandler PropertyChanged;
    protected virtual void OnPropertyChanged(String propertyName)
      {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
      }
    #endregion INotifyPropertyChanged Members

    #region IDataErrorInfo Members
    public string this[string columnName]
    {
      get
      {
        switch (columnName)
        {
          // CompleteName and Person share the same check, so the missing-person message appears on
          // whichever column is bound.
          case nameof(this.CompleteName):
          case nameof(this.Person):
            if (this.Person == null)
              return "Bitte hinterlegen Sie eine Person.";
            break;
          case nameof(this.EmpfangsvollmachtenText):
            // A Steuerart equal to Keine is rejected before the duplicate scan runs.
            if (this.empfangsvollmachtBase.Steuerart.Equals(EmpfangsvollmachtSteuerart.Keine))
              return "Bitte geben Sie mindestens eine Steuerart an.";

            string value = null;

            // One message is appended per other entry sharing a flag, with no separator. Example:
            // this entry and two others all hold GewSt, giving "GewSt wird mehrfach
            // verwendet.GewSt wird mehrfach verwendet.".
            foreach (Empfangsvollmacht empfangsvollmacht in this.empfangsvollmachten)
            {
              if (empfangsvollmacht != this)
              {
                if (this.empfangsvollmachtBase.Steuerart.HasFlag(EmpfangsvollmachtSteuerart.GewSt) && empfangsvollmacht.Base.Steuerart.HasFlag(EmpfangsvollmachtSteuerart.GewSt))
                  value += Enum.GetName(typeof(EmpfangsvollmachtSteuerart), EmpfangsvollmachtSteuerart.GewSt) + " wird mehrfach verwendet.";

                if (this.empfangsvollmachtBase.Steuerart.HasFlag(EmpfangsvollmachtSteuerart.SolmeRex) && empfangsvollmacht.Base.Steuerart.HasFlag(EmpfangsvollmachtSteuerart.SolmeRex))
                  value += Enum.GetName(typeof(EmpfangsvollmachtSteuerart), EmpfangsvollmachtSteuerart.SolmeRex) + " wird mehrfach verwendet.";
              }
            }

            if (!String.IsNullOrEmpty(value))
              return value;

            break;
        }

        // Null means no error; unknown column names also end here.
        return null;
      }
    }

    public string Error
    {
      get
      {
        StringBuilder retVal = new StringBuilder();
        // Only EmpfangsvollmachtenText is checked, so a missing Person shows through the indexer
        // but not in Error.
        string[] columns = new string[]
        {
          nameof(this.EmpfangsvollmachtenText),
        };

        foreach (string column in columns)
        {
          string error = ((IDataErrorInfo)this)[column];
          if (!string.IsNullOrEmpty(error))
            retVal.AppendLine(error);
        }

        // Trim removes the newline left by the last AppendLine, and the result is an empty string
        // when nothing failed.
        return retVal.ToString().Trim();
      }
    }
    #endregion IDataErrorInfo Members
  }
}
