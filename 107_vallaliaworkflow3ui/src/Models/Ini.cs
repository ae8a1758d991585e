/*
 * Exposes the application's settings as typed properties that read and write through the injected
 * data model, grouped by section name and key, with each getter supplying a fallback value. Most
 * setters raise PropertyChanged so bound views refresh; the setters of ZisPrueferGruppen,
 * BoxBezeichner and KostenstelleKonten do not. Only two things are held in memory: the six box
 * labels, cached on first read and cleared when the list is assigned, and the document field
 * settings, loaded once in the constructor and written back only through SaveFieldSettings.
 * TryLocked hands a caller's action to the data model's settings lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using vallalia.workflow3.ui.Interfaces;
using Vallalia.Workflow;
using Newtonsoft.Json;

namespace vallalia.workflow3.ui.Models
{
    /// <summary>
    /// DataContext für Einstellungen
    /// </summary>
    internal sealed class Ini : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        const string SectionProfil = "Profil";
        const string SectionAllgemein = "Allgemein";
        const string SectionBelegerfassung = "Belegerfassung";
        const string SectionOcr = "Ocr";
        const string SectionBausteine = "Bausteine";
        /// <summary>
        /// Fallback labels for the six boxes. They serve both as the whole list when none is stored
        /// and, by position, as the replacement for an empty stored entry, so the order must match
        /// Box1Bezeichner to Box6Bezeichner.
        /// </summary>
        readonly string[] _defaultBoxBezeichner =
            { "Mandant/Absender", "Beleg/Dokument", "Projekt/Prüfgruppe", "Prüfer", "Kommentare", "Verlauf" };
        /// <summary>
        /// Kept as a constant because the setter also uses it as the PropertyChanged name; it
        /// equals the property name, so bindings still match.
        /// </summary>
        const string KeyKommentareInBuchungUebernehmen = "KommentareInBuchungUebernehmen";

        readonly IDataModel _dataModel;
        /// <summary>
        /// Lazily built list of exactly six resolved labels; null means it must be rebuilt from the
        /// stored list on the next Box read.
        /// </summary>
        List<string> _bezCache;
        /// <summary>
        /// Read from the store only once, at construction; later changes in the store are not
        /// picked up by this instance.
        /// </summary>
        readonly BelegFeldCollection fieldSettings;

        public Ini(IDataModel dataModel)
        {
            // The null check has to come before LoadFieldSettings, which reads through _dataModel.
            _dataModel = dataModel ?? throw new ArgumentNullException(nameof(dataModel));
            fieldSettings = LoadFieldSettings();
        }

        public List<long> ZisPrueferGruppen
        {
            // Each read goes to the store and passes a new empty list as the fallback, so the
            // caller gets a separate list that does not write back when changed.
            get => _dataModel.GetSetting(
                   SectionAllgemein, nameof(ZisPrueferGruppen), new List<long>());
            set => _dataModel.SetSetting(SectionAllgemein, nameof(ZisPrueferGruppen), value);
        }

        /// <summary>
        /// The 0L literal makes the generic setting type long rather than int.
        /// </summary>
        public long MainMandantId
            => _dataModel.GetSetting(SectionAllgemein, nameof(MainMandantId), 0L);

        public List<string> BoxBezeichner
        {
            // The getter is private because callers are meant to use the resolved Box properties.
            private get => _dataModel.GetSetting(
                SectionAllgemein, nameof(BoxBezeichner), _defaultBoxBezeichner.ToList());
            set
            {
                _dataModel.SetSetting(SectionAllgemein, nameof(BoxBezeichner), value);
                // Dropping the cache makes the next Box read rebuild all six labels from the new
                // list.
                _bezCache = null;
            }
        }
        /// <summary>
        /// The BoxBezeichner argument is evaluated, and so read from the store, on every call, even
        /// though GimmeBoxBezeichner ignores it while the cache is filled.
        /// </summary>
        public string Box1Bezeichner
            => GimmeBoxBezeichner(BoxBezeichner, 0);

        public string Box2Bezeichner
            => GimmeBoxBezeichner(BoxBezeichner, 1);

        public string Box3Bezeichner
            => GimmeBoxBezeichner(BoxBezeichner, 2);

        public string Box4Bezeichner
            => GimmeBoxBezeichner(BoxBezeichner, 3);

        public string Box5Bezeichner
            => GimmeBoxBezeichner(BoxBezeichner, 4);

        public string Box6Bezeichner
            => GimmeBoxBezeichner(BoxBezeichner, 5);

        public KostenstellenMethodenTypen KostenstellenMethode
        {
            get => _dataModel.GetSetting(SectionProfil, nameof(KostenstellenMethode),
                KostenstellenMethodenTypen.Keine);
            set
            {
                _dataModel.SetSetting(SectionProfil, nameof(KostenstellenMethode), value);
                OnPropertyChanged(nameof(KostenstellenMethode));
            }
        }

        public string KostenstellenPrefix
        {
            get => _dataModel.GetSetting(SectionProfil, nameof(KostenstellenPrefix), "e");
            set
            {
                _dataModel.SetSetting(SectionProfil, nameof(KostenstellenPrefix), value);
                OnPropertyChanged(nameof(KostenstellenPrefix));
            }
        }

        public string KostenstelleKonten
        {
            // The stored key is spelled differently from the property name; the value is a
            // "von;bis" account range that GetVonBisKonten parses.
            get => _dataModel.GetSetting(SectionProfil, "KostenStellenKonten", string.Empty);
            set => _dataModel.SetSetting(SectionProfil, "KostenStellenKonten", value);
        }


        public CockpitMethodenTypen CockpitMethode
        {
            get => _dataModel.GetSetting(SectionProfil, nameof(CockpitMethode), CockpitMethodenTypen.Keine);
            set
            {
                _dataModel.SetSetting(SectionProfil, nameof(CockpitMethode), value);
                OnPropertyChanged(nameof(CockpitMethode));
            }
        }

        public string OcrRegexBelegNummern
        {
            // The type argument is written out because a null fallback gives the compiler nothing
            // to infer the setting type from.
            get => _dataModel.GetSetting<string>(SectionOcr, "RegexBelegNummern", null);
            set
            {
                _dataModel.SetSetting(SectionOcr, "RegexBelegNummern", value);
                OnPropertyChanged(nameof(OcrRegexBelegNummern));
            }
        }
        public string OcrRegexUstIds
        {
            get => _dataModel.GetSetting<string>(SectionOcr, "RegexUstIds", null);
            set
            {
                _dataModel.SetSetting(SectionOcr, "RegexUstIds", value);
                OnPropertyChanged(nameof(OcrRegexUstIds));
            }
        }
        public string OcrRegexIbans
        {
            get => _dataModel.GetSetting<string>(SectionOcr, "RegexIbans", null);
            set
            {
                _dataModel.SetSetting(SectionOcr, "RegexIbans", value);
                OnPropertyChanged(nameof(OcrRegexIbans));
            }
        }
        public string OcrRegexEmails
        {
            get => _dataModel.GetSetting<string>(SectionOcr, "RegexEmails", null);
            set
            {
                _dataModel.SetSetting(SectionOcr, "RegexEmails", value);
                OnPropertyChanged(nameof(OcrRegexEmails));
            }
        }
        public string OcrRegexTelephones
        {
            get => _dataModel.GetSetting<string>(SectionOcr, "RegexTelephones", null);
            set
            {
                _dataModel.SetSetting(SectionOcr, "RegexTelephones", value);
                OnPropertyChanged(nameof(OcrRegexTelephones));
            }
        }
        public string OcrRegexBetraege
        {
            get => _dataModel.GetSetting<string>(SectionOcr, "RegexBetraege", null);
            set
            {
                _dataModel.SetSetting(SectionOcr, "RegexBetraege", value);
                OnPropertyChanged(nameof(OcrRegexBetraege));
            }
        }

        public string OcrRegexDatums
        {
            get => _dataModel.GetSetting<string>(SectionOcr, "RegexDatums", null);
            set
            {
                _dataModel.SetSetting(SectionOcr, "RegexDatums", value);
                OnPropertyChanged(nameof(OcrRegexDatums));
            }
        }
        public string OcrFormateDatums
        {
            get => _dataModel.GetSetting<string>(SectionOcr, "FormateDatums", null);
            set
            {
                _dataModel.SetSetting(SectionOcr, "FormateDatums", value);
                OnPropertyChanged(nameof(OcrFormateDatums));
            }
        }
        public string OcrRegexStrassenRaten
        {
            get => _dataModel.GetSetting<string>(SectionOcr, "RegexStrassenRaten", null);
            set
            {
                _dataModel.SetSetting(SectionOcr, "RegexStrassenRaten", value);
                OnPropertyChanged(nameof(OcrRegexStrassenRaten));
            }
        }
        public string OcrRegexPlzRaten
        {
            get => _dataModel.GetSetting<string>(SectionOcr, "RegexPlzRaten", null);
            set
            {
                _dataModel.SetSetting(SectionOcr, "RegexPlzRaten", value);
                OnPropertyChanged(nameof(OcrRegexPlzRaten));
            }
        }
        /// <summary>
        /// The attribute only describes the default; the getter's 50m fallback is what actually
        /// applies when nothing is stored.
        /// </summary>
        [DefaultValue(50)]
        public decimal NumItemsArchivObjects
        {
            get => _dataModel.GetSetting(SectionProfil, nameof(NumItemsArchivObjects), 50m);
            set
            {
                _dataModel.SetSetting(SectionProfil, nameof(NumItemsArchivObjects), value);
                OnPropertyChanged(nameof(NumItemsArchivObjects));
            }
        }

        public int NumPositivPruefers
        {
            get => _dataModel.GetSetting(SectionProfil, nameof(NumPositivPruefers), 0);
            set
            {
                _dataModel.SetSetting(SectionProfil, nameof(NumPositivPruefers), value);
                OnPropertyChanged(nameof(NumPositivPruefers));
            }
        }

        public string PostBoxPath
        {
            get => _dataModel.GetSetting<string>(SectionProfil, nameof(PostBoxPath), "");
            set
            {
                _dataModel.SetSetting(SectionProfil, nameof(PostBoxPath), value);
                OnPropertyChanged(nameof(PostBoxPath));
            }
        }

        public bool NoPostBoxPreview
        {
            get => _dataModel.GetSetting(SectionProfil, nameof(NoPostBoxPreview), false);
            set
            {
                _dataModel.SetSetting(SectionProfil, nameof(NoPostBoxPreview), value);
                OnPropertyChanged(nameof(NoPostBoxPreview));
            }
        }

        public string RechnungsBausteine
        {
            // The fallback is a JSON list of building-block objects kept as raw text; this class
            // does not parse it.
            get => _dataModel.GetSetting(SectionBausteine, "Rechnung", "[{\"Id\":126,\"Cn\":\"V\"}]");
            set
            {
                _dataModel.SetSetting(SectionBausteine, "Rechnung", value);
                OnPropertyChanged(nameof(RechnungsBausteine));
            }
        }

        public string GutschriftBausteine
        {
            get => _dataModel.GetSetting(SectionBausteine, "Gutschrift", "[{\"Id\":126,\"Cn\":\"V\"}]");
            set
            {
                _dataModel.SetSetting(SectionBausteine, "Gutschrift", value);
                OnPropertyChanged(nameof(GutschriftBausteine));
            }
        }

        public string VerwendungszweckBausteine
        {
            get => _dataModel.GetSetting(SectionBausteine, "Verwendungszweck", "[{\"Id\":301,\"Cn\":\"CT\",\"Value\":\"RNr: \"},{\"Id\":127,\"Cn\":\"V\"},{\"Id\":301,\"Cn\":\"CT\",\"Value\":\"; RDat: \"},{\"Id\":122,\"Cn\":\"V\",\"Format\":\"dd.MM.yyyy\"},{\"Id\":301,\"Cn\":\"CT\",\"Value\":\"; Skonto: \"},{\"Id\":131,\"Cn\":\"V\",\"Format\":\"C2\"}]");
            set
            {
                _dataModel.SetSetting(SectionBausteine, "Verwendungszweck", value);
                OnPropertyChanged(nameof(VerwendungszweckBausteine));
            }
        }

        public string DateinamenTemplate
        {
            get => _dataModel.GetSetting(SectionBausteine, "DateinamenTemplate", "[{\"Id\":301,\"Cn\":\"CT\",\"Value\":\"Scan_\"},{\"Id\":303,\"Cn\":\"CT\",\"Name\":\"Dateiname\"},{\"Id\":301,\"Cn\":\"CT\",\"Value\":\"_\"},{\"Id\":203,\"Cn\":\"V\",\"Format\":\"yyyy.MM.dd_HH.mm.ss\"}]");
            set
            {
                _dataModel.SetSetting(SectionBausteine, "DateinamenTemplate", value);
                OnPropertyChanged(nameof(DateinamenTemplate));
            }
        }

        public string DateinamenSaveTemplate
        {
            get => _dataModel.GetSetting(SectionBausteine, "DateinamenSaveTemplate", "[{\"Id\":113,\"Cn\":\"V\"},{\"Id\":114,\"Cn\":\"V\"}]");
            set
            {
                _dataModel.SetSetting(SectionBausteine, "DateinamenSaveTemplate", value);
                OnPropertyChanged(nameof(DateinamenSaveTemplate));
            }
        }

        public List<ProzessDataModel> Cockpits
        {
            // The list is deserialized anew on every read, so changing the returned list persists
            // nothing; the changed list must be assigned back.
            get => JsonConvert.DeserializeObject<List<ProzessDataModel>>(
                _dataModel.GetSetting(SectionProfil, nameof(Cockpits), "[]"));
            set
            {
                // Newtonsoft turns a null value into the JSON text null, which the getter then
                // deserializes back to null rather than to an empty list.
                var json = JsonConvert.SerializeObject(value);
                _dataModel.SetSetting(SectionProfil, nameof(Cockpits), json);
                OnPropertyChanged(nameof(Cockpits));
            }
        }

        /// <summary>
        /// Periodenintervall für Datagrid jede x. Zeile fett.
        /// </summary>
        public int MandantFibuWjZeitRaumIntervall
        {
            get
            {
                // Clamps to the range 2 to 24 even if the store holds something outside it: a
                // stored 1 reads as 2, 30 reads as 24, and a missing value gives 6.
                var value = _dataModel.GetSetting(SectionProfil,
                    nameof(MandantFibuWjZeitRaumIntervall), 6);
                if (value < 2)
                    value = 2;
                if (value > 24)
                    value = 24;
                return value;
            }
            set
            {
                // Clamps before storing with the same range as the getter: 0 gives Max(2, 0) = 2
                // and Min(24, 2) = 2, while 100 gives Min(24, 100) = 24.
                var fValue = Math.Min(24, Math.Max(2, value));
                _dataModel.SetSetting(SectionProfil, nameof(MandantFibuWjZeitRaumIntervall), fValue);
                OnPropertyChanged(nameof(MandantFibuWjZeitRaumIntervall));
            }
        }

        public bool AblehnenNurMitKommentar
        {
            get => _dataModel.GetSetting(SectionProfil, nameof(AblehnenNurMitKommentar), false);
            set
            {
                _dataModel.SetSetting(SectionProfil, nameof(AblehnenNurMitKommentar), value);
                OnPropertyChanged(nameof(AblehnenNurMitKommentar));
            }
        }

        public bool KommentareInBuchungUebernehmen
        {
            get => _dataModel.GetSetting(SectionProfil, KeyKommentareInBuchungUebernehmen, true);
            set
            {
                _dataModel.SetSetting(SectionProfil, KeyKommentareInBuchungUebernehmen, value);
                OnPropertyChanged(KeyKommentareInBuchungUebernehmen);
            }
        }

        public bool AblehnenMitKommentar
        {
            get => _dataModel.GetSetting(SectionProfil, nameof(AblehnenMitKommentar), false);
            set
            {
                _dataModel.SetSetting(SectionProfil, nameof(AblehnenMitKommentar), value);
                OnPropertyChanged(nameof(AblehnenMitKommentar));
            }
        }

        public bool StandardZugFerdIcon
        {
            get => _dataModel.GetSetting(SectionProfil, nameof(StandardZugFerdIcon), true);
            set
            {
                _dataModel.SetSetting(SectionProfil, nameof(StandardZugFerdIcon), value);
                OnPropertyChanged(nameof(StandardZugFerdIcon));
            }
        }

        public bool HasTorderelCheat
        {
            // The literal key equals the property name, so it matches nameof in the setter's
            // notification.
            get => _dataModel.GetSetting(SectionProfil, "HasTorderelCheat", false);
            set
            {
                _dataModel.SetSetting(SectionProfil, "HasTorderelCheat", value);
                OnPropertyChanged(nameof(HasTorderelCheat));
            }
        }

        public bool ZuTorderelSendenVerfuegbar
        {
            get => _dataModel.GetSetting(SectionProfil, "ZuTorderelSendenVerfuegbar", false);
            set
            {
                _dataModel.SetSetting(SectionProfil, "ZuTorderelSendenVerfuegbar", value);
                OnPropertyChanged(nameof(ZuTorderelSendenVerfuegbar));
            }
        }

        public bool BelegbuchungOhnePositionen
        {
            get => _dataModel.GetSetting(SectionProfil, nameof(BelegbuchungOhnePositionen), true);
            set
            {
                _dataModel.SetSetting(SectionProfil, nameof(BelegbuchungOhnePositionen), value);
                OnPropertyChanged(nameof(BelegbuchungOhnePositionen));
            }
        }
        public bool BelegbuchungMitSummenzeilen
        {
            get => _dataModel.GetSetting(SectionProfil, nameof(BelegbuchungMitSummenzeilen), true);
            set
            {
                _dataModel.SetSetting(SectionProfil, nameof(BelegbuchungMitSummenzeilen), value);
                OnPropertyChanged(nameof(BelegbuchungMitSummenzeilen));
            }
        }
        public bool BelegbuchungMitPositionszeilen
        {
            get => _dataModel.GetSetting(SectionProfil, nameof(BelegbuchungMitPositionszeilen), true);
            set
            {
                _dataModel.SetSetting(SectionProfil, nameof(BelegbuchungMitPositionszeilen), value);
                OnPropertyChanged(nameof(BelegbuchungMitPositionszeilen));
            }
        }

        public BelegFeldCollection FieldSettings
            => fieldSettings;

        /// <summary>
        /// Each of the three Can properties is false only when its own option is on and both others
        /// are off, so the last enabled booking option cannot be switched off. For example, Ohne =
        /// true, Summen = false, Positionen = false gives false || false || false = false. These
        /// derived values raise no PropertyChanged of their own.
        /// </summary>
        public bool CanBelegbuchungOhnePositionen
            => !BelegbuchungOhnePositionen
               || BelegbuchungMitSummenzeilen
               || BelegbuchungMitPositionszeilen;

        public bool CanBelegbuchungMitSummenzeilen
            => BelegbuchungOhnePositionen
               || !BelegbuchungMitSummenzeilen
               || BelegbuchungMitPositionszeilen;

        public bool CanBelegbuchungMitPositionszeilen
            => BelegbuchungOhnePositionen
               || BelegbuchungMitSummenzeilen
               || !BelegbuchungMitPositionszeilen;

        /// <summary>
        /// Resolves all six labels in one pass and caches them. A missing position past the end of
        /// the stored list becomes an empty string, while an empty entry inside the list takes the
        /// default. For example, a stored ["A", ""] gives "A", "Beleg/Dokument" and then four empty
        /// strings. i must be 0 to 5.
        /// </summary>
        string GimmeBoxBezeichner(List<string> value, int i)
        {
            if (_bezCache != null)
                return _bezCache[i];

            _bezCache = new List<string>();
            for (var j = 0; j < 6; j++)
                _bezCache.Add(value.Count < j + 1 ? string.Empty
                    : string.IsNullOrEmpty(value[j]) ? _defaultBoxBezeichner[j]
                    : value[j]);

            return _bezCache[i];
        }

        /// <summary>
        /// Hole Konten Von und Bis Range aus string
        /// </summary>
        public static void GetVonBisKonten(string kostenstelleKonten, out long? von, out long? bis)
        {
            // Both outputs are cleared first so that every early return leaves a defined result.
            von = null;
            bis = null;

            if (string.IsNullOrEmpty(kostenstelleKonten)) return;
            var split = kostenstelleKonten.Split(';');
            // Exactly one separator is required; any other number of parts means no range.
            if (split.Length != 2) return;

            long lResult;
            if (!string.IsNullOrEmpty(split[0]))
            {
                // The length limit rejects long input before parsing; a leading minus sign still
                // parses, so "-5" is accepted.
                if (split[0].Length > 10) return;
                if (!long.TryParse(split[0], out lResult)) return;
                von = lResult;
            }

            if (string.IsNullOrEmpty(split[1])) return;
            if (split[1].Length > 10) return;
            if (!long.TryParse(split[1], out lResult)) return;
            bis = lResult;
        }

        BelegFeldCollection LoadFieldSettings()
        {
            var ret = new BelegFeldCollection();

            // Stored integers that are not defined BelegFeld values are silently dropped. The
            // query is deferred and runs when SetReihenfolge enumerates it.
            var settingReihenfolge = _dataModel
                .GetSetting(SectionBelegerfassung, "Reihenfolge", Array.Empty<int>())
                .Where(x => Enum.IsDefined(typeof(BelegFeld), x))
                .Select(x => (BelegFeld)x);
            ret.SetReihenfolge(settingReihenfolge);

            var settingPflichtfelder = _dataModel
                .GetSetting(SectionBelegerfassung, "Pflichtfelder", Array.Empty<int>())
                .Where(x => Enum.IsDefined(typeof(BelegFeld), x))
                .Select(x => (BelegFeld)x);
            ret.SetPflichtFelder(settingPflichtfelder);

            // The null fallback, together with ?., makes a missing UsedFields setting come out as
            // null instead of an empty set, which picks the branch below. A stored empty array
            // stays non-null and means no used fields.
            var settingUsage = _dataModel
                .GetSetting<int[]>(SectionBelegerfassung, "UsedFields", null)
                ?.Where(x => Enum.IsDefined(typeof(BelegFeld), x))
                .Select(x => (BelegFeld)x);
            if (settingUsage is null)
            {
                // Without UsedFields, the used set is built from the KopfFields and
                // PositionsFields keys. Union removes fields that appear in both.
                settingUsage = _dataModel
                    .GetSetting(SectionBelegerfassung, "KopfFields", Array.Empty<int>())
                    .Where(x => Enum.IsDefined(typeof(BelegFeld), x))
                    .Select(x => (BelegFeld)x)
                    .Union(_dataModel
                        .GetSetting(SectionBelegerfassung, "PositionsFields", Array.Empty<int>())
                        .Where(x => Enum.IsDefined(typeof(BelegFeld), x))
                        .Select(x => (BelegFeld)x)
                    );
                ret.SetUsedFelder(settingUsage);
            }
            else
            {
                ret.SetUsedFelder(settingUsage);
            }

            // Clearing the flag after the setup calls means the freshly loaded collection starts
            // out as unchanged.
            ret.IsDirty = false;

            return ret;
        }

        public void SaveFieldSettings(BelegFeldCollection settings)
        {
            // The order is taken from the collection's enumeration order, and the required and
            // used subsets are stored as Id arrays in the same format LoadFieldSettings reads.
            // KopfFields and PositionsFields are not written; once UsedFields exists, loading
            // ignores them.
            _dataModel.SetSetting(SectionBelegerfassung, "Reihenfolge", settings.Select(x => x.Id).ToArray());
            _dataModel.SetSetting(SectionBelegerfassung, "Pflichtfelder", settings.Where(x => x.IsPflicht).Select(x => x.Id).ToArray());
            _dataModel.SetSetting(SectionBelegerfassung, "UsedFields", settings.Where(x => x.IsUsed).Select(x => x.Id).ToArray());
        }

        /// <summary>
        /// Einstellungen gesperrt ausführen (falls lock vorhanden)
        /// </summary>
        /// <param name="lockedAction">Aktion wird ggf. gesperrt ausgeführt</param>
        /// <returns>Ergebnis von LockSettings des Datenmodells</returns>
        public bool TryLocked(Action lockedAction)
        {
            // Whether the action runs under a lock and what the result means are decided by the
            // data model's LockSettings; the result is passed through unchanged.
            return _dataModel.LockSettings(lockedAction);
        }

        void OnPropertyChanged(string propertyName)
        {
            // The null-conditional invoke lets property setters run when nothing is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
