/*
 * Template group of the BeratungsManager kind. Each new instance gets a fresh GruppenGuid, its
 * kind and two empty lists: nested groups of the same type and FBVorlageBMTabelle entries. The
 * explicit interface members return the same two list objects as non-generic IBindingListView, so
 * a change made through either path shows up in both.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace DrariRia
{
    [Serializable]
    public class FBVorlagenGruppeBM : FBVorlagenGruppe, IFBVorlagenGruppe
    {
        private readonly BindingListView<FBVorlagenGruppeBM> untergruppen;
        private readonly BindingListView<FBVorlageBMTabelle> beratungsManagerVorlagen;

        public FBVorlagenGruppeBM()
            : base()
        {
            GruppenGuid = Guid.NewGuid();
            VorlagenArt = Vallalia.FBVorlagenArt.BeratungsManager;
            this.untergruppen = new BindingListView<FBVorlagenGruppeBM>();
            this.beratungsManagerVorlagen = new BindingListView<FBVorlageBMTabelle>();
         }

        public BindingListView<FBVorlagenGruppeBM> Untergruppen { get { return untergruppen; } }

        public BindingListView<FBVorlageBMTabelle> BeratungsManagerVorlagen { get { return beratungsManagerVorlagen; } }

        IBindingListView IFBVorlagenGruppe.Untergruppen { get { return untergruppen; } }
        IBindingListView IFBVorlagenGruppe.Vorlagen { get { return beratungsManagerVorlagen; } }
 
    }
}
