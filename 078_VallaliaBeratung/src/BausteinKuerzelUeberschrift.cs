/*
 * Handles the heading shortcut of group Sonstiges: SonstUeberschrift accepts a Zahl1 argument and
 * expands to an empty string, while any other type expands to an error text naming Typ.Nummer.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Beratung
{
    [Serializable()]
    internal class BausteinKuerzelUeberschrift : BausteinKuerzelBase
    {
        #region ctor
        internal BausteinKuerzelUeberschrift(BausteinKuerzelTyp typ)
            : base(typ)
        {
        }
        #endregion

        #region public override methods
        public override BausteinGruppen Gruppe
        {
            get { return BausteinGruppen.Sonstiges; }
        }

        public override List<List<ArgumentenNamen>> GetAllowedArguments()
        {
            List<List<ArgumentenNamen>> namen = new List<List<ArgumentenNamen>>();
            if (Typ == BausteinKuerzelTyp.SonstUeberschrift)
            {
                namen.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Zahl1 }));
            }
            return namen;
        }

        public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
        {
            List<String> baustTexte = new List<String>();
            if (Typ == BausteinKuerzelTyp.SonstUeberschrift)
            {
                // The expanded value is always empty; Zahl1 is accepted by GetAllowedArguments but
                // not read here.
                baustTexte.Add(string.Empty);
            }
            else baustTexte.Add(string.Format("Unbekannter Überschriftskürzel {0}!", Typ.Nummer));
            return baustTexte;
        }
        #endregion
    }
}
