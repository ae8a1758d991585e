using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Mandanten: Laden und Speichern des Mandanten mit seiner Person, seinen Wirtschaftsjahren,
    /// Rechtsformen und Firmenfreigaben.
    /// </summary>
    public class MandantManager : ManagerBase<Mandant>
    {
        /// <summary>
        /// Die Tabelle der Mandanten, für Abfragen der Aufrufer (<c>SELECT id FROM {StandardFromList} ...</c>).
        /// </summary>
        public const string StandardFromList = "mandant";

        public MandantManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public MandantManager(ManagerPool pool)
            : base(pool)
        {
        }

        public MandantManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        #region Laden

        /// <summary>
        /// Setzt den Mandantenverweis eines Objekts nach seiner <paramref name="mandantId"/>; einen schon gesetzten Verweis
        /// (<paramref name="mandant"/>) nur mit <paramref name="reload"/>. Der Änderungsstand des Objekts bleibt.
        /// </summary>
        public void LoadMandantVerweis(BaseObject item, long mandantId, Mandant mandant, bool reload, Action<Mandant> setMandant)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            if ((mandant != null && !reload) || mandantId <= 0)
                return;
            LoadList(new[] { mandantId }).TryGetValue(mandantId, out Mandant value);
            if (value == null)
                return;
            bool changed = item.Changed;
            setMandant(value);
            item.Changed = changed;
        }

        /// <summary>
        /// Lädt die Mandanten mit den <paramref name="ids"/> als <typeparamref name="T"/>.
        /// </summary>
        public Dictionary<long, T> LoadMandantDict<T>(IEnumerable<long> ids) where T : Mandant, new()
        {
            return LoadList<T>(ids ?? new long[0]);
        }

        /// <summary>
        /// Lädt einen Mandanten; <c>null</c>, wenn es ihn nicht gibt oder er gelöscht ist.
        /// </summary>
        public T LoadMandant<T>(long mandantId) where T : Mandant, new()
        {
            if (mandantId == 0)
                return null;
            return LoadMandantDict<T>(new[] { mandantId }).TryGetValue(mandantId, out T mandant) ? mandant : null;
        }

        /// <summary>
        /// Lädt alle nicht gelöschten Mandanten, nach Nummer sortiert.
        /// </summary>
        public List<T> LoadMandanten<T>() where T : Mandant, new()
        {
            return LoadList<T>(CancellationToken.None).Values.OrderBy(m => m.Nummer).ToList();
        }

        /// <summary>
        /// Lädt den Mandanten mit Person, Wirtschaftsjahren, Rechtsformen, Satzungen und Firmenfreigaben.
        /// </summary>
        public override TResult LoadFull<TResult>(long id)
        {
            TResult mandant = base.LoadFull<TResult>(id);
            if (mandant != null)
            {
                LoadPerson(mandant, true);
                LoadWirtschaftsjahre(mandant);
                LoadRechtsform(mandant);
                LoadSatzung(mandant);
                LoadFirmen(mandant);
            }
            return mandant;
        }

        /// <summary>
        /// Die (nicht gelöschten) Betriebe des Hauptbetriebs, nach Nummer.
        /// </summary>
        public IEnumerable<Mandant> GetBetriebe(Mandant hauptbetrieb)
        {
            if (hauptbetrieb == null)
                throw new ArgumentNullException(nameof(hauptbetrieb));
            return LoadWhere("hauptbetriebid = @Id", hauptbetrieb.Id).Values.OrderBy(m => m.Nummer).ToList();
        }

        /// <summary>
        /// Lädt den Hauptbetrieb des Mandanten; ist er schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadHauptbetrieb(Mandant mandant, bool reload)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            if (mandant.HauptbetriebLoaded && !reload && (mandant.Hauptbetrieb != null || mandant.HauptbetriebId == 0))
                return;
            bool changed = mandant.Changed;
            mandant.Hauptbetrieb = LoadMandant<Mandant>(mandant.HauptbetriebId);
            mandant.Changed = changed;
            mandant.HauptbetriebLoaded = true;
        }

        /// <summary>
        /// Löst die Betriebe vom Hauptbetrieb und löscht ihre Verrechnungskonten-Zuordnungen (der Hauptbetrieb wird aufgelöst).
        /// </summary>
        public void RemoveBetriebe(Mandant hauptbetrieb)
        {
            foreach (Mandant betrieb in GetBetriebe(hauptbetrieb))
            {
                if (betrieb.Id == hauptbetrieb.Id)
                    continue;
                // The reference is not loaded here, so the id is what clears the link.
                betrieb.HauptbetriebId = 0;
                UpdateExisting(betrieb);
                GetManager<VerrechnungskontoZuordnungManager>().RemoveKontenZuordnungen(betrieb);
            }
        }

        /// <summary>
        /// Die Ids der Mandanten einer Konsolidierung: der Hauptbetrieb selbst und seine (nicht gelöschten) Betriebe.
        /// </summary>
        public List<long> LoadKonsolidierungsMandantenIds(long hauptbetriebId)
        {
            var ids = new List<long> { hauptbetriebId };
            ids.AddRange(LoadWhere("hauptbetriebid = @Id", hauptbetriebId).Keys.Where(id => id != hauptbetriebId).OrderBy(id => id));
            return ids;
        }

        /// <summary>
        /// Die Id des Mandanten mit der <paramref name="nummer"/>; 0, wenn es keinen gibt.
        /// </summary>
        public long FindMandant(int nummer)
        {
            return LoadWhere("nummer = @Nummer", nummer).Keys.DefaultIfEmpty(0).Min();
        }

        /// <summary>
        /// Die Mandantennummer des Mandanten mit der Id; 0, wenn es ihn nicht gibt.
        /// </summary>
        public int FindVbMandant(long mandantId)
        {
            Mandant mandant = LoadMandant<Mandant>(mandantId);
            return mandant == null ? 0 : mandant.Nummer;
        }

        /// <summary>
        /// Die Mandantennummer für den Abgleich: die abweichende Nummer (<see cref="Mandant.AbwVBMandantNr"/>),
        /// wenn eine eingetragen ist, sonst die Nummer des Mandanten; 0, wenn es ihn nicht gibt.
        /// </summary>
        public int FindAbgleichVbMandant(long mandantId)
        {
            Mandant mandant = LoadMandant<Mandant>(mandantId);
            if (mandant == null)
                return 0;
            return mandant.AbwVBMandantNr != 0 ? mandant.AbwVBMandantNr : mandant.Nummer;
        }

        /// <summary>
        /// Die Id des (nicht gelöschten) Mandanten, der in einer Firma unter der Nummer <paramref name="nummer"/> geführt wird
        /// (aktive Firmenzuordnung); 0, wenn es keinen gibt (PersonImporter: der Mandant ist schon einer Firma zugeordnet).
        /// </summary>
        public long FindMandantWithFirmenzuordnung(int nummer)
        {
            foreach (MandantFirmen zuordnung in GetManager<MandantFirmenManager>().LoadByMdNrFirma(nummer).Where(z => z.Aktiv))
            {
                if (LoadWhere("id = @id", zuordnung.MandantId).Count > 0)
                    return zuordnung.MandantId;
            }
            return 0;
        }

        /// <summary>
        /// Die Id des Mandanten, der aus dem Vorprogramm mit der Nummer <paramref name="vbNummer"/> übernommen wurde; 0, wenn keiner.
        /// </summary>
        public long FindMandantImport(int vbNummer)
        {
            return GetManager<MandImportManager>().FindVbMdnrInMandImport(vbNummer)?.MandantId ?? 0;
        }

        /// <summary>
        /// Die Id des (nicht gelöschten) Mandanten mit der Nummer, der keiner Firma zugeordnet ist; 0, wenn es keinen gibt.
        /// </summary>
        public long FindMandantWithoutFirmAssignment(int nummer)
        {
            var firmen = GetManager<MandantFirmenManager>();
            return LoadWhere("nummer = @nummer", nummer).Values.OrderBy(m => m.Id)
                .Where(m => firmen.LoadByMandant(m.Id).Count == 0).Select(m => m.Id).FirstOrDefault();
        }

        /// <summary>
        /// Lädt die Person des Mandanten mit ihren Daten, wenn sie noch nicht geladen ist.
        /// </summary>
        public void LoadPerson(Mandant mandant)
        {
            LoadPerson(mandant, false);
        }

        /// <summary>
        /// Lädt die Person des Mandanten mit ihren Daten; ist sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadPerson(Mandant mandant, bool reload)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            // Das Ladekennzeichen allein genügt nicht: es ist eine gespeicherte Spalte und kommt mit dem Mandanten zurück.
            if (mandant.PersonLoaded && !reload && (mandant.Person != null || mandant.PersonId == 0))
                return;
            Person person = mandant.PersonId == 0 ? null : GetManager<PersonManager>().LoadPerson(mandant.PersonId);
            mandant.SetPerson(person, true);
            mandant.PersonLoaded = true;
        }

        /// <summary>
        /// Lädt die Personen der Mandanten mit ihren Daten.
        /// </summary>
        public void LoadPerson(IEnumerable<Mandant> mandanten, DateTime stichtag)
        {
            if (mandanten == null)
                throw new ArgumentNullException(nameof(mandanten));
            List<Mandant> list = mandanten.ToList();
            Dictionary<long, Person> personen = GetManager<PersonManager>().LoadPersonen(list.Select(m => m.PersonId).Where(id => id != 0), false);
            foreach (Mandant mandant in list)
            {
                personen.TryGetValue(mandant.PersonId, out Person person);
                mandant.SetPerson(person, true);
                mandant.PersonLoaded = true;
            }
        }

        /// <summary>
        /// Lädt die Wirtschaftsjahre des Mandanten, nach Beginn sortiert.
        /// </summary>
        public void LoadWirtschaftsjahre(Mandant mandant)
        {
            LoadWirtschaftsjahre(mandant, CancellationToken.None);
        }

        /// <inheritdoc cref="LoadWirtschaftsjahre(Mandant)"/>
        public void LoadWirtschaftsjahre(Mandant mandant, CancellationToken cancellationToken)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            List<Wirtschaftsjahr> jahre = GetManager<WirtschaftsjahrManager>().LoadByMandant(mandant.Id, cancellationToken);
            var list = mandant.Wirtschaftsjahre;
            bool raise = list.RaiseListChangedEvents;
            list.RaiseListChangedEvents = false;
            try
            {
                list.Clear();
                foreach (Wirtschaftsjahr wj in jahre)
                {
                    wj.SetMandant(mandant, false);
                    list.Add(wj);
                }
            }
            finally
            {
                list.RaiseListChangedEvents = raise;
            }
            list.ResetBindings();
            mandant.WirtschaftsjahreLoaded = true;
        }

        /// <summary>
        /// Lädt die Rechtsformen des Mandanten (je mit ihrer Rechtsform).
        /// </summary>
        public void LoadRechtsform(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            mandant.Rechtsformen.Clear();
            RechtsformManager rechtsformManager = GetManager<RechtsformManager>();
            foreach (MandantRechtsform rechtsform in GetManager<MandantRechtsformManager>().LoadByMandant(mandant.Id))
            {
                rechtsform.SetMandant(mandant, false);
                if (rechtsform.RechtsformId != 0)
                    rechtsform.SetRechtsform(rechtsformManager.LoadRechtsform(rechtsform.RechtsformId), false);
                rechtsform.Changed = false;
                mandant.Rechtsformen.Add(rechtsform);
            }
            mandant.SetMandantRechtsformLoaded();
        }

        /// <summary>
        /// Lädt die Beraterdaten des Mandanten; sind sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadBerater(Mandant mandant, bool reload)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            if (mandant.BeraterLoaded && !reload)
                return;
            LoadBerater<Beraterdaten>(new[] { mandant }, null);
        }

        /// <summary>
        /// Lädt das Sachkonto laufende AfA (<see cref="Mandant.KZLaufendeAfA"/>) des Mandanten; ist es schon geladen, nur mit
        /// <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadKZLaufendeAfA(Mandant mandant, bool reload)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            if (mandant.KZLaufendeAfALoaded && !reload)
                return;
            mandant.SetKZLaufendeAfA(LoadKZSachkonto(mandant.KZLaufendeAfAId), true);
            mandant.KZLaufendeAfALoaded = true;
        }

        /// <summary>
        /// Lädt das Sachkonto AfA GwG (<see cref="Mandant.KZAfAGwG"/>) des Mandanten; ist es schon geladen, nur mit
        /// <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadKZAfAGwG(Mandant mandant, bool reload)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            if (mandant.KZAfAGwGLoaded && !reload)
                return;
            mandant.SetKZAfAGwG(LoadKZSachkonto(mandant.KZAfAGwGId), true);
            mandant.KZAfAGwGLoaded = true;
        }

        /// <summary>
        /// Lädt das Sachkonto Sonder-AfA (<see cref="Mandant.KZSonderafa"/>) des Mandanten; ist es schon geladen, nur mit
        /// <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadKZSonderafa(Mandant mandant, bool reload)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            if (mandant.KZSonderafaLoaded && !reload)
                return;
            mandant.SetKZSonderafa(LoadKZSachkonto(mandant.KZSonderafaId), true);
            mandant.KZSonderafaLoaded = true;
        }

        /// <summary>
        /// Lädt das Sachkonto Fördermittel (<see cref="Mandant.KZFoerdermittel"/>) des Mandanten; ist es schon geladen, nur mit
        /// <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadKZFoerdermittel(Mandant mandant, bool reload)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            if (mandant.KZFoerdermittelLoaded && !reload)
                return;
            mandant.SetKZFoerdermittel(LoadKZSachkonto(mandant.KZFoerdermittelId), true);
            mandant.KZFoerdermittelLoaded = true;
        }

        /// <summary>
        /// Lädt das Sachkonto kalkulatorische AfA (<see cref="Mandant.KZKalkulatorischeAfA"/>) des Mandanten; ist es schon geladen, nur mit
        /// <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadKZKalkulatorischeAfA(Mandant mandant, bool reload)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            if (mandant.KZKalkulatorischeAfALoaded && !reload)
                return;
            mandant.SetKZKalkulatorischeAfA(LoadKZSachkonto(mandant.KZKalkulatorischeAfAId), true);
            mandant.KZKalkulatorischeAfALoaded = true;
        }

        /// <summary>
        /// Lädt das Sachkonto Gegenkonto Anlagevermögen (<see cref="Mandant.KZGegenkontoAnlagevermoegen"/>) des Mandanten; ist es schon geladen, nur mit
        /// <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadKZGegenkontoAnlagevermoegen(Mandant mandant, bool reload)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            if (mandant.KZGegenkontoAnlagevermoegenLoaded && !reload)
                return;
            mandant.SetKZGegenkontoAnlagevermoegen(LoadKZSachkonto(mandant.KZGegenkontoAnlagevermoegenId), true);
            mandant.KZGegenkontoAnlagevermoegenLoaded = true;
        }

        /// <summary>
        /// Lädt das Sachkonto sonstige betriebliche Erträge (<see cref="Mandant.KZSonstigeBetrieblicheErtraege"/>) des Mandanten; ist es schon geladen, nur mit
        /// <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadKZSonstigeBetrieblicheErtraege(Mandant mandant, bool reload)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            if (mandant.KZSonstigeBetrieblicheErtraegeLoaded && !reload)
                return;
            mandant.SetKZSonstigeBetrieblicheErtraege(LoadKZSachkonto(mandant.KZSonstigeBetrieblicheErtraegeId), true);
            mandant.KZSonstigeBetrieblicheErtraegeLoaded = true;
        }

        /// <summary>
        /// Lädt das Sachkonto AHK-Minderung ohne Kfz (<see cref="Mandant.KZAhkMinderungOhneKfz"/>) des Mandanten; ist es schon geladen, nur mit
        /// <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadKZAhkMinderungOhneKfz(Mandant mandant, bool reload)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            if (mandant.KZAhkMinderungOhneKfzLoaded && !reload)
                return;
            mandant.SetKZAhkMinderungOhneKfz(LoadKZSachkonto(mandant.KZAhkMinderungOhneKfzId), true);
            mandant.KZAhkMinderungOhneKfzLoaded = true;
        }

        /// <summary>
        /// Lädt das Sachkonto AHK-Minderung für Kfz (<see cref="Mandant.KZAhkMinderungFuerKfz"/>) des Mandanten; ist es schon geladen, nur mit
        /// <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadKZAhkMinderungFuerKfz(Mandant mandant, bool reload)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            if (mandant.KZAhkMinderungFuerKfzLoaded && !reload)
                return;
            mandant.SetKZAhkMinderungFuerKfz(LoadKZSachkonto(mandant.KZAhkMinderungFuerKfzId), true);
            mandant.KZAhkMinderungFuerKfzLoaded = true;
        }

        /// <summary>
        /// Das Sachkonto eines AfA-Kontenkennzeichens mit Daten und Kontonummern; <c>null</c> ohne Id.
        /// </summary>
        private Vallalia.Rechnungswesen.Sachkonto LoadKZSachkonto(long id)
        {
            return id == 0 ? null : GetManager<Vallalia.Rechnungswesen.SachkontenManager>().LoadSachkonto(id);
        }

        /// <summary>
        /// Die Kontenpläne der Wirtschaftsjahre des Mandanten: Kontenplan-Id → Kontenplannummer. <paramref name="kontenplanNr"/>
        /// erhält die Kontenplan-Id des aktuellen Wirtschaftsjahres (mit <paramref name="fibu"/> nach dem Fibu-Status), sonst 0.
        /// </summary>
        // guess: key/value (id → number) and the meaning of the flag are read from the one caller, SachkontoArchivControl.
        public Dictionary<long, long> LoadMandantKontenplaene(long mandantId, bool fibu, out long kontenplanNr)
        {
            kontenplanNr = 0;
            var result = new Dictionary<long, long>();
            foreach (Wirtschaftsjahr wj in GetManager<WirtschaftsjahrManager>().LoadMandantWirtschaftsjahre(mandantId, true).Values.OrderBy(wj => wj.Beginndatum))
            {
                if (wj.Kontenplan == null)
                    continue;
                if (!result.ContainsKey(wj.KontenplanId))
                    result.Add(wj.KontenplanId, wj.Kontenplan.Nummer);
                if (kontenplanNr == 0 && (fibu ? wj.StatusFiBu : wj.Status) == WirtschaftsjahrStatus.Aktuell)
                    kontenplanNr = wj.KontenplanId;
            }
            return result;
        }

        /// <summary>
        /// Lädt die Beraterdaten der Mandanten als <typeparamref name="T"/> (jede einmal); <paramref name="instanceCreated"/>
        /// erhält jede geladene. Der Änderungsstand der Mandanten bleibt.
        /// </summary>
        public void LoadBerater<T>(IEnumerable<Mandant> mandanten, InstanceCreatedDelegate<T> instanceCreated) where T : Beraterdaten, new()
        {
            if (mandanten == null)
                throw new ArgumentNullException(nameof(mandanten));
            List<Mandant> list = mandanten.Where(m => m != null).ToList();
            long[] ids = list.Select(m => m.BeraterId).Where(id => id != 0).Distinct().ToArray();
            Dictionary<long, T> berater = ids.Length == 0 ? new Dictionary<long, T>() : GetManager<BeraterdatenManager>().LoadList<T>(ids, instanceCreated, false);
            foreach (Mandant mandant in list)
            {
                if (berater.TryGetValue(mandant.BeraterId, out T item))
                    mandant.SetBerater(item, false);
                mandant.BeraterLoaded = true;
            }
        }

        /// <summary>
        /// Lädt die Satzungen des Mandanten.
        /// </summary>
        public void LoadSatzung(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            mandant.Satzungen.Clear();
            foreach (MandantSatzung satzung in GetManager<MandantSatzungManager>().LoadByMandant(mandant.Id))
            {
                satzung.SetMandant(mandant, false);
                satzung.Changed = false;
                mandant.Satzungen.Add(satzung);
            }
            mandant.SatzungenLoaded = true;
        }

        /// <summary>
        /// Lädt die Förderer des Mandanten (je mit der fördernden Person).
        /// </summary>
        public void LoadFoerderer(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            mandant.Foerderer.Clear();
            List<MandantFoerderer> foerderer = GetManager<MandantFoerdererManager>().LoadByMandant(mandant.Id);
            Dictionary<long, Person> personen = GetManager<PersonManager>().LoadPersonen(foerderer.Select(f => f.FoerdererId).Where(id => id > 0), false);
            foreach (MandantFoerderer eintrag in foerderer)
            {
                if (personen.TryGetValue(eintrag.FoerdererId, out Person person))
                    eintrag.Foerderer = person;
                eintrag.FoerdererLoaded = true;
                eintrag.Changed = false;
                mandant.Foerderer.Add(eintrag);
            }
            mandant.FoerdererLoaded = true;
        }

        /// <summary>
        /// Loads the client's (not deleted) OSS branches/warehouses (table ossniederlwarenl) by number, each with its address and its country.
        /// </summary>
        public void LoadOSSNiederlWarenl(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            mandant.OSSNiederlWarenl.Clear();
            if (mandant.Id != 0)
            {
                var manager = GetManager<Vallalia.Rechnungswesen.OssNiederlWarenlManager>();
                foreach (Vallalia.Rechnungswesen.OssNiederlWarenl eintrag in manager.LoadMandantNiederlWarenl(mandant.Id).Values.OrderBy(x => x.Nummer).ThenBy(x => x.Id))
                {
                    eintrag.SetMandant(mandant, false);
                    eintrag.MandantLoaded = true;
                    manager.LoadAllProperties(eintrag, false);
                    mandant.OSSNiederlWarenl.Add(eintrag);
                }
                GetManager<AnschriftManager>().LoadLand<Land>(mandant.OSSNiederlWarenl.Select(x => x.Anschrift));
            }
            mandant.OSSNiederlWarenlLoaded = true;
        }

        /// <summary>
        /// Lädt die (nicht gelöschten) Zuordnungen der Gesellschafter des Mandanten mit ihren Zeiträumen (Tabelle
        /// mandantgesellschafter), je mit dem Gesellschafter und den Mandanten seiner Sonder-, Ergänzungs- und Negativbilanz.
        /// </summary>
        public void LoadGesellschafter(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            mandant.Gesellschafter.Clear();
            if (mandant.Id != 0 && LoadZuordnungCollection<GesellschafterBase>(new[] { mandant.Id }, DateTime.Now, false, "mandant", "gesellschafter", true)
                .TryGetValue(mandant.Id, out StichtagZuordnungCollection<GesellschafterBase> zuordnungen))
            {
                var list = Enumerable.Range(0, zuordnungen.Count).Select(i => zuordnungen[i]).ToList();
                Dictionary<long, Gesellschafter> elemente = GetManager<GesellschafterManager>().LoadList<Gesellschafter>(list.Select(z => z.EigenschaftId));
                Dictionary<long, Mandant> bilanzMandanten = LoadList<Mandant>(elemente.Values
                    .SelectMany(g => new[] { g.MandantSonderbilanzId, g.MandantErgaenzungsbilanzId, g.MandantNegativbilanzId }).Where(id => id > 0));
                foreach (StichtagZuordnung<GesellschafterBase> zuordnung in list)
                {
                    if (elemente.TryGetValue(zuordnung.EigenschaftId, out Gesellschafter element))
                    {
                        if (bilanzMandanten.TryGetValue(element.MandantSonderbilanzId, out Mandant sonderbilanz))
                            element.SetMandantSonderbilanz(sonderbilanz, false);
                        if (bilanzMandanten.TryGetValue(element.MandantErgaenzungsbilanzId, out Mandant ergaenzungsbilanz))
                            element.SetMandantErgaenzungsbilanz(ergaenzungsbilanz, false);
                        if (bilanzMandanten.TryGetValue(element.MandantNegativbilanzId, out Mandant negativbilanz))
                            element.SetMandantNegativbilanz(negativbilanz, false);
                        element.Changed = false;
                        zuordnung.Eigenschaft = element;
                        zuordnung.Changed = false;
#pragma warning disable 618 // SetBeteiligung ist nur für das Laden bestimmt
                        element.SetBeteiligung(mandant, zuordnung);
#pragma warning restore 618
                        mandant.AddGesellschafter(zuordnung);
                    }
                }
            }
            mandant.GesellschafterLoaded = true;
        }

        /// <summary>
        /// Loads the (not deleted) assignments of the client's managing directors with their terms (table
        /// mandantgeschaeftsfuehrer), each with its director and the director's person.
        /// </summary>
        public void LoadGeschaeftsfuehrer(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            mandant.Geschaeftsfuehrer.Clear();
            if (mandant.Id != 0 && LoadZuordnungCollection<GeschaeftsfuehrerBase>(new[] { mandant.Id }, DateTime.Now, false, "mandant", "geschaeftsfuehrer", true)
                .TryGetValue(mandant.Id, out StichtagZuordnungCollection<GeschaeftsfuehrerBase> zuordnungen))
            {
                var list = Enumerable.Range(0, zuordnungen.Count).Select(i => zuordnungen[i]).ToList();
                Dictionary<long, Geschaeftsfuehrer> elemente = GetManager<GeschaeftsfuehrerManager>().LoadList<Geschaeftsfuehrer>(list.Select(z => z.EigenschaftId));
                Dictionary<long, Person> personen = GetManager<PersonManager>().LoadPersonen(elemente.Values.Select(g => g.PersonId).Where(id => id > 0), false);
                foreach (StichtagZuordnung<GeschaeftsfuehrerBase> zuordnung in list)
                {
                    if (elemente.TryGetValue(zuordnung.EigenschaftId, out Geschaeftsfuehrer element))
                    {
                        if (personen.TryGetValue(element.PersonId, out Person person))
                            element.SetPerson(person, false);
                        element.PersonLoaded = true;
                        element.Changed = false;
                        zuordnung.Eigenschaft = element;
                        zuordnung.Changed = false;
                        mandant.AddGeschaeftsfuehrer(zuordnung);
                    }
                }
            }
            mandant.GeschaeftsfuehrerLoaded = true;
        }

        /// <summary>
        /// Lädt die Firmenfreigaben des Mandanten.
        /// </summary>
        public void LoadFirmen(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            var firmen = mandant.Firmen;
            bool raise = firmen.RaiseListChangedEvents;
            firmen.RaiseListChangedEvents = false;
            try
            {
                firmen.Clear();
                foreach (MandantFirmen firma in GetManager<MandantFirmenManager>().LoadByMandant(mandant.Id))
                    firmen.Add(firma);
            }
            finally
            {
                firmen.RaiseListChangedEvents = raise;
            }
            firmen.ResetBindings();
            mandant.FirmenLoaded = true;
        }

        #endregion

        #region Speichern

        /// <summary>
        /// Speichert die Wirtschaftsjahre des Mandanten (neue und geänderte).
        /// </summary>
        [ReadWriteDbAccess]
        public void SaveWirtschaftsjahre(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            using (DbTransaction txn = Connection.StartTransaction())
            {
                WirtschaftsjahrManager wjManager = GetManager<WirtschaftsjahrManager>();
                foreach (Wirtschaftsjahr wj in mandant.Wirtschaftsjahre)
                {
                    wj.MandantId = mandant.Id;
                    wjManager.Save(wj);
                }
                if (txn != null)
                    txn.Commit();
            }
        }

        /// <summary>
        /// Speichert den Mandanten: zuerst eine geladene Person (ein neuer Mandant erhält so ihre Id), dann den Mandanten,
        /// dann die geladenen Wirtschaftsjahre (mit ihren Kontenzuordnungen), Rechtsformen, Satzungen, Firmenfreigaben und Betriebsstätten, die
        /// geänderten Prüfeinträge, die Aufsichtsratsmitglieder und die OSS-Niederlassungen/Warenlieferer mit ihren Anschriften.
        /// </summary>
        [ReadWriteDbAccess]
        public void SaveMandant(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            using (DbTransaction txn = Connection.StartTransaction())
            {
                if (mandant.Person != null)
                    GetManager<PersonManager>().SavePerson(mandant.Person);
                Save(mandant);
                if (mandant.WirtschaftsjahreLoaded)
                {
                    WirtschaftsjahrManager wjManager = GetManager<WirtschaftsjahrManager>();
                    var zuordnungen = GetManager<Vallalia.MandantKontozuordnungManager>();
                    foreach (Wirtschaftsjahr wj in mandant.Wirtschaftsjahre)
                    {
                        wj.MandantId = mandant.Id;
                        // A loaded year's stored assignments that its list no longer holds (the assignment dialog replaces the list) go.
                        if (wj.MandantKontenzuordnungenLoaded)
                            zuordnungen.LoadByWirtschaftsjahr(wj.Id).Where(z => wj.MandantKontenzuordnungen.All(x => x.Id != z.Id)).ToList().ForEach(z => zuordnungen.RemoveExisting(z));
                        wjManager.SaveOrRemoveWirtschaftsjahr(wj);
                    }
                }
                if (mandant.MandantRechtsformLoaded)
                {
                    MandantRechtsformManager rfManager = GetManager<MandantRechtsformManager>();
                    foreach (MandantRechtsform rechtsform in mandant.Rechtsformen)
                    {
                        rechtsform.MandantId = mandant.Id;
                        rfManager.Save(rechtsform);
                    }
                }
                if (mandant.SatzungenLoaded)
                {
                    MandantSatzungManager satzungManager = GetManager<MandantSatzungManager>();
                    foreach (MandantSatzung satzung in mandant.Satzungen)
                    {
                        satzung.MandantId = mandant.Id;
                        satzungManager.Save(satzung);
                    }
                }
                if (mandant.FirmenLoaded)
                {
                    MandantFirmenManager firmenManager = GetManager<MandantFirmenManager>();
                    foreach (MandantFirmen firma in mandant.Firmen)
                    {
                        firma.MandantId = mandant.Id;
                        firmenManager.Save(firma);
                    }
                }
                if (mandant.BetriebsstaettenLoaded)
                {
                    // The stored establishments the list no longer holds (the editor's "-") go.
                    BetriebsstaetteBaseManager bsManager = GetManager<BetriebsstaetteBaseManager>();
                    bsManager.LoadByMandant(mandant.Id).Where(b => mandant.Betriebsstaetten.All(x => x.Id != b.Id)).ToList().ForEach(b => bsManager.RemoveExisting(b));
                    bsManager.Save(mandant.Betriebsstaetten);
                }
                GetManager<MandantCheckEintragManager>().Save(mandant.MandantCheckListe.Values.Where(e => e.Changed));
                GetManager<AufsichtsratsmitgliedManager>().Save(mandant.Aufsichtsratsmitglieder);
                foreach (Vallalia.Rechnungswesen.OssNiederlWarenl eintrag in mandant.OSSNiederlWarenl)
                {
                    if (eintrag.Anschrift != null && !eintrag.Geloescht)
                        GetManager<StrassenAnschriftManager>().Save(eintrag.Anschrift);
                    eintrag.MandantId = mandant.Id;
                    GetManager<Vallalia.Rechnungswesen.OssNiederlWarenlManager>().Save(eintrag);
                }
                if (mandant.JahresueberschusskontenLoaded)
                    SaveGewinnverteilungskonten(mandant, mandant.Jahresueberschusskonten, false);
                if (mandant.JahresfehlbetragkontenLoaded)
                    SaveGewinnverteilungskonten(mandant, mandant.Jahresfehlbetragkonten, true);
                if (txn != null)
                    txn.Commit();
            }
        }

        #endregion

        #region Gewinnverteilungskonten

        /// <summary>
        /// Lädt die Konten, auf die der Jahresüberschuss des Mandanten verteilt wird, mit ihren Sachkonten.
        /// </summary>
        public void LoadJahresueberschusskonten(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            LoadGewinnverteilungskonten(mandant, mandant.Jahresueberschusskonten, false);
            mandant.JahresueberschusskontenLoaded = true;
        }

        /// <summary>
        /// Lädt die Konten, auf die der Jahresfehlbetrag des Mandanten verteilt wird, mit ihren Sachkonten.
        /// </summary>
        public void LoadJahresfehlbetragkonten(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            LoadGewinnverteilungskonten(mandant, mandant.Jahresfehlbetragkonten, true);
            mandant.JahresfehlbetragkontenLoaded = true;
        }

        private void LoadGewinnverteilungskonten(Mandant mandant, Vallalia.ComponentModel.BindingListView<MandantGewinnverteilungskonto> list, bool jahresfehlbetrag)
        {
            List<MandantGewinnverteilungskonto> konten = GetManager<GewinnverteilungskontoManager>().LoadByMandant(mandant.Id, jahresfehlbetrag);
            var sachkontenManager = GetManager<Vallalia.Rechnungswesen.SachkontenManager>();
            Dictionary<long, Vallalia.Rechnungswesen.Sachkonto> sachkonten = sachkontenManager.LoadSachkonten(konten.Select(k => k.KontoId).Where(id => id != 0).Distinct());
            sachkontenManager.LoadKontenzuordnungen(sachkonten.Values);
            bool raise = list.RaiseListChangedEvents;
            list.RaiseListChangedEvents = false;
            try
            {
                list.Clear();
                foreach (MandantGewinnverteilungskonto konto in konten)
                {
                    konto.SetMandant(mandant, false);
                    if (sachkonten.TryGetValue(konto.KontoId, out Vallalia.Rechnungswesen.Sachkonto sachkonto))
                    {
                        konto.SetKonto(sachkonto, false);
                        konto.KontoLoaded = true;
                    }
                    konto.Changed = false;
                    list.Add(konto);
                }
            }
            finally
            {
                list.RaiseListChangedEvents = raise;
            }
            if (raise)
                list.ResetBindings();
        }

        private void SaveGewinnverteilungskonten(Mandant mandant, IEnumerable<MandantGewinnverteilungskonto> konten, bool jahresfehlbetrag)
        {
            var manager = GetManager<GewinnverteilungskontoManager>();
            foreach (MandantGewinnverteilungskonto konto in konten)
            {
                konto.MandantId = mandant.Id;
                konto.IsJahresfehlbetragkonto = jahresfehlbetrag;
                // A row removed in the dialog is flagged deleted; one that was never stored is dropped.
                if (konto.Geloescht && konto.Id == 0)
                    continue;
                manager.Save(konto);
            }
        }

        private sealed class GewinnverteilungskontoManager : ManagerBase<MandantGewinnverteilungskonto>
        {
            public GewinnverteilungskontoManager(ManagerPool pool)
                : base(pool)
            {
            }

            internal List<MandantGewinnverteilungskonto> LoadByMandant(long mandantId, bool jahresfehlbetrag)
            {
                return LoadWhere("mandantid = @mandantid AND isjahresfehlbetragkonto = @jahresfehlbetrag", mandantId, jahresfehlbetrag)
                    .Values.OrderBy(k => k.Id).ToList();
            }
        }

        #endregion

        #region KAM (Kontoauszugsmanager)

        /// <summary>
        /// Lädt die Einstellungen des Kontoauszugsmanagers des Mandanten (Tabelle kammandantsettings); ohne gespeicherte
        /// bleibt <see cref="Mandant.KAMMandantSettings"/> null.
        /// </summary>
        public void LoadKAMMandantSettings(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            Vallalia.Rechnungswesen.KAMMandantSettings settings = GetManager<KamMandantSettingsManager>().LoadByMandant(mandant.Id);
            if (settings != null)
            {
                settings.Mandant = mandant;
                settings.Changed = false;
            }
            mandant.KAMMandantSettings = settings;
            mandant.KAMMandantSettingsLoaded = true;
        }

        /// <summary>Lädt die Debitorenbereiche des Kontoauszugsmanagers des Mandanten (Tabelle kamautodebitoren).</summary>
        public void LoadKAMAutoDebitorn(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            mandant.KAMAutoDebitoren.Clear();
            foreach (Vallalia.Rechnungswesen.KAMAutoDebitoren bereich in GetManager<KamAutoDebitorenManager>().LoadByMandant(mandant.Id))
            {
                bereich.Mandant = mandant;
                bereich.Changed = false;
                mandant.KAMAutoDebitoren.Add(bereich);
            }
            mandant.KAMAutoDebitorenLoaded = true;
        }

        private sealed class KamMandantSettingsManager : ManagerBase<Vallalia.Rechnungswesen.KAMMandantSettings>
        {
            public KamMandantSettingsManager(ManagerPool pool)
                : base(pool)
            {
            }

            internal Vallalia.Rechnungswesen.KAMMandantSettings LoadByMandant(long mandantId)
            {
                return LoadWhere("mandantid = @mandantid", mandantId).Values.OrderBy(k => k.Id).FirstOrDefault();
            }
        }

        private sealed class KamAutoDebitorenManager : ManagerBase<Vallalia.Rechnungswesen.KAMAutoDebitoren>
        {
            public KamAutoDebitorenManager(ManagerPool pool)
                : base(pool)
            {
            }

            internal List<Vallalia.Rechnungswesen.KAMAutoDebitoren> LoadByMandant(long mandantId)
            {
                return LoadWhere("mandantid = @mandantid", mandantId).Values.OrderBy(k => k.VonDebitor).ToList();
            }
        }

        #endregion

        #region Client editor (EditMandantControl)

        /// <summary>
        /// Whether the clerk still reaches the client after it is saved: an administrator always does, any other clerk only
        /// when the client is released (active) for a firm in which the clerk is active (caller: EditMandantControl.Save,
        /// which warns before a clerk locks himself out). // guess: the rule, from the firm releases both sides hold
        /// </summary>
        public static bool CheckSbAccess(Mandant mandant, Sachbearbeiter sb)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            if (sb == null)
                throw new ArgumentNullException(nameof(sb));
            if (sb.IsAdmin)
                return true;
            return mandant.Firmen.ActiveIds.Any(sb.Firmen.IsAktiv);
        }

        /// <summary>
        /// Loads the client's Elster settings (table mandantelster, the first stored row); without one
        /// <see cref="Mandant.MandantElster"/> stays null.
        /// </summary>
        public void LoadMandantElster(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            MandantElster elster = mandant.Id == 0 ? null : GetManager<MandantElsterManager>().LoadByMandant(mandant.Id);
            if (elster != null)
            {
                elster.Mandant = mandant;
                elster.Changed = false;
            }
            mandant.MandantElster = elster;
            mandant.MandantElsterLoaded = true;
        }

        /// <summary>
        /// Loads the client's (not deleted) supervisory board members (table aufsichtsratsmitgliedbase) by start date, each
        /// with its person.
        /// </summary>
        public void LoadAufsichtsratsmitglieder(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            var list = mandant.Aufsichtsratsmitglieder;
            list.Clear();
            if (mandant.Id != 0)
            {
                List<Aufsichtsratsmitglied> mitglieder = GetManager<AufsichtsratsmitgliedManager>().LoadByMandant(mandant.Id);
                Dictionary<long, Person> personen = GetManager<PersonManager>().LoadPersonen(mitglieder.Select(m => m.PersonId).Where(id => id > 0).Distinct(), false);
                foreach (Aufsichtsratsmitglied mitglied in mitglieder)
                {
                    mitglied.Mandant = mandant;
                    if (personen.TryGetValue(mitglied.PersonId, out Person person))
                        mitglied.Person = person as NatuerlichePerson;
                    mitglied.Changed = false;
                    list.Add(mitglied);
                }
            }
            mandant.AufsichtsratsmitgliederLoaded = true;
        }

        /// <summary>
        /// Loads the client's (not deleted) permanent establishments (table betriebsstaettebase) by start date, each with its
        /// company (a legal person) and that company's data.
        /// </summary>
        public void LoadBetriebsstaetten(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            Betriebsstaetten list = mandant.Betriebsstaetten;
            bool raise = list.RaiseListChangedEvents;
            list.RaiseListChangedEvents = false;
            try
            {
                list.Clear();
                if (mandant.Id != 0)
                {
                    List<Betriebsstaette> eintraege = GetManager<BetriebsstaetteBaseManager>().LoadByMandant(mandant.Id);
                    Dictionary<long, Person> unternehmen = GetManager<PersonManager>().LoadPersonen(eintraege.Select(b => b.UnternehmenId).Where(id => id > 0).Distinct(), false);
                    foreach (Betriebsstaette eintrag in eintraege)
                    {
                        eintrag.Mandant = mandant;
                        eintrag.MandantLoaded = true;
                        if (unternehmen.TryGetValue(eintrag.UnternehmenId, out Person person))
                            eintrag.Unternehmen = person as JuristischePerson;
                        eintrag.UnternehmenLoaded = true;
                        list.Add(eintrag);
                    }
                }
                list.Changed = false;
            }
            finally
            {
                list.RaiseListChangedEvents = raise;
            }
            if (raise)
                list.ResetBindings();
            mandant.SetBetriebsstaettenLoaded();
        }

        /// <summary>
        /// Stores <paramref name="person"/> as the client's income-tax person from <paramref name="gueltigAb"/> on (table
        /// mandantestperson): the assignment loaded on the client is marked deleted, a new one is written (none for
        /// <c>null</c>), and the client's assignment is loaded again. Caller: EstPersonAuswahlDialog.
        /// </summary>
        public void SaveEstPerson(Mandant mandant, NatuerlichePerson person, DateTime gueltigAb)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            if (mandant.Id == 0)
                throw new ArgumentException("Der Mandant ist nicht gespeichert.", nameof(mandant));
            if (mandant.EstPersonLoaded && mandant.EstPerson.Id > 0)
                RemoveZuordnung("mandant", "estperson", mandant.EstPerson.Id);
            if (person != null)
                AddZuordnung("mandant", "estperson", mandant.Id, person.Id, gueltigAb.Date, DateTime.MaxValue);
            LoadEstPerson(mandant, gueltigAb.Date);
        }

        /// <summary>
        /// Loads the client's income-tax person (the assignment valid today, table mandantestperson) unless it is loaded
        /// already and <paramref name="reload"/> is false.
        /// </summary>
        public void LoadEstPerson(Mandant mandant, bool reload)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            if (mandant.EstPersonLoaded && !reload)
                return;
            LoadEstPerson(mandant, DateTime.Now);
        }

        /// <summary>
        /// Loads the client's income-tax person valid at <paramref name="stichtag"/> (the latest assignment that starts by then,
        /// table mandantestperson); without one the assignment is emptied. // guess: the table, after mandantgesellschafter
        /// </summary>
        public void LoadEstPerson(Mandant mandant, DateTime stichtag)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            StichtagZuordnung<NatuerlichePerson> zuordnung = null;
            if (mandant.Id != 0 && LoadZuordnungCollection<NatuerlichePerson>(new[] { mandant.Id }, stichtag, true, "mandant", "estperson", true)
                .TryGetValue(mandant.Id, out StichtagZuordnungCollection<NatuerlichePerson> zuordnungen) && zuordnungen.Count > 0)
                zuordnung = zuordnungen[zuordnungen.Count - 1];
            if (zuordnung != null)
            {
                GetManager<PersonManager>().LoadPersonen(new[] { zuordnung.EigenschaftId }, false).TryGetValue(zuordnung.EigenschaftId, out Person person);
                mandant.SetEstPerson(person as NatuerlichePerson, zuordnung.GueltigAb, zuordnung.GueltigBis);
                mandant.EstPerson.Id = zuordnung.Id;
            }
            else
            {
                mandant.SetEstPerson(null, DateTime.MinValue, DateTime.MaxValue);
                mandant.EstPerson.Id = 0;
            }
            mandant.EstPerson.Changed = false;
            mandant.EstPersonLoaded = true;
        }

        /// <summary>
        /// All (not deleted) income-tax person assignments of the client that start by <paramref name="stichtag"/>, by start, with their
        /// persons (table mandantestperson; <see cref="DateTime.MaxValue"/> gives those of all years). Caller: AbweichendeEstPersonForm.
        /// </summary>
        public StichtagZuordnungCollection<NatuerlichePerson> LoadAllEstPerson(long mandantId, DateTime stichtag)
        {
            var result = new StichtagZuordnungCollection<NatuerlichePerson>();
            if (mandantId == 0 || !LoadZuordnungCollection<NatuerlichePerson>(new[] { mandantId }, stichtag, false, "mandant", "estperson", true)
                .TryGetValue(mandantId, out StichtagZuordnungCollection<NatuerlichePerson> zuordnungen))
                return result;
            var personIds = new List<long>();
            for (int i = 0; i < zuordnungen.Count; i++)
                personIds.Add(zuordnungen[i].EigenschaftId);
            Dictionary<long, Person> personen = GetManager<PersonManager>().LoadPersonen(personIds.Distinct(), false);
            for (int i = 0; i < zuordnungen.Count; i++)
            {
                StichtagZuordnung<NatuerlichePerson> zuordnung = zuordnungen[i];
                if (zuordnung.GueltigAb > stichtag)
                    continue;
                if (personen.TryGetValue(zuordnung.EigenschaftId, out Person person))
                    zuordnung.Eigenschaft = person as NatuerlichePerson;
                zuordnung.Changed = false;
                result.Add(zuordnung);
            }
            return result;
        }

        /// <summary>Marks the income-tax person assignment <paramref name="zuordnungId"/> deleted (table mandantestperson).</summary>
        public void RemoveEstPerson(long zuordnungId)
        {
            RemoveZuordnung("mandant", "estperson", zuordnungId);
        }

        /// <summary>
        /// Stores the changed income-tax person assignments of the client: a stored one is replaced by a new row with its person and
        /// validity (table mandantestperson); one marked deleted is only removed.
        /// </summary>
        public void SaveEstPersonen(long mandantId, IEnumerable<StichtagZuordnung<NatuerlichePerson>> zuordnungen)
        {
            foreach (StichtagZuordnung<NatuerlichePerson> zuordnung in zuordnungen)
            {
                if (zuordnung.Id > 0)
                    RemoveZuordnung("mandant", "estperson", zuordnung.Id);
                if (zuordnung.Geloescht || zuordnung.EigenschaftId == 0)
                    continue;
                zuordnung.Id = AddZuordnung("mandant", "estperson", mandantId, zuordnung.EigenschaftId, zuordnung.GueltigAb, zuordnung.GueltigBis);
                zuordnung.Changed = false;
            }
        }

        /// <summary>
        /// The assessment years of the client's (not deleted) income-tax calculations, ascending (tables steuerberechnung and
        /// estberechnung, as the fixed-asset module reads them).
        /// </summary>
        public List<short> LoadAvailableSteuerberechnungsjahre(long mandantId)
        {
            var jahre = new List<short>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT DISTINCT estberechnung.jahr FROM estberechnung"
                + " INNER JOIN steuerberechnung ON estberechnung.id = steuerberechnung.id WHERE steuerberechnung.steuerpflichtigerid = @MandantId"
                + " AND steuerberechnung.geloescht = FALSE ORDER BY estberechnung.jahr", mandantId))
            {
                while (reader.Read())
                    jahre.Add(Convert.ToInt16(reader.GetValue(0)));
            }
            return jahre;
        }

        /// <summary>
        /// Loads the client's takeover record from the predecessor program (table mandimport); without one
        /// <see cref="Mandant.ImportInformation"/> stays null.
        /// </summary>
        public void LoadImportinformation(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            mandant.ImportInformation = mandant.Id == 0 ? null : GetManager<MandImportManager>().FindMandImport(mandant.Id, false);
            mandant.ImportInformationLoaded = true;
        }

        /// <summary>
        /// Loads the client's check list (table mandantcheckeintrag), one entry per check type (the first stored one).
        /// </summary>
        public void LoadMandantCheckListe(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            mandant.MandantCheckListe.Clear();
            if (mandant.Id != 0)
            {
                foreach (MandantCheckEintrag eintrag in GetManager<MandantCheckEintragManager>().LoadByMandant(mandant.Id))
                {
                    if (mandant.MandantCheckListe.ContainsKey(eintrag.CheckType))
                        continue;
                    eintrag.Mandant = mandant;
                    eintrag.Changed = false;
                    mandant.MandantCheckListe.Add(eintrag.CheckType, eintrag);
                }
            }
            mandant.MandantCheckListeLoaded = true;
        }

        /// <summary>
        /// Loads the client's OSS branches/warehouses (see <see cref="LoadOSSNiederlWarenl(Mandant)"/>); the token is checked
        /// before the query.
        /// </summary>
        public void LoadOSSNiederlWarenl(Mandant mandant, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            LoadOSSNiederlWarenl(mandant);
        }

        /// <summary>
        /// Marks the client as deleted (caller: MandantListForm); its rows stay, so it can be restored.
        /// </summary>
        [ReadWriteDbAccess]
        public void DeleteMandant(long mandantId)
        {
            RemoveExisting(mandantId);
        }

        private sealed class MandantCheckEintragManager : ManagerBase<MandantCheckEintrag>
        {
            public MandantCheckEintragManager(ManagerPool pool)
                : base(pool)
            {
            }

            internal List<MandantCheckEintrag> LoadByMandant(long mandantId)
            {
                return LoadWhere("mandantid = @mandantid", mandantId).Values.OrderBy(e => e.Id).ToList();
            }
        }

        private sealed class AufsichtsratsmitgliedManager : ManagerBase<AufsichtsratsmitgliedBase>
        {
            public AufsichtsratsmitgliedManager(ManagerPool pool)
                : base(pool)
            {
            }

            internal List<Aufsichtsratsmitglied> LoadByMandant(long mandantId)
            {
                return LoadWhere<Aufsichtsratsmitglied>(false, "mandantid = @mandantid", mandantId).Values.OrderBy(m => m.GueltigAb).ThenBy(m => m.Id).ToList();
            }
        }

        #endregion
    }
}
