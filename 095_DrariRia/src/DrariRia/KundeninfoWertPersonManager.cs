using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Werte der Kundeninfo-Felder je Person (<see cref="KundeninfoWertPerson"/>, Tabelle
    /// <c>kundeninfowertperson</c>).
    /// </summary>
    public class KundeninfoWertPersonManager : ManagerBase<KundeninfoWertPerson>
    {
        public KundeninfoWertPersonManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KundeninfoWertPersonManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Alle nicht gelöschten Werte der Person, je Kundeninfo-Wert (Key: KundeninfoWertId); aus dem Aufrufer KundeninfoCalc.</summary>
        internal Dictionary<long, KundeninfoWertPerson> LoadPersonWerte(long personId)
        {
            var result = new Dictionary<long, KundeninfoWertPerson>();
            foreach (KundeninfoWertPerson wert in LoadWhere<KundeninfoWertPerson>(false, "personid = @personid", personId).Values.OrderBy(w => w.Id))
            {
                if (!result.ContainsKey(wert.KundeninfoWertId))
                    result.Add(wert.KundeninfoWertId, wert);
            }
            return result;
        }

        /// <summary>
        /// Die Werte der Person zu den Feldern <paramref name="kundeninfoWertIds"/>, auch gelöschte, je Feld-Id der
        /// zuerst gespeicherte.
        /// </summary>
        internal Dictionary<long, KundeninfoWertPerson> LoadPersonWerte(long personId, IEnumerable<long> kundeninfoWertIds)
        {
            long[] ids = kundeninfoWertIds.Distinct().ToArray();
            var result = new Dictionary<long, KundeninfoWertPerson>();
            if (ids.Length == 0)
                return result;
            var values = new List<object> { personId };
            values.AddRange(ids.Cast<object>());
            string condition = "personid = @personid AND kundeninfowertid IN (" + string.Join(", ", ids.Select((id, i) => "@wert" + i)) + ")";
            foreach (KundeninfoWertPerson wert in LoadWhere<KundeninfoWertPerson>(true, condition, values.ToArray()).Values.OrderBy(w => w.Id))
            {
                if (!result.ContainsKey(wert.KundeninfoWertId))
                    result.Add(wert.KundeninfoWertId, wert);
            }
            return result;
        }

        /// <summary>
        /// Setzt bei den Personen die Auswahl des Felds zurück, die das Feld nicht mehr anbietet, und speichert sie
        /// (Aufrufer: EditKundeninfoControl, nachdem die Auswahlangaben geändert wurden).
        /// </summary>
        public void ResetAuswahl(KundeninfoWert kundeninfoWert)
        {
            foreach (KundeninfoWertPerson wert in LoadWhere<KundeninfoWertPerson>(false, "kundeninfowertid = @kundeninfowertid", kundeninfoWert.Id).Values)
            {
                if (string.IsNullOrEmpty(wert.WertText))
                    continue;
                wert.SetKundeninfoWert(kundeninfoWert, false);
                if (kundeninfoWert.Datentyp == KundeninfoDatentyp.Mehrfachauswahl)
                    wert.CleanUpSelection();
                else if (!kundeninfoWert.ContainsAuswahl(wert.WertText))
                    wert.WertText = string.Empty;
                if (wert.Changed)
                    Save(wert);
            }
        }
    }
}
