using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>Verwaltet die OSS-Niederlassungen/Warenlager der Mandanten (Tabelle ossniederlwarenl).</summary>
    /// <remarks>Aus dem Aufrufer abgeleitet (OSSGeneratorInternal).</remarks>
    public class OssNiederlWarenlManager : ManagerBase<OssNiederlWarenl>
    {
        public OssNiederlWarenlManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public OssNiederlWarenlManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Die Niederlassungen/Warenlager mit den Ids.</summary>
        public Dictionary<long, OssNiederlWarenl> LoadListNiederlWarenl(IEnumerable<long> ids)
        {
            return LoadList(ids ?? new long[0]);
        }

        /// <summary>The client's branches/warehouses that are not deleted.</summary>
        internal Dictionary<long, OssNiederlWarenl> LoadMandantNiederlWarenl(long mandantId)
        {
            return LoadWhere("mandantid = @MandantId", mandantId);
        }

        /// <summary>
        /// Whether an OSS report (not deleted) of a posting (not deleted) names the branch/warehouse;
        /// <paramref name="firstBuchDate"/>/<paramref name="lastBuchDate"/> are the first and last document date of those postings.
        /// </summary>
        // guess: the second argument (callers pass default) read as a cancellation token
        public bool ExistsOssBuchung(long niederlWarenlId, CancellationToken cancellationToken, out DateTime firstBuchDate, out DateTime lastBuchDate)
        {
            firstBuchDate = DateTime.MinValue;
            lastBuchDate = DateTime.MinValue;
            // Creates both managers' tables on a fresh database.
            GetManager<BuchungSondermeldungOSSManager>().LoadList(new long[] { 0 });
            GetManager<BuchungBilanzBaseManager>().LoadList(new long[] { 0 });
            cancellationToken.ThrowIfCancellationRequested();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection,
                "SELECT MIN(b.belegdatum), MAX(b.belegdatum), COUNT(*) FROM " + BuchungSondermeldungOSSManager.StandardFromList + " s JOIN "
                + BuchungBilanzBaseManager.StandardFromList + " b ON b.id = s.buchungid WHERE s.niederwarenlobjid = @Id AND s.geloescht = FALSE AND b.geloescht = FALSE",
                niederlWarenlId))
            {
                if (!reader.Read() || Convert.ToInt64(reader.GetValue(2)) == 0)
                    return false;
                if (!reader.IsDBNull(0))
                    firstBuchDate = reader.GetDateTime(0);
                if (!reader.IsDBNull(1))
                    lastBuchDate = reader.GetDateTime(1);
                return true;
            }
        }
    }
}
