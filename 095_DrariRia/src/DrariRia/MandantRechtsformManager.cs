using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Rechtsformen der Mandanten (je mit Gültigkeitsbeginn).
    /// </summary>
    public class MandantRechtsformManager : ManagerBase<MandantRechtsform>
    {
        public MandantRechtsformManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public MandantRechtsformManager(ManagerPool pool)
            : base(pool)
        {
        }

        public MandantRechtsformManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Die Einträge des Mandanten, in der Reihenfolge ihrer Ids.
        /// </summary>
        /// <summary>
        /// Lädt die Rechtsform des Eintrags (nach <see cref="MandantRechtsform.RechtsformId"/>); eine schon geladene nur mit
        /// <paramref name="reload"/>.
        /// </summary>
        public void LoadRechtsform(MandantRechtsform mandantRechtsform, bool reload)
        {
            if (mandantRechtsform == null || (mandantRechtsform.RechtsformLoaded && !reload))
                return;
            long id = mandantRechtsform.RechtsformId;
            bool changed = mandantRechtsform.Changed;
            if (id != 0 && GetManager<RechtsformManager>().LoadList(new[] { id }).TryGetValue(id, out Rechtsform rechtsform))
                mandantRechtsform.Rechtsform = rechtsform;
            mandantRechtsform.Changed = changed;
            mandantRechtsform.RechtsformLoaded = true;
        }

        internal List<MandantRechtsform> LoadByMandant(long mandantId)
        {
            return LoadWhere("mandantid = @MandantId", mandantId).Values.OrderBy(x => x.Id).ToList();
        }
    }
}
