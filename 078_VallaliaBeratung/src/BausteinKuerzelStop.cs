/*
 * Implements the Stop shortcut of group Bericht. For type Stop, GetKuerzelValue returns the text
 * the user enters in a FormStop dialog titled by the Titel argument. In Korrespondenz mode no
 * dialog is shown and an empty string is returned, and any other type gives an error text.
 */
using Vallalia.Security;
using System;
using System.Collections.Generic;

namespace Vallalia.Beratung
{
    [Serializable()]
    internal class BausteinKuerzelStop : BausteinKuerzelBase
    {
        #region ctor
        internal BausteinKuerzelStop(BausteinKuerzelTyp typ)
            : base(typ)
        {
        }
        #endregion

        #region private methods
        /// <summary>
        /// Returns exactly one string. StopText is read inside the using block, before the form is
        /// disposed.
        /// </summary>
        private List<string> GetValueStop(Baustein baustein, ArgumentNameCollection arguments)
        {
            List<string> baustTexte = new List<string>();
            if (AuthContext.Mode == AuthenticationMode.Korrespondenz)
            {
                baustTexte.Add(string.Empty);
                return baustTexte;
            }

            string titel = (arguments[ArgumentenNamen.Titel] != null ? arguments[ArgumentenNamen.Titel].Text : string.Empty);

            using (FormStop form = new FormStop(titel))
            {
                this.ShowDialog(baustein, form);
                baustTexte.Add(form.StopText);
                return baustTexte;
            }
        }
        #endregion

        #region public override methods
        public override BausteinGruppen Gruppe
        {
            get { return BausteinGruppen.Bericht; }
        }

        public override List<List<ArgumentenNamen>> GetAllowedArguments()
        {
            List<List<ArgumentenNamen>> namen = new List<List<ArgumentenNamen>>();
            if (Typ == BausteinKuerzelTyp.Stop)
            {
                // Zahl1 is allowed next to Titel, but GetValueStop reads only Titel.
                namen.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Titel, ArgumentenNamen.Zahl1 }));
                
            }
            return namen;
        }

        public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
        {
            List<String> baustTexte = new List<String>();
            if (Typ == BausteinKuerzelTyp.Stop)
            {
                baustTexte.AddRange(this.GetValueStop(baustein, arguments));
            }
            else baustTexte.Add(string.Format("Unbekannter Stopkürzel {0}!", Typ.Nummer));
            return baustTexte;
        }
        #endregion
    }
}
