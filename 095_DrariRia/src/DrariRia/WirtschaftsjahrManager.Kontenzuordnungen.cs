using System.Collections.Generic;
using System.Linq;

namespace DrariRia
{
    public partial class WirtschaftsjahrManager
    {
        /// <summary>
        /// Lädt die Kontenzuordnungen der (gespeicherten) Wirtschaftsjahre; schon geladene nur mit
        /// <paramref name="reload"/> erneut, mit <paramref name="sachkonten"/> auch deren Sachkonten.
        /// </summary>
        public void LoadMandantKontenzuordnungen(IEnumerable<Wirtschaftsjahr> wirtschaftsjahre, bool reload = false, bool sachkonten = false)
        {
            Vallalia.MandantKontozuordnungManager manager = GetManager<Vallalia.MandantKontozuordnungManager>();
            foreach (Wirtschaftsjahr wj in wirtschaftsjahre.Where(wj => wj != null && wj.Id > 0 && (reload || !wj.MandantKontenzuordnungenLoaded)))
            {
                wj.MandantKontenzuordnungen.Clear();
                foreach (MandantKontozuordnung zuordnung in manager.LoadByWirtschaftsjahr(wj.Id))
                {
                    zuordnung.SetWirtschaftsjahr(wj, false);
                    wj.MandantKontenzuordnungen.Add(zuordnung);
                }
                wj.MandantKontenzuordnungenLoaded = true;
                if (sachkonten)
                    manager.LoadSachkonten(wj.MandantKontenzuordnungen, reload);
            }
        }

        /// <summary>
        /// Saves the fiscal year (new, changed or marked deleted, as <see cref="Vallalia.Data.ManagerBase{T}.Save(T)"/>)
        /// and then its loaded account assignments, in one transaction.
        /// </summary>
        /// <remarks>Derived from its callers (FibuJahreswechselManager, UStVASecondErgebnisBuchungManager).</remarks>
        public void SaveOrRemoveWirtschaftsjahr(Wirtschaftsjahr wirtschaftsjahr)
        {
            if (wirtschaftsjahr == null)
                throw new System.ArgumentNullException(nameof(wirtschaftsjahr));
            using (System.Data.Common.DbTransaction txn = Connection.StartTransaction())
            {
                Save(wirtschaftsjahr);
                if (!wirtschaftsjahr.Geloescht)
                    GetManager<Vallalia.MandantKontozuordnungManager>().Save(wirtschaftsjahr.MandantKontenzuordnungen);
                txn?.Commit();
            }
        }
    }
}
