/*
 * Template group of the Dokument kind. Each new instance gets a fresh GruppenGuid, its kind and
 * empty lists of nested groups and of FBDokumentVorlage entries. IFBVorlagenGruppe reaches the
 * same two list objects through IBindingListView, so a template added through the interface
 * appears in DokumentVorlagen.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace DrariRia
{
    [Serializable]
    public class FBVorlagenGruppeDokument : FBVorlagenGruppe, IFBVorlagenGruppe
    {

        private readonly BindingListView<FBVorlagenGruppeDokument> untergruppen;
        private readonly BindingListView<FBDokumentVorlage> dokumentVorlagen;

        public FBVorlagenGruppeDokument()
            : base()
        {
            GruppenGuid = Guid.NewGuid();
            VorlagenArt = Vallalia.FBVorlagenArt.Dokument;
            this.untergruppen = new BindingListView<FBVorlagenGruppeDokument>();
            this.dokumentVorlagen = new BindingListView<FBDokumentVorlage>();
   
        }

        public BindingListView<FBVorlagenGruppeDokument> Untergruppen { get { return untergruppen; } }

        public BindingListView<FBDokumentVorlage> DokumentVorlagen { get { return dokumentVorlagen; } }

        IBindingListView IFBVorlagenGruppe.Untergruppen { get { return untergruppen; } }
        IBindingListView IFBVorlagenGruppe.Vorlagen { get { return dokumentVorlagen; } }
   

    }
}
