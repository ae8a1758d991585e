using System.Collections.Generic;
using System.Data.Common;
using System.Threading;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Sachbearbeiter (Laden und Speichern).
    /// </summary>
    public class SachbearbeiterManager : ManagerBase<Sachbearbeiter>
    {
        public SachbearbeiterManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Lädt die Sachbearbeiter mit den <paramref name="ids"/> (keine: alle nicht gelöschten); <see cref="Sachbearbeiter.HasRole"/>
        /// gibt an, ob der Datenbankserver ihr Benutzerkonto kennt.
        /// </summary>
        public new Dictionary<long, Sachbearbeiter> LoadList(IEnumerable<long> ids)
        {
            return SetHasRole(base.LoadList(ids));
        }

        /// <summary>Lädt alle nicht gelöschten Sachbearbeiter als <typeparamref name="TResult"/>, mit <see cref="Sachbearbeiter.HasRole"/>.</summary>
        public new Dictionary<long, TResult> LoadList<TResult>(CancellationToken cancellationToken) where TResult : Sachbearbeiter, new()
        {
            return SetHasRole(base.LoadList<TResult>(cancellationToken));
        }

        /// <summary>
        /// Ein Sachbearbeiter hat ein Benutzerkonto, wenn der Server eine Anmelderolle unter seinem Datenbank-Benutzernamen
        /// (<see cref="Sachbearbeiter.UserName"/>) führt. Nur PostgreSQL gibt die Rollen an; sonst bleibt der geladene Wert.
        /// </summary>
        private Dictionary<long, TResult> SetHasRole<TResult>(Dictionary<long, TResult> sachbearbeiter) where TResult : Sachbearbeiter
        {
            if (sachbearbeiter.Count == 0 || Connection.ServerType != ServerTypes.PostgreSQL)
                return sachbearbeiter;
            var rollen = new HashSet<string>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT rolname FROM pg_roles WHERE rolcanlogin"))
            {
                while (reader.Read())
                    rollen.Add(reader.GetString(0));
            }
            foreach (TResult sb in sachbearbeiter.Values)
            {
                bool changed = sb.Changed;
                sb.HasRole = sb.UserName != null && rollen.Contains(sb.UserName);
                sb.Changed = changed;
            }
            return sachbearbeiter;
        }
    }
}
