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
    }
}
