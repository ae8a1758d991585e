using Vallalia.Data;

namespace Vallalia.Web
{
    /// <summary>
    /// Verwaltet die Stammdaten der Web-Benutzer (Laden und Speichern).
    /// </summary>
    public class WebUserBaseManager : ManagerBase<WebUserBase>
    {
        public WebUserBaseManager(ManagerPool pool)
            : base(pool)
        {
        }
    }
}
