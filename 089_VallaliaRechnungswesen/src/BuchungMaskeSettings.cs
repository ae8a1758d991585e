/*
 * Keeps the settings of a booking entry mask for one Mandant and Anwender as Config entries keyed
 * by short strings, plus a few values that exist only in this object. Each stored setting reads
 * its entry through GetConfig without creating it and falls back to a fixed default when the key
 * is missing. Its setter first compares the new value with the current one and only on a
 * difference creates or fetches the entry, writes it and raises PropertyChanged. Some settings are
 * Get/Set method pairs whose key gains "_Fibu" when forFibu is true, and one entry packs a date
 * per wjId into a single text. Changed and GetConfigs expose the entries, and the class itself
 * does no loading or saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

using Vallalia.Common;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
    using Config = DrariRia.Config;

    /// <summary>
    /// Einstellungen der PG-Maske.
    /// </summary>
    /// <remarks>
    /// Hält alle Einstellungen im Arbeitsspeicher.
    /// </remarks>
    [Serializable]
    public class BuchungMaskeSettings : INotifyPropertyChanged
    {
        #region Static

        /// <summary>
        /// Anwendungs-/Programmname, um Konfigurationsdaten in der Mandanten-Konfiguration zu suchen/speichern.
        /// </summary>
        public static readonly string ConfigProgramm = "PG-Maske";
        /// <summary>
        /// Konfigurationsabschnitt.
        /// </summary>
        public static readonly string ConfigAbschnitt = "PG-Maske-Einstellungen";
        /// <summary>
        /// Einstellung für keinen Anwender festgelegt.
        /// </summary>
        public static readonly string ConfigAnwenderEmpty = string.Empty;

        #endregion

        #region Private

        /// <summary>
        /// Appended to the base key of the Get/Set pairs when forFibu is true, so "IcrBel1" and
        /// "IcrBel1_Fibu" are two separate entries, each with its own value and default.
        /// </summary>
        private static readonly string suffixFibu = "_Fibu";

        /// <summary>
        /// Checked to be greater than zero in the constructor and copied into the MandantId of
        /// every Config that GetConfig creates.
        /// </summary>
        private readonly long mandantId;
        /// <summary>
        /// Not checked, so it may be null or ConfigAnwenderEmpty; copied into the Anwender of every
        /// Config that GetConfig creates.
        /// </summary>
        private readonly string anwender;
        /// <summary>
        /// Maps each Schluessel to its Config. GetConfig adds to it and nothing here removes from
        /// it, so an entry stays once created and is returned by GetConfigs even when its value
        /// equals the default.
        /// </summary>
        private readonly Dictionary<string, Config> configs;

        /// <summary>
        /// These five fields are never put into configs, so Changed ignores them and GetConfigs
        /// does not return them. As ordinary fields of a Serializable class they are still included
        /// when the object itself is binary-serialized.
        /// </summary>
        private bool oposEb; // nur im Speicher
        private bool ignoreOnValidationUStVAMinderung; // nur im Speicher
        private bool ignoreOnValidationSondermeldungOSS; // nur im Speicher
        private int letzte13BEinstellung;   // nur im Speicher
        private int letzteUStVAKorrektur; // nur im Speicher

        #endregion

        #region Constructor

        /// <summary>
        /// Standard-Konstruktor, erstellt ein neues Einstellungsobjekt für den bzw. Anwender, mit all seinen Einstellungen.
        /// </summary>
        /// <param name="mandantId"></param>
        /// <param name="anwender"></param>
        public BuchungMaskeSettings(long mandantId, string anwender)
            : this(mandantId, anwender, new Dictionary<string, Config>())
        {
        }

        /// <summary>
        /// Standard-Konstruktor, erstellt ein neues Einstellungsobjekt für den bzw. Anwender, mit den angegebenen Konfigurationsdaten.
        /// </summary>
        /// <remarks>
        /// Die angegebenen Konfigurationen müssen für den Buchungsmaske-Konfigurationsabschnitt angelegt sein!
        /// </remarks>
        /// <param name="mandantId"></param>
        /// <param name="anwender"></param>
        /// <param name="configs"></param>
        public BuchungMaskeSettings(long mandantId, string anwender, IDictionary<string, Config> configs)
        {
            // Zero and negative ids are rejected before anything is stored, because the id is
            // stamped on every config this object creates.
            if(mandantId <= 0)
            {
                throw new ArgumentException("Ungültige Mandanten-Id angegeben.", "mandantId");
            }

            // Only configs is checked for null; the first constructor passes an empty dictionary
            // instead.
            if(configs == null)
            {
                throw new ArgumentNullException("configs");
            }

            this.mandantId = mandantId;
            this.anwender = anwender;
            // Copies the pairs into a new Dictionary that uses the default case-sensitive ordinal
            // string comparer, whatever comparer the source had. Later adds or removes on the
            // caller's dictionary do not show here, but the Config objects themselves are shared.
            // Lookup is by key only, so the Programm and Abschnitt of supplied entries are not
            // checked.
            this.configs = new Dictionary<string, Config>(configs);
        }

        #endregion

        /// <summary>
        /// Objekt geändert seit letztem Speichern?
        /// </summary>
        public bool Changed
        {
            // Scans every entry and stops at the first one whose Id is 0 or whose own Changed flag
            // is set; with no entries the result is false. Memory-only settings never affect it,
            // and because getters never create entries, reading properties cannot make it true.
            get
            {
                foreach(var config in GetConfigs())
                {
                    if((0 == config.Id) || config.Changed)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Mandanten-Id.
        /// </summary>
        public long MandantId
        {
            get
            {
                return mandantId;
            }
        }

        /// <summary>
        /// Anwender.
        /// </summary>
        public string Anwender
        {
            get
            {
                return anwender;
            }
        }

        #region Settings

        /// <summary>
        /// Auto-Dashboard unterbinden.
        /// </summary>
        /// <remarks>
        /// Standard-Einstellung ist true.
        /// </remarks>
        public bool DashboardAutostartDisabled
        {
            // Reads without creating an entry. A missing key gives true, and the same true is
            // passed to ReadValue, so both paths share the default.
            get
            {
                var config = GetConfig("DashAutoDis", false);

                if(null == config)
                {
                    return true;
                }

                return config.ReadValue(true);
            }
            set
            {
                // Comparing with the current value first means that setting the default on a
                // missing key creates nothing. Setting true with no "DashAutoDis" entry leaves
                // configs unchanged, while setting false creates the entry, writes false and
                // raises PropertyChanged once.
                if(value != DashboardAutostartDisabled)
                {
                    var config = GetConfig("DashAutoDis", true);
                    config.WriteValue(value);
                    OnPropertyChanged("DashboardAutostartDisabled");
                }
            }
        }

        /// <summary>
        /// Meldung bei fehlender Kostenstelle unterdrücken.
        /// </summary>
        public bool IgnoreKostenstelleEmpty
        {
            // Same read pattern with the default false. The key "IgnSolmeRexEmpty" is used as it
            // stands and must match stored keys exactly, case included.
            get
            {
                var config = GetConfig("IgnSolmeRexEmpty", false);

                if(null == config)
                {
                    return false;
                }

                return config.ReadValue(false);
            }
            set
            {
                // A repeated assignment of the same value raises no event and writes nothing.
                if(value != IgnoreKostenstelleEmpty)
                {
                    var config = GetConfig("IgnSolmeRexEmpty", true);
                    config.WriteValue(value);
                    OnPropertyChanged("IgnoreKostenstelleEmpty");
                }
            }
        }

        /// <summary>
        /// Meldung bei Erlös-/Kredit bzw. Aufwand-/Debit unterdrücken.
        /// </summary>
        public bool IgnoreErlKredOrAufwDeb
        {
            get
            {
                // Default false both for a missing key and for the value passed to ReadValue.
                var config = GetConfig("IgnErlKredOrAufwDeb", false);

                if(null == config)
                {
                    return false;
                }

                return config.ReadValue(false);
            }
            set
            {
                if(value != IgnoreErlKredOrAufwDeb)
                {
                    var config = GetConfig("IgnErlKredOrAufwDeb", true);
                    config.WriteValue(value);
                    OnPropertyChanged("IgnoreErlKredOrAufwDeb");
                }
            }
        }

        /// <summary>
        /// Fälligkeitsdatum überprüfen bei Gutschrift.
        /// </summary>
        public bool CheckFaelligkeitsdatumGutschrift
        {
            get
            {
                // Default false, so the check is off until an entry with true is written.
                var config = GetConfig("CheckFaelligGutsch", false);

                if(null == config)
                {
                    return false;
                }

                return config.ReadValue(false);
            }
            set
            {
                if(value != CheckFaelligkeitsdatumGutschrift)
                {
                    var config = GetConfig("CheckFaelligGutsch", true);
                    config.WriteValue(value);
                    OnPropertyChanged("CheckFaelligkeitsdatumGutschrift");
                }
            }
        }

        /// <summary>
        /// Vorhandensein einer Belegnummer vs. FiBu-Offenen-Posten prüfen.
        /// </summary>
        public BooleanDefaultable CheckOposBelegnummer
        {
            get
            {
                // The value is stored as the int of the BooleanDefaultable, which lets the
                // undecided Default be kept as well as the other values. A missing key yields
                // Default.
                var config = GetConfig("CheckOposBelegNr", false);

                if(null == config)
                {
                    return BooleanDefaultable.Default;
                }

                return (BooleanDefaultable)config.ReadValue<int>((int)BooleanDefaultable.Default);
            }
            set
            {
                if(value != CheckOposBelegnummer)
                {
                    var config = GetConfig("CheckOposBelegNr", true);
                    // Written as an int so that the getter can read it back with ReadValue<int>
                    // and cast it.
                    config.WriteValue((int)value);
                    OnPropertyChanged("CheckOposBelegnummer");
                }
            }
        }

        /// <summary>
        /// Spalte in der Liste der Buchungen (Mehrfelderbuchung) "Buchung/Konto" standardmäßig anzeigen.
        /// </summary>
        /// <remarks>
        /// Standard-Einstellung ist unbestimmt.
        /// </remarks>
        public BooleanDefaultable ShowInListeBuchungKonto
        {
            get
            {
                // Same int storage as CheckOposBelegnummer, under its own key "ShowInListBuchKto".
                var config = GetConfig("ShowInListBuchKto", false);

                if(null == config)
                {
                    return BooleanDefaultable.Default;
                }

                return (BooleanDefaultable)config.ReadValue<int>((int)BooleanDefaultable.Default);
            }
            set
            {
                if(value != ShowInListeBuchungKonto)
                {
                    var config = GetConfig("ShowInListBuchKto", true);
                    config.WriteValue((int)value);
                    OnPropertyChanged("ShowInListeBuchungKonto");
                }
            }
        }

        /// <summary>
        /// Eröffnungsbilanz hat OPOS.
        /// </summary>
        /// <remarks>
        /// Nur im Speicher.
        /// </remarks>
        public bool OposEb
        {
            // Plain field access with no Config entry, so the value lasts only as long as this
            // object.
            get
            {
                return oposEb;
            }
            set
            {
                if(oposEb != value) // Aenderungen sofort übernehmen
                {
                    oposEb = value;
                    OnPropertyChanged("OposEb");
                }
            }
        }

        /// <summary>
        /// UStVA-Minderungs-Prüfung ausschalten.
        /// </summary>
        /// <remarks>
        /// Nur im Speicher (Standard: false)! 
        /// </remarks>
        public bool IgnoreOnValidationUStVAMinderung
        {
            get
            {
                // Starts as false in every new object and is not restored from any config.
                return ignoreOnValidationUStVAMinderung;
            }
            set
            {
                if(ignoreOnValidationUStVAMinderung != value) // Aenderungen sofort übernehmen
                {
                    ignoreOnValidationUStVAMinderung = value;
                    OnPropertyChanged("IgnoreOnValidationUStVAMinderung");
                }
            }
        }

        /// <summary>
        /// Sondermeldung-OSS-Prüfung ausschalten.
        /// </summary>
        /// <remarks>
        /// Nur im Speicher (Standard: false)! 
        /// </remarks>
        public bool IgnoreOnValidationSondermeldungOSS
        {
            get
            {
                return ignoreOnValidationSondermeldungOSS;
            }
            set
            {
                if(ignoreOnValidationSondermeldungOSS != value) // Aenderungen sofort übernehmen
                {
                    ignoreOnValidationSondermeldungOSS = value;
                    OnPropertyChanged("IgnoreOnValidationSondermeldungOSS");
                }
            }
        }

        /// <summary>
        /// Erinnerung letzte 13b-Einstellung (Nur im Speicher).
        /// </summary>
        public int Letzte13BEinstellung
        {
            // Starts at 0 in every new object. The class stores the number as given and gives it
            // no further meaning.
            get
            {
                return letzte13BEinstellung;
            }
            set
            {
                if(letzte13BEinstellung != value) // Aenderungen sofort übernehmen
                {
                    letzte13BEinstellung = value;
                    OnPropertyChanged("Letzte13BEinstellung");
                }
            }
        }

        /// <summary>
        /// Erinnerung letzte UStVA-Korrektur (Nur im Speicher).
        /// </summary>
        public int LetzteUStVAKorrektur
        {
            get
            {
                // Like Letzte13BEinstellung, an int starting at 0 that is kept only in this
                // object.
                return letzteUStVAKorrektur;
            }
            set
            {
                if(letzteUStVAKorrektur != value) // Aenderungen sofort übernehmen
                {
                    letzteUStVAKorrektur = value;
                    OnPropertyChanged("LetzteUStVAKorrektur");
                }
            }
        }

        /// <summary>
        /// Skontodaten vorgeben.
        /// </summary>
        /// <remarks>
        /// Standard-Einstellung ist false.
        /// </remarks>
        public bool SkontodatenVorgeben
        {
            get
            {
                // Read pattern with the default false, matching the remark above.
                var config = GetConfig("SktoDatVor", false);

                if(null == config)
                {
                    return false;
                }

                return config.ReadValue(false);
            }
            set
            {
                if(value != SkontodatenVorgeben)
                {
                    var config = GetConfig("SktoDatVor", true);
                    config.WriteValue(value);
                    OnPropertyChanged("SkontodatenVorgeben");
                }
            }
        }

        /// <summary>
        /// Sondermeldung-OSS-Spalte nicht im Belegraster anzeigen.
        /// </summary>
        public bool HideSondermeldungOSSSpalte
        {
            get
            {
                // Unlike HideKorr and HideKomm, this column setting defaults to true, so the
                // column counts as hidden while no entry exists.
                var config = GetConfig("HideOss", false);

                if(null == config)
                {
                    return true;
                }

                return config.ReadValue(true);
            }
            set
            {
                if(value != HideSondermeldungOSSSpalte)
                {
                    var config = GetConfig("HideOss", true);
                    config.WriteValue(value);
                    OnPropertyChanged("HideSondermeldungOSSSpalte");
                }
            }
        }

        /// <summary>
        /// Korrektur-Spalte nicht im Belegraster anzeigen.
        /// </summary>
        public bool HideKorrekturspalte
        {
            get
            {
                // One of only two Hide keys with the default false; the other is "HideKomm".
                var config = GetConfig("HideKorr", false);

                if(null == config)
                {
                    return false;
                }

                return config.ReadValue(false);
            }
            set
            {
                if(value != HideKorrekturspalte)
                {
                    var config = GetConfig("HideKorr", true);
                    config.WriteValue(value);
                    OnPropertyChanged("HideKorrekturspalte");
                }
            }
        }

        /// <summary>
        /// Kommentar-Spalte nicht im Belegraster anzeigen.
        /// </summary>
        public bool HideKommentarspalte
        {
            get
            {
                var config = GetConfig("HideKomm", false);

                if(null == config)
                {
                    return false;
                }

                return config.ReadValue(false);
            }
            set
            {
                if(value != HideKommentarspalte)
                {
                    var config = GetConfig("HideKomm", true);
                    config.WriteValue(value);
                    OnPropertyChanged("HideKommentarspalte");
                }
            }
        }

        /// <summary>
        /// UStVA-Korrektur-Spalte nicht im Belegraster anzeigen.
        /// </summary>
        public bool HideUStVAKorrekturspalte
        {
            // Default true, like HideOss, HideUStVAMind, HideUStVA13B, HideUStIdNr, HideLeistDat
            // and HideRechEinDat; among the Hide keys only HideKorr and HideKomm default to false.
            get
            {
                var config = GetConfig("HideUStVAKorr", false);

                if(null == config)
                {
                    return true;
                }

                return config.ReadValue(true);
            }
            set
            {
                if(value != HideUStVAKorrekturspalte)
                {
                    // Reached only when the value differs from the current one, so writing false
                    // here creates the entry, while writing true on a missing key does not.
                    var config = GetConfig("HideUStVAKorr", true);
                    config.WriteValue(value);
                    OnPropertyChanged("HideUStVAKorrekturspalte");
                }
            }
        }
        /// <summary>
        /// UStVA-Minderung-Spalte nicht im Belegraster anzeigen.
        /// </summary>
        public bool HideUStVAMinderungspalte
        {
            get
            {
                var config = GetConfig("HideUStVAMind", false);

                if(null == config)
                {
                    return true;
                }

                return config.ReadValue(true);
            }
            set
            {
                if(value != HideUStVAMinderungspalte)
                {
                    var config = GetConfig("HideUStVAMind", true);
                    config.WriteValue(value);
                    OnPropertyChanged("HideUStVAMinderungspalte");
                }
            }
        }

        /// <summary>
        /// UStVA-§13b-Spalte nicht im Belegraster anzeigen.
        /// </summary>
        public bool HideUStVA13BSpalte
        {
            get
            {
                var config = GetConfig("HideUStVA13B", false);

                if(null == config)
                {
                    return true;
                }

                return config.ReadValue(true);
            }
            set
            {
                if(value != HideUStVA13BSpalte)
                {
                    var config = GetConfig("HideUStVA13B", true);
                    config.WriteValue(value);
                    OnPropertyChanged("HideUStVA13BSpalte");
                }
            }
        }

        /// <summary>
        /// UStId-Nummer-Spalte nicht im Belegraster anzeigen.
        /// </summary>
        public bool HideUStIdNummerspalte
        {
            get
            {
                var config = GetConfig("HideUStIdNr", false);

                if(null == config)
                {
                    return true;
                }

                return config.ReadValue(true);
            }
            set
            {
                if(value != HideUStIdNummerspalte)
                {
                    var config = GetConfig("HideUStIdNr", true);
                    config.WriteValue(value);
                    OnPropertyChanged("HideUStIdNummerspalte");
                }
            }
        }

        /// <summary>
        /// Leistungsdatum-Spalte nicht im Belegraster anzeigen.
        /// </summary>
        public bool HideLeistungsdatumspalte
        {
            get
            {
                var config = GetConfig("HideLeistDat", false);

                if(null == config)
                {
                    return true;
                }

                return config.ReadValue(true);
            }
            set
            {
                if(value != HideLeistungsdatumspalte)
                {
                    var config = GetConfig("HideLeistDat", true);
                    config.WriteValue(value);
                    OnPropertyChanged("HideLeistungsdatumspalte");
                }
            }
        }

        /// <summary>
        /// Rechnungseingang-Spalte nicht im Belegraster anzeigen.
        /// </summary>
        public bool HideRechnungseingangspalte
        {
            get
            {
                var config = GetConfig("HideRechEinDat", false);

                if(null == config)
                {
                    return true;
                }

                return config.ReadValue(true);
            }
            set
            {
                if(value != HideRechnungseingangspalte)
                {
                    var config = GetConfig("HideRechEinDat", true);
                    config.WriteValue(value);
                    OnPropertyChanged("HideRechnungseingangspalte");
                }
            }
        }

        /// <summary>
        /// Ausländische UStId-Prüfung durchführen.
        /// </summary>
        public bool PruefenAuslUStId
        {
            get
            {
                // Default false; a true value has to be stored explicitly under "CheckAuslUStId".
                var config = GetConfig("CheckAuslUStId", false);

                if(null == config)
                {
                    return false;
                }

                return config.ReadValue(false);
            }
            set
            {
                if(value != PruefenAuslUStId)
                {
                    var config = GetConfig("CheckAuslUStId", true);
                    config.WriteValue(value);
                    OnPropertyChanged("PruefenAuslUStId");
                }
            }
        }

        /// <summary>
        /// Monatliche-AfA-Buchung prüfen.
        /// </summary>
        public bool PruefenMonatlicheAfaBuchung
        {
            get
            {
                // Default false, read from "CheckMonatAfaBuch" without creating it.
                var config = GetConfig("CheckMonatAfaBuch", false);

                if(null == config)
                {
                    return false;
                }

                return config.ReadValue(false);
            }
            set
            {
                if(value != PruefenMonatlicheAfaBuchung)
                {
                    var config = GetConfig("CheckMonatAfaBuch", true);
                    config.WriteValue(value);
                    OnPropertyChanged("PruefenMonatlicheAfaBuchung");
                }
            }
        }

        /// <summary>
        /// SkyMaster: Auswahl-Vorschlaege kein Text bearbeiten.
        /// </summary>
        public bool SkyMasterVorschlagKeinBuchungstext
        {
            get
            {
                // Default false, stored under the key "SkyMaVorKeinText".
                var config = GetConfig("SkyMaVorKeinText", false);

                if(null == config)
                {
                    return false;
                }

                return config.ReadValue(false);
            }
            set
            {
                if(value != SkyMasterVorschlagKeinBuchungstext)
                {
                    var config = GetConfig("SkyMaVorKeinText", true);
                    config.WriteValue(value);
                    OnPropertyChanged("SkyMasterVorschlagKeinBuchungstext");
                }
            }
        }
        
        /// <summary>
        /// Gegenkonto um 1 erhöhen.
        /// </summary>
        public bool GetIncreaseBeleg1(bool forFibu)
        {
            // With forFibu true the key is "IcrBel1_Fibu", otherwise "IcrBel1". Both default to
            // false and are read without creating an entry.
            var config = GetConfig("IcrBel1"+(forFibu ? suffixFibu : string.Empty), false);

            if(null == config)
            {
                return false;
            }

            return config.ReadValue(false);
        }

        /// <summary>
        /// Gegenkonto um 1 erhöhen setzen.
        /// </summary>
        public void SetIncreaseBeleg1(bool forFibu, bool value)
        {
            // Reuses the getter for the comparison, so only a real change creates the suffixed
            // entry. Listeners receive the method name "SetIncreaseBeleg1" rather than a property
            // name, with no hint of which of the two keys changed.
            if(value != GetIncreaseBeleg1(forFibu))
            {
                var config = GetConfig("IcrBel1" + (forFibu ? suffixFibu : string.Empty), true);
                config.WriteValue(value);
                OnPropertyChanged("SetIncreaseBeleg1");
            }
        }

        /// <summary>
        /// Geldkonto um 1 erhöhen.
        /// </summary>
        public bool GetIncreaseBeleg2(bool forFibu)
        {
            // Same scheme as GetIncreaseBeleg1, under "IcrBel2" and "IcrBel2_Fibu", both
            // defaulting to false.
            var config = GetConfig("IcrBel2" + (forFibu ? suffixFibu : string.Empty), false);

            if(null == config)
            {
                return false;
            }

            return config.ReadValue(false);
        }

        /// <summary>
        /// Geldkonto um 1 erhöhen setzen.
        /// </summary>
        public void SetIncreaseBeleg2(bool forFibu, bool value)
        {
            if(value != GetIncreaseBeleg2(forFibu))
            {
                var config = GetConfig("IcrBel2" + (forFibu ? suffixFibu : string.Empty), true);
                config.WriteValue(value);
                // As in SetIncreaseBeleg1, the event carries the method name and not the forFibu
                // flag.
                OnPropertyChanged("SetIncreaseBeleg2");
            }
        }

        /// <summary>
        /// Geldkonto ignorieren.
        /// </summary>
        public bool GetIgnoreBeleg2(bool forFibu)
        {
            // The default equals forFibu: without an entry, "IgnBel2" reads false and
            // "IgnBel2_Fibu" reads true.
            var def = forFibu;

            var config = GetConfig("IgnBel2" + (forFibu ? suffixFibu : string.Empty), false);

            if(null == config)
            {
                return def;
            }

            return config.ReadValue(def);
        }

        /// <summary>
        /// Geldkonto ignorieren setzen.
        /// </summary>
        public void SetIgnoreBeleg2(bool forFibu, bool value)
        {
            // Because of that default, SetIgnoreBeleg2(true, true) on a missing "IgnBel2_Fibu"
            // creates nothing, while SetIgnoreBeleg2(true, false) creates it and stores false.
            if(value != GetIgnoreBeleg2(forFibu))
            {
                var config = GetConfig("IgnBel2" + (forFibu ? suffixFibu : string.Empty), true);
                config.WriteValue(value);
                OnPropertyChanged("SetIgnoreBeleg2");
            }
        }

        /// <summary>
        /// Geldkonto entfernen.
        /// </summary>
        public bool GetRemoveBeleg2(bool forFibu)
        {
            // Same forFibu-dependent default as GetIgnoreBeleg2, under the keys "RemBel2" and
            // "RemBel2_Fibu".
            var def = forFibu;

            var config = GetConfig("RemBel2" + (forFibu ? suffixFibu : string.Empty), false);

            if(null == config)
            {
                return def;
            }
            
            return config.ReadValue(def);
        }

        /// <summary>
        /// Geldkonto entfernen setzen.
        /// </summary>
        public void SetRemoveBeleg2(bool forFibu, bool value)
        {
            // An entry is created only when the value differs from the forFibu-dependent default
            // or from the stored value.
            if (value != GetRemoveBeleg2(forFibu))
            {
                var config = GetConfig("RemBel2" + (forFibu ? suffixFibu : string.Empty), true);
                config.WriteValue(value);
                OnPropertyChanged("SetRemoveBeleg2");
            }
        }

        /// <summary>
        /// Buchungstext entfernen.
        /// </summary>
        public bool GetRemoveText(bool forFibu)
        {
            // Default is forFibu again, so the text is removed by default only for the "_Fibu"
            // variant.
            var def = forFibu;

            var config = GetConfig("RemText" + (forFibu ? suffixFibu : string.Empty), false);

            if(null == config)
            {
                return def;
            }

            return config.ReadValue(def);
        }

        /// <summary>
        /// Buchungstext entfernen setzen.
        /// </summary>
        public void SetRemoveText(bool forFibu, bool value)
        {
            if(value != GetRemoveText(forFibu))
            {
                var config = GetConfig("RemText" + (forFibu ? suffixFibu : string.Empty), true);
                config.WriteValue(value);
                OnPropertyChanged("SetRemoveText");
            }
        }

        /// <summary>
        /// Kostenstelle entfernen.
        /// </summary>
        public bool GetRemoveKostenstelle(bool forFibu)
        {
            // Same forFibu-dependent default, under "RemSolmeRex" and "RemSolmeRex_Fibu".
            var def = forFibu;

            var config = GetConfig("RemSolmeRex" + (forFibu ? suffixFibu : string.Empty), false);

            if(null == config)
            {
                return def;
            }

            return config.ReadValue(def);
        }

        /// <summary>
        /// Kostenstelle entfernen setzen.
        /// </summary>
        public void SetRemoveKostenstelle(bool forFibu, bool value)
        {
            // Compares through GetRemoveKostenstelle, so the default depends on forFibu here as
            // well.
            if(value != GetRemoveKostenstelle(forFibu))
            {
                var config = GetConfig("RemSolmeRex" + (forFibu ? suffixFibu : string.Empty), true);
                config.WriteValue(value);
                OnPropertyChanged("SetRemoveKostenstelle");
            }
        }
        #endregion

        /// <summary>
        /// Zeitraum bis (AST 3-Bilanz).
        /// </summary>
        public DateTime GetZeitraumBis(long wjId, BuchungBilanzTypen typ)
        {
            // Only the Ast3 type has stored dates, so every other typ returns DateTime.MinValue
            // without reading the entry. MinValue also means that no date is stored for wjId.
            if(BuchungBilanzTypen.Ast3 != typ)
            {
                return DateTime.MinValue;
            }

            DateTime result;

            // Parses the whole "ZrBis" text again on every call, so the work grows with the number
            // of stored ids.
            if(GetZeitraumBisDates().TryGetValue(wjId, out result))
            {
                return result;
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// Zeitraum bis (AST 3-Bilanz) setzen.
        /// </summary>
        public void SetZeitraumBis(long wjId, DateTime date, BuchungBilanzTypen typ)
        {
            // Other types write nothing, so dates can be set only for Ast3.
            if(BuchungBilanzTypen.Ast3 != typ)
            {
                return;
            }

            var dates = GetZeitraumBisDates();

            // An existing id is overwritten even with DateTime.MinValue, while a new id is added
            // only for a real date. Passing MinValue for an unknown id leaves the map unchanged.
            // For a known id it keeps the id with MinValue, which GetZeitraumBis then returns just
            // like an absent entry.
            if(dates.ContainsKey(wjId))
            {
                dates[wjId] = date;
            }
            else if(DateTime.MinValue != date)
            {
                dates.Add(wjId, date);
            }

            // Rebuilds the full text from the sorted map, so ids come out in ascending order. Each
            // pair is the id, a colon and the date as yyyyMMdd, so id 7 gives "7:" followed by
            // eight digits. The pairs are joined with ";" through Strings.AppendText.
            var dateString = string.Empty;

            foreach(var key in dates.Keys)
            {
                dateString = Vallalia.Common.Strings.AppendText(dateString, ";")+string.Format("{0}:{1}", key, dates[key].ToString("yyyyMMdd"));
            }

            // Creates and writes "ZrBis" on every call that passes the type check, even when the
            // text is unchanged. No PropertyChanged is raised here.
            var config = GetConfig("ZrBis", true);
            config.WriteValue(dateString);
        }

        /// <summary>
        /// Turns the "ZrBis" text back into a map keyed by id. A missing entry or an empty text
        /// gives an empty map, and a SortedDictionary keeps the ids ordered for writing.
        /// </summary>
        private SortedDictionary<long, DateTime> GetZeitraumBisDates()
        {
            var result = new SortedDictionary<long, DateTime>();

            var config = GetConfig("ZrBis", false);

            if(null == config)
            {
                return result;
            }

            var dateString = config.ReadValue(string.Empty);

            if(string.IsNullOrEmpty(dateString))
            {
                return result;
            }

            // RemoveEmptyEntries drops empty parts, so a leading, trailing or doubled ";" produces
            // no entry.
            foreach(var s in dateString.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
            {
                var index = s.IndexOf(":");
                long id;
                DateTime date;

                // A part is kept only if its colon comes after at least one character, the text
                // before the colon parses as a long, the id is not yet in the map, and the rest
                // matches yyyyMMdd exactly. For example "7:" plus a valid date is kept, while
                // ":…", "x:…" or a second "7:…" is skipped. The first occurrence of an id wins and
                // malformed parts are dropped without error.
                if((index > 0) &&
                    long.TryParse(s.Substring(0, index), out id) &&
                    !result.ContainsKey(id) &&
                    DateTime.TryParseExact(s.Substring(index+1), "yyyyMMdd", null, DateTimeStyles.None, out date)
                )
                {
                    result.Add(id, date);
                }
            }

            return result;
        }

        /// <summary>
        /// Sucht eine Config mit dem angegebenen Schlüssel.
        /// Ist das Flag "create" auf true gesetzt, wird bei Nichtvorhandensein eine neue Config erzeugt und zurückgegeben.
        /// </summary>
        /// <param name="schluessel">Schlüssel</param>
        /// <param name="createIfNotExists">Flag, dass bei nichtvorhandensein des Schlüssels,
        ///     eine neue Config angelegt werden soll (mit Programn, Abschnitt, Schlüssel und Anwender belegt).</param>
        /// <returns>die Config oder null.</returns>
        public Config GetConfig(string schluessel, bool createIfNotExists)
        {
            // A null or empty key throws; every caller in this class passes a fixed non-empty key.
            if(string.IsNullOrEmpty(schluessel))
            {
                throw new ArgumentException("Keinen Schlüssel angegeben.", "schluessel");
            }

            Config result;

            // An existing entry is returned as it is, whatever its Programm, Abschnitt or
            // Anwender, because lookup uses the key alone.
            if(configs.TryGetValue(schluessel, out result))
            {
                return result;
            }

            // Getters pass false, so reading never adds an entry, and they treat the null result
            // as their default.
            if(!createIfNotExists)
            {
                return null;
            }

            // A new entry gets this object's MandantId, Anwender, ConfigProgramm, ConfigAbschnitt
            // and the key. Its value is set by the caller's following WriteValue.
            result = new Config();
            result.MandantId = mandantId;
            result.Anwender = anwender;
            result.Programm = ConfigProgramm;
            result.Abschnitt = ConfigAbschnitt;
            result.Schluessel = schluessel;

            // The key was just found missing, so Add does not meet a duplicate here.
            configs.Add(schluessel, result);

            return result;
        }

        /// <summary>
        /// Liefert alle Konfigurationen.
        /// </summary>
        public IEnumerable<Config> GetConfigs()
        {
            // Returns the live value collection of the dictionary, not a copy. Entries created
            // later appear in it, and creating an entry while a caller is still enumerating it
            // makes that enumeration throw InvalidOperationException.
            return configs.Values;
        }

        #region INotifyPropertyChanged

        /// <summary>
        /// Objekteigenschaft geändert.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// PropertyChanged-Event auslösen.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The field is marked NonSerialized, so a deserialized object starts with no handlers.
            // The null check skips raising the event when nobody has subscribed.
            if(PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
