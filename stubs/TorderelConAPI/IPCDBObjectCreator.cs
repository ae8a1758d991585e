// Stand-in for the COM interfaces of the external accounting system's connection API (its object creator and
// ConAPI object), which its installation registers. No such installation exists here: the interfaces carry only the
// members TorderelConnectionManager calls, and no class implements them, so the manager reports that no
// installation was found.
namespace Vallalia.Interop
{
    public interface IPCDBObjectCreator
    {
        IConAPI CreateConAPIObject(string licKey);
    }
}
