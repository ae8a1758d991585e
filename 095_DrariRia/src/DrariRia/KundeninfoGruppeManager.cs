using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Kundeninformationsgruppen: Hauptgruppen (ohne übergeordnete Gruppe) und ihre Untergruppen, mit den
    /// Feldern (<see cref="KundeninfoWert"/>) über den <see cref="KundeninfoWertManager"/>, der ihre berechneten
    /// Eigenschaften nicht speichert.
    /// </summary>
    public class KundeninfoGruppeManager : ManagerBase<KundeninfoGruppe>
    {
        public KundeninfoGruppeManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KundeninfoGruppeManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Lädt die nicht gelöschten Hauptgruppen, nach <see cref="KundeninfoGruppe.Sortindex"/> geordnet; mit
        /// <paramref name="complete"/> jede mit ihren Untergruppen (<see cref="LoadComplete"/>).
        /// </summary>
        public List<KundeninfoGruppe> LoadHauptgruppen(bool complete)
        {
            List<KundeninfoGruppe> gruppen = LoadWhere("parentid = @parentid", 0L).Values.OrderBy(g => g.Sortindex).ToList();
            if (complete)
            {
                foreach (KundeninfoGruppe gruppe in gruppen)
                    LoadComplete(gruppe);
            }
            return gruppen;
        }

        /// <summary>Lädt eine Gruppe mit ihren Untergruppen; <c>null</c>, wenn es die Id nicht gibt.</summary>
        public KundeninfoGruppe LoadFull(long id)
        {
            if (!LoadList(new[] { id }).TryGetValue(id, out KundeninfoGruppe gruppe))
                return null;
            LoadComplete(gruppe);
            return gruppe;
        }

        /// <summary>
        /// Lädt die Untergruppen der Gruppe (über alle Ebenen) neu; der Änderungsstand der Gruppe bleibt.
        /// </summary>
        public void LoadComplete(KundeninfoGruppe gruppe)
        {
            if (gruppe == null)
                throw new ArgumentNullException(nameof(gruppe));
            bool changed = gruppe.Changed;
            gruppe.Childs.Clear();
            foreach (KundeninfoGruppe child in LoadWhere("parentid = @parentid", gruppe.Id).Values.OrderBy(g => g.Sortindex))
            {
                child.SetParent(gruppe, false);
                child.ParentLoaded = true;
                LoadComplete(child);
                gruppe.Childs.Add(child);
            }
            gruppe.ChildsLoaded = true;
            GetManager<KundeninfoWertManager>().LoadWerte(gruppe);
            gruppe.Changed = changed;
        }

        /// <summary>Ob es eine nicht gelöschte Hauptgruppe mit der <paramref name="bezeichnung"/> gibt.</summary>
        public bool Exists(string bezeichnung)
        {
            return LoadWhere("parentid = @parentid AND bezeichnung = @bezeichnung", 0L, bezeichnung).Count > 0;
        }

        /// <summary>Speichert die Gruppe mit ihren geladenen oder neu hinzugefügten Untergruppen.</summary>
        public override void Save(KundeninfoGruppe obj)
        {
            base.Save(obj);
            if (obj.ValuesLoaded || obj.Values.Count > 0)
            {
                foreach (KundeninfoWert wert in obj.Values)
                {
                    // A field moved here from another group takes this group.
                    if (wert.KundeninfoGruppe != obj)
                        wert.KundeninfoGruppe = obj;
                    // A field of a deleted group is deleted with it.
                    if (obj.Geloescht)
                        wert.Geloescht = true;
                    GetManager<KundeninfoWertManager>().Save(wert);
                    KundeninfoWertSync sync = wert.SyncInformation;
                    if (sync != null && (sync.Changed || sync.IsNew))
                    {
                        sync.KundeninfoWertId = wert.Id;
                        GetManager<KundeninfoWertSyncManager>().Save(sync);
                    }
                }
            }
            if (obj.ChildsLoaded || obj.Childs.Count > 0)
            {
                foreach (KundeninfoGruppe child in obj.Childs)
                {
                    child.SetParent(obj, false);
                    Save(child);
                }
            }
        }
    }
}
