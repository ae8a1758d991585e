/*
 * Template group of the KorrBausteinBericht kind. Each new instance gets a fresh GruppenGuid, its
 * kind, an empty list of nested groups of the same type and an empty list of FBKorrBaustein
 * entries. Three members return the same entry list: BerBausteine, IFBVorlagenGruppe.Vorlagen and
 * IFBVorlagenGruppeBausteine.VorlagenBausteine. An entry added through any one of them appears in
 * all three.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace DrariRia
{
    [Serializable]
    public class FBVorlagenGruppeBerBaustein : FBVorlagenGruppe, IFBVorlagenGruppeBausteine, IFBVorlagenGruppe
    {
        private readonly BindingListView<FBVorlagenGruppeBerBaustein> untergruppen;
        private readonly BindingListView<FBKorrBaustein> berBausteine;

        public FBVorlagenGruppeBerBaustein()
            : base()
        {
            GruppenGuid = Guid.NewGuid();
            VorlagenArt = Vallalia.FBVorlagenArt.KorrBausteinBericht;
            this.untergruppen = new BindingListView<FBVorlagenGruppeBerBaustein>();
            this.berBausteine = new BindingListView<FBKorrBaustein>();
        }


        public BindingListView<FBVorlagenGruppeBerBaustein> Untergruppen { get { return untergruppen; } }


        public BindingListView<FBKorrBaustein> BerBausteine { get { return berBausteine; } }

        IBindingListView IFBVorlagenGruppe.Untergruppen { get { return untergruppen; } }
        IBindingListView IFBVorlagenGruppe.Vorlagen { get { return berBausteine; } }
        BindingListView<FBKorrBaustein> IFBVorlagenGruppeBausteine.VorlagenBausteine { get { return berBausteine; } }
    }
}
