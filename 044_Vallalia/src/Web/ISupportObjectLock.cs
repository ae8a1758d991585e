/*
 * WCF contract to refresh or delete a lock by its Guid, each returning a bool.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Vallalia.Web {
    [ServiceContract]
    public interface ISupportObjectLock {
        [OperationContract]
        bool RefreshLock(System.Guid lockId);
        [OperationContract]
        bool DeleteLock(System.Guid lockId);
    }
}
