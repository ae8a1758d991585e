/*
 * Holds one client's data for depreciation work: the client master record, its periods, its
 * account lists, its cost objects, its cost centres, its attachments and its JVZ postings.
 * Assigning Sachkonten sorts the accounts by KontoArt into the asset-account and JVZ-carry-forward
 * collections. Many getters scan Sachkonten for the first account of one KontoArt and return its
 * number, or 0. Period getters resolve numbers through MandZeitraeume, so they return null until
 * periods are assigned. Members that read the master record require the constructor that takes a
 * Mandant.
 */
using System;
using System.Collections.Generic;
using Vallalia.Stamm;
using Vallalia.ApplicationServices;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Serializable covers every field, including the collections, so any field type added later
    /// must also be serializable for runtime serialization to succeed.
    /// </summary>
    [Serializable]
    public class AfaAccessMandant
    {
        #region Fields
        /// <summary>
        /// Assigned only by the constructor that takes a Mandant. After the parameterless
        /// constructor it stays null, and MandNummer, MandName, HasKostenstellen, HasKostentraeger
        /// and the period getters that index by its values need it set.
        /// </summary>
        private Mandant mand;
        private Zeitraeume zeitraume;
        /// <summary>
        /// Full account list of the client, assigned through the Sachkonten setter, which also
        /// fills anlagenKonten and jvzVortragKonten from it.
        /// </summary>
        private Konten sachkonten;
        private Konten archivkonten;
        /// <summary>
        /// Filled only by the Sachkonten setter and never cleared, so assigning Sachkonten again
        /// adds accounts to the existing ones instead of replacing them.
        /// </summary>
        private Konten anlagenKonten;
        private Konten jvzVortragKonten;
        private readonly Dictionary<ulong, AccessKontoInfo> kontoDaten;
        private readonly List<AccessWirtschaftgut> alteWirtschaftsgueter;
        /// <summary>
        /// Grows only through AddKostentraegerRange, which keeps Nummer unique, unless callers add
        /// through the list returned by Kostentraeger.
        /// </summary>
        private readonly List<AfaAccessKostentraeger> kostentraeger;
        private readonly List<AfaAccessKostenstelle> kostenstellen;
        /// <summary>
        /// Kept unique by attachment Id in AddMandantenAttachment; each entry also carries the
        /// posting type passed with it.
        /// </summary>
        private readonly List<AccessAttachment> mandantenAttachments;
        /// <summary>
        /// Replaced as a whole by AddJvzBuchungenRange rather than merged.
        /// </summary>
        private readonly List<AfaAccessFibuBuchung> jvzBuchungen;
        /// <summary>
        /// A value of 0 means no period was chosen, and SelectedZrNr and AktSelectedZeitraum then
        /// fall back to the Fibu period of the client.
        /// </summary>
        private uint selectedZrNr;
        private Buchungsarten selectedBuchungsart;
        private int veranlagungsJahr;
        private bool isEinkommensteuerMand;
        private MandantJvzTypEnum mandJvzTyp;
        /// <summary>
        /// Kept as the string given to the setter; this class neither checks nor transforms it.
        /// </summary>
        private string mandantenPasswort;
        private bool hasValidVorprogramm;
        #endregion

        #region Constructor
        /// <summary>
        /// Konstruktor
        /// </summary>
        public AfaAccessMandant()
        {
            // The readonly collections are created here so they are never null. By contrast,
            // zeitraume, sachkonten and archivkonten stay null until assigned.
            this.kontoDaten = new Dictionary<ulong, AccessKontoInfo>();
            this.alteWirtschaftsgueter = new List<AccessWirtschaftgut>();
            this.kostentraeger = new List<AfaAccessKostentraeger>();
            this.kostenstellen = new List<AfaAccessKostenstelle>();
            this.mandantenAttachments = new List<AccessAttachment>();
            this.anlagenKonten = new Vallalia.Stamm.Konten();
            this.jvzVortragKonten = new Vallalia.Stamm.Konten();
            this.jvzBuchungen = new List<AfaAccessFibuBuchung>();
            // This is the only place in the class that assigns the flag, so IsEinkommensteuerMand
            // reports this default.
            this.isEinkommensteuerMand = true;
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="mand">Stammdaten des Mandanten.</param>
        public AfaAccessMandant(Mandant mand)
            : this()
        {
            // Rejecting null here means every getter that reads mand works for instances built
            // with this constructor.
            if (mand == null)
            {
                throw new ArgumentNullException("mand");
            }
            this.mand = mand;
        }
        #endregion

        #region Propertys

        /// <summary>
        /// Stammdaten des Mandanten
        /// </summary>
        public Mandant Mand
        {
            get
            {
                return this.mand;
            }
        }

        /// <summary>
        /// Mandantnummer
        /// </summary>
        public uint MandNummer
        {
            get
            {
                return this.mand.Nummer;
            }
        }

        /// <summary>
        /// Kennzeichen ob gültiges Vorprogramm vorhanden ist
        /// </summary>
        public bool HasValidVorprogramm
        {
            get
            {
                return this.hasValidVorprogramm;
            }
            set
            {
                this.hasValidVorprogramm = value;
            }
        }

        /// <summary>
        /// Read-only; it returns the value set in the parameterless constructor.
        /// </summary>
        public bool IsEinkommensteuerMand
        {
            get
            {
                return this.isEinkommensteuerMand;
            }
        }

        /// <summary>
        /// Bezeichnung des Mandanten
        /// </summary>
        public string MandName
        {
            get
            {
                return this.mand.Name;
            }
        }

        /// <summary>
        /// Nummer des akt. gewählten Zeitraumes, wenn nicht vorhanden ist Nummer des Fibu-Zeitraumes
        /// </summary>
        public uint SelectedZrNr
        {
            get
            {
                // An explicit selection wins. For example, with selectedZrNr 0 and a Fibu period
                // numbered 7 the getter returns 7, and with no periods loaded it returns 0.
                if (this.selectedZrNr > 0)
                {
                    return this.selectedZrNr;
                }
                // AktFibuZeitraum is evaluated twice, and each evaluation repeats the indexer
                // lookup in MandZeitraeume.
                if (this.AktFibuZeitraum != null)
                {
                    return this.AktFibuZeitraum.Nummer;
                }
                return 0;
            }
            set
            {
                this.selectedZrNr = value;
            }
        }

        /// <summary>
        /// Veranlagungsjahr
        /// </summary>
        public int Veranlagungsjahr
        {
            get
            {
                return this.veranlagungsJahr;
            }
            set
            {
                this.veranlagungsJahr = value;
            }
        }

        /// <summary>
        /// Gewählte Buchungsart, welche den Wert für die AfA zeitliche ermittlung bestimmt
        /// </summary>
        public Buchungsarten SelectedBuchungsart
        {
            get
            {
                return this.selectedBuchungsart;
            }
            set
            {
                this.selectedBuchungsart = value;
            }
        }

        /// <summary>
        /// Alle Zeiträume des Mandanten
        /// </summary>
        public Vallalia.Stamm.Zeitraeume MandZeitraeume
        {
            get
            {
                return this.zeitraume;
            }
            set
            {
                this.zeitraume = value;
            }
        }

        /// <summary>
        /// Alle Sachkonten des Mandanten
        /// </summary>
        public Vallalia.Stamm.Konten Sachkonten
        {
            get
            {
                return this.sachkonten;
            }
            set
            {
                // The value must not be null, because the loop below enumerates it straight after
                // the field is assigned.
                this.sachkonten = value;
                foreach (var konto in this.sachkonten)
                {
                    // Accounts of any of these kinds count as asset accounts. The ExistKonto check
                    // stops an account from being added twice when it appears again in the list or
                    // when the setter runs again.
                    if (konto.KontoArt.Enum == KontoArtEnum.Anlagevermoegen ||
                    konto.KontoArt.Enum == KontoArtEnum.Zugang ||
                    konto.KontoArt.Enum == KontoArtEnum.Anzahlung ||
                    konto.KontoArt.Enum == KontoArtEnum.AnzahlungsAbschreibung ||
                    konto.KontoArt.Enum == KontoArtEnum.AnzahlungsZugang ||
                    konto.KontoArt.Enum == KontoArtEnum.ImWBBis950Afa ||
                    konto.KontoArt.Enum == KontoArtEnum.Im1000950Afa ||
                    konto.KontoArt.Enum == KontoArtEnum.Im1000950BGKonto ||
                    konto.KontoArt.Enum == KontoArtEnum.Im1000950BVKonto ||
                    konto.KontoArt.Enum == KontoArtEnum.Im1000950ZuschreibungsKonto ||
                    konto.KontoArt.Enum == KontoArtEnum.ImZugangsKonto ||
                    konto.KontoArt.Enum == KontoArtEnum.ImWBErgebnisgleich1000950Afa ||
                    konto.KontoArt.Enum == KontoArtEnum.Immimobilien ||
                    konto.KontoArt.Enum == KontoArtEnum.ImmEinzelZugang ||
                    konto.KontoArt.Enum == KontoArtEnum.Im1000950BVKontoMobil ||
                    konto.KontoArt.Enum == KontoArtEnum.Im1000950BGKontoMobil)
                    {
                        if (!this.anlagenKonten.ExistKonto(konto))
                        {
                            this.anlagenKonten.AddKonto(konto);
                        }
                    }

                    else if (konto.KontoArt.Enum == KontoArtEnum.JVZ_Vortrag)
                    {
                        if (!this.jvzVortragKonten.ExistKonto(konto))
                        {
                            this.jvzVortragKonten.AddKonto(konto);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Immobilien BV Konto
        /// </summary>
        public int IabKonto
        {
            get
            {
                // Like the getters below, this returns 0 when no accounts are assigned or none has
                // the kind, and otherwise returns the number of the first match in enumeration
                // order.
                if (this.sachkonten == null)
                {
                    return 0;
                }
                foreach (var konto in this.Sachkonten)
                {
                    // If several accounts have this kind, only the first one found is used; the
                    // rest are ignored.
                    if (konto.KontoArt.Enum == KontoArtEnum.Im7SonderfallIAB)
                    {
                        return (int)konto.Nummer;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Immobilien BV Gegenkonto
        /// </summary>
        public int IabGegenKonto
        {
            get
            {
                if (this.sachkonten == null)
                {
                    return 0;
                }
                foreach (var konto in this.Sachkonten)
                {
                    if (konto.KontoArt.Enum == KontoArtEnum.Im7SonderfallIABErtrag)
                    {
                        return (int)konto.Nummer;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Immobilien Hinzurechnung Soll Konto
        /// </summary>
        public int IabHinzurechnungSoll
        {
            get
            {
                if (this.sachkonten == null)
                {
                    return 0;
                }
                foreach (var konto in this.Sachkonten)
                {
                    if (konto.KontoArt.Enum == KontoArtEnum.Im7SonderfallIABHinzurechnung)
                    {
                        return (int)konto.Nummer;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Immobilien Hinzurechnung Habenkonto
        /// </summary>
        public int IabHinzurechnungHaben
        {
            get
            {
                if (this.sachkonten == null)
                {
                    return 0;
                }
                foreach (var konto in this.Sachkonten)
                {
                    if (konto.KontoArt.Enum == KontoArtEnum.Im7SonderfallIABHinzurechnungGegen)
                    {
                        return (int)konto.Nummer;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Immobilien Hinzurechnung Habenkonto Folgejahr 2
        /// </summary>
        public int IabHinzurechnungHabenFj2
        {
            get
            {
                if (this.sachkonten == null)
                {
                    return 0;
                }
                foreach (var konto in this.Sachkonten)
                {
                    // Comparing both sides as int gives the same result as the direct enum
                    // comparison used in the neighbouring getters.
                    if ((int)konto.KontoArt.Enum == (int)KontoArtEnum.Im7SonderfallIABHinzurechnungGegenFolgejahr2)
                    {
                        return (int)konto.Nummer;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Immobilien Hinzurechnung Habenkonto Folgejahr 3
        /// </summary>
        public int IabHinzurechnungHabenFj3
        {
            get
            {
                if (this.sachkonten == null)
                {
                    return 0;
                }
                foreach (var konto in this.Sachkonten)
                {
                    if ((int)konto.KontoArt.Enum == (int)KontoArtEnum.Im7SonderfallIABHinzurechnungGegenFolgejahr3)
                    {
                        return (int)konto.Nummer;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Immobilien Hinzurechnung Habenkonto Folgejahr 4
        /// </summary>
        public int IabHinzurechnungHabenFj4
        {
            get
            {
                if (this.sachkonten == null)
                {
                    return 0;
                }
                foreach (var konto in this.Sachkonten)
                {
                    if ((int)konto.KontoArt.Enum == (int)KontoArtEnum.Im7SonderfallIABHinzurechnungGegenFolgejahr4)
                    {
                        return (int)konto.Nummer;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Immobilien Hinzurechnung Habenkonto Folgejahr 5
        /// </summary>
        public int IabHinzurechnungHabenFj5
        {
            get
            {
                if (this.sachkonten == null)
                {
                    return 0;
                }
                foreach (var konto in this.Sachkonten)
                {
                    if ((int)konto.KontoArt.Enum == (int)KontoArtEnum.Im7SonderfallIABHinzurechnungGegenFolgejahr5)
                    {
                        return (int)konto.Nummer;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Immobilien Rückgängigmachung Habenkonto BV
        /// </summary>
        public int IabRueckgaengigmachungIABGKonto
        {
            get
            {
                if (this.sachkonten == null)
                {
                    return 0;
                }
                foreach (var konto in this.Sachkonten)
                {
                    if (konto.KontoArt.Enum == KontoArtEnum.Im7SonderfallIABRueckgaengig)
                    {
                        return (int)konto.Nummer;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Immobilien Rückgängigmachung Hinzurechnung Sollkonto
        /// </summary>
        public int IabRueckgaengigmachungIABKonto
        {
            get
            {
                if (this.sachkonten == null)
                {
                    return 0;
                }
                foreach (var konto in this.Sachkonten)
                {
                    if (konto.KontoArt.Enum == KontoArtEnum.Im7SonderfallIABRueckgaengigHinzurechnung)
                    {
                        return (int)konto.Nummer;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Immobilien Rückgängigmachung Hinzurechnung Sollkonto Folgejahr 2
        /// </summary>
        public int IabRueckgaengigmachungIABKontoFj2
        {
            get
            {
                if (this.sachkonten == null)
                {
                    return 0;
                }
                foreach (var konto in this.Sachkonten)
                {
                    if ((int)konto.KontoArt.Enum == (int)KontoArtEnum.Im7SonderfallIABRueckgaengigHinzurechnungFolgejahr2)
                    {
                        return (int)konto.Nummer;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Immobilien Rückgängigmachung Hinzurechnung Sollkonto Folgejahr 3
        /// </summary>
        public int IabRueckgaengigmachungIABKontoFj3
        {
            get
            {
                if (this.sachkonten == null)
                {
                    return 0;
                }
                foreach (var konto in this.Sachkonten)
                {
                    if ((int)konto.KontoArt.Enum == (int)KontoArtEnum.Im7SonderfallIABRueckgaengigHinzurechnungFolgejahr3)
                    {
                        return (int)konto.Nummer;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Immobilien Rückgängigmachung Hinzurechnung Sollkonto Folgejahr 4
        /// </summary>
        public int IabRueckgaengigmachungIABKontoFj4
        {
            get
            {
                if (this.sachkonten == null)
                {
                    return 0;
                }
                foreach (var konto in this.Sachkonten)
                {
                    if ((int)konto.KontoArt.Enum == (int)KontoArtEnum.Im7SonderfallIABRueckgaengigHinzurechnungFolgejahr4)
                    {
                        return (int)konto.Nummer;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Immobilien Rückgängigmachung Hinzurechnung Sollkonto Folgejahr 5
        /// </summary>
        public int IabRueckgaengigmachungIABKontoFj5
        {
            get
            {
                if (this.sachkonten == null)
                {
                    return 0;
                }
                foreach (var konto in this.Sachkonten)
                {
                    if ((int)konto.KontoArt.Enum == (int)KontoArtEnum.Im7SonderfallIABRueckgaengigHinzurechnungFolgejahr5)
                    {
                        return (int)konto.Nummer;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// BV Gegenkonto der immateriellen Wirtschaftsgüter
        /// </summary>
        public int ImmateriellBvGegenkonto
        {
            get
            {
                if (this.sachkonten == null)
                {
                    return 0;
                }
                foreach (var konto in this.Sachkonten)
                {
                    // The same first-match scan as above, for the immaterial BV counter-account
                    // kind; the BG, financial and tangible getters below differ only in the kind
                    // they look for.
                    if (konto.KontoArt.Enum == KontoArtEnum.BVJahrgangGegenkontoImmateriell)
                    {
                        return (int)konto.Nummer;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// BG Gegenkonto der immateriellen Wirtschaftsgüter
        /// </summary>
        public int ImmateriellBgGegenkonto
        {
            get
            {
                if (this.sachkonten == null)
                {
                    return 0;
                }
                foreach (var konto in this.Sachkonten)
                {
                    if (konto.KontoArt.Enum == KontoArtEnum.BGJahrgangGegenkontoImmateriell)
                    {
                        return (int)konto.Nummer;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// BV Gegenkonto der finanziellen Wirtschaftsgüter
        /// </summary>
        public int FinanzanlagenBvGegenkonto
        {
            get
            {
                if (this.sachkonten == null)
                {
                    return 0;
                }
                foreach (var konto in this.Sachkonten)
                {
                    if (konto.KontoArt.Enum == KontoArtEnum.BVJahrgangGegenkontoFinanziell)
                    {
                        return (int)konto.Nummer;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// BG Gegenkonto der finanziellen Wirtschaftsgüter
        /// </summary>
        public int FinanzanlagenBgGegenkonto
        {
            get
            {
                if (this.sachkonten == null)
                {
                    return 0;
                }
                foreach (var konto in this.Sachkonten)
                {
                    if (konto.KontoArt.Enum == KontoArtEnum.BGJahrgangGegenkontoFinanziell)
                    {
                        return (int)konto.Nummer;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// BV Gegenkonto der Sachanlagen
        /// </summary>
        public int SachanlagenBvGegenkonto
        {
            get
            {
                if (this.sachkonten == null)
                {
                    return 0;
                }
                foreach (var konto in this.Sachkonten)
                {
                    // The tangible-asset getters match the plain kinds BVJahrgang and BGJahrgang,
                    // while the immaterial and financial variants use the kinds with a suffix.
                    if (konto.KontoArt.Enum == KontoArtEnum.BVJahrgang)
                    {
                        return (int)konto.Nummer;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// BG Gegenkonto der Sachanlagen
        /// </summary>
        public int SachanlagenBgGegenkonto
        {
            get
            {
                if (this.sachkonten == null)
                {
                    return 0;
                }
                foreach (var konto in this.Sachkonten)
                {
                    if (konto.KontoArt.Enum == KontoArtEnum.BGJahrgang)
                    {
                        return (int)konto.Nummer;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Archivkonten
        /// </summary>
        public Vallalia.Stamm.Konten ArchivKonten
        {
            get
            {
                return this.archivkonten;
            }
            set
            {
                this.archivkonten = value;
            }
        }

        /// <summary>
        /// Anlagenkonten
        /// </summary>
        public Vallalia.Stamm.Konten AnlagenKonten
        {
            get
            {
                return this.anlagenKonten;
            }
        }

        /// <summary>
        /// Liste der Anlagenkontonummern
        /// </summary>
        public IEnumerable<long> AnlageKontenNummern
        {
            // The iterator runs lazily, so it reflects anlagenKonten as it is when it is
            // enumerated, not when the property is read, and it widens each number to long.
            get
            {
                foreach (var konto in this.anlagenKonten)
                {
                    yield return (long)konto.Nummer;
                }
            }
        }

        /// <summary>
        /// JVZ Vortragskonten
        /// </summary>
        public Vallalia.Stamm.Konten JvzVortragKonten
        {
            get
            {
                return this.jvzVortragKonten;
            }
        }

        /// <summary>
        /// Liste der Vortragskontonummern
        /// </summary>
        public IEnumerable<long> JvzVortragsKontenNummern
        {
            get
            {
                // This is lazy in the same way over jvzVortragKonten; an empty collection yields
                // an empty sequence.
                foreach (var konto in this.jvzVortragKonten)
                {
                    yield return (long)konto.Nummer;
                }
            }
        }

        /// <summary>
        /// Geschäftsjahreszeitraum, welcher für die Ermittlung der Abschreibung herangezogen werden soll
        /// </summary>
        private Zeitraum AktFibuZeitraum
        {
            get
            {
                if (this.MandZeitraeume != null)
                {
                    // The period number comes from the Fibu settings of mand. Whatever the indexer
                    // returns for a number it does not know is passed on unchanged.
                    return this.MandZeitraeume[this.mand.Rechnungswesen.ZeitraumFibu];
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the chosen period when a number above 0 is set and periods are loaded; otherwise
        /// it returns the Fibu period, which is itself null without periods.
        /// </summary>
        public Zeitraum AktSelectedZeitraum
        {
            get
            {
                // Both conditions are needed: a selected number cannot be resolved without
                // MandZeitraeume, and 0 means that no selection was made.
                if (this.selectedZrNr > 0 && this.MandZeitraeume != null)
                {
                    return this.MandZeitraeume[this.selectedZrNr];
                }
                return this.AktFibuZeitraum;
            }
        }

        /// <summary>
        /// Der akt. AfAZeitraum
        /// </summary>
        public Zeitraum AktAfAZeitraum
        {
            get
            {
                if (this.MandZeitraeume != null)
                {
                    // The depreciation period comes from the active period of the asset-accounting
                    // settings, which is separate from the Fibu period used by SelectedZrNr.
                    return this.MandZeitraeume[this.mand.Anlagenbuchhaltung.AktivZeitraum];
                }
                return null;
            }
        }

        /// <summary>
        /// Der letzte AfAZeitraum
        /// </summary>
        public Zeitraum LetzterAfAZeitraum
        {
            get
            {
                // Returns the period before the active depreciation period, or null when periods
                // or the active period are missing.
                if (this.MandZeitraeume != null && this.AktAfAZeitraum != null)
                {
                    return this.MandZeitraeume.GetPreviousZeitraum(this.AktAfAZeitraum);
                }
                return null;
            }
        }

        /// <summary>
        /// Kennzeichen ob hierarchische Kostenstellen vorhanden sind
        /// </summary>
        public bool HasKostenstellen
        {
            get
            {
                // Read from mand on each access, so later changes to the master record are seen at
                // once.
                return this.mand.Rechnungswesen.Kostenstellen;
            }
        }

        /// <summary>
        /// Kennzeichen ob mit Kostenträger gearbeitet wird
        /// </summary>
        public bool HasKostentraeger
        {
            get
            {
                return this.mand.Rechnungswesen.Kostentraeger;
            }
        }

        /// <summary>
        /// Alle Kostentraeger des Mandanten
        /// WICHTIG: MIT NACH AKT ID ORDNUNG, CHRONOLOGISCH GELISTET,
        /// AUFGRUND DER PFLEGE DER POINTER AUTOMATISCHEN VORBELEGUNG
        /// </summary>
        public List<AfaAccessKostentraeger> Kostentraeger
        {
            get
            {
                // Returns the live list, so entries added through it skip the Nummer check in
                // AddKostentraegerRange.
                return this.kostentraeger;
            }
        }

        /// <summary>
        /// Alle Kostenstellen des Mandanten
        /// WICHTIG: MIT NACH AKT ID ORDNUNG, CHRONOLOGISCH GELISTET
        /// AUFGRUND DER PFLEGE DER POINTER AUTOMATISCHEN VORBELEGUNG
        /// </summary>
        public List<AfaAccessKostenstelle> Kostenstellen
        {
            get
            {
                return this.kostenstellen;
            }
        }

        /// <summary>
        /// Liste der Mandantendateianhänge
        /// </summary>
        public List<AccessAttachment> MandantenAttachments
        {
            get
            {
                return this.mandantenAttachments;
            }
        }

        public IEnumerable<AccessAttachment> MandantenAnlagenbuchhaltungAttachments
        {
            get
            {
                // Only attachments whose Erfassungsnummer is 0 are yielded. The filter runs lazily
                // on each enumeration.
                foreach (var attach in this.mandantenAttachments)
                {
                    if (attach.MandantAttachment.Erfassungsnummer == 0)
                    {
                        yield return attach;
                    }
                }
            }
        }

        public bool ExistsMandantenAnlagAttachments
        {
            get
            {
                // Returns true on the first yielded item, so the scan stops at the first match
                // instead of walking the whole list.
                foreach (var attach in this.MandantenAnlagenbuchhaltungAttachments)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Liste der JVZ Buchungen im Geschäftsjahr
        /// </summary>
        public List<AfaAccessFibuBuchung> JvzBuchungen
        {
            get
            {
                return this.jvzBuchungen;
            }
        }

        /// <summary>
        /// JVZ Typ des Mandanten
        /// </summary>
        public MandantJvzTypEnum MandantJvzTyp
        {
            get
            {
                return this.mandJvzTyp;
            }
            set
            {
                this.mandJvzTyp = value;
            }
        }

        /// <summary>
        /// Das im Thesaurus verschlüsselte Mandantenpasswort
        /// </summary>
        public string MandantenPasswort
        {
            get
            {
                return this.mandantenPasswort;
            }
            set
            {
                this.mandantenPasswort = value;
            }
        }

        /// <summary>
        /// Alle vorhandenen Steuerschlüssel des Mandanten
        /// Wird nur für die AnalyseAfa benötigt
        /// </summary>
        public Steuerschluessels Steuerschluessels { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Kostentraegerbereich hinzufügen
        /// </summary>
        /// <param name="kostentraeger">Kostenträger.</param>
        public void AddKostentraegerRange(IEnumerable<AfaAccessKostentraeger> kostentraeger)
        {
            // An item is appended only if no entry with the same Nummer exists. This also drops
            // repeats inside the incoming sequence, the first one winning, and keeps insertion
            // order. Each check scans the whole list.
            foreach (var ktr in kostentraeger)
            {
                if (!this.kostentraeger.Exists(item => item.Nummer == ktr.Nummer))
                {
                    this.kostentraeger.Add(ktr);
                }
            }
        }

        /// <summary>
        /// Kostenstellenbereich hinzufügen
        /// </summary>
        /// <param name="kostenstellen">Kostenstellenbereich.</param>
        public void AddKostenstellenRange(IEnumerable<AfaAccessKostenstelle> kostenstellen)
        {
            // The same rule by Nummer as for cost objects: existing entries are kept, new ones are
            // appended in the order given, and later repeats are skipped.
            foreach (var solmerex in kostenstellen)
            {
                if (!this.kostenstellen.Exists(item => item.Nummer == solmerex.Nummer))
                {
                    this.kostenstellen.Add(solmerex);
                }
            }
        }

        /// <summary>
        /// Kostenstellenbezeichung holen
        /// </summary>
        /// <param name="kostenstellenNummer">Kostenstellennummer.</param>
        public string GetKostenstellenbezeichung(int kostenstellenNummer)
        {
            // Returns the description of the first cost centre with that number, or an empty
            // string when none matches.
            foreach (var solmerex in this.kostenstellen)
            {
                if (solmerex.Nummer == kostenstellenNummer)
                {
                    return solmerex.Bezeichnung;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Kostenträgerbezeichung holen
        /// </summary>
        /// <param name="kostentraegerNummer">Kostenträgernummer.</param>
        public string GetKostentraegerbezeichung(int kostentraegerNummer)
        {
            // Same lookup for cost objects: first match by Nummer, otherwise an empty string.
            foreach (var ktr in this.kostentraeger)
            {
                if (ktr.Nummer == kostentraegerNummer)
                {
                    return ktr.Bezeichnung;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Mandanten Attachment in interne Liste einfügen, wenn noch nicht vorhanden
        /// </summary>
        public void AddMandantenAttachment(MandantAttachment attachment, int buchungsart)
        {
            // Duplicates are detected by comparing the stored MandAttachmentId with the Id of the
            // incoming attachment. A repeated attachment keeps the posting type it was first added
            // with.
            if (!this.mandantenAttachments.Exists(find =>
                find.MandAttachmentId == attachment.Id))
            {
                var mandantenAttachments = new AccessAttachment(attachment, buchungsart);
                this.mandantenAttachments.Add(mandantenAttachments);
            }
        }

        /// <summary>
        /// Mandanten Attachments in interne Liste einfügen
        /// </summary>
        public void AddMandantenAttachmentRange(Dictionary<MandantAttachment, int> attachements)
        {
            // Entries are added in dictionary enumeration order, and each goes through the
            // duplicate check of AddMandantenAttachment.
            foreach (var attachement in attachements)
            {
                this.AddMandantenAttachment(attachement.Key, attachement.Value);
            }
        }

        /// <summary>
        /// Fügt den Bereich von AfaAccessFibuBuchungen hinzu.
        /// Dabei werden vorhandene Elemente vorher aus der Liste entfernt
        /// </summary>
        public void AddJvzBuchungenRange(IEnumerable<AfaAccessFibuBuchung> jvzBuchungen)
        {
            // Clear runs first, so passing this instance's own JvzBuchungen list leaves it empty.
            // A null argument makes AddRange throw ArgumentNullException after the old postings
            // are already gone.
            this.jvzBuchungen.Clear();
            this.jvzBuchungen.AddRange(jvzBuchungen);
        }
        #endregion
    }
}
