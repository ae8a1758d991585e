using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Rechtsformen.
    /// </summary>
    public class RechtsformManager : ManagerBase<Rechtsform>
    {
        public RechtsformManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public RechtsformManager(ManagerPool pool)
            : base(pool)
        {
        }

        public RechtsformManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt die Rechtsform; <c>null</c>, wenn es sie nicht gibt.
        /// </summary>
        public Rechtsform LoadRechtsform(long rechtsformId)
        {
            return LoadList(new[] { rechtsformId }).TryGetValue(rechtsformId, out Rechtsform rechtsform) ? rechtsform : null;
        }

        /// <summary>
        /// Lädt alle nicht gelöschten Rechtsformen.
        /// </summary>
        public Dictionary<long, Rechtsform> LoadRechtsformen()
        {
            return LoadList(new long[0]);
        }

        /// <summary>
        /// Speichert die Rechtsform. Die programminternen Rechtsformen (<see cref="Rechtsform.RF"/>, außer den undefinierten
        /// und eigenen) gibt es je einmal: ist die Art schon gespeichert, wird diese Zeile überschrieben, sonst eine neue
        /// angelegt (so übernimmt das Update die Rechtsformen aus der Datei einer anderen Datenbank).
        /// </summary>
        public void SaveRechtsform(Rechtsform rechtsform)
        {
            if (rechtsform == null)
                throw new ArgumentNullException(nameof(rechtsform));
            if (rechtsform.RF != Vallalia.Rechtsformen.Undefiniert && rechtsform.RF != Vallalia.Rechtsformen.Custom)
            {
                Rechtsform stored = LoadWhere("rf = @RF", (int)rechtsform.RF).Values.OrderBy(r => r.Id).FirstOrDefault();
                if (stored != null)
                {
                    rechtsform.Id = stored.Id;
                    UpdateExisting(rechtsform);
                    return;
                }
                rechtsform.Id = 0;
            }
            Save(rechtsform);
        }
    }
}
