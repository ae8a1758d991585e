/*
 * Gives online repositories a unit of work, which is either passed in or created lazily from the
 * factory. A flag records whether the repository created it, so only a self-created one is
 * disposed here. Repositories resolved through this one share its unit of work. Service clients
 * come from the factory, and WCF faults are mapped to ordinary exceptions.
 */
using System;
using System.ServiceModel;
using Vallalia.Core;
using Vallalia.Services;
using Vallalia.ServiceModel;
using Vallalia.Security;

namespace Vallalia.Data.Online
{
  public abstract class OnlineRepositoryBase : RepositoryBase<OnlineDataFactory>, IOnlineRepository
  {
    private OnlineUnitOfWork _unitOfWork;
    /// <summary>
    /// True only when GetUnitOfWork created the current unit of work.
    /// </summary>
    private bool             _ownsUnitOfWork;

    protected OnlineRepositoryBase(OnlineDataFactory dataFactory) : base(dataFactory)
    {
    }

    public override DataAccessType AccessType
    {
      get { return DataAccessType.Online; }
    }

    public override TRepository ResolveRepository<TRepository>()
    {
      // This goes through GetUnitOfWork, so the resolved repository shares this unit of work,
      // creating one first if none was set.
      return DataFactory.ResolveRepository<TRepository>(GetUnitOfWork());
    }

    public override void SetUnitOfWork(IUnitOfWork unitOfWork)
    {
      if (unitOfWork == null)
      {
        // A null argument is ignored, and the current unit of work stays.
        return;
      }

      var onlineUnitOfWork = unitOfWork as OnlineUnitOfWork ?? throw new ArgumentException("UnitOfWork muss zwingend vom Typ OnlineUnitOfWork sein.", nameof(unitOfWork));

      // Passing the same instance again leaves the ownership flag alone, so an owned unit of work
      // is neither disposed nor disowned.
      if (!ReferenceEquals(_unitOfWork, onlineUnitOfWork))
      {
        // A unit of work created here is released before a passed one takes its place.
        if (_ownsUnitOfWork)
        {
          _unitOfWork?.Dispose();
        }

        _ownsUnitOfWork = false;
      }

      _unitOfWork = onlineUnitOfWork;
    }

    public T ResolveWebservice<T>() where T : class, IOnlineService
    {
      return DataFactory.ResolveWebservice<T>();
    }

    public OnlineUnitOfWork GetUnitOfWork()
    {
      if (_unitOfWork == null)
      {
        // OnlineDataFactory.CreateUnitOfWork returns an OnlineUnitOfWork, so the cast yields it.
        _unitOfWork     = DataFactory.CreateUnitOfWork() as OnlineUnitOfWork;
        _ownsUnitOfWork = true;
      }

      return _unitOfWork;
    }

    public Exception TranslateException(Exception exception)
    {
      // The typed faults must be tested before the plain FaultException, which they derive from.
      // Unauthorized access takes its text from the detail, while cancellation uses the fault's
      // own message. Any other exception is returned unchanged.
      if (exception is FaultException<UnauthorizedAccessDetails> xerror)
      {
        return new UnauthorizedAccessException(xerror.Detail.Message);
      }

      if (exception is FaultException<OperationCanceledDetail> canceled)
      {
        return new OperationCanceledException(canceled.Message);
      }

      if (exception is FaultException serr)
      {
        return new Exception(serr.Message);
      }

      return exception;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && _unitOfWork != null)
      {
        if (_ownsUnitOfWork)
        {
          _unitOfWork.Dispose();
        }

        // The reference is dropped even when it is not owned, leaving a passed-in unit of work to
        // whoever created it.
        _unitOfWork = null;
      }
      base.Dispose(disposing);
    }
  }
}
