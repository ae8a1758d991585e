using System.Data;

namespace Vallalia.Data.Online
{
  /// <summary>
  /// Transaktion des Typs <see cref="OnlineConnection"/>.
  /// </summary>
  public sealed class OnlineTransaction : IDbTransaction
  {
    /// <summary>
    /// Initialisiert einen neuen Typ des Typs <see cref="OnlineTransaction"/> einer Transaktion
    /// mit dem Isolationslevel <see cref="System.Data.IsolationLevel.Unspecified"/>.
    /// </summary>
    public OnlineTransaction()
    {}


    /// <summary>
    /// Initialisiert einen neuen typ des Typs <see cref="OnlineTransaction"/> mit dem angegebenen Isolationslevel.
    /// </summary>
    /// <param name="level">
    /// Das Isolationslevel der Transaktion.
    /// </param>
    public OnlineTransaction(IsolationLevel level)
    {
      // Without this constructor the level stays Unspecified.
      IsolationLevel = level;
    }


    /// <summary>
    /// Gibt die von dieser Instanz genutzten Ressourcen frei.
    /// </summary>
    public void Dispose()
    {}


    /// <summary>
    /// Die in dieser Transaktion abgeschlossenen Aktionen werden dauerhaft.
    /// </summary>
    public void Commit()
    {}


    /// <summary>
    /// Bricht die begonnenen Aktionen ab und widerruft alle in der Transaktion
    /// vorgenommenen Änderungen.
    /// </summary>
    public void Rollback()
    {}


    /// <summary>
    /// Liefert die <see cref="T:System.Data.IDbConnection"/>, der diese <see cref="T:System.Data.IDbTransaction"/>
    /// zugeordnet ist.
    /// </summary>
    /// <returns>
    /// Die <see cref="T:System.Data.IDbConnection"/> für diese <see cref="T:System.Data.IDbTransaction"/>.
    /// </returns>
    public IDbConnection Connection
    {
      get { return null; }
    }


    /// <summary>
    /// Liefert den <see cref="System.Data.IsolationLevel"/>, für den diese
    /// Transaktion erstellt wurde.
    /// </summary>
    public IsolationLevel IsolationLevel { get; } = IsolationLevel.Unspecified;
  }
}
