using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;
using Vallalia.Kanzlei;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="WgDokument"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class WgDokumentManager : ManagerBase<WgDokument>
    {
        public WgDokumentManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WgDokumentManager(ManagerPool pool)
            : base(pool)
        {
        }

        public WgDokumentManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt die Dokumente der Einträge als <typeparamref name="TDokument"/> (nach <see cref="WgDokument.DokumentId"/>);
        /// <paramref name="instanceCreated"/> erhält jedes geladene. Der Änderungsstand der Einträge bleibt.
        /// </summary>
        public void LoadDokument<TDokument>(IEnumerable<WgDokument> wgDokumente, InstanceCreatedDelegate<TDokument> instanceCreated = null) where TDokument : DokBase, new()
        {
            List<WgDokument> liste = wgDokumente.Where(d => d.DokumentId != 0).ToList();
            if (liste.Count == 0)
                return;
            Dictionary<long, TDokument> dokumente = GetManager<DokBaseManager>().LoadList(liste.Select(d => d.DokumentId), instanceCreated, false);
            foreach (WgDokument wgDokument in liste)
            {
                bool changed = wgDokument.Changed;
                if (dokumente.TryGetValue(wgDokument.DokumentId, out TDokument dokument))
                    wgDokument.SetDokument(dokument, false);
                wgDokument.Changed = changed;
            }
        }

        /// <summary>
        /// Lädt das Wirtschaftsgut nach der Id; einen schon geladenen Verweis nur mit <paramref name="reload"/>. Der Änderungsstand bleibt.
        /// </summary>
        public void LoadWirtschaftsgut(WgDokument item, bool reload)
        {
            if (item == null)
                throw new System.ArgumentNullException(nameof(item));
            if ((item.Wirtschaftsgut != null && !reload) || item.WirtschaftsgutId <= 0)
                return;
            GetManager<WirtschaftsgutManager>().LoadList(new[] { item.WirtschaftsgutId }).TryGetValue(item.WirtschaftsgutId, out Wirtschaftsgut value);
            if (value == null)
                return;
            bool changed = item.Changed;
            item.Wirtschaftsgut = value;
            item.Changed = changed;
        }
    }
}
