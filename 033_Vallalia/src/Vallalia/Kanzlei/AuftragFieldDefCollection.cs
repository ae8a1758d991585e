using System;
using System.Collections.Generic;
using System.Text;

using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Die Definitionen der eigenen Eingabefelder der Aufträge.
    /// </summary>
    [Serializable]
    public class AuftragFieldDefCollection : BindingListView<AuftragFieldDef>
    {
        public AuftragFieldDefCollection()
            : base(true)
        {
        }

        public AuftragFieldDefCollection(List<AuftragFieldDef> list)
            : base(list, true)
        {
        }

        /// <summary>
        /// Prüft alle nicht gelöschten Felder: die Fehler jedes Feldes und die Eindeutigkeit der Bezeichnung
        /// (ohne Groß-/Kleinschreibung).
        /// </summary>
        /// <returns>Die Fehler, einer je Zeile; eine leere Zeichenfolge, wenn alle Felder gültig sind.</returns>
        public string GetErrors()
        {
            var sb = new StringBuilder();
            var names = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);

            foreach (AuftragFieldDef def in this)
            {
                if (def.Geloescht)
                    continue;

                string error = def.Error;
                if (!string.IsNullOrEmpty(error))
                    sb.AppendLine(error);
                else if (!names.Add(def.Name.Trim()))
                    sb.AppendLine(string.Format("Die Bezeichnung \"{0}\" ist mehrfach vergeben. Das Eingabefeld muss eine eindeutige Bezeichnung haben.", def.Name.Trim()));
            }

            return sb.ToString().TrimEnd();
        }
    }
}
