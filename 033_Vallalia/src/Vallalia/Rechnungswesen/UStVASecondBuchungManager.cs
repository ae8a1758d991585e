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
    /// <remarks>Aus den Aufrufern abgeleitet (BuchungBilanzManager).</remarks>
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

        /// <summary>Die Ids der Buchungen, zu denen ein Eintrag aus der Migration der alten UStVA stammt.</summary>
        public List<long> IsMigrationAltePgUStVA(IEnumerable<long> buchungIds)
        {
            long[] ids = buchungIds?.Distinct().ToArray() ?? new long[0];
            var result = new List<long>();
            for (int start = 0; start < ids.Length; start += 1000)
            {
                long[] block = ids.Skip(start).Take(1000).ToArray();
                var values = new List<object> { true };
                values.AddRange(block.Cast<object>());
                result.AddRange(LoadWhere("istmigrationaltepgustva = @Migration AND buchungid IN (" + SachkontenManager.Placeholders("b", block.Length) + ")",
                    values.ToArray()).Values.Select(e => e.BuchungId));
            }
            return result.Distinct().ToList();
        }

        /// <summary>
        /// Die Beträge der Konten im Meldezeitraum (Monat, Quartal oder Jahr) aus dem jeweils letzten Eintrag (höchster Zähler)
        /// der Buchungen: <c>okWert</c> steht das Konto als Konto, <c>ikWert</c> als Gegenkonto (guess: the two amounts of the
        /// callers' "OK"/"IK" pair). Ein Konto mit <c>TaxRelevant</c> wird im Vorzeichen gedreht, ein ausgeschlossenes
        /// (<c>Excludiert</c>) übergangen. Mit <paramref name="nurGemeldetUStVA"/>/<paramref name="nurGemeldetZM"/> zählen nur
        /// Einträge, die schon gemeldet sind.
        /// </summary>
        /// <remarks>Aus dem Aufrufer abgeleitet (088 UStVASecondWerteManager); die Einträge stehen für jede
        /// Meldeart im selben Monat, <paramref name="formularArt"/> ändert die Auswahl nicht.</remarks>
        public List<(long kontoId, decimal okWert, decimal ikWert)> LoadZeitraumswerte(long mandantId,
            IEnumerable<(bool TaxRelevant, long KontoId, bool Ignoriert, bool Excludiert)> kontoIds, int jahr, int zeitraum,
            UStVARhythmus rhythmus, bool nurGemeldetUStVA, bool nurGemeldetZM, UStVAFormularArt formularArt)
        {
            var konten = new Dictionary<long, bool>();
            foreach (var k in kontoIds.Where(k => !k.Excludiert))
                konten[k.KontoId] = k.TaxRelevant;
            var result = new List<(long kontoId, decimal okWert, decimal ikWert)>();
            if (konten.Count == 0)
                return result;

            List<int> monate = rhythmus == UStVARhythmus.Jahr ? Enumerable.Range(1, 12).ToList()
                : rhythmus == UStVARhythmus.Quartal ? Enumerable.Range(zeitraum * 3 - 2, 3).ToList()
                : new List<int> { zeitraum };
            long[] ids = konten.Keys.ToArray();
            var values = new List<object> { mandantId, (short)jahr };
            values.AddRange(monate.Select(m => (object)(short)m));
            values.AddRange(ids.Cast<object>());
            values.AddRange(ids.Cast<object>());
            string condition = "mandantid = @MandantId AND vajahr = @Jahr AND vamonat IN (" + SachkontenManager.Placeholders("m", monate.Count) + ")"
                + " AND (kontoid IN (" + SachkontenManager.Placeholders("k", ids.Length) + ") OR gkontoid IN (" + SachkontenManager.Placeholders("g", ids.Length) + "))";
            // Only the last entry of each booking counts.
            var letzte = LoadWhere(condition, values.ToArray()).Values
                .GroupBy(e => e.BuchungId).Select(g => g.OrderBy(e => e.Zaehler).ThenBy(e => e.Id).Last())
                .Where(e => (!nurGemeldetUStVA || e.IstGemeldetUStVA) && (!nurGemeldetZM || e.IstGemeldetZM)).ToList();

            foreach (var konto in konten)
            {
                decimal faktor = konto.Value ? -1 : 1;
                decimal ok = letzte.Where(e => e.KontoId == konto.Key).Sum(e => e.BetragKonto);
                decimal ik = letzte.Where(e => e.GKontoId == konto.Key).Sum(e => e.BetragGegenkonto);
                result.Add((konto.Key, ok * faktor, ik * faktor));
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
