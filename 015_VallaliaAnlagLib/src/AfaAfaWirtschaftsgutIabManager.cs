using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using Vallalia.Common;
using Vallalia.Data;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Controller für die DB Manipulation der Table: AfaWirtschaftsgutAfaIab (IAB-Zuordnungen der Wirtschaftsgüter mit
    /// ihrem IAB und ihren IAB-Buchungen). Aus den Aufrufern abgeleitet.
    /// </summary>
    public class AfaAfaWirtschaftsgutIabManager : ManagerBase<AfaWirtschaftsgutAfaIab>
    {
        public AfaAfaWirtschaftsgutIabManager(string laufwerk) : base(laufwerk) {}
        public AfaAfaWirtschaftsgutIabManager(ManagerPool pool) : base(pool) {}

        /// <summary>
        /// Lädt die IAB-Zuordnungen des Mandanten mit ihrem IAB und ihren IAB-Buchungen; gelöschte nur mit
        /// <paramref name="geloescht"/>.
        /// </summary>
        public List<AfaAfaWirtschaftsgutAfaIab> GetWirtschaftsgutIabCollection(AfaMandant mandant, bool geloescht, CancellationToken cancellationToken)
        {
            List<AfaAfaWirtschaftsgutAfaIab> result = new List<AfaAfaWirtschaftsgutAfaIab>();
            string sql = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE mandantid = @MandantId";
            if (!geloescht)
                sql += " AND geloescht = false";
            using (DbCommand cmd = CreateCommand(sql, cancellationToken))
            {
                DbParameter parameter = cmd.CreateParameter();
                parameter.ParameterName = "@MandantId";
                parameter.Value = mandant.Id;
                cmd.Parameters.Add(parameter);
                using (DbDataReader rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        AfaAfaWirtschaftsgutAfaIab wgIab = new AfaAfaWirtschaftsgutAfaIab();
                        LoadFromReader(rdr, wgIab, 0);
                        result.Add(wgIab);
                    }
                }
            }
            if (result.Count == 0)
                return result;

            // IAB und Buchungen erst nach dem Schließen des Readers laden, da sie eigene Befehle ausführen.
            AfaIabCollection iabs = GetManager<AfaAfaIabManager>().GetIabCollection(mandant, result.Select(w => w.IabId).Distinct().ToList(), cancellationToken);
            AfaAfaIabBuchungCollection buchungen = GetManager<AfaAfaIabBuchungManager>().GetIabBuchungCollection(result.Select(w => w.Id).ToList(), geloescht, cancellationToken);
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in result)
            {
                cancellationToken.ThrowIfCancellationRequested();
                wgIab.SetIab(iabs.FirstOrDefault(i => i.Id == wgIab.IabId), false);
                wgIab.SetMandant(mandant, false);
                foreach (AfaAfaIabBuchung buchung in buchungen.FindWgIabBuchungen(wgIab.Id))
                    wgIab.Buchungen.Add(buchung);
                wgIab.Changed = false;
            }
            return result;
        }

        /// <summary>Speichert die IAB-Zuordnungen einer Liste (siehe <see cref="SaveWirtschaftsgutIab(AfaAfaWirtschaftsgutAfaIab, ProgressChangedDelegate, CancelDelegate)"/>).</summary>
        public bool SaveWirtschaftsgutIab(AfaAfaWirtschaftsgutIabCollection wgIabs, ProgressChangedDelegate progressChanged, CancelDelegate cancel)
        {
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in wgIabs)
            {
                if (cancel != null && cancel())
                    return false;
                SaveWirtschaftsgutIab(wgIab, progressChanged, cancel);
            }
            return true;
        }

        /// <summary>
        /// Speichert eine IAB-Zuordnung: zuerst den IAB (ein neuer erhält so seine Id), dann die Zuordnung (neu, geändert
        /// oder gelöscht), dann ihre IAB-Buchungen mit der Id der Zuordnung.
        /// </summary>
        public bool SaveWirtschaftsgutIab(AfaAfaWirtschaftsgutAfaIab wgIab, ProgressChangedDelegate progressChanged, CancelDelegate cancel)
        {
            if (wgIab == null)
                throw new ArgumentNullException("wgIab");
            if (wgIab.AfaIab != null)
            {
                GetManager<AfaAfaIabManager>().SaveIab(wgIab.AfaIab, progressChanged, cancel);
                if (wgIab.IabId != wgIab.AfaIab.Id)
                    wgIab.SetIab(wgIab.AfaIab, false);
            }
            if (wgIab.AfaWirtschaftsgut != null && wgIab.WirtschaftsgutId != wgIab.AfaWirtschaftsgut.Id)
                wgIab.WirtschaftsgutId = wgIab.AfaWirtschaftsgut.Id;
            if (wgIab.Changed || wgIab.Id == 0L)
            {
                if (wgIab.Geloescht)
                {
                    if (wgIab.Id != 0L)
                        RemoveExisting(wgIab);
                }
                else if (wgIab.Id == 0L)
                {
                    InsertNew(wgIab);
                }
                else
                {
                    UpdateExisting(wgIab);
                }
            }
            foreach (AfaAfaIabBuchung buchung in wgIab.Buchungen)
            {
                if (buchung.Wg_IabId != wgIab.Id)
                    buchung.Wg_IabId = wgIab.Id;
            }
            return GetManager<AfaAfaIabBuchungManager>().SaveBuchungen(wgIab.Buchungen, progressChanged, cancel);
        }
    }
}
