/*
 * Wraps a report-calculation object that is created by reflection from the assembly returned by
 * ReportManager.GetAssemblyLib, and forwards the Programm setting and CalculateReport calls to it.
 * The constructor builds a ManagerPool and a VallaliaConnectionPool from the drive path when none
 * is passed, and remembers which ones it built. It hands the pools in use to the wrapped object.
 * Programm maps between BausteinProgramme and the reflected enum's "Bericht" and "Default" fields.
 * Dispose releases the wrapped object and only the pools this instance created.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Vallalia.Config;
using Vallalia.Data;
using DrariRia;

namespace Vallalia.Beratung.Wrapper.Auswertungen
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public sealed class ReportDataManager : IDisposable
  {
    /// <summary>
    /// Held as IDisposable so Dispose can release it without reflection; every other call goes
    /// through refObjectType.
    /// </summary>
    private IDisposable refObject = null;
    private Type refObjectType = null;
    /// <summary>
    /// Cached once in InitRefObject and read on every get or set of Programm.
    /// </summary>
    private Type refEnumReportProgrammeType = null;
    private PropertyInfo refPropProgramm = null;

    private ManagerPool managerPool = null;
    /// <summary>
    /// True only when the constructor built the pool itself; Dispose checks it so that a caller's
    /// pool is left open.
    /// </summary>
    private bool ownManagerPool = false;

    private VallaliaConnectionPool connectionPool = null;
    private bool ownConnectionPool = false;

    /// <summary>
    /// Passes null for both pools, so the full constructor creates and owns new ones built from
    /// laufwerk.
    /// </summary>
    public ReportDataManager( string laufwerk, float dpi )
      : this( laufwerk, dpi, null, null )
    { }

    public ReportDataManager( string laufwerk, float dpi, ManagerPool managerPool, VallaliaConnectionPool connectionPool )
    {
      if( string.IsNullOrEmpty( laufwerk ) )
        throw new ArgumentException( "Kein Zentrallaufwerk angegeben.", "laufwerk" );

      this.managerPool = managerPool;
      this.ownManagerPool = false;
      this.managerPool = managerPool;

      this.connectionPool = connectionPool;

      // Each pool is handled on its own: passing a ManagerPool but a null connection pool borrows
      // the first and creates and owns the second.
      if( this.managerPool == null )
      {
        this.managerPool = new ManagerPool( laufwerk );
        this.ownManagerPool = true;
      }

      if( this.connectionPool == null )
      {
        this.connectionPool = new VallaliaConnectionPool( laufwerk );
        this.ownConnectionPool = true;
      }

      // The wrapped object receives the pools actually in use, so it shares them with this
      // wrapper.
      this.InitRefObject( laufwerk, dpi, this.managerPool, this.connectionPool );
    }

    private void InitRefObject( string laufwerk, float dpi, ManagerPool managerPool, VallaliaConnectionPool connectionPool )
    {
      Assembly asm = ReportManager.GetAssemblyLib();
      this.refObjectType = asm.GetType( "Vallalia.Rechnungswesen.Data.ReportDataManager" );
      // CreateInstance picks the constructor matching (string, float, ManagerPool,
      // VallaliaConnectionPool); the cast throws InvalidCastException if the type is not
      // IDisposable.
      this.refObject = (IDisposable)Activator.CreateInstance( this.refObjectType, new object[] { laufwerk, dpi, managerPool, connectionPool } );
      this.refEnumReportProgrammeType = asm.GetType( "Vallalia.Rechnungswesen.ReportProgramme" );
      this.refPropProgramm = this.refObjectType.GetProperty( "Programm", BindingFlags.Public | BindingFlags.Instance );
    }

    #region Programm

    public BausteinProgramme Programm
    {
      get
      {
        // The reflected enum value is unboxed as int, which requires int as its underlying type.
        int val = (int)this.refPropProgramm.GetValue( this.refObject, null );

        // Only "Bericht" maps back. Setting Auswertungen writes Default, and reading it afterwards
        // returns Unknown, not Auswertungen.
        if( val == (int)this.refEnumReportProgrammeType.GetField( "Bericht" ).GetValue( null ) )
          return BausteinProgramme.Bericht;

        return BausteinProgramme.Unknown;
      }
      set
      {
        switch( value )
        {
          case BausteinProgramme.Bericht:
            this.refPropProgramm.SetValue( this.refObject, this.refEnumReportProgrammeType.GetField( "Bericht" ).GetValue( null ), null );
            break;

          // Auswertungen, Unknown and any unlisted value all write the reflected Default field.
          case BausteinProgramme.Auswertungen:
          case BausteinProgramme.Unknown:
          default:
            this.refPropProgramm.SetValue( this.refObject, this.refEnumReportProgrammeType.GetField( "Default" ).GetValue( null ), null );
            break;
        }
      }
    }

    #endregion

    #region CalculateReport

    /// <param name="report">Auswertung</param>
    /// <param name="settings">Einstellungen</param>
    /// <param name="mandantId">Id des Mandanten</param>
    /// <param name="stichtag">Stichtag, zu dem die Auswertung berechnet werden soll.</param>
    public ReportTableList CalculateReport( ReportBaseEx report, ReportSettingsBase settings, long mandantId, DateTime stichtag )
    {
      if( report == null )
        throw new ArgumentNullException( "report" );

      if( settings == null )
        throw new ArgumentNullException( "settings" );

      // Zero counts as "no client given", and DateTime.MinValue below counts as "no key date
      // given".
      if( mandantId == 0 )
        throw new ArgumentException( "Keine Mandanten-Id angegeben.", "mandantId" );

      if( stichtag == DateTime.MinValue )
        throw new ArgumentException( "Keinen Stichtag angegeben.", "stichtag" );

      // The overload is chosen by the runtime types of the wrapped report and settings objects.
      MethodInfo mi = this.refObjectType.GetMethod( "CalculateReport", new Type[] { report.RefObjectType, settings.RefObjectType, typeof( long ), typeof( DateTime ) } );

      try
      {
        object result = mi.Invoke( this.refObject, new object[] { report.RefObject, settings.RefObject, mandantId, stichtag } );
        // A null result is passed on as null, not as an empty ReportTableList.
        if( result == null )
          return null;

        return new ReportTableList( result );
      }
      catch( TargetInvocationException tiex )
      {
        // Invoke wraps exceptions from the called method, so rethrowing the inner one lets callers
        // catch the original exception type.
        if( tiex.InnerException != null )
          throw tiex.InnerException;

        throw tiex;
      }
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

        // Nulling the fields makes a repeated Dispose skip every release.
        this.refObject = null;
        this.refObjectType = null;
        this.refPropProgramm = null;

        if( this.ownManagerPool && this.managerPool != null )
          this.managerPool.Dispose();

        this.managerPool = null;

        if( this.ownConnectionPool && this.connectionPool != null )
          this.connectionPool.Dispose();

        this.connectionPool = null;
      }
    }

    #endregion
  }

}
