/*
 * Describes a holder of one Mandant's bookkeeping master data, with account dictionaries keyed by
 * long, sorted cost-centre maps, fiscal-year values and the loader methods that sit alongside
 * them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Rechnungswesen;
using DrariRia;
using Vallalia.Workflow;
using vallalia.workflow3.ui.Models;

namespace vallalia.workflow3.ui.Interfaces
{
    public interface IMandantContainer
    {
        Mandant Mandant { get; }
        Dictionary<long, KontoModel> Sachkonten { get; }
        /// <summary>
        /// Kostenstellen and Kostentraeger share the Kostenstelle element type and stay ordered by
        /// their long key.
        /// </summary>
        SortedDictionary<long, Kostenstelle> Kostenstellen {get;}
        SortedDictionary<long, Kostenstelle> Kostentraeger { get;}
        Dictionary<long, KontoModel> Lieferanten { get; }
        Dictionary<long, KontoModel> Kunden { get; }
        Wirtschaftsjahr AktuellesWirtschaftsjahrFiBu { get; }
        long Id { get; }
        long Nummer { get; }
        string Name { get; }
        DateTime? WirtschaftsjahrStart { get; }
        DateTime? WirtschaftsjahrEnde { get; }
        Wirtschaftsjahr Wirtschaftsjahr {get;}

        void LoadKostenstellen();
        void LoadKostentraeger();
        /// <summary>
        /// Because of [Optional], callers may omit reload, and it then receives bool's default,
        /// false.
        /// </summary>
        void LoadSachkonten([Optional] bool reload);
        void LoadLieferanten(bool purgeCache);
        void LoadKunden();
        [PublicAPI]
        List<IMySachbearbeiter> AlleSachbearbeiter(Dictionary<string, IMySachbearbeiter> mySachbearbeiters = null);
        /// <summary>
        /// The caller supplies the loader, which receives a DateTime and returns the address list.
        /// </summary>
        List<DisplayAdresse> Adressen(Func<DateTime, List<DisplayAdresse>> getter);
        void LoadAdressenDaten(Dispatcher dispatcher);
        Kostenstelle GetKostenStelle(long kostenStellennummer);
    }
}
