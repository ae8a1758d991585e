using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Manages the clients' permanent establishments (table <c>betriebsstaettebase</c>). Callers: MandantManager
    /// (LoadBetriebsstaetten), EditBetriebsstaetteControl (reloading the company).
    /// </summary>
    public class BetriebsstaetteBaseManager : ManagerBase<BetriebsstaetteBase>
    {
        public BetriebsstaetteBaseManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public BetriebsstaetteBaseManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>The client's (not deleted) permanent establishments, by start.</summary>
        internal List<Betriebsstaette> LoadByMandant(long mandantId)
        {
            return LoadWhere<Betriebsstaette>(false, "mandantid = @mandantid", mandantId).Values.OrderBy(b => b.GueltigAb).ThenBy(b => b.Id).ToList();
        }

        /// <summary>
        /// Loads the company (the legal person) of the permanent establishment; if it is already loaded, again only with
        /// <paramref name="reload"/>. The establishment's changed state is kept.
        /// </summary>
        public void LoadUnternehmen(BetriebsstaetteBase betriebsstaette, bool reload)
        {
            if (betriebsstaette == null)
                throw new ArgumentNullException(nameof(betriebsstaette));
            if (betriebsstaette.UnternehmenLoaded && !reload)
                return;
            long id = betriebsstaette.UnternehmenId;
            bool changed = betriebsstaette.Changed;
            betriebsstaette.Unternehmen = id > 0 ? GetManager<PersonManager>().LoadPerson(id) as JuristischePerson : null;
            betriebsstaette.UnternehmenLoaded = true;
            betriebsstaette.Changed = changed;
        }
    }
}
