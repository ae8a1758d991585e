/*
 * Wraps a reflected object from the report library that writes a calculated ReportTableList into a
 * text control. The wrapped object is built with a ManagerPool that this class either creates from
 * the drive path and owns, or borrows from the caller. CreateTable checks its arguments, unwraps
 * the table list and passes it, along with the ITxServerTextControl, to the wrapped method.
 * Dispose releases the wrapped object and only an owned pool.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Vallalia.Kanzlei.Text;

namespace Vallalia.Beratung.Wrapper.Auswertungen
{
  [EditorBrowsable( EditorBrowsableState.Never )]
  public sealed class ReportViewTxtManager : IDisposable
  {
    private IDisposable refObject = null;
    private Type refObjectType = null;

    private ManagerPool managerPool = null;
    private bool ownManagerPool = false;

    public ReportViewTxtManager( string laufwerk )
    {
      if( string.IsNullOrEmpty( laufwerk ) )
        throw new ArgumentException( "Kein Zentrallaufwerk angegeben.", "laufwerk" );

      this.managerPool = new ManagerPool( laufwerk );
      this.ownManagerPool = true;
      this.InitRefObject();
    }

    /// <summary>
    /// A borrowed pool is not disposed here, so the caller must keep it alive while this instance
    /// is in use.
    /// </summary>
    public ReportViewTxtManager( ManagerPool managerPool )
    {
      if( managerPool == null )
        throw new ArgumentNullException( "managerPool" );

      this.managerPool = managerPool;
      this.ownManagerPool = false;
      this.InitRefObject();
    }

    private void InitRefObject()
    {
      Assembly asm = ReportManager.GetAssemblyLib();
      this.refObjectType = asm.GetType( "Vallalia.Rechnungswesen.View.ReportViewTxtManager" );
      this.refObject = (IDisposable)Activator.CreateInstance( this.refObjectType, new object[] { managerPool } );
    }

    #region CreateTable

    public void CreateTable( ReportTableList tableList, ITxServerTextControl txt )
    {
      if( tableList == null )
        throw new ArgumentNullException( "tableList" );

      if( txt == null )
        throw new ArgumentNullException( "txt" );

      // The overload is found by the table list's wrapped type, so it matches what
      // ReportDataManager.CalculateReport returned.
      MethodInfo mi = this.refObjectType.GetMethod( "CreateTable", new Type[] { tableList.RefObjectType, typeof( ITxServerTextControl ) } );

      // Errors inside the wrapped method arrive as TargetInvocationException, since it is not
      // unwrapped here.
      mi.Invoke( this.refObject, new object[] { tableList.RefObject, txt } );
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

        if( this.ownManagerPool && this.managerPool != null )
          this.managerPool.Dispose();

        this.managerPool = null;
      }
    }

    #endregion
  }
}
