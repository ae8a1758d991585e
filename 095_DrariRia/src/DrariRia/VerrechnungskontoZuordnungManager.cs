using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;
using Vallalia.Rechnungswesen;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Verrechnungskonten, über die ein Betrieb mit einem anderen Mandanten verrechnet (Laden und Speichern).
    /// </summary>
    public class VerrechnungskontoZuordnungManager : ManagerBase<VerrechnungskontoZuordnung>
    {
        public VerrechnungskontoZuordnungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public VerrechnungskontoZuordnungManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Lädt die nicht gelöschten Zuordnungen des Betriebs: die Zeilen, deren VerrechnungsMandant er ist (so legt
        /// VerrechnungskontenForm sie an); Mandant ist der Betrieb, mit dem verrechnet wird.
        /// </summary>
        public List<VerrechnungskontoZuordnung> LoadVerrechnungskontenZuordnungen(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            List<VerrechnungskontoZuordnung> list = LoadWhere("verrechnungsmandantid = @Id", mandant.Id).Values.OrderBy(x => x.Id).ToList();
            foreach (VerrechnungskontoZuordnung zuordnung in list)
            {
                zuordnung.VerrechnungsMandant = mandant;
                zuordnung.VerrechnungsMandantLoaded = true;
                zuordnung.Changed = false;
            }
            return list;
        }

        /// <summary>
        /// Lädt das Verrechnungskonto der Zuordnung; ist es schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadVerrechnungskonto(VerrechnungskontoZuordnung zuordnung, bool reload)
        {
            if (zuordnung == null)
                throw new ArgumentNullException(nameof(zuordnung));
            if (zuordnung.VerrechnungskontoLoaded && !reload)
                return;
            if (zuordnung.VerrechnungskontoId != 0)
            {
                bool changed = zuordnung.Changed;
                long id = zuordnung.VerrechnungskontoId;
                if (GetManager<SachkontenManager>().LoadList(new[] { id }).TryGetValue(id, out Sachkonto konto))
                    zuordnung.Verrechnungskonto = konto;
                zuordnung.Changed = changed;
            }
            zuordnung.VerrechnungskontoLoaded = true;
        }

        /// <summary>
        /// Lädt den Mandanten der Zuordnung (mit dem verrechnet wird); ist er schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadMandant(VerrechnungskontoZuordnung zuordnung, bool reload)
        {
            if (zuordnung == null)
                throw new ArgumentNullException(nameof(zuordnung));
            if (zuordnung.MandantLoaded && !reload)
                return;
            if (zuordnung.MandantId != 0)
            {
                bool changed = zuordnung.Changed;
                zuordnung.Mandant = GetManager<MandantManager>().LoadMandant<Mandant>(zuordnung.MandantId);
                zuordnung.Changed = changed;
            }
            zuordnung.MandantLoaded = true;
        }

        /// <summary>
        /// Markiert alle Zuordnungen als gelöscht, die der Mandant hat oder die auf ihn verweisen (er verlässt die Konsolidierung).
        /// </summary>
        public void RemoveKontenZuordnungen(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            // guess: both directions go, since a row is read from its VerrechnungsMandant and names the other client in Mandant.
            foreach (long id in LoadWhere("verrechnungsmandantid = @Id OR mandantid = @MandantId", mandant.Id, mandant.Id).Keys)
                RemoveExisting(id);
        }
    }
}
