using System.Data;

namespace Vallalia.Data.Online
{
  /// <summary>
  /// Unit of work of the online access: the server runs each call in its own transaction, so the
  /// transactions handed out here only carry the isolation level.
  /// </summary>
  public sealed class OnlineUnitOfWork : IUnitOfWork
  {
    public DataAccessType AccessType
    {
      get { return DataAccessType.Online; }
    }

    public IDbTransaction BeginTransaction()
    {
      return new OnlineTransaction();
    }

    public IDbTransaction BeginTransaction(IsolationLevel level)
    {
      return new OnlineTransaction(level);
    }

    public void Dispose()
    {}
  }
}
