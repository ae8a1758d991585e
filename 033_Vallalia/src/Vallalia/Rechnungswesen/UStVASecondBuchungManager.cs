using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Umsatzsteuereinträge der UStVA 2 zu den Buchungen (<see cref="UStVASecondBuchung"/> mit ihren Zusätzen
    /// <see cref="UStVASecondBuchungZusatz"/>). Zu einer Buchung gibt es eine Folge von Einträgen; der letzte (höchster Zähler)
    /// gilt.
    /// </summary>
    /// <remarks>Für diesen Build aus den Aufrufern geschrieben (BuchungBilanzManager).</remarks>
    public class UStVASecondBuchungManager : ManagerBase<UStVASecondBuchung>
    {
        public UStVASecondBuchungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public UStVASecondBuchungManager(ManagerPool pool)
            : base(pool)
        {
        }

        public UStVASecondBuchungManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Alle Einträge der Buchungen mit ihren Zusätzen, je Buchung nach dem Zähler geordnet.</summary>
        public Dictionary<long, List<UStVASecondBuchung>> LoadListUStVABuchungen(IEnumerable<long> buchungIds, CancellationToken cancellationToken)
        {
            var result = new Dictionary<long, List<UStVASecondBuchung>>();
            long[] ids = buchungIds?.Distinct().ToArray() ?? new long[0];
            for (int start = 0; start < ids.Length; start += 1000)
            {
                cancellationToken.ThrowIfCancellationRequested();
                long[] block = ids.Skip(start).Take(1000).ToArray();
                Dictionary<long, UStVASecondBuchung> eintraege = LoadWhere("buchungid IN (" + SachkontenManager.Placeholders("b", block.Length) + ")",
                    block.Cast<object>().ToArray());
                LoadZusaetze(eintraege.Values);
                foreach (UStVASecondBuchung eintrag in eintraege.Values.OrderBy(e => e.Zaehler).ThenBy(e => e.Id))
                {
                    if (!result.TryGetValue(eintrag.BuchungId, out List<UStVASecondBuchung> liste))
                        result.Add(eintrag.BuchungId, liste = new List<UStVASecondBuchung>());
                    liste.Add(eintrag);
                }
            }
            return result;
        }

        /// <summary>Der jeweils letzte Eintrag (höchster Zähler) der Buchungen mit seinen Zusätzen.</summary>
        public Dictionary<long, UStVASecondBuchung> LoadLastUStVABuchungen(IEnumerable<long> buchungIds, CancellationToken cancellationToken = default)
        {
            return LoadListUStVABuchungen(buchungIds, cancellationToken).ToDictionary(p => p.Key, p => p.Value.Last());
        }

        /// <summary>Die Ids der Buchungen, zu denen es Einträge aus der Übernahme der alten UStVA gibt (IstMigrationAltePgUStVA).</summary>
        public List<long> IsMigrationAltePgUStVA(IEnumerable<long> buchungIds)
        {
            return LoadListUStVABuchungen(buchungIds, CancellationToken.None)
                .Where(p => p.Value.Any(x => x.IstMigrationAltePgUStVA)).Select(p => p.Key).ToList();
        }

        /// <summary>Speichert den Eintrag mit seinen Zusätzen (neu oder geändert).</summary>
        public void SaveUStVABuchung(UStVASecondBuchung eintrag)
        {
            Save(eintrag);
            if (eintrag.Zusaetze == null)
                return;
            var zusatzManager = GetManager<UStVASecondBuchungZusatzManager>();
            foreach (UStVASecondBuchungZusatz zusatz in eintrag.Zusaetze)
            {
                zusatz.UStVABuchungId = eintrag.Id;
                zusatzManager.Save(zusatz);
            }
        }

        /// <summary>Löscht die Einträge mit ihren Zusätzen.</summary>
        public void RemoveUStVABuchungen(IEnumerable<UStVASecondBuchung> eintraege)
        {
            var zusatzManager = GetManager<UStVASecondBuchungZusatzManager>();
            foreach (UStVASecondBuchung eintrag in eintraege)
            {
                if (eintrag.Zusaetze != null)
                {
                    foreach (UStVASecondBuchungZusatz zusatz in eintrag.Zusaetze.Where(z => z.Id != 0))
                        zusatzManager.RemoveExisting(zusatz);
                }
                if (eintrag.Id != 0)
                    RemoveExisting(eintrag);
            }
        }

        /// <summary>
        /// Die Minderungsangaben (§ 17 UStG) aus dem jeweils letzten Eintrag der Buchungen, nur für Einträge mit Kennziffer.
        /// Ein Eintrag mit der Id einer stornierten Buchung ist eine Stornobuchung; eine Buchung, deren Id der letzte Eintrag
        /// einer anderen Buchung als storniert nennt, ist storniert (mit der Nummer dieser Stornobuchung).
        /// </summary>
        public Dictionary<long, BuchungInfoUStVAMinderung> LoadLastUStVABuchungenMinderungen(IEnumerable<long> buchungIds, CancellationToken cancellationToken = default)
        {
            var result = new Dictionary<long, BuchungInfoUStVAMinderung>();
            long[] ids = buchungIds?.Distinct().ToArray() ?? new long[0];
            if (ids.Length == 0)
                return result;
            Dictionary<long, UStVASecondBuchung> letzte = LoadLastUStVABuchungen(ids, cancellationToken);

            // Stornobuchungen, die diese Buchungen stornieren: deren letzter Eintrag nennt die Id.
            var stornoVon = new Dictionary<long, long>();
            for (int start = 0; start < ids.Length; start += 1000)
            {
                cancellationToken.ThrowIfCancellationRequested();
                long[] block = ids.Skip(start).Take(1000).ToArray();
                long[] stornoBuchungIds = LoadWhere("ustvaminderungstornobuchungid IN (" + SachkontenManager.Placeholders("s", block.Length) + ")",
                    block.Cast<object>().ToArray()).Values.Select(e => e.BuchungId).Distinct().ToArray();
                foreach (UStVASecondBuchung storno in LoadLastUStVABuchungen(stornoBuchungIds, cancellationToken).Values)
                {
                    if (storno.UStVAMinderungKz != 0 && storno.UStVAMinderungStornobuchungId != 0 && !stornoVon.ContainsKey(storno.UStVAMinderungStornobuchungId))
                        stornoVon.Add(storno.UStVAMinderungStornobuchungId, storno.BuchungId);
                }
            }
            Dictionary<long, BuchungBilanzBase> stornoBuchungen = stornoVon.Count == 0 ? new Dictionary<long, BuchungBilanzBase>()
                : GetManager<BuchungBilanzBaseManager>().LoadList(stornoVon.Values.Distinct());

            foreach (UStVASecondBuchung eintrag in letzte.Values.Where(e => e.UStVAMinderungKz != 0))
            {
                bool storniert = stornoVon.TryGetValue(eintrag.BuchungId, out long stornoId);
                long nummer = storniert && stornoBuchungen.TryGetValue(stornoId, out BuchungBilanzBase stornoBuchung) ? stornoBuchung.Nummer : 0;
                result[eintrag.BuchungId] = new BuchungInfoUStVAMinderung(eintrag.UStVAMinderungKz, eintrag.UStVAMinderungFuer,
                    eintrag.UStVAMinderungStornobuchungId != 0, storniert, nummer);
            }
            return result;
        }

        private void LoadZusaetze(IEnumerable<UStVASecondBuchung> eintraege)
        {
            var byId = eintraege.ToDictionary(e => e.Id);
            foreach (UStVASecondBuchung eintrag in byId.Values)
                eintrag.Zusaetze = new List<UStVASecondBuchungZusatz>();
            if (byId.Count == 0)
                return;
            foreach (UStVASecondBuchungZusatz zusatz in GetManager<UStVASecondBuchungZusatzManager>().LoadByBuchungen(byId.Keys))
            {
                zusatz.UStVABuchung = byId[zusatz.UStVABuchungId];
                zusatz.Changed = false;
                byId[zusatz.UStVABuchungId].Zusaetze.Add(zusatz);
            }
        }
    }

    /// <summary>
    /// Die Zusätze der Umsatzsteuereinträge (<see cref="UStVASecondBuchungZusatz"/>); nur für <see cref="UStVASecondBuchungManager"/>.
    /// </summary>
    /// <remarks>Für diesen Build geschrieben.</remarks>
    public class UStVASecondBuchungZusatzManager : ManagerBase<UStVASecondBuchungZusatz>
    {
        public UStVASecondBuchungZusatzManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public UStVASecondBuchungZusatzManager(ManagerPool pool)
            : base(pool)
        {
        }

        public UStVASecondBuchungZusatzManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Die Zusätze der Einträge.</summary>
        public List<UStVASecondBuchungZusatz> LoadByBuchungen(IEnumerable<long> ustvaBuchungIds)
        {
            long[] ids = ustvaBuchungIds.Distinct().ToArray();
            return LoadWhere("ustvabuchungid IN (" + SachkontenManager.Placeholders("u", ids.Length) + ")", ids.Cast<object>().ToArray())
                .Values.OrderBy(z => z.Id).ToList();
        }
    }
}
