namespace Vallalia
{
    /// <summary>
    /// Saves objects whose manager is known only from their runtime type (<see cref="ManagerPool.GetManager(System.Type)"/>).
    /// </summary>
    public interface IBaseObjectSaver
    {
        /// <summary>Marks the object as deleted.</summary>
        bool RemoveExisting(BaseObject obj);
    }
}
