// Stand-in for the COM interfaces of the external accounting system's connection API (its object creator and
// ConAPI object), which its installation registers. No such installation exists here: the interfaces carry only the
// members TorderelConnectionManager calls, and no class implements them, so the manager reports that no
// installation was found.
namespace Vallalia.Interop
{
    public interface IConAPI
    {
        void SetConAPIVersion(int version);

        void CheckDBCheck(bool check);

        void GetConnectionString(ref string connectionString, string mdfPath, string clientType, string serverType, string userName, string appSrvName, bool integrated);
    }
}
