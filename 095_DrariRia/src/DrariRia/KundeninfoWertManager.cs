using System.Linq;
using System.Reflection;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Felder der Kundeninfo (<see cref="KundeninfoWert"/>, Tabelle <c>kundeninfowert</c>) und lädt ihre
    /// Synchronisationsangaben (<see cref="KundeninfoWertSync"/>).
    /// </summary>
    public class KundeninfoWertManager : ManagerBase<KundeninfoWert>
    {
        public KundeninfoWertManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KundeninfoWertManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Lädt die Synchronisationsangabe des Feldes (<c>null</c>, wenn es keine gibt); eine nicht gelöschte geht einer
        /// gelöschten vor.
        /// </summary>
        public void LoadSyncInformation(KundeninfoWert wert)
        {
            KundeninfoWertSync sync = GetManager<KundeninfoWertSyncManager>().LoadForWert(wert.Id);
            sync?.SetKundeninfoWert(wert, false);
            wert.SyncInformation = sync;
            wert.SyncInformationLoaded = true;
        }

        /// <summary>
        /// Lädt die nicht gelöschten Felder der Gruppe (nach Sortindex) in ihre <see cref="KundeninfoGruppe.Values"/>, jedes
        /// mit seiner Synchronisationsangabe (Aufrufer: KundeninfoGruppeManager.LoadComplete).
        /// </summary>
        public void LoadWerte(KundeninfoGruppe gruppe)
        {
            bool changed = gruppe.Changed;
            gruppe.Values.Clear();
            foreach (KundeninfoWert wert in LoadWhere("kundeninfogruppeid = @kundeninfogruppeid", gruppe.Id).Values.OrderBy(w => w.Sortindex))
            {
                wert.SetKundeninfoGruppe(gruppe, false);
                LoadSyncInformation(wert);
                wert.Changed = false;
                gruppe.Values.Add(wert);
            }
            gruppe.ValuesLoaded = true;
            gruppe.Changed = changed;
        }

        /// <summary>
        /// Berechnete Eigenschaften (aus Format abgeleitet, nur zur Laufzeit oder nur für einen Datentyp lesbar) haben keinen
        /// gespeicherten Wert.
        /// </summary>
        protected override object GetColumnValue(PropertyInfo property, KundeninfoWert obj)
        {
            switch (property.Name)
            {
                case nameof(KundeninfoWert.EigenePersonAuswahl):
                case nameof(KundeninfoWert.CalcErrorMsg):
                    return null;
                case nameof(KundeninfoWert.DatentypChanged):
                    // boolean columns are NOT NULL
                    return false;
                default:
                    return base.GetColumnValue(property, obj);
            }
        }
    }
}
