/*
 * Keeps a drive letter, the path found behind it (a network share name or a subst target) and that
 * path as the server sees it. TryResolve fills UNCPath from the drive type. Setting UNCPath clears
 * ResolvedPath, so the internal ResolvePath must run afterwards to fill it again. Changes to
 * DriveLetter and UNCPath raise PropertyChanged, while ResolvedPath changes silently.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ComponentModel;

using Vallalia.Net;
using IO = Vallalia.IO;

namespace Vallalia.Config
{
  [Serializable]
  [DebuggerDisplay("{DriveLetter} -> {UNCPath} -> {ResolvedPath}")]// NonFxCop:AvoidUncalledPrivateCodeRule
  public sealed class DriveMapping :
    INotifyPropertyChanged
  {
    #region propertychanged

    /// <summary>
    /// The handler list is left out of serialization, so after deserializing it is null until
    /// someone subscribes; OnPropertyChanged allows for that.
    /// </summary>
    [field: NonSerialized]// NonFxCop:CA1035 NonFxCop:CA1034
    public event PropertyChangedEventHandler PropertyChanged;
    #endregion

    #region ctor
    /// <summary>
    /// Goes through the DriveLetter setter, so a non-letter throws and 'c' is stored as 'C'.
    /// </summary>
    public DriveMapping(char driveLetter)
    {
      DriveLetter = driveLetter;
    }
    #endregion

    #region prop
    char driveLetter;
    [Description("Der Laufwerksbuchstabe")]
    public char DriveLetter
    {
      get { return driveLetter; }
      set
      {
        // The check uses the raw value, so setting 'c' while 'C' is stored still stores 'C' and
        // raises the event.
        if(value != driveLetter)
        {
          if(IsDriveLetter(value))
            driveLetter = char.ToUpperInvariant(value);
          else
            throw new ArgumentOutOfRangeException("value", value, "'" + value + "' ist kein gültiger Laufwerksbuchstabe.");
          OnPropertyChanged("DriveLetter");
        }
      }
    }

    string uncPath;
    [DisplayName("Pfad")]
    [Description("Der ermittelter Pfad aus dem Laufwerksbuchstaben")]
    public string UNCPath
    {
      get { return uncPath; }
      set 
      {
        if(uncPath != value)
        {
          uncPath = value;
          // Drops the old resolution, so it never describes a different UNCPath.
          resolvedPath = null;
          OnPropertyChanged("UNCPath");
        }
      }
    }

    string resolvedPath;
    [DisplayName("Aufgelöster Pfad")]
    [Description("Der aufgelöster Pfad auf dem Server, wie der Dienst darauf zugreift")]
    public string ResolvedPath
    {
      get { return resolvedPath; }
      // Raises no PropertyChanged, unlike the other setters.
      set { resolvedPath = value; }
    }
    #endregion

    #region methods
    public bool TryResolve()
    {
      DriveInfo info = new DriveInfo(DriveLetter.ToString());
      switch (info.DriveType)
      {
        case System.IO.DriveType.Network:
          // The argument is the letter plus a colon, such as "X:"; a null or empty result makes
          // this return false.
          UNCPath = IO.Path.GetUNCName(DriveLetter + ":");
          return !string.IsNullOrEmpty(UNCPath);
        case System.IO.DriveType.Unknown:
        case System.IO.DriveType.Removable:
        case System.IO.DriveType.Fixed:
        case System.IO.DriveType.Ram:
        case System.IO.DriveType.CDRom:
          // Goes through the UNCPath setter, so PropertyChanged is raised and ResolvedPath is reset.
          string substPath;
          bool isSubsted = IO.Path.IsSubstedDrive(DriveLetter, out substPath);
          UNCPath = substPath;
          return isSubsted;
        default:
          return false;
      }
    }

    /// <summary>
    /// Only ASCII letters count, so 'Ä' returns false.
    /// </summary>
    public static bool IsDriveLetter(char driveLetter)
    {
      return
        (driveLetter >= 'a' && driveLetter <= 'z') ||
        (driveLetter >= 'A' && driveLetter <= 'Z');
    }
    #endregion

    #region events
    private void OnPropertyChanged(string propertyName)
    {
      if(PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion

    #region internal
    internal void ResolvePath()
    {
      string path = this.UNCPath;
      // A null or empty UNCPath gives an empty ResolvedPath, not null.
      if (string.IsNullOrEmpty(path))
        resolvedPath = string.Empty;
      else if (path.StartsWith(@"\"))
      {
        try
        {
          // change UNC to local drive or unrelated UNC path (\\server\share -> C:\path)
          this.resolvedPath = NetworkHelper.GetLocalPathFromUniversalName(path);
          // If the helper finds no local path, the UNC path itself is kept.
          if(string.IsNullOrEmpty(this.resolvedPath))
            this.resolvedPath = path;
        }
        catch (Exception ex)
        {
          // Debug.Print only runs in DEBUG builds, so in release builds the failure just falls
          // back to the UNC path.
          Debug.Print("Can't get local target of {0}: {1}", path, ex.ToString());
          this.resolvedPath = path;
        }
      }
      else
        this.resolvedPath = path;
    }
    #endregion
  }
}
