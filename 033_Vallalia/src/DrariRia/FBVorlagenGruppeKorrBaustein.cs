/*
 * Template group of the KorrBaustein kind. Each new instance gets a fresh GruppenGuid, its kind,
 * an empty list of nested groups of the same type and an empty list of FBKorrBaustein entries.
 * KorrBausteine, IFBVorlagenGruppe.Vorlagen and IFBVorlagenGruppeBausteine.VorlagenBausteine all
 * return that one list object, so edits through any of them are shared.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace DrariRia
{
    [Serializable]
    public class FBVorlagenGruppeKorrBaustein : FBVorlagenGruppe, IFBVorlagenGruppeBausteine, IFBVorlagenGruppe
    {
        private readonly BindingListView<FBVorlagenGruppeKorrBaustein> untergruppen;
        private readonly BindingListView<FBKorrBaustein> korrBausteine;

        public FBVorlagenGruppeKorrBaustein()
            : base()
        {
            GruppenGuid = Guid.NewGuid();
            VorlagenArt = Vallalia.FBVorlagenArt.KorrBaustein;
            this.untergruppen = new BindingListView<FBVorlagenGruppeKorrBaustein>();
            this.korrBausteine = new BindingListView<FBKorrBaustein>();
         }

        public BindingListView<FBVorlagenGruppeKorrBaustein> Untergruppen { get { return untergruppen; } }

        public BindingListView<FBKorrBaustein> KorrBausteine { get { return korrBausteine; } } 

        IBindingListView IFBVorlagenGruppe.Untergruppen { get { return untergruppen; } }
        IBindingListView IFBVorlagenGruppe.Vorlagen { get { return korrBausteine; } }
        BindingListView<FBKorrBaustein> IFBVorlagenGruppeBausteine.VorlagenBausteine { get { return korrBausteine; } }
  
    }
}
