using System;
using System.Collections;
using System.Collections.Generic;
using Vallalia.ComponentModel;

namespace DrariRia
{
    /// <summary>
    /// Ein Fachbereich der Kanzlei (Tabelle fachbereiche, Felder aus <see cref="Fachbereiche"/>) mit den Listen, die
    /// <see cref="FachbereichManager"/> dazu lädt: LEA-Typen, zuständige Sachbearbeiter und die Vorlagengruppen
    /// (BeratungsManager, Korrespondenz- und Berechnungsbausteine).
    /// </summary>
    [Serializable]
    public partial class Fachbereich : Fachbereiche
    {
        private readonly LeaTypCollection leaTypen = new LeaTypCollection();
        private readonly BindingListView<Sachbearbeiter> sachbearbeiter = new BindingListView<Sachbearbeiter>();
        private readonly BindingListView<FBVorlagenGruppeBM> vorlagenBeratungsManager = new BindingListView<FBVorlagenGruppeBM>();
        private readonly BindingListView<FBVorlagenGruppeKorrBaustein> vorlagenKorrBausteine = new BindingListView<FBVorlagenGruppeKorrBaustein>();
        private readonly BindingListView<FBVorlagenGruppeBerBaustein> vorlagenBerBausteine = new BindingListView<FBVorlagenGruppeBerBaustein>();

        public LeaTypCollection LeaTypen { get { return leaTypen; } }
        public bool LeaTypenLoaded { get; set; }

        /// <summary>
        /// Die Nummern der zugeordneten Leistungstypen des Bereichs (Aufrufer: 095 LeistungstypenForm, die gespeicherte Auswahl).
        /// </summary>
        public List<int> OldLeaIDs
        {
            get
            {
                List<int> ids = new List<int>();
                foreach (LeaTyp lea in leaTypen)
                {
                    if (!lea.Geloescht)
                        ids.Add(lea.OldLeaNr);
                }
                return ids;
            }
        }

        public BindingListView<Sachbearbeiter> Sachbearbeiter { get { return sachbearbeiter; } }
        public bool SachbearbeiterLoaded { get; set; }

        /// <summary>Die Hauptgruppen der BeratungsManager-Vorlagen; Untergruppen hängen an ihnen.</summary>
        public BindingListView<FBVorlagenGruppeBM> VorlagenBeratungsManager { get { return vorlagenBeratungsManager; } }
        public bool VorlagenBeratungsManagerLoaded { get; set; }

        public BindingListView<FBVorlagenGruppeKorrBaustein> VorlagenKorrBausteine { get { return vorlagenKorrBausteine; } }
        public bool VorlagenKorrBausteineLoaded { get; set; }

        public BindingListView<FBVorlagenGruppeBerBaustein> VorlagenBerBausteine { get { return vorlagenBerBausteine; } }
        public bool VorlagenBerBausteineLoaded { get; set; }

        /// <summary>Die Gruppen und (rekursiv) ihre Untergruppen, jede Gruppe vor ihren Untergruppen.</summary>
        public static IEnumerable<FBVorlagenGruppe> GetFlatVorlagenGruppen(IEnumerable<IFBVorlagenGruppe> gruppen)
        {
            if (gruppen == null)
                yield break;
            foreach (IFBVorlagenGruppe gruppe in gruppen)
            {
                yield return (FBVorlagenGruppe)gruppe;
                if (gruppe.Untergruppen == null)
                    continue;
                foreach (FBVorlagenGruppe untergruppe in GetFlatVorlagenGruppen(Cast(gruppe.Untergruppen)))
                    yield return untergruppe;
            }
        }

        private static IEnumerable<IFBVorlagenGruppe> Cast(IEnumerable list)
        {
            foreach (object item in list)
                yield return (IFBVorlagenGruppe)item;
        }

        /// <summary>
        /// Verschiebt die Gruppe in ihrer Liste um eine Stelle nach unten bzw. oben.
        /// </summary>
        /// <returns><c>false</c>, wenn sie nicht in der Liste steht oder schon am Ende bzw. Anfang.</returns>
        public static bool MoveVorlagenGruppe(IList gruppen, FBVorlagenGruppe gruppe, bool down)
        {
            if (gruppen == null)
                throw new ArgumentNullException(nameof(gruppen));
            int index = gruppen.IndexOf(gruppe);
            int target = down ? index + 1 : index - 1;
            if (index < 0 || target < 0 || target >= gruppen.Count)
                return false;
            gruppen.RemoveAt(index);
            gruppen.Insert(target, gruppe);
            return true;
        }
    }
}
