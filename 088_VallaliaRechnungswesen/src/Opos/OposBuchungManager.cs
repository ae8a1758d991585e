using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Buchungen der offenen Posten (Tabelle oposbuchung). Eine <see cref="OposBuchungBeleg"/> fasst eine
    /// solche Buchung mit ihrem Zahlungsplan und ihrem Beleg zusammen; Laden und Speichern verteilen sie auf die drei Tabellen.
    /// </summary>
    /// <remarks>Aus dem Aufrufer abgeleitet (BuchungBilanzManager.SaveOpos: nur die dort gerufenen Mitglieder).</remarks>
    public class OposBuchungManager : ManagerBase<OposBuchung>
    {
        public OposBuchungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public OposBuchungManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Tritt ein, wenn ein Beleg keine Buchungen mehr hat und deshalb gelöscht wird.</summary>
        public event EventHandler<OposDeleteIfNoValuesEventArgs> OposDeleteIfNoValues;

        /// <summary>
        /// Ob es zu Buchungen des Wirtschaftsjahres (nicht gelöscht) OPOS-Buchungen gibt (Aufrufer: 095 EditMandantControl, das
        /// Wirtschaftsjahre mit offenen Posten sperrt).
        /// </summary>
        public bool ExistsOposBuchungen(long wirtschaftsjahrId)
        {
            return LoadWhere("buchungid IN (SELECT id FROM buchungbilanzbase WHERE geloescht = FALSE AND wirtschaftsjahrid = @wirtschaftsjahrid)",
                wirtschaftsjahrId).Count > 0;
        }

        /// <summary>Die OPOS-Buchungen mit Zahlungsplan und Beleg je Buchung (Schlüssel: Id der Buchung).</summary>
        public Dictionary<long, List<OposBuchungBeleg>> LoadBuchungBelegeByBuchungBilanzIds(long mandantId, IEnumerable<long> buchungIds,
            CancellationToken cancellationToken)
        {
            var result = new Dictionary<long, List<OposBuchungBeleg>>();
            long[] ids = buchungIds?.Distinct().ToArray() ?? new long[0];
            if (ids.Length == 0)
                return result;

            var buchungen = LoadWhere("buchungid IN (" + SachkontenManager.Placeholders("b", ids.Length) + ")", ids.Cast<object>().ToArray()).Values.ToList();
            cancellationToken.ThrowIfCancellationRequested();
            var plaene = GetManager<OposZahlungsplanManager>().LoadList(buchungen.Select(b => b.OposZahlungsplanId).Where(id => id != 0).Distinct(), cancellationToken);
            var belege = GetManager<OposBelegManager>().LoadList(plaene.Values.Select(z => z.OposBelegId).Where(id => id != 0).Distinct(), cancellationToken);

            foreach (var buchung in buchungen)
            {
                plaene.TryGetValue(buchung.OposZahlungsplanId, out OposZahlungsplan plan);
                OposBeleg beleg = null;
                if (plan != null)
                    belege.TryGetValue(plan.OposBelegId, out beleg);
                if (beleg != null && beleg.MandantId != mandantId)
                    continue;

                var item = new OposBuchungBeleg();
                CopyBuchung(buchung, item);
                if (beleg != null)
                {
                    item.OposBelegId = beleg.Id;
                    item.MandantId = beleg.MandantId;
                    item.KontoId = beleg.KontoId;
                    item.Belegnummer = beleg.Belegnummer;
                    item.IsMahnsperre = beleg.IsMahnsperre;
                    item.IsZahlungssperre = beleg.IsZahlungssperre;
                    item.AbwBankverbindungId = beleg.AbwBankverbindungId;
                    item.AbwSepaMandatId = beleg.AbwSepaMandatId;
                    item.Lastschriftart = beleg.AbwLastschriftart;
                    item.Selektion = beleg.Selektion;
                    item.Bemerkung = beleg.Bemerkung;
                }
                if (plan != null)
                {
                    item.ZahlungsplanId = plan.Id;
                    item.Rechnungsdatum = plan.Rechnungsdatum;
                    item.Faelligkeitsdatum = plan.Faelligkeitsdatum;
                    item.Mahnzaehler = plan.Mahnzaehler;
                    item.IgnoreSkonto = plan.IgnoreSkonto;
                    item.SkontoZiel = plan.Skontoziel;
                    item.SkontoInProzent = plan.SkontoInProzent;
                }
                item.HasChangedZahlungsplan = false;
                item.Changed = false;

                if (!result.TryGetValue(buchung.BuchungId, out var list))
                    result.Add(buchung.BuchungId, list = new List<OposBuchungBeleg>());
                list.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Speichert die OPOS-Buchungen: den Beleg (vorhanden nach Id oder nach Mandant, Konto und Belegnummer, sonst neu), den
        /// Zahlungsplan und die Buchung. Mit <paramref name="summenAktualisieren"/> werden danach die Summen von Zahlungsplan
        /// und Beleg aus ihren Buchungen neu gebildet; mit <paramref name="ohneWerteLoeschen"/> werden Belege ohne Buchungen gelöscht.
        /// </summary>
        public void SaveOposBuchungBelege(IEnumerable<OposBuchungBeleg> buchungBelege, bool summenAktualisieren, bool ohneWerteLoeschen)
        {
            if (buchungBelege == null)
                throw new ArgumentNullException(nameof(buchungBelege));
            var belegMgr = GetManager<OposBelegManager>();
            var planMgr = GetManager<OposZahlungsplanManager>();
            var geaenderteBelege = new HashSet<long>();

            foreach (var item in buchungBelege)
            {
                if (item.MandantId == 0 && item.Buchung != null)
                    item.MandantId = item.Buchung.MandantId;

                // Beleg
                OposBeleg beleg = null;
                if (item.OposBelegId != 0)
                    belegMgr.LoadList(new[] { item.OposBelegId }).TryGetValue(item.OposBelegId, out beleg);
                if (beleg == null)
                    beleg = belegMgr.FindBeleg(item.MandantId, item.KontoId, item.Belegnummer);
                if (beleg == null)
                    beleg = new OposBeleg();
                beleg.MandantId = item.MandantId;
                beleg.KontoId = item.KontoId;
                beleg.Belegnummer = item.Belegnummer ?? string.Empty;
                beleg.IsMahnsperre = item.IsMahnsperre;
                beleg.IsZahlungssperre = item.IsZahlungssperre;
                beleg.AbwBankverbindungId = item.AbwBankverbindungId;
                beleg.AbwSepaMandatId = item.AbwSepaMandatId;
                beleg.AbwLastschriftart = item.Lastschriftart;
                beleg.Selektion = item.Selektion;
                beleg.Bemerkung = item.Bemerkung;
                belegMgr.Save(beleg);
                item.OposBelegId = beleg.Id;

                // Zahlungsplan
                OposZahlungsplan plan = null;
                if (item.ZahlungsplanId != 0)
                    planMgr.LoadList(new[] { item.ZahlungsplanId }).TryGetValue(item.ZahlungsplanId, out plan);
                if (plan == null)
                    plan = planMgr.LoadByBeleg(beleg.Id).FirstOrDefault() ?? new OposZahlungsplan();
                plan.OposBelegId = beleg.Id;
                plan.Rechnungsdatum = item.Rechnungsdatum;
                plan.Faelligkeitsdatum = item.Faelligkeitsdatum;
                plan.Mahnzaehler = item.Mahnzaehler;
                plan.IgnoreSkonto = item.IgnoreSkonto;
                plan.Skontoziel = item.SkontoZiel;
                plan.SkontoInProzent = item.SkontoInProzent;
                planMgr.Save(plan);
                item.ZahlungsplanId = plan.Id;

                // Buchung
                var buchung = new OposBuchung();
                CopyBuchung(item, buchung);
                buchung.OposZahlungsplanId = plan.Id;
                if (buchung.Id != 0)
                    UpdateExisting(buchung);
                else
                    InsertNew(buchung);
                item.Id = buchung.Id;
                item.OposZahlungsplanId = plan.Id;
                item.HasChangedZahlungsplan = false;
                item.Changed = false;
                geaenderteBelege.Add(beleg.Id);
            }

            if (summenAktualisieren || ohneWerteLoeschen)
                UpdateBelege(geaenderteBelege, summenAktualisieren, ohneWerteLoeschen);
        }

        /// <summary>Löscht die OPOS-Buchungen; Belege, die danach keine Buchungen mehr haben, werden mit gelöscht.</summary>
        public void DeleteOposBuchungBelege(IEnumerable<OposBuchungBeleg> buchungBelege)
        {
            if (buchungBelege == null)
                throw new ArgumentNullException(nameof(buchungBelege));
            var belegIds = new HashSet<long>();
            foreach (var item in buchungBelege.Where(x => x.Id != 0))
            {
                RemoveExisting(item.Id);
                if (item.OposBelegId != 0)
                    belegIds.Add(item.OposBelegId);
            }
            UpdateBelege(belegIds, true, true);
        }

        /// <summary>Bildet die Summen der Zahlungspläne und Belege aus ihren Buchungen; löscht auf Wunsch Belege ohne Buchungen.</summary>
        private void UpdateBelege(IEnumerable<long> belegIds, bool summen, bool ohneWerteLoeschen)
        {
            var belegMgr = GetManager<OposBelegManager>();
            var planMgr = GetManager<OposZahlungsplanManager>();
            foreach (var beleg in belegMgr.LoadList(belegIds).Values)
            {
                var plaene = planMgr.LoadByBeleg(beleg.Id);
                var buchungenJePlan = plaene.ToDictionary(z => z.Id, z => LoadWhere("oposzahlungsplanid = @Id", z.Id).Values.ToList());

                if (ohneWerteLoeschen && buchungenJePlan.Values.All(l => l.Count == 0))
                {
                    foreach (var plan in plaene)
                        planMgr.RemoveExisting(plan);
                    belegMgr.RemoveExisting(beleg);
                    OposDeleteIfNoValues?.Invoke(this, new OposDeleteIfNoValuesEventArgs());
                    continue;
                }
                if (!summen)
                    continue;
                foreach (var plan in plaene)
                {
                    var l = buchungenJePlan[plan.Id];
                    plan.SummeRechnungsbetrag = l.Sum(b => b.Rechnungsbetrag);
                    plan.SummeZahlungsbetrag = l.Sum(b => b.Zahlungsbetrag);
                    plan.SummeSkontobetrag = l.Sum(b => b.Skontobetrag);
                    plan.SummeSkontoMaxBetrag = l.Sum(b => b.SkontoMaxBetrag);
                    planMgr.Save(plan);
                }
                beleg.SummeRechnungsbetrag = plaene.Sum(z => z.SummeRechnungsbetrag);
                beleg.SummeZahlungsbetrag = plaene.Sum(z => z.SummeZahlungsbetrag);
                beleg.SummeSkontobetrag = plaene.Sum(z => z.SummeSkontobetrag);
                belegMgr.Save(beleg);
            }
        }

        private static PropertyInfo[] buchungColumns;

        /// <summary>Überträgt die gespeicherten Felder einer OPOS-Buchung (Id, Buchung, Beträge, ...).</summary>
        private static void CopyBuchung(OposBuchung source, OposBuchung target)
        {
            if (buchungColumns == null)
                buchungColumns = typeof(OposBuchung).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.CanRead && p.CanWrite && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0
                        && (p.PropertyType.IsPrimitive || p.PropertyType.IsEnum || p.PropertyType == typeof(decimal)
                            || p.PropertyType == typeof(DateTime) || p.PropertyType == typeof(string)))
                    .ToArray();
            foreach (var p in buchungColumns)
                p.SetValue(target, p.GetValue(source));
        }
    }
}
