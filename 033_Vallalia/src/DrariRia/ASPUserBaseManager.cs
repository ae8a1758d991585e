using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Stammdaten der ASP-Benutzer (Laden, Anlegen, Ändern, Wiederherstellen).
    /// </summary>
    public class ASPUserBaseManager : ManagerBase<ASPUserBase>
    {
        public ASPUserBaseManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Alle (nicht gelöschten) ASP-Benutzer.
        /// </summary>
        public ASPUserCollection LoadAllUsers()
        {
            return new ASPUserCollection(LoadList<ASPUser>(null, null, false));
        }
    }
}
