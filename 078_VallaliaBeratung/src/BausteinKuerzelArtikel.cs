using System;
using System.Collections.Generic;
using Vallalia.Kanzlei.ArtikelManager;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Article list placeholder: resolves to the RTF of the stored article list named in Text1
    /// (the list view its editable form offers).
    /// </summary>
    [Serializable()]
    internal class BausteinKuerzelArtikel : BausteinKuerzelBase
    {
        #region ctor
        internal BausteinKuerzelArtikel(BausteinKuerzelTyp typ)
            : base(typ)
        {
        }
        #endregion

        #region public override methods
        public override BausteinGruppen Gruppe
        {
            get { return BausteinGruppen.Artikel; }
        }

        public override List<List<ArgumentenNamen>> GetAllowedArguments()
        {
            List<List<ArgumentenNamen>> namen = new List<List<ArgumentenNamen>>();
            if (Typ == BausteinKuerzelTyp.ArtikelListe)
            {
                namen.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Text1 }));
            }
            return namen;
        }

        public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
        {
            List<String> baustTexte = new List<String>();
            if (Typ == BausteinKuerzelTyp.ArtikelListe)
            {
                string liste = arguments[ArgumentenNamen.Text1] != null ? arguments[ArgumentenNamen.Text1].Text : string.Empty;
                // No list named, or no list of that name: empty text.
                baustTexte.Add(string.IsNullOrEmpty(liste) ? string.Empty : ArtikellisteManager.RenderListRtf(liste, baustein.VallaliaLw));
            }
            else baustTexte.Add(string.Format("Unbekannter Artikelkürzel {0}!", Typ.Nummer));
            return baustTexte;
        }
        #endregion
    }
}
