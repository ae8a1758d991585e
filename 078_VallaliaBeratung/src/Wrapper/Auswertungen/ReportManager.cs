/*
 * Wraps a report manager object from the report library and exposes loading reports, checking
 * settings and creating settings, with results wrapped as ReportBaseEx or ReportSettingsBase. One
 * constructor builds and owns a ManagerPool from the drive path, and the other borrows the
 * caller's pool. Dispose releases the wrapped object and only an owned pool. Each public method
 * looks up its reflected target by parameter types at call time. GetAssemblyLib and GetAssemblyUi
 * first try an assembly named "Vallalia" and, if that throws, fall back to loading a DLL from
 * disk. GetAssemblyLib supplies the library for every wrapper in this document.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using Vallalia.Config;
using Vallalia.IO;
using DrariRia;
using System.Windows.Forms;

namespace Vallalia.Beratung.Wrapper.Auswertungen
{
  [EditorBrowsable( EditorBrowsableState.Never )]
  public sealed class ReportManager : IDisposable
  {
    private IDisposable refObject = null;
    private Type refObjectType = null;

    private ManagerPool managerPool = null;
    private bool ownManagerPool = false;

    /// <summary>
    /// Owns the pool it creates here, so Dispose also disposes it.
    /// </summary>
    public ReportManager( string laufwerk )
    {
      if( string.IsNullOrEmpty( laufwerk ) )
        throw new ArgumentException( "Kein Zentrallaufwerk angegeben.", "laufwerk" );

      this.managerPool = new ManagerPool( laufwerk );
      this.ownManagerPool = true;
      this.InitRefObject();
    }

    /// <summary>
    /// Borrows the pool. Dispose leaves it open, and the caller must keep it alive while this
    /// instance is in use.
    /// </summary>
    public ReportManager( ManagerPool managerPool )
    {
      if( managerPool == null )
        throw new ArgumentNullException( "managerPool" );

      this.managerPool = managerPool;
      this.ownManagerPool = false;
      this.InitRefObject();
    }

    private void InitRefObject()
    {
      Assembly asm = GetAssemblyLib();
      this.refObjectType = asm.GetType( "Vallalia.Rechnungswesen.ReportManager" );
      // The reflected constructor takes the ManagerPool as its only argument.
      this.refObject = (IDisposable)Activator.CreateInstance( this.refObjectType, new object[] { managerPool } );
    }

    public Dictionary<long, ReportBaseEx> LoadReports()
    {
      Dictionary<long, ReportBaseEx> reports = new Dictionary<long, ReportBaseEx>();

      MethodInfo mi = this.refObjectType.GetMethod( "LoadReports", new Type[] { typeof( ArchivKennzeichnen ), typeof( IEnumerable<ReportTypes> ) } );

      // Kanzlei is queried first, then Vallalia, and both results are merged into one dictionary
      // keyed by report Id.
      foreach( ArchivKennzeichnen archivItem in new ArchivKennzeichnen[] { ArchivKennzeichnen.Kanzlei, ArchivKennzeichnen.Vallalia } )
      {
        // The result is read through the non-generic IDictionary, so its key and value types need
        // not be known here.
        IDictionary map = (IDictionary)mi.Invoke( this.refObject, new object[] { archivItem, new ReportTypes[] { } } );

        foreach( object val in map.Values )
        {
          ReportBaseEx report = new ReportBaseEx( val );
          // Dictionary.Add throws ArgumentException on a duplicate key. If both archives return a
          // report with Id 5, the second Add throws and no dictionary is returned.
          reports.Add( report.Id, report );
        }
      }

      return reports;
    }

    public ReportBaseEx LoadReport( Guid kennung )
    {
      MethodInfo mi = this.refObjectType.GetMethod( "LoadReport", new Type[] { typeof( Guid ) } );

      // A null result from the wrapped method becomes null here rather than an exception.
      object report = mi.Invoke( this.refObject, new object[] { kennung } );

      if( report != null )
        return new ReportBaseEx( report );

      return null;
    }

    #region CheckSettings

    /// <summary>Prüft die Einstellungen für Wirtschaftsjahr und Buchungstyp.</summary>
    /// <param name="settings">Einstellungen</param>
    /// <param name="wirtschaftsjahr">Wirtschaftsjahr</param>
    /// <param name="typ">Buchungstyp</param>
    public void CheckSettings( ReportSettingsBase settings, Wirtschaftsjahr wirtschaftsjahr, BuchungBilanzTypen typ )
    {
      if( settings == null )
        throw new ArgumentNullException( "settings" );

      if( wirtschaftsjahr == null )
        throw new ArgumentNullException( "wirtschaftsjahr" );

      MethodInfo mi = this.refObjectType.GetMethod( "CheckSettings", new Type[] { settings.RefObjectType, typeof( Wirtschaftsjahr ), typeof( BuchungBilanzTypen ) } );

      // Returns nothing; a failed check surfaces as a TargetInvocationException, because this
      // method does not unwrap it.
      mi.Invoke( this.refObject, new object[] { settings.RefObject, wirtschaftsjahr, typ } );
    }

    #endregion

    #region CreateSettings

    public ReportSettingsBase CreateSettings( ReportBaseEx report )
    {
      if( report == null )
        throw new ArgumentNullException( "report" );

      MethodInfo mi = this.refObjectType.GetMethod( "CreateSettings", new Type[] { report.RefObjectType } );

      // Invoked with a null target, which reflection accepts only for a static method.
      object settings = mi.Invoke( null, new object[] { report.RefObject } );

      if( settings != null )
        return new ReportSettingsBase( settings ); ;

      return null;
    }

    #endregion


    #region IDisposable Member

    public void Dispose()
    {
      this.Dispose( true );

      GC.SuppressFinalize( this );
    }

    /// <param name="disposing">
    /// [true: Objekt wird über Dispose angestossen, [false: Objekt wird über Garbagecollector gelöscht]
    /// </param>
    private void Dispose( bool disposing )
    {
      if( disposing )
      {
        if( this.refObject != null )
          this.refObject.Dispose();

        this.refObject = null;
        this.refObjectType = null;

        if( this.ownManagerPool && this.managerPool != null )
          this.managerPool.Dispose();
        this.managerPool = null;
      }
    }

    #endregion
    
    #region static GetAssembly...

    internal static Assembly GetAssemblyLib()
    {
      try
      {
        // the report classes are in the one library Vallalia of this build, not in Vallalia.AuswertungenLib
        return Assembly.Load( new AssemblyName( "Vallalia" ) );
      }
      catch
      {
        string path = string.Empty;

        // The startup path is compared case-insensitively: ...\bin\Debug uses the binaries folder,
        // while ...\bin\Release leaves path empty.
        if( Application.StartupPath.EndsWith( "debug", StringComparison.OrdinalIgnoreCase ) )
          path = System.IO.Path.Combine( IO.Path.GetVallaliaBinariesFolder(), "Vallalia.AuswertungenLib.dll" );

        // Also falls back to the local assembly directory when the debug-folder file does not
        // exist.
        if( string.IsNullOrEmpty( path ) || !File.Exists( path ) )
          path = System.IO.Path.Combine( Config.Winmenue.LocalAssemblyDir, "Vallalia.AuswertungenLib.dll" );

        // LoadFrom throws if the file is missing, and that exception reaches the caller.
        return Assembly.LoadFrom( path );
      }
    }

    /// <summary>
    /// Uses the same search order as GetAssemblyLib but looks for the UI DLL.
    /// </summary>
    internal static Assembly GetAssemblyUi()
    {
      try
      {
        // the report controls are in the one library Vallalia of this build, not in Vallalia.AuswertungenUI
        return Assembly.Load( new AssemblyName( "Vallalia" ) );
      }
      catch
      {
        string path = string.Empty;

        if( Application.StartupPath.EndsWith( "debug", StringComparison.OrdinalIgnoreCase ) )
          path = System.IO.Path.Combine( IO.Path.GetVallaliaBinariesFolder(), "Vallalia.AuswertungenUI.dll" );

        if( string.IsNullOrEmpty( path ) || !File.Exists( path ) )
          path = System.IO.Path.Combine( Config.Winmenue.LocalAssemblyDir, "Vallalia.AuswertungenUI.dll" );

        return Assembly.LoadFrom( path );
      }
    }

    #endregion
  }
}
