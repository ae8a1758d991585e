/*
 * Loads all depreciation laws not flagged as deleted and fills each one with its country data and
 * its assigned depreciation types, including their validity periods and their EStG and HGB
 * calculations with cycles. Helper managers for these related entities are obtained through the
 * base class. LoadPositionAfaArten does not query types itself. It reads only the assigned type
 * ids for a position and looks them up in the AfaArten of a law collection passed in, so that
 * collection has to be loaded first, for example by LoadGesetze.
 */
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Threading;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// <see cref="AfaGesetzeManager"/> ist eine Klasse, die eine Verwaltung für AfA-Gesetze ermöglicht.
    /// </summary>
    public class AfaGesetzeManager : Rechnungswesen.AfaGesetzManager
    {
        #region Konstruktoren und Destruktoren

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="AfaGesetzeManager"/> Klasse.
        /// </summary>
        /// <param name="laufwerk">Das Laufwerk (z. B. "T:").</param>
        public AfaGesetzeManager(string laufwerk)
            : base(laufwerk)
        { }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="AfaGesetzeManager"/> Klasse.
        /// </summary>
        /// <param name="pool">Ein Pool mit bereits initialisierten Managern.</param>
        public AfaGesetzeManager(ManagerPool pool)
            : base(pool)
        { }

        #endregion Konstruktoren und Destruktoren

        #region AfaGesetze

        /// <summary>
        /// Lädt alle AfA-Gesetze in eine Auflistung.
        /// </summary>
        /// <returns>Die Auflistung mit allen AfA-Gesetzen.</returns>
        public AfaAfaGesetzCollection LoadGesetze()
        {
            // Passes CancellationToken.None, so this overload cannot be cancelled.
            return LoadGesetze(CancellationToken.None);
        }

        /// <summary>
        /// Lädt alle AfA-Gesetze in eine Auflistung.
        /// </summary>
        /// <param name="cancellationToken">Das Token, mit dem der Vorgang abgebrochen werden kann.</param>
        /// <returns>Die Auflistung mit allen AfA-Gesetzen.</returns>
        public AfaAfaGesetzCollection LoadGesetze(CancellationToken cancellationToken)
        {
            try
            {
                AfaAfaGesetzCollection items = new AfaAfaGesetzCollection();
                AfaAfaGesetz item = null;
                // The field list and table list come from base-class properties; only rows with
                // geloescht=FALSE are read.
                string stmt = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE geloescht=FALSE";

                using (DbCommand cmd = this.CreateCommand(stmt, cancellationToken))
                {
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // A fresh instance is created for every row, and it is filled from the
                            // reader between BeginInit and EndInit.
                            item = new AfaAfaGesetz();
                            ((ISupportInitialize)item).BeginInit();
                            LoadFromReader(reader, item, 0);
                            ((ISupportInitialize)item).EndInit();
                            items.Add(item);
                        }
                    }
                }

                // Country data and depreciation types are loaded only after the reader has been
                // disposed, so those follow-up queries run while no reader is open on the first
                // command.
                foreach (AfaAfaGesetz afa in items)
                {
                    // Cancellation is checked once per law, before its follow-up loads start.
                    cancellationToken.ThrowIfCancellationRequested();
                    this.LoadAfaGesetzLand(afa, true, cancellationToken);
                    this.LoadAfaAfaArten(afa, cancellationToken);
                }

                return items;
            }
            catch when(cancellationToken.IsCancellationRequested)
            {
                // Any exception raised while the token is cancelled is replaced by an
                // OperationCanceledException carrying that token, and the original exception is
                // not kept. Exceptions raised when no cancellation was requested propagate
                // unchanged.
                throw new OperationCanceledException(cancellationToken);
            }
        }

        #endregion AfaGesetze


        #region Position - AfaArten

        /// <summary>
        /// Lädt die AfaArten, die einer Position zugeordnet ist.
        /// </summary>
        /// <param name="position">Die Wg-Position</param>
        /// <param name="gesetze">Eine Auflistung, aus der zugeordnete AfA-Arten gesucht werden</param>
        /// <returns>Die Auflistungen der Zuordnungen.</returns>
        /// <exception cref="ArgumentNullException">Wenn "gesetze" null ist.</exception>
        public AfaAfaArtCollection LoadPositionAfaArten(AfaWgPosition position, AfaAfaGesetzCollection gesetze)
        {
            if (gesetze == null)
            {
                throw new ArgumentNullException(nameof(gesetze));
            }

            var res = new AfaAfaArtCollection();
            string statement = "SELECT afaartId FROM WgPositionAfaArt WHERE geloescht=FALSE AND wgpositionId=@positionId";
            List<long> ids = new List<long>();

            // The position id is the only parameter value and fills @positionId.
            using (var rdr = VallaliaDataConnector.ExecuteReader(this.Connection,
                statement, new object[] { position.Id }))
            {
                while (rdr.Read())
                {
                    ids.Add(VallaliaSQLValues.GetLong(rdr, "afaartId"));
                }
            }

            // Matching is a nested scan in which every id is compared against every type in
            // gesetze.AfaArten. The result follows the order of the ids, and duplicates are not
            // removed. For example, ids [5, 7] against types with ids 5, 5 and 9 yields both types
            // with id 5 and nothing for 7. If no ids are found or nothing matches, the result is
            // empty.
            if (ids.Count > 0)
            {
                foreach (long id in ids)
                {
                    foreach (AfaAfaArt art in gesetze.AfaArten)
                    {
                        if (art.Id == id)
                        {
                            res.Add(art);
                        }
                    }
                }
            }

            return res;
        }

        #endregion Position - AfaArten

        #region Private Methoden

        /// <summary>
        /// Lädt die AfA-Arten, die einer AfA-Gesetzgebung zugeordnet sind.
        /// </summary>
        /// <param name="item">Die AfA-Arten-Zuordnung</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        private void LoadAfaAfaArten(AfaAfaGesetz item, CancellationToken cancellationToken)
        {
            // Requests the assignments for this single law as of the current time; the result is
            // keyed by law id.
            var zuordnungen = base.LoadZuordnungCollection<AfaAfaArt>(new[] { item.Id },
                        DateTime.Now, false, "afagesetz", "gesetzafaarten", false, cancellationToken);
            // The managers are fetched once, before the loop, and reused for every assignment.
            AfaArtManager artManager = base.GetManager<AfaArtManager>();
            AfaArtGueltigkeitManager gueltigkeitManager = base.GetManager<AfaArtGueltigkeitManager>();
            AfaBerechnungEStGManager estgManager = base.GetManager<AfaBerechnungEStGManager>();
            AfaBerechnungHGBManager hgbManager = base.GetManager<AfaBerechnungHGBManager>();

            // If the law has no entry, it keeps no depreciation types.
            if (zuordnungen.TryGetValue(item.Id, out var auflistung))
            {
                foreach (var gue in auflistung)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    // Deleted assignments are skipped before their type is loaded.
                    if (gue.Geloescht)
                    {
                        continue;
                    }

                    IStichtagZuordnung zuordnung = gue;
                    // The type is loaded by its id and attached to the assignment through the
                    // IStichtagZuordnung view.
                    var arten = artManager.LoadList<AfaAfaArt>(new[] { gue.EigenschaftId }, null, false, cancellationToken);
                    zuordnung.Eigenschaft = arten[gue.EigenschaftId];

                    // gelöschte AfA-Arten werden nicht geladen
                    if (zuordnung.Eigenschaft.Geloescht)
                    {
                        continue;
                    }

                    // Validity periods are loaded first, because the calculations below are loaded
                    // per validity.
                    artManager.LoadGueltigkeiten(gue.Eigenschaft, true, cancellationToken);

                    foreach (var artGue in gue.Eigenschaft.Gueltigkeiten)
                    {
                        // Load EStG-Berechnungen
                        gueltigkeitManager.LoadBerechnungEStG(artGue.Eigenschaft, true, cancellationToken);
                        // Cycles are loaded only when the calculation id is greater than zero,
                        // meaning a calculation is assigned.
                        if (artGue.Eigenschaft.BerechnungEStGId > 0)
                        {
                            estgManager.LoadZyklen(artGue.Eigenschaft.BerechnungEStG, true, cancellationToken);
                        }

                        // Load HGB-Berechnungen
                        gueltigkeitManager.LoadBerechnungHGB(artGue.Eigenschaft, true, cancellationToken);
                        // The same check as for EStG applies to the HGB calculation.
                        if (artGue.Eigenschaft.BerechnungHGBId > 0)
                        {
                            hgbManager.LoadZyklen(artGue.Eigenschaft.BerechnungHGB, true, cancellationToken);
                        }
                    }

                    // Only types that survive both deletion checks are added to the law.
                    item.AddAfaAfaArt(gue.Eigenschaft);
                }
            }
        }

        #endregion Private Methoden
    }
}
