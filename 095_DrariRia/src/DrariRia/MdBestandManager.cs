using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Gemeinsame Grundlage der Manager der Mandantenbestände (Darlehen, Grundstücke): alle Bestände stehen in der
    /// Tabelle mdbestandbase (eine Id-Folge, auf die die Sicherheiten über bestandbaseid verweisen); welche Zeilen zu
    /// welcher Art gehören, sagt <see cref="ArtBedingung"/>.
    /// </summary>
    public abstract class MdBestandManager<T> : ManagerBase<T> where T : MdBestandBase
    {
        protected MdBestandManager(string laufwerk)
            : base(laufwerk)
        {
        }

        protected MdBestandManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Die Bedingung, die die Zeilen dieser Bestandsart von denen der anderen unterscheidet (eine Spalte, die nur
        /// diese Art schreibt).
        /// </summary>
        protected abstract string ArtBedingung { get; }

        /// <summary>Die nicht gelöschten Bestände dieser Art des Mandanten, nach Id.</summary>
        public List<T> Load(long mandantId)
        {
            return LoadWhere("mandantid = @MandantId AND " + ArtBedingung, mandantId).Values.OrderBy(b => b.Id).ToList();
        }

        public void LoadMandant(T bestand)
        {
            LoadMandant(bestand, false);
        }

        public void LoadMandant(T bestand, bool reload)
        {
            LoadBezug(bestand, nameof(MdBestandBase.Mandant), reload);
        }

        public void LoadZugangVon(T bestand, bool reload)
        {
            LoadBezug(bestand, nameof(MdBestandBase.ZugangVon), reload);
        }

        public void LoadZugangVonOeffEinrichtung(T bestand, bool reload)
        {
            LoadBezug(bestand, nameof(MdBestandBase.ZugangVonOeffEinrichtung), reload);
        }

        /// <summary>Lädt die Sicherheiten des Bestands (ohne gelöschte) in seine Liste.</summary>
        public void LoadSicherheiten(T bestand)
        {
            LoadPositionen(bestand, SicherheitenVon(bestand));
        }

        protected abstract MdBestandSicherheitCollection SicherheitenVon(T bestand);

        /// <summary>
        /// Lädt die Einträge einer Liste des Bestands (Tabelle des Eintragstyps, Spalte bestandbaseid) neu in die Liste;
        /// danach gelten sie als unverändert.
        /// </summary>
        protected void LoadPositionen<TPosition>(T bestand, System.ComponentModel.BindingList<TPosition> liste) where TPosition : BaseObject
        {
            if (bestand == null)
                throw new ArgumentNullException(nameof(bestand));
            liste.Clear();
            if (bestand.IsNew)
                return;
            foreach (TPosition position in GetManager<MdBestandPositionManager<TPosition>>().LoadBestand(bestand.Id))
            {
                liste.Add(position);
                position.Changed = false;
            }
        }

        /// <summary>Speichert die Einträge einer Liste des Bestands (neue, geänderte, als gelöscht markierte).</summary>
        protected void SavePositionen<TPosition>(IEnumerable<TPosition> liste) where TPosition : BaseObject
        {
            GetManager<MdBestandPositionManager<TPosition>>().Save(liste);
        }

        /// <summary>
        /// Lädt das Objekt, auf das die Eigenschaft <paramref name="name"/> des Bestands über ihre Id verweist, mit dem
        /// Manager seines Typs aus demselben Pool; schon geladene nur mit <paramref name="reload"/>. Der Änderungsstand des
        /// Bestands bleibt.
        /// </summary>
        protected void LoadBezug(T bestand, string name, bool reload)
        {
            if (bestand == null)
                throw new ArgumentNullException(nameof(bestand));
            Type type = bestand.GetType();
            PropertyInfo property = type.GetProperty(name);
            long id = (long)type.GetProperty(name + "Id").GetValue(bestand);
            PropertyInfo loaded = type.GetProperty(name + "Loaded");
            if ((bool)loaded.GetValue(bestand) && !reload)
                return;
            bool changed = bestand.Changed;
            object value = null;
            if (id > 0)
            {
                ManagerBase manager;
                try
                {
                    manager = GetManager(property.PropertyType);
                }
                catch (InvalidOperationException)
                {
                    // Ohne Manager für den Typ bleibt der Verweis ungeladen, wie bei LoadAllProperties.
                    return;
                }
                MethodInfo loadList = manager.GetType().GetMethods().First(m => m.Name == nameof(LoadList) && !m.IsGenericMethodDefinition
                    && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] { typeof(IEnumerable<long>) }));
                var list = (System.Collections.IDictionary)loadList.Invoke(manager, new object[] { new[] { id } });
                value = list.Contains(id) ? list[id] : null;
            }
            if (value != null && property.PropertyType.IsInstanceOfType(value))
            {
                property.SetValue(bestand, value);
                loaded.SetValue(bestand, true);
            }
            bestand.Changed = changed;
        }
    }
}
