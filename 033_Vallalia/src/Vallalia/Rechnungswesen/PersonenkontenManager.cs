using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Personenkonten (Debitoren und Kreditoren) in der Tabelle konto, neben den Sachkonten des
    /// <see cref="SachkontenManager"/>. Eine Zeile wird nach ihrem Typ als <see cref="Debitor"/> oder <see cref="Kreditor"/>
    /// angelegt. Aus den Aufrufern abgeleitet.
    /// </summary>
    public class PersonenkontenManager : ManagerBase<Personenkonto>
    {
        public PersonenkontenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public PersonenkontenManager(ManagerPool pool)
            : base(pool)
        {
        }

        public PersonenkontenManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Debitor oder Kreditor nach der Spalte typ.</summary>
        protected override Personenkonto CreateObject(DbDataReader reader)
        {
            int ordinal = reader.GetOrdinal("typ");
            if (!reader.IsDBNull(ordinal) && Convert.ToInt32(reader.GetValue(ordinal)) == (int)KontenTypen.Kreditor)
                return new Kreditor();
            return new Debitor();
        }

        /// <summary>Die Personenkonten mit den Ids.</summary>
        public TList LoadPersonenkonten<TList, TKonto>(IEnumerable<long> ids)
            where TList : Personenkonten<TKonto>, new()
            where TKonto : Personenkonto
        {
            long[] list = (ids ?? Enumerable.Empty<long>()).Distinct().ToArray();
            var result = new TList();
            if (list.Length == 0)
                return result;
            string condition = "typ IN (@Debitor, @Kreditor) AND id IN (" + SachkontenManager.Placeholders("id", list.Length) + ")";
            var values = new List<object> { KontenTypen.Debitor, KontenTypen.Kreditor };
            values.AddRange(list.Cast<object>());
            result.AddRange(LoadWhere(condition, values.ToArray()).Values.OfType<TKonto>().OrderBy(k => k.Nummer));
            return result;
        }

        /// <summary>Das Personenkonto (Debitor oder Kreditor) mit der Id und seinen Daten; null, wenn es keines gibt.</summary>
        public Personenkonto LoadPersonenkonto(long id)
        {
            Personenkonto konto = LoadWhere("typ IN (@Debitor, @Kreditor) AND id = @Id", KontenTypen.Debitor, KontenTypen.Kreditor, id).Values.FirstOrDefault();
            if (konto != null)
                LoadPersonenkontodaten(new[] { konto });
            return konto;
        }

        /// <summary>Markiert die Personenkonten als gelöscht (ohne ihre Daten, die nur über das Konto geladen werden).</summary>
        public void RemovePersonenkonten(IEnumerable<Personenkonto> konten)
        {
            foreach (Personenkonto konto in konten)
                RemoveExisting(konto);
        }

        /// <summary>
        /// Die Personenkonten mit den Ids unter den Konten des Mandanten (oder, für Mandant 0, des Archivs), mit ihren Daten
        /// (113 PersonenkontenSync füllt deren aktuelle Daten).
        /// </summary>
        public TList LoadPersonenkonten<TList, TKonto>(long mandantId, ArchivKennzeichnen archivKz, IEnumerable<long> ids)
            where TList : Personenkonten<TKonto>, new()
            where TKonto : Personenkonto
        {
            var result = new TList();
            result.AddRange(LoadPersonenkonten<TList, TKonto>(ids).Where(k => k.MandantId == mandantId && (mandantId != 0 || k.ArchivKz == archivKz)).ToList());
            LoadPersonenkontodaten(result.Cast<Personenkonto>());
            return result;
        }

        /// <summary>
        /// Die Personenkonten des Typs (Debitor oder Kreditor) des Mandanten (oder, für Mandant 0, des Archivs).
        /// </summary>
        public TList LoadPersonenkonten<TList, TKonto>(long mandantId, ArchivKennzeichnen archivKz, KontenTypen typ)
            where TList : Personenkonten<TKonto>, new()
            where TKonto : Personenkonto
        {
            var result = new TList();
            Dictionary<long, Personenkonto> konten = mandantId != 0
                ? LoadWhere("mandantid = @MandantId AND typ = @Typ", mandantId, typ)
                : LoadWhere("mandantid = 0 AND archivkz = @ArchivKz AND typ = @Typ", archivKz, typ);
            result.AddRange(konten.Values.OfType<TKonto>().OrderBy(k => k.Nummer));
            return result;
        }

        /// <summary>
        /// Die Personenkonten des Typs (Debitor oder Kreditor) des Mandanten als einfache Konten nach Id;
        /// das Sammelkonto aus den Kontodaten zum <paramref name="stichtag"/>.
        /// </summary>
        public Dictionary<long, PersonenkontoSimple> LoadPersonenkontenSimpleMandant(long mandantId, KontenTypen typ, DateTime stichtag, System.Threading.CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var result = new Dictionary<long, PersonenkontoSimple>();
            List<Personenkonto> konten = LoadWhere("mandantid = @MandantId AND typ = @Typ", mandantId, typ).Values.OrderBy(k => k.Nummer).ToList();
            LoadPersonenkontodaten(konten);
            foreach (Personenkonto konto in konten)
            {
                cancellationToken.ThrowIfCancellationRequested();
                konto.Auswertungsdatum = stichtag;
                result[konto.Id] = new PersonenkontoSimple
                {
                    Id = konto.Id,
                    Nummer = konto.Nummer,
                    BezeichnungFibu = konto.BezeichnungFibu,
                    Typ = konto.Typ,
                    SammelKontoId = konto.CurrentDaten?.SammelKontoId ?? 0,
                    MandantId = konto.MandantId,
                    BeginnKonto = konto.BeginnKonto,
                    EndeKonto = konto.EndeKonto
                };
            }
            return result;
        }

        /// <summary>
        /// Die Personenkonten mit den Ids als Konten nach Id, mit <paramref name="loadDaten"/> samt ihren datierten Daten.
        /// Aufrufer: 025 ReportDataManager.FibuOpos.
        /// </summary>
        public Dictionary<long, Konto> LoadKonten(IEnumerable<long> ids, bool loadDaten)
        {
            long[] list = (ids ?? Enumerable.Empty<long>()).Distinct().ToArray();
            var result = new Dictionary<long, Konto>();
            if (list.Length == 0)
                return result;
            List<Personenkonto> konten = LoadWhere("id IN (" + SachkontenManager.Placeholders("id", list.Length) + ")", list.Cast<object>().ToArray()).Values.ToList();
            if (loadDaten)
                LoadPersonenkontodaten(konten);
            foreach (Personenkonto konto in konten)
                result[konto.Id] = konto;
            return result;
        }

        /// <summary>
        /// Die Fassungen der Personenkonten des Typs (mit <paramref name="kontoIds"/> nur dieser Konten) des Mandanten: je
        /// datierter Daten bis zum <paramref name="stichtag"/> eine <see cref="PersonenkontoHistory"/> (Schlüssel: Id der Daten),
        /// mit <paramref name="mitBankverbindung"/> samt ihren Bankverbindungen. Aufrufer: 025 ReportDataManager.StammPersonenkonten.
        /// </summary>
        public Dictionary<long, PersonenkontoHistory> LoadHistoryMandant(long mandantId, DateTime stichtag, KontenTypen typ, bool mitBankverbindung,
            IEnumerable<long> kontoIds)
        {
            long[] ids = (kontoIds ?? Enumerable.Empty<long>()).Distinct().ToArray();
            List<Personenkonto> konten;
            if (ids.Length > 0)
            {
                var values = new List<object> { mandantId };
                values.AddRange(ids.Cast<object>());
                konten = LoadWhere("mandantid = @MandantId AND id IN (" + SachkontenManager.Placeholders("id", ids.Length) + ")", values.ToArray()).Values.ToList();
            }
            else
            {
                konten = LoadWhere("mandantid = @MandantId AND typ = @Typ", mandantId, typ).Values.ToList();
            }
            Dictionary<long, List<Personenkontodaten>> daten = GetManager<PersonenkontodatenManager>().LoadByKonten(konten.Select(k => k.Id));

            var bankverbindungen = new Dictionary<long, DrariRia.Bankverbindung>();
            if (mitBankverbindung)
            {
                long[] bankIds = daten.Values.SelectMany(l => l).SelectMany(d => new[] { d.Bankverbindung1Id, d.Bankverbindung2Id,
                    d.Bankverbindung3Id, d.Bankverbindung4Id, d.Bankverbindung5Id }).Where(id => id > 0).Distinct().ToArray();
                if (bankIds.Length > 0)
                    bankverbindungen = GetManager<DrariRia.BankverbindungManager>().LoadList<DrariRia.Bankverbindung>(bankIds, null, false);
            }

            var result = new Dictionary<long, PersonenkontoHistory>();
            foreach (Personenkonto konto in konten)
            {
                if (!daten.TryGetValue(konto.Id, out List<Personenkontodaten> fassungen))
                    continue;
                foreach (Personenkontodaten d in fassungen.Where(f => f.GueltigAb <= stichtag).OrderBy(f => f.GueltigAb))
                {
                    d.SetKonto(konto, false);
                    result[d.Id] = mitBankverbindung
                        ? new PersonenkontoHistory(konto, d, Find(bankverbindungen, d.Bankverbindung1Id), Find(bankverbindungen, d.Bankverbindung2Id),
                            Find(bankverbindungen, d.Bankverbindung3Id), Find(bankverbindungen, d.Bankverbindung4Id), Find(bankverbindungen, d.Bankverbindung5Id))
                        : new PersonenkontoHistory(konto, d);
                }
            }
            return result;
        }

        private static DrariRia.Bankverbindung Find(Dictionary<long, DrariRia.Bankverbindung> bankverbindungen, long id)
        {
            return bankverbindungen.TryGetValue(id, out DrariRia.Bankverbindung b) ? b : null;
        }

        /// <summary>Die Ids der Personenkonten (Debitoren und Kreditoren) des Mandanten nach ihrer Nummer als Text; bei doppelter Nummer die kleinste Id.</summary>
        public Dictionary<string, long> LoadPersonenkontonummern(long mandantId)
        {
            var result = new Dictionary<string, long>();
            foreach (Personenkonto konto in LoadWhere("mandantid = @MandantId AND typ IN (@Debitor, @Kreditor)", mandantId, KontenTypen.Debitor, KontenTypen.Kreditor).Values.OrderBy(k => k.Id))
            {
                string nummer = konto.Nummer.ToString();
                if (!result.ContainsKey(nummer))
                    result.Add(nummer, konto.Id);
            }
            return result;
        }

        /// <summary>Die Nummern (als Text) der Personenkonten des Mandanten von der Art <paramref name="typ"/>, je Id.</summary>
        public Dictionary<long, string> LoadNummernMandant(long mandantId, KontenTypen typ)
        {
            return LoadWhere("mandantid = @MandantId AND typ = @Typ", mandantId, typ).Values.OrderBy(k => k.Id).ToDictionary(k => k.Id, k => k.Nummer.ToString());
        }

        /// <summary>Beginn und Ende der Personenkonten des Mandanten von der Art <paramref name="typ"/>, je Id.</summary>
        public Dictionary<long, KeyValuePair<DateTime, DateTime>> LoadBeginnEndeMandant(long mandantId, KontenTypen typ)
        {
            return LoadWhere("mandantid = @MandantId AND typ = @Typ", mandantId, typ).Values
                .ToDictionary(k => k.Id, k => new KeyValuePair<DateTime, DateTime>(k.BeginnKonto, k.EndeKonto));
        }

        /// <summary>
        /// Speichert die Personenkonten mit ihren Daten (<see cref="SavePersonenkonto"/>); die Bankverbindungen der Daten
        /// mit ihrem Standard-SEPA-Mandat werden vorher geschrieben, so dass neue ihre Id haben (113 PersonenkontenSync legt sie an).
        /// </summary>
        public void SavePersonenkonten(IEnumerable<Personenkonto> konten)
        {
            if (konten == null)
                throw new ArgumentNullException(nameof(konten));
            var bvManager = GetManager<DrariRia.BankverbindungManager>();
            foreach (Personenkonto konto in konten)
            {
                foreach (Personenkontodaten daten in konto.DatenAll.ToList())
                {
                    foreach (DrariRia.Bankverbindung bv in new[] { daten.Bankverbindung1, daten.Bankverbindung2, daten.Bankverbindung3, daten.Bankverbindung4, daten.Bankverbindung5 })
                    {
                        if (bv == null)
                            continue;
                        bvManager.Save(bv);
                        if (bv.StandardSepaMandat == null)
                            continue;
                        bool neu = bv.StandardSepaMandat.IsNew;
                        GetManager<DrariRia.SepaMandatManager>().Save(bv.StandardSepaMandat);
                        if (neu)
                            bvManager.UpdateExisting(bv);
                    }
                }
                SavePersonenkonto(konto);
            }
        }

        /// <summary>Die Debitoren des Mandanten mit ihren Daten.</summary>
        public Debitoren LoadDebitoren(long mandantId)
        {
            Debitoren result = LoadPersonenkonten<Debitoren, Debitor>(mandantId, ArchivKennzeichnen.None, KontenTypen.Debitor);
            LoadPersonenkontodaten(result);
            return result;
        }

        /// <summary>Die Kreditoren des Mandanten mit ihren Daten.</summary>
        public Kreditoren LoadKreditoren(long mandantId)
        {
            Kreditoren result = LoadPersonenkonten<Kreditoren, Kreditor>(mandantId, ArchivKennzeichnen.None, KontenTypen.Kreditor);
            LoadPersonenkontodaten(result);
            return result;
        }

        /// <summary>
        /// Lädt die Sachkonten, auf die die Daten der Konten verweisen (Sammelkonto, Konsolidierungskonto), in einem Aufruf;
        /// die Daten gelten danach nicht als geändert. Aufrufer der folgenden Methoden: 095 PersonenkontoForm.
        /// </summary>
        public void LoadPersonenkontodatenReferencedKonten<TKonto>(IEnumerable<TKonto> konten) where TKonto : Personenkonto
        {
            LoadPersonenkontodatenReferencedKonten(konten, null);
        }

        /// <summary>
        /// Wie <see cref="LoadPersonenkontodatenReferencedKonten{TKonto}(IEnumerable{TKonto})"/>; die Sachkonten aus
        /// <paramref name="sachkonten"/> werden genommen, nur die übrigen geladen. Aufrufer: 113 PersonenkontenSync.PostgreToAccess.
        /// </summary>
        public void LoadPersonenkontodatenReferencedKonten<TKonto>(IEnumerable<TKonto> konten, IEnumerable<Sachkonto> sachkonten) where TKonto : Personenkonto
        {
            List<Personenkontodaten> daten = konten.SelectMany(k => k.Daten).ToList();
            var geladen = new Dictionary<long, Sachkonto>();
            foreach (Sachkonto konto in sachkonten ?? Enumerable.Empty<Sachkonto>())
            {
                if (konto != null && !geladen.ContainsKey(konto.Id))
                    geladen.Add(konto.Id, konto);
            }
            long[] fehlend = daten.SelectMany(d => new[] { d.SammelKontoId, d.KonsoKontoId }).Where(id => id != 0 && !geladen.ContainsKey(id)).Distinct().ToArray();
            if (fehlend.Length > 0)
            {
                foreach (var pair in GetManager<SachkontenManager>().LoadSachkonten(fehlend))
                    geladen[pair.Key] = pair.Value;
            }
            foreach (Personenkontodaten item in daten)
            {
                if (geladen.TryGetValue(item.SammelKontoId, out Sachkonto sammelKonto))
                    item.SetSammelKonto(sammelKonto, false);
                item.SammelKontoLoaded = true;
                if (geladen.TryGetValue(item.KonsoKontoId, out Sachkonto konsoKonto))
                    item.SetKonsoKonto(konsoKonto, false);
                item.KonsoKontoLoaded = true;
            }
        }

        /// <summary>Lädt die fünf Bankverbindungen der Daten der Konten in einem Aufruf.</summary>
        public void LoadPersonenkontodatenBankverbindungen<TKonto>(IEnumerable<TKonto> konten) where TKonto : Personenkonto
        {
            var slots = new (Func<Personenkontodaten, long> id, Action<Personenkontodaten, DrariRia.Bankverbindung> set)[]
            {
                (d => d.Bankverbindung1Id, (d, b) => { d.SetBankverbindung1(b, false); d.Bankverbindung1Loaded = true; }),
                (d => d.Bankverbindung2Id, (d, b) => { d.SetBankverbindung2(b, false); d.Bankverbindung2Loaded = true; }),
                (d => d.Bankverbindung3Id, (d, b) => { d.SetBankverbindung3(b, false); d.Bankverbindung3Loaded = true; }),
                (d => d.Bankverbindung4Id, (d, b) => { d.SetBankverbindung4(b, false); d.Bankverbindung4Loaded = true; }),
                (d => d.Bankverbindung5Id, (d, b) => { d.SetBankverbindung5(b, false); d.Bankverbindung5Loaded = true; }),
            };
            List<Personenkontodaten> daten = konten.SelectMany(k => k.Daten).ToList();
            Dictionary<long, DrariRia.Bankverbindung> geladen = GetManager<DrariRia.BankverbindungManager>().LoadList(
                daten.SelectMany(d => slots.Select(s => s.id(d))).Where(id => id != 0).Distinct());
            foreach (Personenkontodaten item in daten)
            {
                foreach (var slot in slots)
                    slot.set(item, geladen.TryGetValue(slot.id(item), out DrariRia.Bankverbindung b) ? b : null);
            }
        }

        /// <summary>
        /// Speichert das Personenkonto und seine Daten: neue Daten werden angelegt, geänderte geschrieben, entfernte
        /// (<see cref="Personenkonto.RemoveDaten"/>) als gelöscht markiert.
        /// </summary>
        public void SavePersonenkonto(Personenkonto konto)
        {
            if (konto == null)
                throw new ArgumentNullException(nameof(konto));
            Save(konto);
            PersonenkontodatenManager datenManager = GetManager<PersonenkontodatenManager>();
            foreach (Personenkontodaten daten in konto.DatenAll.ToList())
                datenManager.Save(daten);
        }

        /// <summary>
        /// Ob ein anderes (nicht gelöschtes) Personenkonto des Mandanten (für Mandant 0: des Archivs) die Nummer des Kontos trägt.
        /// </summary>
        public bool ExistsPersonenkontoNummer(Personenkonto konto)
        {
            if (konto == null)
                throw new ArgumentNullException(nameof(konto));
            Dictionary<long, Personenkonto> gleiche = konto.MandantId != 0
                ? LoadWhere("mandantid = @MandantId AND typ IN (@Debitor, @Kreditor) AND nummer = @Nummer",
                    konto.MandantId, KontenTypen.Debitor, KontenTypen.Kreditor, konto.Nummer)
                : LoadWhere("mandantid = 0 AND archivkz = @ArchivKz AND typ IN (@Debitor, @Kreditor) AND nummer = @Nummer",
                    konto.ArchivKz, KontenTypen.Debitor, KontenTypen.Kreditor, konto.Nummer);
            return gleiche.Keys.Any(id => id != konto.Id);
        }

        /// <summary>Lädt die datierten Daten der Personenkonten (wie <see cref="SachkontenManager.LoadSachkontodaten"/>).</summary>
        public void LoadPersonenkontodaten(IEnumerable<Personenkonto> konten)
        {
            List<Personenkonto> list = konten.Where(k => k.Id != 0).ToList();
            Dictionary<long, List<Personenkontodaten>> daten = GetManager<PersonenkontodatenManager>().LoadByKonten(list.Select(k => k.Id));
            foreach (Personenkonto konto in list)
            {
                List<Personenkontodaten> items = daten.TryGetValue(konto.Id, out List<Personenkontodaten> found) ? found : new List<Personenkontodaten>();
                foreach (Personenkontodaten item in items)
                    item.SetKonto(konto, false);
                items.Sort();
#pragma warning disable CS0618
                konto.SetDaten(items);
#pragma warning restore CS0618
                konto.DatenLoaded = true;
            }
        }
    }
}
