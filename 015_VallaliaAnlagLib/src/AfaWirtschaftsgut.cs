/*
 * Represents one fixed asset for depreciation in two parallel views, the commercial balance (Hb)
 * and the tax balance (Sb), each with its own booking collection, plan rows, calculation cache and
 * validity lookup. Setting StammMandant fixes the current period and hands the mandant to both
 * booking collections. Setting AccessMandant pulls in the attachments that match a booking in
 * either collection, so the bookings should be present by then. Pool assets keep their members in
 * a child collection, and IsParent and GwgBerechnungsMethode scan the bookings of both views to
 * classify the pool. The editability and eligibility properties combine period lock flags, the
 * acquisition booking type and the depreciation type valid on the acquisition date.
 */
namespace Vallalia.Anlag.Lib
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using Vallalia.Kanzlei;
    using Vallalia.Rechnungswesen;

    [DebuggerDisplay("Nummer {Nummer} Bezeichnung {Bezeichnung}")]
    [Serializable]
    public partial class AfaWirtschaftsgut : Wirtschaftsgut, INotifyPropertyChanged
    {
		#region private/protected Felder
        /// <summary>
        /// Members of a pool asset. AddAfaChildWg fills it, RemoveAfaChildWg empties it, and
        /// Wirtschaftsgueter, ChildWgId, ChildsCount and FindChildWg read it.
        /// </summary>
        private readonly AfaWirtschaftsgutCollection wgChildCollection = new AfaWirtschaftsgutCollection();
		/// <summary>
		/// Commercial (Hb) and tax (Sb) bookings. The constructor creates both with this asset as
		/// owner, StammMandant passes them the mandant, and SetWirtschaftsgutDokumente searches
		/// them to match attachments.
		/// </summary>
		private readonly AfaBuchungHbCollection buchungenHbCol;
		private readonly AfaBuchungSbCollection buchungenSbCol;
        private AfaAccessFibuBuchung uebernahmeBuchungHB;
        private AfaAccessFibuBuchung uebernahmeBuchungSB;

		/// <summary>
		/// The plan rows and calculation caches are NonSerialized. After binary deserialization
		/// these readonly fields are null rather than empty collections, because field initializers
		/// do not run then.
		/// </summary>
		[NonSerialized]
		private readonly AfaAbschreibungsZeileCollection planBuchungenHbCol = new AfaAbschreibungsZeileCollection();

		[NonSerialized]
		private readonly AfaAbschreibungsZeileEStGCollection planBuchungenSbCol = new AfaAbschreibungsZeileEStGCollection();

		[NonSerialized]
		private readonly AfaAbschreibungsZeileCollection berechnungHbCache= new AfaAbschreibungsZeileCollection();

		[NonSerialized]
		private readonly AfaAbschreibungsZeileEStGCollection berechnungSbCache= new AfaAbschreibungsZeileEStGCollection();

		private readonly AfaWgDokumentCollection dokumente=new AfaWgDokumentCollection();

		private AfaWirtschaftsgutChangesCollection changesCollection = new AfaWirtschaftsgutChangesCollection();

		/// <summary>
		/// Not serialized, so it is null after deserialization until AccessMandant is set again,
		/// which also reloads the attachments.
		/// </summary>
		[NonSerialized]
		private AfaAccessMandant accessMandant;

		/// <summary>
		/// Null until StammMandant is set. SonderAfaBearbeitbar and IsIabDeleteable return false
		/// while it is null.
		/// </summary>
		private AfaMandant stammMand = null;
        private AfaAccessFibuBuchung aktuelleFibuBuchung = null;
		private AfaBuchung temporaereBasisbuchungHb;
		private AfaBuchungEStG temporaereBasisbuchungSb;

		/// <summary>
		/// AddAfaIab-related flags: AddIabXwg sets iabAdded and clears iabRemoved in the same step.
		/// </summary>
		private bool iabRemoved = false;
		private bool iabAdded = false;
		private bool altbestand = false;

        /// <summary>
        /// Lazy caches for the validity entry of the current depreciation type. LeistungsAfa fills
        /// them on first use and nothing shown here resets them. AfaMonateHbEditable and
        /// AfaMonateSbEditable only read them, so for a GWG type they report false until a lookup
        /// has run.
        /// </summary>
        private AfaArtGueltigkeit gueltigkeitHb = null;
        private AfaArtGueltigkeit gueltigkeitSb = null;

        /// <summary>
        /// Set by the StammMandant setter and read by AbschreibungsRelevanteDatenEditable.
        /// </summary>
        private AfaZeitraum aktuellerZeitraum = null;
        private bool berechnungHbChanged = false;
		private bool berechnungSbChanged = false;
		private bool beginnAbschreibungChanged = false;
        private bool erinnerungsWertHbChanged = false;
        private bool erinnerungsWertSbChanged = false;
		private bool afaArtAdded = false;
		private bool afaArtHGBAdded = false;
		private bool existsBuchungenToDelete = false;
		
		
		private long zuordnungId = 0;
        /// <summary>
        /// Tracks the number as loaded. While Initializing, the Nummer setter stores each new
        /// number in wgNummerOld. Afterwards, wgNummerChanged says whether the number differs from
        /// that stored value.
        /// </summary>
        private bool wgNummerChanged = false;
		private long wgNummerOld = 0;
	    
        private AfaPlanungChangesEnum planungChanges = AfaPlanungChangesEnum.Keine;
        private bool iabMinderungManualNull = false;
		private bool altbestandsdatenVorhanden = false;

		#region Felder für Änderungen in 2022
		/// <summary>
		/// Hold the reminder value kind and amount of each view from before a change. They start as
		/// Unbekannt and zero.
		/// </summary>
		private AfaErinnerungswert erinnerungsWertAltBeforeChangingErinnerungsWertHb = AfaErinnerungswert.Unbekannt;
		private decimal erinnerungsWertAbsolutAltBeforeChangingErinnerungsWertHb = default(decimal);
		private AfaErinnerungswert erinnerungsWertAltBeforeChangingErinnerungsWertSb = AfaErinnerungswert.Unbekannt;
		private decimal erinnerungsWertAbsolutAltBeforeChangingErinnerungsWertSb = default(decimal);
		#endregion

		private decimal jvzAhk = decimal.Zero;
        private decimal jvzGesamtleistung = decimal.Zero;
        private AfaWirtschaftsgut parentWg=null;
		
		private readonly List<AfaAccessAfaBuchung> afaBuchungenUebernahmeZeitraum = new List<AfaAccessAfaBuchung>();
        private readonly AfaAfaBuchungAkhMinderungCollection zusaetzlicheAhkMinderungen = new AfaAfaBuchungAkhMinderungCollection();
        private readonly AfaAfaWgFoerdermittelCollection foerdermittelCol = new AfaAfaWgFoerdermittelCollection();

        private AfaWirtschaftsgut iabWg;
        private bool srGleichHr = false;
        private bool isVerdichtedGwg = false;
		private bool isFrmenuebergabeQuellWirtschaftsgut = false;
        private string eBilanzErrortextHb;
        private string eBilanzErrortextSb;

        private readonly AfaAfaWirtschaftsgutIabCollection iabXwgCollection = new AfaAfaWirtschaftsgutIabCollection();

        private readonly AfaAfaWgFkZinsenCollection wgFkZinsenCol = new AfaAfaWgFkZinsenCollection();

        /// <summary>
        /// Cross-check errors per view, keyed by string. Not serialized, so they are null after
        /// deserialization.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, List<AfaEBilanzAnlagespiegel.Querrechnungsfehler>> dictQuerrechnungsfehlerHb=new Dictionary<string, List<AfaEBilanzAnlagespiegel.Querrechnungsfehler>>();

        [NonSerialized]
        private Dictionary<string, List<AfaEBilanzAnlagespiegel.Querrechnungsfehler>> dictQuerrechnungsfehlerSb = new Dictionary<string, List<AfaEBilanzAnlagespiegel.Querrechnungsfehler>>();

        private bool alternativeAhkRemovedSb;
        private bool alternativeAhkRemovedHb;
        private bool abweichendeBmgSonderafaRemovedSb;
        private decimal abweichendeBmgSonderafaSb;

        #endregion
              


        #region Konstruktoren



        /// <summary>
        /// Creates both booking collections and empty GrStueckDaten, GebDaten, KfzDaten and
        /// FoerdermittelDaten objects, so none of these is null after construction.
        /// </summary>
        public AfaWirtschaftsgut()
        {
            // The mandant argument is null here; the StammMandant setter assigns it to both
            // collections later.
            this.buchungenHbCol = new AfaBuchungHbCollection(null,this);
            this.buchungenSbCol = new AfaBuchungSbCollection(null,this);

            GrStueckDaten = new WgGrStueckDaten();
            GebDaten = new WgGebDaten();
            KfzDaten = new WgKfzDaten();
            FoerdermittelDaten = new WgFoerdermittelDaten();
		}

	    #endregion

        #region public Methoden
        /// <summary>
        /// Each non-null set appends to dokumente the mandant attachments that belong to this
        /// asset's bookings, without clearing dokumente first. Setting null only clears the
        /// reference.
        /// </summary>
        public AfaAccessMandant AccessMandant
        {
            get { return accessMandant; }
            set
            {
                accessMandant = value;
                if (accessMandant != null)
                {
                    SetWirtschaftsgutDokumente(accessMandant.MandantenAttachments);
                }
            }
        }

	    /// <summary>
	    /// Links the IAB entry back to this asset, marks an addition and clears any earlier removal
	    /// flag before adding the entry. A null argument throws NullReferenceException on the first
	    /// line, before any state changes.
	    /// </summary>
	    public void AddIabXwg(AfaAfaWirtschaftsgutAfaIab iabWg)
	    {
            iabWg.AfaWirtschaftsgut = this;
            this.iabAdded = true;
            this.iabRemoved = false;            
            this.iabXwgCollection.Add(iabWg);
        }

        public AfaAfaWirtschaftsgutAfaIab FirstIabXwg
        {
            get { return iabXwgCollection.FirstWgxIab; }
        }

        public AfaAfaWirtschaftsgutIabCollection IabXwgCollection { get { return this.iabXwgCollection; } }

        /// <summary>
        /// True as soon as one IAB link exists. IsIabDeleteable then allows removal without the
        /// period checks.
        /// </summary>
        public bool IsWgXiab
        {
            get { return iabXwgCollection.Count > 0; }
        }

	    /// <summary>
	    /// Allows another IAB only while the amounts already added up to dt stay below the maximum
	    /// percentage of the AHK taken from LetzteBuchungSb(dt). Returns false when that call finds
	    /// no booking. Example: with an AHK of 10,000 and a maximum of 50 percent the limit is
	    /// 5,000. With 3,000 already added the result is true; with exactly 5,000 it is false,
	    /// because the comparison is strict.
	    /// </summary>
	    public bool AllowAddIab(DateTime dt)
	    {
            AfaBuchungEStG b = LetzteBuchungSb(dt);
	        if (b==null)
	        {
	            return false;
            }
	        // Dividing by 100 as a decimal keeps the percentage exact.
	        decimal maxProzenteAbarbeitungszeitraum = b.AHK * (GesetzlicheGrundlagen.GetMaxIabProzente(Anschaffungszeitraum)/new decimal(100));
	        decimal sumGetAbgearbeitet = this.iabXwgCollection.GetSummeHinzurechnungsbetragImZeitraum(DateTime.MinValue, dt);
            return maxProzenteAbarbeitungszeitraum > sumGetAbgearbeitet;
        }

        /// <summary>
        /// Any positive UebergabeQuellWirtschaftsgutId marks the asset as transferred in a business
        /// handover.
        /// </summary>
        public bool IsFirmenUebergabeWgTransfer
	    {
            get { return UebergabeQuellWirtschaftsgutId>0; }
	    }

        /// <summary>
        /// Both bounds are inclusive and the comparison uses full DateTime values, so a time of day
        /// on the booking date counts against bis.
        /// </summary>
        public bool IsFimenuebergabeWgTransferImZeitraumHb(DateTime von, DateTime bis)
	    {
            return (IsFirmenUebergabeWgTransfer && AnschaffungsbuchungHb!=null && (AnschaffungsbuchungHb.Buchungsdatum>= von && AnschaffungsbuchungHb.Buchungsdatum <= bis));
        }
        public bool IsFimenuebergabeWgTransferImZeitraumSb(DateTime von, DateTime bis)
        {
            return (IsFirmenUebergabeWgTransfer && AnschaffungsbuchungSb != null && (AnschaffungsbuchungSb.Buchungsdatum >= von && AnschaffungsbuchungSb.Buchungsdatum <= bis));
        }

        /// <summary>
        /// Same inclusive window test, applied to a legacy asset acquired during the year instead
        /// of a handover transfer.
        /// </summary>
        public bool IsAltbestandUnterjaehrigImZeitraumHb(DateTime von,DateTime bis)
        {
            return(IsUnterjaehrigerAltbestandHb && AnschaffungsbuchungHb!=null && (AnschaffungsbuchungHb.Buchungsdatum >= von && AnschaffungsbuchungHb.Buchungsdatum <= bis));
        }
        public bool IsAltbestandUnterjaehrigImZeitraumSb(DateTime von, DateTime bis)
        {
            return (IsUnterjaehrigerAltbestandSb && AnschaffungsbuchungSb != null && (AnschaffungsbuchungSb.Buchungsdatum >= von && AnschaffungsbuchungSb.Buchungsdatum <= bis));
        }


        /// <summary>
        /// Resolves the period of each attachment by its number, through the StammMandant's period
        /// collection when one is set and from accessMandant otherwise. An attachment is kept when
        /// a booking with its entry number and booking type lies in that period, searching the Hb
        /// collection first and the Sb collection only on a miss, so one call adds each attachment
        /// at most once. A null list does nothing.
        /// </summary>
        private void SetWirtschaftsgutDokumente(List<AccessAttachment> list)
        {
			if (list != null)
			{
				foreach (AccessAttachment item in list)
				{
					AfaZeitraum dt;

					if (stammMand != null)
					{
						dt = stammMand.ZeitraumCollection.GetZeitraumPerNummer(item.MandantAttachment.Zeitraumsnummer);
					}
					else
					{
						// Without a StammMandant, a new AfaZeitraum is built around the
						// access-layer period found by that number.
						dt = new AfaZeitraum(accessMandant.MandZeitraeume[(uint)item.MandantAttachment.Zeitraumsnummer]);
					}

					if (dt != null)
					{
						// The search starts at the period's start date without its time part and
						// ends at the period end as it is.
						if (buchungenHbCol.FindAfaBuchung((int)item.MandantAttachment.Erfassungsnummer,
															   dt.Beginn.Date,
															   dt.Ende,
															   (Buchungsarten)item.Buchungsart) != null)
						{
							this.dokumente.Add(item);
						}
						else
						{
							if (buchungenSbCol.FindAfaBuchung((int)item.MandantAttachment.Erfassungsnummer,
																   dt.Beginn.Date,
																   dt.Ende,
																   (Buchungsarten)item.Buchungsart) != null)
							{
								this.dokumente.Add(item);
							}
						}
					}
				}
			}
        }

		/// <summary>
		/// Special depreciation is never mergeable. For the tax or commercial type the matching
		/// view must not already have a saved acquisition booking (Id above zero). Any other case
		/// comes down to whether an Einlage booking exists anywhere in time.
		/// </summary>
		public bool IsMergableEinlage(Buchungsarten ba)
		{
			if (ba == Buchungsarten.SonderAfa)
			{
				return false;
			}

			if (ba == Buchungsarten.SteuerlicheAfa)
			{
				if (AnschaffungsbuchungSb!=null && AnschaffungsbuchungSb.Id>0)
				{
					return false;
				}
			}
			else if (ba == Buchungsarten.HandelsrechtlicheAfa)
			{
				if (AnschaffungsbuchungHb != null && AnschaffungsbuchungHb.Id > 0)
				{
					return false;
				}
			}

			return this.CheckHasBuchung(DateTime.MinValue, DateTime.MaxValue, AfaWgBuchungsart.Einlage);
		}

		/// <summary>
		/// Takes the mandant's current fiscal year as the current period when it is set, otherwise
		/// its current AfA period, then gives the mandant to both booking collections. A null value
		/// throws NullReferenceException after the field has already been assigned.
		/// </summary>
		public AfaMandant StammMandant
        {
            get { return this.stammMand; }
            set 
            { 
                stammMand = value;

				if (stammMand.AktuellesWirtschaftsjahr != null)
				{
                    this.aktuellerZeitraum = stammMand.AktuellesWirtschaftsjahr;
				}
				else
				{
                    this.aktuellerZeitraum = this.stammMand.AktuellerAfaZeitraum;
				}

				buchungenHbCol.AfaMandant = stammMand;
				buchungenSbCol.AfaMandant = stammMand;

            }
        }

        public AfaAccessFibuBuchung AktuelleFibuBuchung
        {
            get { return this.aktuelleFibuBuchung; }
            set { this.aktuelleFibuBuchung = value; }
        }

        #region Buchhaltung
        public override bool Changed
        {
            get { return base.Changed; }
            set 
            {
                base.Changed = value;
            }
        }
        /// <summary>
        /// Without an acquisition period nothing is editable. A Fibu lock on the current period, or
        /// for income-tax mandants a locked assessment year, also blocks editing. When the
        /// acquisition falls in the current period the acquisition bookings decide; otherwise the
        /// periods of the bookings decide.
        /// </summary>
        public bool AbschreibungsRelevanteDatenEditable
        {
            get
            {
                if (this.Anschaffungszeitraum==null)
                {
                    return false;
                }

                if (this.aktuellerZeitraum.SperrKzFibu)
                {
                    return false;
                }

                if (IsEinkommensteuer && this.aktuellerZeitraum.VeranlagungsJahrGesperrt)
                {
                    return false;
                }

                if (AfaZeitraum.IsDatuminZeitraum(Anschaffungszeitraum,aktuellerZeitraum.Beginn))
                {
                    // mit der Anschaffung des Wg im aktuell gewählten Bilanzjahr sind alle
                    // Fälle ausser für den Saldovortrag und die Fimenübergabe durch
                    // Betriebsübertragung editierbar
                    if (AnschaffungsbuchungHb != null && AnschaffungsbuchungHb.AfaBuchungsart== Vallalia.Rechnungswesen.AfaWgBuchungsart.Saldovortrag)
                    {
                        return false;
                    }
                    // A handover booking on a transferred asset only locks editing once commercial
                    // depreciation above zero already exists in the current period; the tax check
                    // below works the same way.
                    if (AnschaffungsbuchungHb != null && AnschaffungsbuchungHb.AfaBuchungsart == Vallalia.Rechnungswesen.AfaWgBuchungsart.FirmenuebergabeBetriebsuebertragung && IsFirmenUebergabeWgTransfer && AbschreibungsBetragHb(aktuellerZeitraum.Beginn,aktuellerZeitraum.Ende) >decimal.Zero)
                    {
                        return false;
                    }
                    if (AnschaffungsbuchungSb != null && AnschaffungsbuchungSb.AfaBuchungsart == Vallalia.Rechnungswesen.AfaWgBuchungsart.Saldovortrag)
                    {
                        return false;
                    }
                    if (AnschaffungsbuchungSb != null && AnschaffungsbuchungSb.AfaBuchungsart == Vallalia.Rechnungswesen.AfaWgBuchungsart.FirmenuebergabeBetriebsuebertragung && IsFirmenUebergabeWgTransfer && AbschreibungsBetragSb(aktuellerZeitraum.Beginn, aktuellerZeitraum.Ende) > decimal.Zero)
                    {
                        return false;
                    }
                    return true;
                }

                // The result turns false when any booking falls into a locked period; the loops
                // keep running after a hit, and bookings whose date matches no period are ignored.
                // Income-tax mandants check only tax bookings against the assessment-year lock.
                // All others check both collections against the Fibu and AfA locks.
                bool result = true;
                AfaZeitraum za;
                if (IsEinkommensteuer)
                {
                    foreach (AfaBuchungEStG item in this.buchungenSbCol)
                    {
                        za = stammMand.ZeitraumCollection.GetZeitraumByDate(item.Buchungsdatum);
                        if (za!=null && za.VeranlagungsJahrGesperrt)
                        {
                            result=false;
                        }
                    }
                }
                else
                {
                    foreach (AfaBuchung item in this.buchungenHbCol)
                    {
                        za = stammMand.ZeitraumCollection.GetZeitraumByDate(item.Buchungsdatum);
                        if (za != null)
                        {
                            if (za.SperrKzFibu || za.SperrKzAfA)
                            {
                                result = false;
                            }
                        }
                    }
                    foreach (AfaBuchungEStG item in this.buchungenSbCol)
                    {
                        za = stammMand.ZeitraumCollection.GetZeitraumByDate(item.Buchungsdatum);
                        if (za != null)
                        {
                            if (za.SperrKzFibu || za.SperrKzAfA)
                            {
                                result = false;
                            }
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Requires a StammMandant and rules out pool GWG in the tax view. It also rules out the
        /// case where a special depreciation type already has a special depreciation up to the end
        /// of the current period. Past these checks, legacy assets and handover acquisitions are
        /// always editable. Everything else must lie within five years of acquisition.
        /// </summary>
        public bool SonderAfaBearbeitbar
        {
            get
            {
                if (this.stammMand == null)
                {
                    return false;
                }

                if (CheckIsPoolGwg(BetrachtungBilanz.Steuerbilanz))
                {
                    return false;
                }

                if (AktuelleAfaArtSonder != null && SonderAbschreibungSb(stammMand.AktuellerAfaZeitraum.Ende) != null)
                {
                    return false;
                }

                if (this.altbestand || (AnschaffungsbuchungSb != null && AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.FirmenuebergabeBetriebsuebertragung))
                {
                    return true;
                }

                AfaZeitraum anschaffungsjahr = stammMand.ZeitraumCollection.GetZeitraumByDate(Anschaffungsdatum);
                if (anschaffungsjahr != null)
                {
                    // Example: an acquisition period ending on 31 December of year Y allows
                    // current periods ending up to 31 December of year Y+5, and a period ending a
                    // year later is excluded.
                    return anschaffungsjahr.Ende.AddYears(5) >= stammMand.AktuellerAfaZeitraum.Ende;
                }

                // Without a matching period, the five years are counted from the acquisition date
                // and extended to the end of that calendar year.
                DateTime fristEnde = Anschaffungsdatum.AddYears(5);
                return stammMand.AktuellerAfaZeitraum.Ende <= new DateTime(fristEnde.Year, 12, 31);
            }
        }

        
		#endregion
		/// <summary>
		/// Setting the same number again does nothing. After initialization the flag compares
		/// against the number stored during initialization, so changing 100 to 200 and back to 100
		/// leaves WgNummerChanged false.
		/// </summary>
		[DisplayName("WG-Nummer")]
	    public override long Nummer
	    {
            get => base.Nummer;
            set
            {
				if (value != base.Nummer)
				{
                    base.Nummer = value;
					if (!this.Initializing)
					{
						if (value == wgNummerOld)
						{
							wgNummerChanged = false;
						}
						else
						{
							wgNummerChanged = true;
						}
					}
					else
					{
						wgNummerOld = base.Nummer;
						wgNummerChanged = false;
					}
				}
	        }
	    }

	    public bool WgNummerChanged
	    {
		    get { return this.wgNummerChanged; }
	    }

	    public long WgNummerOld
	    {
		    get { return wgNummerOld; }
	    }

	    #region Baumstruktur Wg & Parent

			/// <summary>
			/// A differing value clears TimeStampSpecified and calls OnPropertyChanged with an
			/// empty name, the INotifyPropertyChanged convention for all properties having changed.
			/// </summary>
			[RefreshProperties(RefreshProperties.Repaint)]
			[Browsable(false)]
			public override DateTime TimeStamp
			{
				get
				{
					return base.TimeStamp;
				}
				set
				{
					if (value != this.TimeStamp)
					{
						base.TimeStamp = value;
						this.TimeStampSpecified = false;
						base.OnPropertyChanged(string.Empty);
					}
				}
			}

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ReadOnly(true)]
        public long ZuordnungId
        {
            get { return this.zuordnungId; }
            set { this.zuordnungId = value; }
        }


        /// <summary>
        /// Rejects null with ArgumentNullException. The child arrives wrapped in a
        /// StichtagZuordnung, while RemoveAfaChildWg takes the asset itself.
        /// </summary>
        public void AddAfaChildWg(StichtagZuordnung<AfaWirtschaftsgut> wg)
        {
            if (wg == null)
            {
                throw new ArgumentNullException("wg");
            }
            this.wgChildCollection.Add(wg);

        }
        internal void RemoveAfaChildWg(AfaWirtschaftsgut wgToMove)
        {
            this.wgChildCollection.Remove(wgToMove);
        }

        /// <summary>
        /// Deferred: the children are read while the result is enumerated, not when the property is
        /// read.
        /// </summary>
        public IEnumerable<AfaWirtschaftsgut> Wirtschaftsgueter
        {
            get
            {
                foreach (AfaWirtschaftsgut item in this.wgChildCollection)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Linear search by Id that returns the first match, or null when no child matches.
        /// </summary>
        public AfaWirtschaftsgut FindChildWg(long id)
        {
            foreach (AfaWirtschaftsgut item in Wirtschaftsgueter)
            {
                if (item.Id == id)
                {
                    return item;
                }
            }
            return null;
        }

        public IEnumerable<long> ChildWgId
        {
            get
            {
				foreach (AfaWirtschaftsgut item2 in this.wgChildCollection)
				{
					yield return item2.Id;
				}
            }

        }

        public int ChildsCount
        {
            get { return this.wgChildCollection.Count; }
        }

        public bool IsParent
        {
            get
            {
				// An asset counts as a pool parent when it has children, or when it has no parent
				// and its commercial or tax depreciation type is a pool type. The OR tests the
				// commercial type first, then the tax type.
				bool poolGwg = (ChildsCount > 0 || (ParentWgId == 0 && (AktuelleAfaArtHb != null && AktuelleAfaArtHb.IsPoolGwg || AktuelleAfaArtSb != null && AktuelleAfaArtSb.IsPoolGwg)));

				// A pool candidate is still rejected when any booking in either view is a
				// Saldovortrag, or a handover booking on an asset that is not a transfer. A Saldo
				// booking also rejects it, unless VorprogrammWgNr is not positive and Vorprogramm
				// is QualifizierendePersonengesellschaftB.
				if (poolGwg)
				{
					foreach (AfaBuchung item in BuchungHbCollection)
					{
                        if (item.AfaBuchungsart == AfaWgBuchungsart.Saldovortrag || (item.AfaBuchungsart == AfaWgBuchungsart.FirmenuebergabeBetriebsuebertragung && !IsFirmenUebergabeWgTransfer) || (item.AfaBuchungsart == AfaWgBuchungsart.Saldo && (VorprogrammWgNr > 0 || Vorprogramm != AfaVorprogramm.QualifizierendePersonengesellschaftB)))
						{
							return false;
						}
					}
                    foreach (AfaBuchungEStG item in BuchungSbCollection)
                    {
                        if (item.AfaBuchungsart == AfaWgBuchungsart.Saldovortrag || (item.AfaBuchungsart == AfaWgBuchungsart.FirmenuebergabeBetriebsuebertragung && !IsFirmenUebergabeWgTransfer) || (item.AfaBuchungsart == AfaWgBuchungsart.Saldo && (VorprogrammWgNr > 0 || Vorprogramm != AfaVorprogramm.QualifizierendePersonengesellschaftB)))
						{
							return false;
						}
					}
				}

				return poolGwg;
            }
        }

        /// <summary>
        /// Any positive ParentWgId marks a child. IsParent tests ParentWgId == 0 for the no-parent
        /// case, so a negative id counts for neither.
        /// </summary>
        public bool HasParent
        {
            get { return this.ParentWgId > 0; }
        }

        #endregion

        /// <summary>
        /// For a pool parent the first decisive booking wins, checking Hb before Sb. A Saldo
        /// booking gives Methode1 when unsaved (Id 0), Methode2 when saved (Id above 0) and
        /// Methode0 for a negative Id. A Saldovortrag gives Methode0, and a handover booking on a
        /// transfer gives Methode0 without children and Methode2 with them. Other bookings are
        /// skipped. If nothing decides, or the asset is not a parent, the result is Methode1.
        /// </summary>
        public GwgPoolBerechnungsMethode GwgBerechnungsMethode
        {
            get
            {
				if (IsParent)
				{
					foreach (AfaBuchung item in BuchungHbCollection)
					{
						if (item.AfaBuchungsart == AfaWgBuchungsart.Saldo)
						{
							if (item.Id == 0)
							{
								return GwgPoolBerechnungsMethode.Methode1;
							}
							else
							{
								if (item.Id > 0)
								{
									return GwgPoolBerechnungsMethode.Methode2;
								}
								return GwgPoolBerechnungsMethode.Methode0;
							}
						}
                        else
                        {
							if (item.AfaBuchungsart == AfaWgBuchungsart.Saldovortrag)
							{
								return GwgPoolBerechnungsMethode.Methode0;
							}
                            else
                            {
								if (item.AfaBuchungsart == AfaWgBuchungsart.FirmenuebergabeBetriebsuebertragung && IsFirmenUebergabeWgTransfer)
								{
									if (ChildsCount == 0)
									{
										return GwgPoolBerechnungsMethode.Methode0;
									}
                                    return GwgPoolBerechnungsMethode.Methode2;
                                }
                            }
								
						}
					}

                    foreach (AfaBuchungEStG item in BuchungSbCollection)
                    {
                        if (item.AfaBuchungsart == AfaWgBuchungsart.Saldo)
                        {
                            if (item.Id == 0)
                            {
                                return GwgPoolBerechnungsMethode.Methode1;
                            }
                            else
                            {
                                if (item.Id > 0)
                                {
                                    return GwgPoolBerechnungsMethode.Methode2;
                                }
                                return GwgPoolBerechnungsMethode.Methode0;
                            }
                        }
                        else
                        {
                            if (item.AfaBuchungsart == AfaWgBuchungsart.Saldovortrag)
                            {
                                return GwgPoolBerechnungsMethode.Methode0;
                            }
                            else
                            {
                                if (item.AfaBuchungsart == AfaWgBuchungsart.FirmenuebergabeBetriebsuebertragung && IsFirmenUebergabeWgTransfer)
                                {
                                    if (ChildsCount == 0)
                                    {
                                        return GwgPoolBerechnungsMethode.Methode0;
                                    }
                                    return GwgPoolBerechnungsMethode.Methode2;
                                }
                            }

                        }
                    }
                }



                return GwgPoolBerechnungsMethode.Methode1;
            }
        }

		/// <summary>
		/// True when the tax type's validity entry, or failing that the commercial one, uses
		/// ArtenAfa.Leistung for Folgejahre. Each lookup is stored in its cache field on first use
		/// and reused afterwards.
		/// </summary>
		public bool LeistungsAfa
		{
			get
			{
				bool result = false;

				if ((AktuelleAfaArtSb != null && AktuelleAfaArtSb.Gueltigkeiten.Count > 0))
				{
                    if (gueltigkeitSb == null)
                    {
                        this.gueltigkeitSb = GetGueltigkeit();
                    }
					if ((gueltigkeitSb != null && gueltigkeitSb.BerechnungEStG != null && gueltigkeitSb.BerechnungEStG.Folgejahre == ArtenAfa.Leistung))
					{
						result = true;
					}
				}

				if (!result && (AktuelleAfaArtHb != null && (AktuelleAfaArtHb.Gueltigkeiten.Count > 0)))
				{
                    if (gueltigkeitHb == null)
                    {
                        this.gueltigkeitHb = GetGueltigkeitHB();
                    }
                    if (gueltigkeitHb != null && gueltigkeitHb.BerechnungHGB != null && gueltigkeitHb.BerechnungHGB.Folgejahre == ArtenAfa.Leistung)
					{
						result = true;
					}
				}
				return result;
			}
		}

			/// <summary>
			/// Returns the first validity entry of the current tax type whose range contains the
			/// acquisition date, with both bounds inclusive, or null. If ranges overlap, the
			/// collection order decides.
			/// </summary>
			public AfaArtGueltigkeit GetGueltigkeit()
			{
				if (AktuelleAfaArtSb != null)
				{
                    foreach (StichtagZuordnung<AfaArtGueltigkeit> item in AktuelleAfaArtSb.Gueltigkeiten)
					{
						if (item.Eigenschaft.AfaArtGueltigVon <= Anschaffungsdatum && item.Eigenschaft.AfaArtGueltigBis >= Anschaffungsdatum)
						{
							return item.Eigenschaft;
						}
					}
				}
				return null;
			}
            /// <summary>
            /// Same lookup as GetGueltigkeit, run over the current commercial type's validity
            /// entries.
            /// </summary>
            public AfaArtGueltigkeit GetGueltigkeitHB()
            {
				if (AktuelleAfaArtHb != null)
				{
                    foreach (StichtagZuordnung<AfaArtGueltigkeit> item in AktuelleAfaArtHb.Gueltigkeiten)
					{
						if (item.Eigenschaft.AfaArtGueltigVon <= Anschaffungsdatum && item.Eigenschaft.AfaArtGueltigBis >= Anschaffungsdatum)
						{
							return item.Eigenschaft;
						}
					}
				}
				return null;
            }
        #endregion

        #region Buchhaltung

            /// <summary>
            /// Sums SonderAfaBMG over the tax bookings dated within von and bis inclusive, leaving
            /// out Uebernahme bookings. With no match the sum is zero.
            /// </summary>
            public decimal GetSafaBemessungsgrundlage(DateTime von, DateTime bis)
            {
                decimal summe = 0;
                foreach (AfaBuchungEStG item in this.buchungenSbCol)
                {
                    if (item.AfaBuchungsart != AfaWgBuchungsart.Uebernahme)
                    {
                        if (item.Buchungsdatum >= von && item.Buchungsdatum <= bis)
                        {
                            summe += item.SonderAfaBMG;
                        }
                    }
                }
                return summe;
            }

            /// <summary>
            /// Without a StammMandant, removal is refused with an empty message. An asset with IAB
            /// links always allows removal. Otherwise the year-by-year check decides and supplies
            /// the reason.
            /// </summary>
            public bool IsIabDeleteable(out string msg)
            {
                msg = string.Empty;
                if (stammMand == null)
                {
                    return false;
                }

                if (IsWgXiab)
                {
                    return true;
                }

                return IsOldIabDeleteable(out msg);
            }

            /// <summary>
            /// Fails with a message when the acquisition date matches no period. Otherwise it walks
            /// from the acquisition date one year at a time while the year is not past
            /// IabEndeBeguenstigungszeitraum, and refuses at the first period with a Fibu or
            /// balance lock. A year without a period ends the walk and counts as deletable.
            /// Example: acquisition in year Y with end year Y+2 checks the periods at that date in
            /// Y, Y+1 and Y+2.
            /// </summary>
            private bool IsOldIabDeleteable(out string msg)
            {
                msg = string.Empty;

                DateTime dtVon = this.Anschaffungsdatum;
                AfaZeitraum zeitraum = stammMand.ZeitraumCollection.GetZeitraumByDate(Anschaffungsdatum);

                if (zeitraum==null)
                {
                    msg = String.Format("Es konnte kein Zeitraum zum Jahr der Hinzurechnung {0} gefunden werden.", dtVon.ToShortDateString());
                    return false;
                }

                while (dtVon.Year <= this.IabEndeBeguenstigungszeitraum)
                {
                    zeitraum = stammMand.ZeitraumCollection.GetZeitraumByDate(dtVon);
                    if (zeitraum == null)
                    {
                        break;
                    }
                    if (zeitraum.SperrKzFibu || zeitraum.SperrKzBilanz)
                    {
                        msg = String.Format("Der Zeitraum {0} ist gesperrt. Der IAB kann nicht aus dem Wirtschaftsgut entfernt werden",
                            zeitraum.ZeitraumAnzeige);
                        return false;
                    }
                    // AddYears keeps the month and day, so each step probes the same calendar date
                    // one year later.
                    dtVon=dtVon.AddYears(1); 
                }
                return true;
            }
        #endregion

        /// <summary>
        /// For a commercial GWG type the months are editable only when the cached validity entry
        /// exists and its HGB calculation is missing or has an Abschreibungsdauer of zero. The
        /// cache is not filled here, so an empty cache reports false. Non-GWG types are always
        /// editable.
        /// </summary>
        public bool AfaMonateHbEditable
        {
            get
            {
                if (AktuelleAfaArtHb != null && AktuelleAfaArtHb.IsGWG)
                {
                    if (this.gueltigkeitHb != null)
                    {
                        if (gueltigkeitHb.BerechnungHGB != null && gueltigkeitHb.BerechnungHGB.Abschreibungsdauer != 0)
                        {
							return false;
                        }
                    }
                    else
                    {
                        return false;
                    } 
                }
                return true;
            }
        }

        /// <summary>
        /// Same rule for the tax view, using gueltigkeitSb and BerechnungEStG.
        /// </summary>
        public bool AfaMonateSbEditable
        {
			get
            {
				if (AktuelleAfaArtSb != null && AktuelleAfaArtSb.IsGWG)
				{
					if (this.gueltigkeitSb != null)
					{
						if (gueltigkeitSb.BerechnungEStG != null && gueltigkeitSb.BerechnungEStG.Abschreibungsdauer != 0)
						{
							return false;
						}
					}
					else
					{
						return false;
					}
				}
                return true;
			}
        }

        #region Abschreibungsarten berechnen

            /// <summary>
            /// Looks up the validity entry fresh instead of using the cache, then delegates to the
            /// month check of the chosen view. Returns false for non-GWG types, a missing entry or
            /// any other BetrachtungBilanz value.
            /// </summary>
            public bool CheckIsGwgMonat(BetrachtungBilanz ba)
            {
                bool result = false;

                if (ba == BetrachtungBilanz.Handelsbilanz)
                {
                    if (AktuelleAfaArtHb != null && AktuelleAfaArtHb.IsGWG)
                    {
                        AfaArtGueltigkeit grueltigkeitHb = GetGueltigkeitHB();
						if (grueltigkeitHb == null)
						{
							return false;
						}

						result = CheckIsGwgMonatHb(grueltigkeitHb.BerechnungHGB);
                    }
                }
                else if (ba == BetrachtungBilanz.Steuerbilanz)
                {
                    if (AktuelleAfaArtSb != null && AktuelleAfaArtSb.IsGWG)
                    {
                        AfaArtGueltigkeit gueltigkeitSb = GetGueltigkeit();
						if (gueltigkeitSb == null)
						{
							return false;
						}

						result = CheckIsGwgMonatSb(gueltigkeitSb.BerechnungEStG);
                    }
                }

                return result;
            }

            /// <summary>
            /// Works like CheckIsGwgMonat, except that in the tax view the year check runs only
            /// when Abschreibungsdauer is 12; any other duration leaves the result false. The
            /// commercial view calls its year check without this guard.
            /// </summary>
            public bool CheckIsGwgJahr(BetrachtungBilanz ba)
            {
                bool result = false;

                if (ba == BetrachtungBilanz.Handelsbilanz)
                {
                    if (AktuelleAfaArtHb != null && AktuelleAfaArtHb.IsGWG)
                    {
                        AfaArtGueltigkeit gueltigkeitHb = GetGueltigkeitHB();
                        if (gueltigkeitHb == null)
                        {
                            return false;
                        }

                        result = CheckIsGwgJahrHb(gueltigkeitHb.BerechnungHGB);
                    }
                }
                else if (ba == BetrachtungBilanz.Steuerbilanz)
                {
                    if (AktuelleAfaArtSb != null && AktuelleAfaArtSb.IsGWG)
                    {
                        AfaArtGueltigkeit gueltigkeitSb = GetGueltigkeit();
                        if (gueltigkeitSb == null)
                        {
                            return false;
                        }

						if (gueltigkeitSb.BerechnungEStG != null && gueltigkeitSb.BerechnungEStG.Abschreibungsdauer == 12) // ist gwg im Jahr, checken ob dieser Punkt gegriffen hat, oder Gwg im Monat
						{
							result = CheckIsGwgJahrSb(gueltigkeitSb.BerechnungEStG);
						}
						
                    }
                }
                
                return result;
            }

            /// <summary>
            /// A pool type counts as pool and not as a single GWG, so for the same view and type
            /// this and CheckIsPoolGwg cannot both be true.
            /// </summary>
            public bool CheckIsGwg(BetrachtungBilanz ba)
            {
                if (ba == BetrachtungBilanz.Handelsbilanz)
                {
                    return AktuelleAfaArtHb != null && AktuelleAfaArtHb.IsGWG && !AktuelleAfaArtHb.IsPoolGwg;
                }
                else if (ba == BetrachtungBilanz.Steuerbilanz)
                {
                    return AktuelleAfaArtSb != null && AktuelleAfaArtSb.IsGWG && !AktuelleAfaArtSb.IsPoolGwg;
                }
                return false;
            }

            public bool CheckIsPoolGwg(BetrachtungBilanz ba)
            {
                if (ba == BetrachtungBilanz.Handelsbilanz)
                {
                    return AktuelleAfaArtHb != null && AktuelleAfaArtHb.IsPoolGwg;
                }
                else if (ba == BetrachtungBilanz.Steuerbilanz)
                {
                    return AktuelleAfaArtSb != null && AktuelleAfaArtSb.IsPoolGwg;
                }
                return false;
            }

            /// <summary>
            /// A single asset comes from the opening balance when its acquisition booking lies
            /// exactly at the start of the acquisition period and its BilanzBuchung has BetragTyp
            /// ii. For a pool the children are asked instead, without the date condition.
            /// </summary>
            public bool CheckIsWgAusEB(BetrachtungBilanz ba)
            {
                if (ba == BetrachtungBilanz.Handelsbilanz)
                {
                    if (CheckIsPoolGwg(ba))
                    {
                        return CheckExistsWgAusEBinPool(ba);
                    }
					return (AnschaffungsbuchungHb != null && AnschaffungsbuchungHb.BilanzBuchung != null && AnschaffungsbuchungHb.Buchungsdatum==Anschaffungszeitraum.Beginn && AnschaffungsbuchungHb.BilanzBuchung.BetragTyp == BuchungswertKennzeichen.ii);
				}
				if (ba == BetrachtungBilanz.Steuerbilanz)
				{
					if (CheckIsPoolGwg(ba))
					{
						return CheckExistsWgAusEBinPool(ba);
					}
					return (AnschaffungsbuchungSb != null && AnschaffungsbuchungSb.BilanzBuchung != null && AnschaffungsbuchungSb.Buchungsdatum == Anschaffungszeitraum.Beginn && AnschaffungsbuchungSb.BilanzBuchung.BetragTyp == BuchungswertKennzeichen.ii);
				}
				return false;
            }

            /// <summary>
            /// Returns the answer for the first child in enumeration order, or false when the pool
            /// has no children.
            /// </summary>
            private bool CheckExistsWgAusEBinPool(BetrachtungBilanz ba)
            {
                foreach (AfaWirtschaftsgut childWg in Wirtschaftsgueter)
                {
                    return CheckIsWgAusEB(childWg, ba);
                }
                return false;
            }

            /// <summary>
            /// Tests only the BetragTyp of the child's acquisition booking, not its date.
            /// </summary>
            private bool CheckIsWgAusEB(AfaWirtschaftsgut childWg, BetrachtungBilanz ba)
            {
                if (ba == BetrachtungBilanz.Handelsbilanz)
                {
                    return (childWg.AnschaffungsbuchungHb != null && childWg.AnschaffungsbuchungHb.BilanzBuchung != null && childWg.AnschaffungsbuchungHb.BilanzBuchung.BetragTyp == BuchungswertKennzeichen.ii);
                }

                if (ba == BetrachtungBilanz.Steuerbilanz)
                {
                    return (childWg.AnschaffungsbuchungSb != null && childWg.AnschaffungsbuchungSb.BilanzBuchung != null && childWg.AnschaffungsbuchungSb.BilanzBuchung.BetragTyp == BuchungswertKennzeichen.ii);
                }

                return false;
            }
        #endregion        
    }
}
