using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Betriebsstätten der Mandanten (Tabelle <c>betriebsstaettebase</c>). Aufrufer: MandantManager
    /// (LoadBetriebsstaetten), EditBetriebsstaetteControl (das Unternehmen neu laden).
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

        /// <summary>Die (nicht gelöschten) Betriebsstätten des Mandanten nach Beginn.</summary>
        internal List<Betriebsstaette> LoadByMandant(long mandantId)
        {
            return LoadWhere<Betriebsstaette>(false, "mandantid = @mandantid", mandantId).Values.OrderBy(b => b.GueltigAb).ThenBy(b => b.Id).ToList();
        }

        /// <summary>
        /// Lädt das Unternehmen (die juristische Person) der Betriebsstätte; ist es schon geladen, nur mit
        /// <paramref name="reload"/> erneut. Der Änderungsstand der Betriebsstätte bleibt.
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
