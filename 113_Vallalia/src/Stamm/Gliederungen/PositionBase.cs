/*
 * Defines the shared shape of evaluation lines and a list type for looking them up. PositionBase
 * carries a line's ID, texts, assignment data, fonts and Konten, and raises PropertyChanged when
 * one of its publicly settable text properties actually changes. PositionBaseCollection<T> looks
 * positions up by ID and TextID through dictionaries built lazily on first use, by XbrlID through
 * a linear search, and by account number through each position's Konten. The collection also
 * shares the KontenZuordnungen of a Bilanz or BWA evaluation. PositionBilanz extends PositionBase
 * with balance-layout settings and a few values derived from them.
 */
using System;
using System.Collections.Generic;
using Vallalia.Data;
using Vallalia.Stamm;
using Vallalia.Data.CommandText;
using System.ComponentModel;
using rew.BetaPlan.Constants;
using XBRL.XS;
using System.Diagnostics;

namespace Vallalia.Stamm.Gliederungen
{
    [Serializable]
    [DebuggerDisplay("{Gliederungstext}")]
    public class PositionBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Null until assigned from inside the assembly. The collection's account lookups call
        /// Konten.ExistKonto directly, so a position in the collection without Konten throws
        /// NullReferenceException.
        /// </summary>
        private Konten konten = null;

        //Position
        private UInt32 id;
        private String gliederungstext = null;
        private ZuordnungsArt zuordnungsArt;
        private String zuordnungKrit = null;

        //NetCw.Text
        private String textID;
		private String xbrlID;

        //NetCw.Zuordnung
        private String suchname;
        private String alternativtext1;
        private String alternativtext2;
        private PositionFont fontText;
        private PositionFont fontWert;

        public PositionBase()
        {
        }

        public Konten Konten
        {
            get { return this.konten; }
            internal set { this.konten = value; }
        }

        /// <summary>
        /// Key of the collection's ID cache; changing it through the internal setter after the
        /// cache was built leaves the cache keyed by the old value.
        /// </summary>
        [CLSCompliant(false)]
        public UInt32 ID
        {
            get { return this.id; }
            internal set { this.id = value; }
        }

        public String Gliederungstext
        {
            get { return this.gliederungstext; }
            internal set { this.gliederungstext = value; }
        }

        public ZuordnungsArt Zuordnungsart
        {
            get { return this.zuordnungsArt; }
            internal set { this.zuordnungsArt = value; }
        }

        public String ZuordnungKrit
        {
            get { return this.zuordnungKrit; }
            internal set { this.zuordnungKrit = value; }
        }

        public String TextID
        {
            get { return this.textID; }
            set
            {
                // Raises PropertyChanged only on a real change, and string inequality here is
                // ordinal, so a change of case counts as a change. Changing TextID does not
                // refresh a TextID cache that a PositionBaseCollection has already built.
                if(textID != value)
                {
                    this.textID = value;
                    OnPropertyChanged(nameof(TextID));
                }
                
            }
        }

		public String XbrlID
		{
			get { return this.xbrlID; }
			set
			{
				if (xbrlID != value)
				{
					this.xbrlID = value;
					OnPropertyChanged(nameof(XbrlID));
				}
			}
		}

        public String Suchname
        {
            get { return this.suchname; }
            set
            {
                if (suchname != value)
                {
                    this.suchname = value;
                    OnPropertyChanged(nameof(Suchname));
                }

            }
        }

        public String Alternativtext1
        {
            get { return this.alternativtext1; }
            set
            {
                if (alternativtext1 != value)
                {
                    this.alternativtext1 = value;
                    OnPropertyChanged(nameof(Alternativtext1));
                }

            }
        }

        public String Alternativtext2
        {
            get { return this.alternativtext2; }
            set
            {
                if (alternativtext2 != value)
                {
                    this.alternativtext2 = value;
                    OnPropertyChanged(nameof(Alternativtext2));
                }

            }
        }


        public PositionFont FontText
        {
            get { return this.fontText; }
            internal set { this.fontText = value; }
        }

        public PositionFont FontWert
        {
            get { return this.fontWert; }
            internal set { this.fontWert = value; }
        }

        /// <summary>
        /// Marked NonSerialized so that subscribers are not serialized along with the position;
        /// after deserialization the event has no handlers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Copies the delegate to a local before the null check, so an unsubscribe on another
        /// thread between the check and the call cannot leave a null delegate to invoke. Derived
        /// classes can override this to react to every change.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

    [Serializable]
    public class PositionBaseCollection<T> : List<T> where T : PositionBase
    {
        /// <summary>
        /// Shared instance state: each XbrlID search stores its search value here, and findXbrlID
        /// reads it during that search.
        /// </summary>
        private string fXbrlID = null;

        [CLSCompliant(false)]
        protected AuswertungBase auswertung = null;

        private KontenZuordnungen zuordnungen;

        /// <summary>
        /// Lazy caches that stay null until the first lookup needs them and are never rebuilt
        /// afterwards, so items added or removed later are not reflected.
        /// </summary>
        private Dictionary<String, List<T>> textIDPositionen = null;
        private Dictionary<UInt32, T> idPositionen = null;

        /// <summary>
        /// When the evaluation is an AuswertungBilanz or AuswertungBWA, takes over the
        /// KontenZuordnungen reference of that evaluation's existing Positionen collection, so both
        /// collections share one instance. For other types, for null, or for an evaluation without
        /// Positionen, the reference stays null.
        /// </summary>
        [CLSCompliant(false)]
        public PositionBaseCollection(AuswertungBase auswertung)
        {
            this.auswertung = auswertung;

            if (auswertung != null)
            {
                if (auswertung is AuswertungBilanz bilanz)
                {
                    if(bilanz.Positionen != null)
                    { 
                        this.zuordnungen = bilanz.Positionen.zuordnungen;
                    }
                }
                else if(auswertung is AuswertungBWA bwa)
                {
                    if (bwa.Positionen != null)
                    {
                        this.zuordnungen = bwa.Positionen.zuordnungen;
                    }
                }
            }
        }

        [CLSCompliant(false)]
        public KontenZuordnungen Zuordnungen
        {
            get { return this.zuordnungen; }
            internal set { this.zuordnungen = value; }
        }

        /// <summary>
        /// False when no position has this ID; otherwise, whether that position's Konten contains
        /// the account.
        /// </summary>
        [CLSCompliant(false)]
        public Boolean ExistsKontoByID(UInt32 id, UInt64 konto)
        {
            T po = this.GetID(id);
            return po != null && po.Konten.ExistKonto(konto); 
        }

        [CLSCompliant(false)]
        [Obsolete("Überladung ohne MandantenObjekt verwenden.")]
        public Boolean ExistsKontoByID(Mandant mandant, UInt32 id, UInt64 konto)
        {
            // Ignores mandant and forwards to the overload without it.
            return this.ExistsKontoByID(id, konto);
        }

        /// <summary>
        /// Returns the first matching position in list order, or null when there is none.
        /// </summary>
        [CLSCompliant(false)]
        public T GetPositionByKonto(UInt64 konto)
        {
            foreach (T po in this)
            {
                if (po.Konten.ExistKonto(konto))
                    return po;
            }
            return null;
        }

        [CLSCompliant(false)]
        [Obsolete("Überladung ohne MandantenObjekt verwenden.")]
		public T GetPositionByKonto(Mandant mandant, UInt64 konto)
		{
			return this.GetPositionByKonto(konto);
		}

        /// <summary>
        /// Scans every position and returns a new list in list order, which is empty when nothing
        /// matches.
        /// </summary>
        [CLSCompliant(false)]
        public List<T> GetPositionenByKonto(UInt64 konto)
        {
            return this.FindAll((T item) => { return item.Konten.ExistKonto(konto); });
        }

        [CLSCompliant(false)]
        [Obsolete("Überladung ohne MandantenObjekt verwenden.")]
        public List<T> GetPositionenByKonto(Mandant mandant, UInt64 konto)
        {
            return this.GetPositionenByKonto(konto);
        }

        /// <summary>
        /// Marked obsolete with the error flag, so any call to it fails to compile; the method
        /// resolves the Mandant from auswertung's Mandantennummer and forwards.
        /// </summary>
        [CLSCompliant(false)]
        [Obsolete("Aus Position Eigenschaft Konten verwenden.", true)]
        public virtual Konten GetKontenByID(UInt32 id)
        {
            return this.GetKontenByID(MandantenManager.GetMandant(auswertung.Mandantennummer), id);
        }

        [CLSCompliant(false)]
        [Obsolete("Aus Position Eigenschaft Konten verwenden.")]
        public virtual Konten GetKontenByID(Mandant mandant, UInt32 id)
        {
            // Konten are returned only for a client-specific evaluation that has a position with
            // this ID; otherwise the result is null.
            if (this.auswertung.IsMandantAuswertung)
            {
                T po = this.GetID(id);
                if (po != null)
                    return po.Konten;
            }
            return null;
        }

        [CLSCompliant(false)]
        public bool ExistsID(UInt32 id)
        {
            this.CheckCreateIDCache();
            return idPositionen.ContainsKey(id);
        }

        [CLSCompliant(false)]
        public T GetID(UInt32 id)
        {
            this.CheckCreateIDCache();
            idPositionen.TryGetValue(id, out var position);
            return position;
        }

        /// <summary>
        /// Builds the ID dictionary from the current items on the first call; Dictionary.Add throws
        /// ArgumentException if two positions share an ID.
        /// </summary>
        private void CheckCreateIDCache()
        {
            if(this.idPositionen == null)
            {
                this.idPositionen = new Dictionary<uint, T>();
                foreach(var position in this)
                {
                    this.idPositionen.Add(position.ID, position);
                }
            }
        }

        public bool ExistsTextID(string textID)
        {
            // A null textID makes the dictionary lookup throw ArgumentNullException.
            this.CheckCreateTextIDCache();
            return this.textIDPositionen.ContainsKey(textID);
        }

        /// <summary>
        /// Returns a new array copied from the group, or an empty array when the TextID is unknown,
        /// so the result is never null.
        /// </summary>
        public T[] GetTextID(string textID)
        {
            this.CheckCreateTextIDCache();
            if(this.textIDPositionen.TryGetValue(textID, out var position))
            {
                return position.ToArray();
            }
            return Array.Empty<T>();
        }

        /// <summary>
        /// Groups positions by TextID, so several positions may share one; a position whose TextID
        /// is null makes the dictionary lookup throw ArgumentNullException.
        /// </summary>
        private void CheckCreateTextIDCache()
        {
            if (this.textIDPositionen == null)
            {
                this.textIDPositionen = new Dictionary<string, List<T>>();
                foreach (var position in this)
                {
                    if (this.textIDPositionen.TryGetValue(position.TextID, out var pos) == false)
                    {
                        pos = new List<T>();
                        this.textIDPositionen.Add(position.TextID, pos);
                    }
                    pos.Add(position);
                }
            }
        }

        /// <summary>
        /// Unlike the ID and TextID lookups, XbrlID lookups are not cached and scan the whole list
        /// on every call.
        /// </summary>
        public bool ExistsXbrlID(string xbrlID)
		{
			this.fXbrlID = xbrlID;
			return this.Exists(this.findXbrlID);
		}

		public T[] GetXbrlID(string xbrlID)
		{
			this.fXbrlID = xbrlID;
			return (this.FindAll(this.findXbrlID)).ToArray();
		}

		/// <summary>
		/// String.Compare returns 0 for two nulls, so searching for null matches every position
		/// without an XbrlID; the comparison is case-sensitive.
		/// </summary>
		private Boolean findXbrlID(T pb)
		{
			return String.Compare(pb.XbrlID, this.fXbrlID) == 0;
		}
    }

    /// <summary>
    /// Adds the balance-layout settings of a position; apart from the derived properties near the
    /// end, its members only store values.
    /// </summary>
    [Serializable]
    public class PositionBilanz : PositionBase
    {
        private UInt32 numerierung;
        private UInt32 gliederungsposition;
        private UInt16 datenbereich;

        private BilanzSummenzeile summenzeile = BilanzSummenzeile.KEINE_BELEGUNG;

        private Boolean formel = false;
        private Boolean kennzeichen100Prozent = false;
        private Boolean verdichtung = false;
        private Boolean davonPositionen = false;

        /// <summary>
        /// Stored as the int value of a BilanzGliederungsUmkehrung member, starting at KEINE.
        /// </summary>
        private Int32 gliederungswechsel = (int)(BilanzGliederungsUmkehrung.KEINE);

        private String folgetext = String.Empty;
        private String rechenformel = String.Empty;
        private Boolean rechenformelWertInSummeAkPas = false;
        private Boolean nichtWeiterNummerieren = false;
        private Boolean nummerierungUnterdruecken = false;
        private Boolean vorzeichenwechsel = false;
        private string zusatzauswertung = string.Empty;
        private BilanzBereich bilanzBereich = BilanzBereich.UNBEKANNT;
        private string infotext;
        private WertUebernahme wertAusGruppensumme = WertUebernahme.Alle; // guess: SummeBilPosition (the whole sum) is Alle
        private WertUebernahme wertAusRF = WertUebernahme.Alle; // guess: SummeBilPosition (the whole sum) is Alle

        /// <summary>
        /// Backing fields for the six Leer properties below, all starting at 0.
        /// </summary>
        private UInt32 leerGruppenNach = 0;
        private UInt32 leerGruppenVor = 0;
        private UInt32 leerHauptNach = 0;
        private UInt32 leerHauptVor = 0;
        private UInt32 leerOhneNach = 0;
        private UInt32 leerOhneVor = 0;

        [CLSCompliant(false)]
        public UInt32 Numerierung
        {
            get { return this.numerierung; }
            internal set { this.numerierung = value; }
        }

        [CLSCompliant(false)]
        public UInt32 Gliederungsposition
        {
            get { return this.gliederungsposition; }
            internal set { this.gliederungsposition = value; }
        }

        [CLSCompliant(false)]
        public UInt16 DatenBereich
        {
            get { return this.datenbereich; }
            internal set { this.datenbereich = value; }
        }

        public BilanzSummenzeile Summenzeile
        {
            get { return this.summenzeile; }
            set { this.summenzeile = value; }
        }

        public Boolean Formel
        {
            get { return this.formel; }
            set { this.formel = value; }
        }

        public Boolean Kennzeichen100Prozent
        {
            get { return this.kennzeichen100Prozent; }
            set { this.kennzeichen100Prozent = value; }
        }

        public Boolean Verdichtung
        {
            get { return this.verdichtung; }
            set { this.verdichtung = value; }
        }

        public Boolean DavonPositionen
        {
            get { return this.davonPositionen; }
            set { this.davonPositionen = value; }
        }

        public Int32 Gliederungswechsel
        {
            get { return this.gliederungswechsel; }
            set { this.gliederungswechsel = value; }
        }

        public String Folgetext
        {
            get { return this.folgetext; }
            set { this.folgetext = value; }
        }

        public String Rechenformel
        {
            get { return this.rechenformel; }
            set { this.rechenformel = value; }
        }

        public Boolean RechenformelWertInSummeAkPas
        {
            get { return this.rechenformelWertInSummeAkPas; }
            set { this.rechenformelWertInSummeAkPas = value; }
        }

        public Boolean NichtWeiterNummerieren
        {
            get { return this.nichtWeiterNummerieren; }
            set { this.nichtWeiterNummerieren = value; }
        }

        public Boolean NummerierungUnterdruecken
        {
            get { return this.nummerierungUnterdruecken; }
            set { this.nummerierungUnterdruecken = value; }
        }

        public Boolean Vorzeichenwechsel
        {
            get { return this.vorzeichenwechsel; }
            set { this.vorzeichenwechsel = value; }
        }

        public string Zusatzauswertung
        {
            get { return this.zusatzauswertung; }
            set { this.zusatzauswertung = value; }
        }

        /// <summary>
        /// Maps Zusatzauswertung case-insensitively, so 'Anlagenspiegel' and 'ANLAGENSPIEGEL' both
        /// give Anlagenspiegel, while empty or unrecognized text gives Keine. A null
        /// Zusatzauswertung makes ToLower throw NullReferenceException.
        /// </summary>
        public BilZusatzauswertungsTypen ZusatzauswertungTyp
        {
            get
            {
                switch (Zusatzauswertung.ToLower())
                {
                    case "keine": return BilZusatzauswertungsTypen.Keine;
                    case "anlagenspiegel": return BilZusatzauswertungsTypen.Anlagenspiegel;
                    case "kapitalspiegel": return BilZusatzauswertungsTypen.Kapitalspiegel;
                    case "verbindlichkeitenspiegel": return BilZusatzauswertungsTypen.Verbindlichkeitenspiegel;
                    default: return BilZusatzauswertungsTypen.Keine;
                }
            }
        }

        public BilanzBereich BilanzBereich { get => bilanzBereich; set => bilanzBereich = value; }
        public string Infotext { get => infotext; set => infotext = value; }
        public WertUebernahme WertAusGruppensumme { get => wertAusGruppensumme; set => wertAusGruppensumme = value; }
        public WertUebernahme WertAusRF { get => wertAusRF; set => wertAusRF = value; }
        /// <summary>
        /// True only for the ERTRAG and AUFWAND areas.
        /// </summary>
        public bool IstInGuv { get { if (this.BilanzBereich == BilanzBereich.ERTRAG || this.BilanzBereich == BilanzBereich.AUFWAND) { return true; } return false; } }
        /// <summary>
        /// True for both ZWISCHENSUMME and ZWISCHENSUMME_ZWINGEND.
        /// </summary>
        public bool IsSumme => Summenzeile == BilanzSummenzeile.ZWISCHENSUMME || Summenzeile == BilanzSummenzeile.ZWISCHENSUMME_ZWINGEND;

        /// <summary>
        /// Derived from the inherited TextID: '1' gives OhneKonten, '2' gives NichtBerichten, and
        /// any other value, null included, gives Default.
        /// </summary>
        public BerichtActions BerichtAction
        {
            get
            {
                if (TextID == "1") return BerichtActions.OhneKonten;
                if (TextID == "2") return BerichtActions.NichtBerichten;
                return BerichtActions.Default;
            }
        }

        [CLSCompliant(false)]
        public uint LeerGruppenNach { get => leerGruppenNach; set => leerGruppenNach = value; }
        [CLSCompliant(false)]
        public uint LeerGruppenVor { get => leerGruppenVor; set => leerGruppenVor = value; }
        [CLSCompliant(false)]
        public uint LeerHauptNach { get => leerHauptNach; set => leerHauptNach = value; }
        [CLSCompliant(false)]
        public uint LeerHauptVor { get => leerHauptVor; set => leerHauptVor = value; }
        [CLSCompliant(false)]
        public uint LeerOhneNach { get => leerOhneNach; set => leerOhneNach = value; }
        [CLSCompliant(false)]
        public uint LeerOhneVor { get => leerOhneVor; set => leerOhneVor = value; }
    }
}
