/*
 * Pairs one asset record read from Access (awg) with the AfaWirtschaftsgut being built from it
 * (basisWg), and exposes their values for display, editing and change notification. The expected
 * order of calls is: the constructor, then SetBasisWgAfaArt to map the old AfA code to an AfA type
 * and law, then SetBuchung to fill the opening booking, then CheckSchonUbernommenNeueWgNummer to
 * flag earlier imports and work out the next free number, then optionally NeueNummerUebernehmen.
 * Setting Anlage attaches a position and tax area taken from the shared bestehendePositionen
 * collection, and may add entries to that collection. ReadyToImport checks whether the asset is
 * complete and rebuilds FehlerString.
 */
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Wert-Klasse für Wirtschaftsgüter, die von Access importiert werden
    /// </summary>
    public class ImportWirtschaftsgut : INotifyPropertyChanged
    {
        /// <summary>
        /// Target asset; most display properties read from it, and the setters write into it.
        /// </summary>
        private AfaWirtschaftsgut basisWg;
        /// <summary>
        /// Source record; its IsEinkommensteuer flag chooses between the EStG and HGB branches
        /// throughout the class.
        /// </summary>
        private AccessWirtschaftgut awg;
        /// <summary>
        /// Stays false until a caller sets WgNummerUnique, so ReadyToImport fails until then.
        /// </summary>
        private bool wgNummerUnique;
        private AfaAccessFibuBuchung buchung;
        /// <summary>
        /// Used as a year: SetBuchung dates the booking January 1 of it and uses it as EstZrNr.
        /// </summary>
        private int zeitraum;
        private Anlagen anlage;
        private AfaGesetz afaGesetz;
        /// <summary>
        /// Null until ReadyToImport is first read; each read rebuilds it.
        /// </summary>
        private string fehlerString;
        /// <summary>
        /// Starts as an empty placeholder that is not part of bestehendePositionen;
        /// SetPositionBereich replaces it or sets it to null.
        /// </summary>
        private AfaWgPosition position;
        private AfaWgEstBereich estBereich;
        /// <summary>
        /// Shared with the caller: SetPositionBereich may add a new Anlage N position to it, and
        /// CheckSchonUbernommenNeueWgNummer scans it for numbers in use.
        /// </summary>
        private AfaWgPositionCollection bestehendePositionen;
        /// <summary>
        /// Zero until CheckSchonUbernommenNeueWgNummer has run.
        /// </summary>
        private long neueWgNummer;
        /// <summary>
        /// This class only ever sets it to true; it is never reset.
        /// </summary>
        private bool schonUebernommen;
        private Guid estBereichsGuid;
        /// <summary>
        /// Selected for import by default; changing it raises no PropertyChanged.
        /// </summary>
        private bool uebernehmen = true;

        /// <summary>
        /// Anlage starts as Keine, so ReadyToImport fails until an Anlage is chosen.
        /// </summary>
        public ImportWirtschaftsgut(AfaWirtschaftsgut wg, AccessWirtschaftgut awg, int zeitraum,
                                    AfaWgPositionCollection bestehendePositionen, Guid estBereichsGuid)
        {
            basisWg = wg;
            this.awg = awg;
            this.zeitraum = zeitraum;
            buchung = new AfaAccessFibuBuchung();
            anlage = Anlagen.Keine;
            position = new AfaWgPosition();
            estBereich = new AfaWgEstBereich();
            this.bestehendePositionen = bestehendePositionen;
            this.estBereichsGuid = estBereichsGuid;
        }

        public AfaWirtschaftsgut BasisWg
        {
            get { return basisWg; }
            set { basisWg = value; }
        }

        public AfaAccessFibuBuchung AnschaffungsBuchung { get { return buchung; } }

        public bool WgNummerUnique
        {
            get { return wgNummerUnique; }
            set
            {
                if (wgNummerUnique != value)
                {
                    wgNummerUnique = value;
                    OnPropertyChanged("WgNummerUnique");
                }
            }
        }

        /// <summary>
        /// Numbers of zero or below are reported as null, so an asset without a number shows as
        /// empty.
        /// </summary>
        public long? WgNummer
        {
            get
            {
                if (basisWg.Nummer > 0)
                    return basisWg.Nummer;

                return null;
            }
            // Ignores null, and raises a change only when the number differs;
            // NeueNummerUebernehmen is the only caller.
            private set
            {
                if (value == null) return;
                if (basisWg.Nummer != value)
                {
                    basisWg.Nummer = (long)value;
                    OnPropertyChanged("WgNummer");
                }
            }
        }

        public long NeueWgNummer
        {
            get { return neueWgNummer; }
        }

        public string WgBezeichung { get { return basisWg.Bezeichnung; } }
        /// <summary>
        /// DateTime.MinValue counts as not set and is returned as null; BeginnAbschreibung below
        /// uses the same rule.
        /// </summary>
        public DateTime? Anschaffungsdatum
        {
            get
            {
                if (basisWg.Anschaffungsdatum != DateTime.MinValue)
                    return basisWg.Anschaffungsdatum;

                return null;
            }
        }
        public DateTime? BeginnAbschreibung
        {
            get
            {
                if (basisWg.BeginnAbschreibung != DateTime.MinValue)
                    return basisWg.BeginnAbschreibung;

                return null;
            }
        }

        public int AfaMonate { get { return basisWg.AfaMonate; } }
        public long AfaCode { get { return awg.AfaCode; } }
        public long SafaCode { get { return awg.SafaCode; } }
        public int AccessKonto { get { return awg.Konto; } }
        public string AccessKontoBezeichnung { get { return awg.KontoBezeichnung; } }
        /// <summary>
        /// Only a booking of type Anschaffung reports its amount here; the Wertvorgabe booking that
        /// SetBuchung creates yields null.
        /// </summary>
        public decimal? AHK
        {
            get
            {
                if (buchung.AfaWgBuchungsart == AfaWgBuchungsart.Anschaffung)
                    return buchung.Betrag;
                else
                    return null;
            }
        }
        public decimal? Restbuchwert { get { return awg.Restbuchwert; } }
        public int Restnutzungsdauer { get { return awg.Restnutzungsdauer; } }

        /// <summary>
        /// SetPositionBereich runs before the notification, so listeners already see the new
        /// Position and EstBereich.
        /// </summary>
        public Anlagen Anlage
        {
            get { return anlage; }
            set
            {
                if (anlage != value)
                {
                    anlage = value;
                    SetPositionBereich();
                    OnPropertyChanged("Anlage");
                }
            }
        }

        public bool Uebernehmen
        {
            get { return uebernehmen; }
            set { uebernehmen = value; }
        }

        /// <summary>
        /// Writes straight onto basisWg and leaves afaGesetz unchanged.
        /// </summary>
        public AfaArt AfaArt
        {
            get { return basisWg.AfaArt; }
            set
            {
                if (basisWg.AfaArt != value)
                {
                    basisWg.AfaArt = value;
                    OnPropertyChanged("AfaArt");
                }
            }
        }

        public AfaGesetz AfaGesetz
        {
            get { return afaGesetz; }
            set
            {
                if (afaGesetz != value)
                {
                    afaGesetz = value;
                    OnPropertyChanged("AfaGesetz");
                }
            }
        }

        public string AfaGesetzString
        {
            get
            {
                if (afaGesetz != null)
                    return afaGesetz.Paragraph;
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// A value already set on the asset wins; otherwise it is derived from the AfA type's
        /// validity entry covering the acquisition date, using the EStG or HGB calculation
        /// depending on awg.IsEinkommensteuer. For example, an income-tax asset with ErstesJahr
        /// Unbekannt and a matching validity returns that validity's BerechnungEStG.ErstesJahr.
        /// Without a matching validity the result is Unbekannt.
        /// </summary>
        public AfaErstesJahr ErstesJahr
        {
            get
            {
                if (awg.IsEinkommensteuer)
                {
                    if (basisWg.ErstesJahr != AfaErstesJahr.Unbekannt)
                        return basisWg.ErstesJahr;

                    if (basisWg.AfaArt != null)
                    {
                        AfaArtGueltigkeit ag = GetGueltigkeit(basisWg);
                        if (ag != null)
                            return ag.BerechnungEStG.ErstesJahr;
                    }

                    return AfaErstesJahr.Unbekannt;
                }
                else
                {
                    if (basisWg.ErstesJahrHGB != AfaErstesJahr.Unbekannt)
                        return basisWg.ErstesJahrHGB;

                    if (basisWg.AfaArtHGB != null)
                    {
                        AfaArtGueltigkeit ag = GetGueltigkeit(basisWg);
                        if (ag != null)
                            return ag.BerechnungHGB.ErstesJahr;
                    }

                    return AfaErstesJahr.Unbekannt;
                }
            }
            // Writes ErstesJahr or ErstesJahrHGB depending on the tax flag, without raising
            // PropertyChanged.
            set
            {
                if (awg.IsEinkommensteuer)
                    basisWg.ErstesJahr = value;
                else
                    basisWg.ErstesJahrHGB = value;
            }
        }

        /// <summary>
        /// Both branches check the same basisWg.Erinnerungswert first; only the fallback differs,
        /// taking LetztesJahr from the EStG or the HGB calculation of the matching validity entry.
        /// </summary>
        public AfaErinnerungswert Erinnerungswert
        {
            get
            {
                if (awg.IsEinkommensteuer)
                {
                    if (basisWg.Erinnerungswert != AfaErinnerungswert.Unbekannt)
                        return basisWg.Erinnerungswert;

                    if (basisWg.AfaArt != null)
                    {
                        AfaArtGueltigkeit ag = GetGueltigkeit(basisWg);
                        if (ag != null)
                            return ag.BerechnungEStG.LetztesJahr;
                    }

                    return AfaErinnerungswert.Unbekannt;
                }
                else
                {
                    if (basisWg.Erinnerungswert != AfaErinnerungswert.Unbekannt)
                        return basisWg.Erinnerungswert;

                    if (basisWg.AfaArtHGB != null)
                    {
                        AfaArtGueltigkeit ag = GetGueltigkeit(basisWg);
                        if (ag != null)
                            return ag.BerechnungHGB.LetztesJahr;
                    }

                    return AfaErinnerungswert.Unbekannt;
                }
            }
            // Writes the single Erinnerungswert field whatever the tax flag.
            set
            {
                basisWg.Erinnerungswert = value;
            }
        }


        /// <summary>
        /// Reading this property has a side effect: it rebuilds fehlerString. Every check runs
        /// without stopping early, so the text lists all open problems. For example, a missing
        /// AfaArt usually also leaves ErstesJahr and Erinnerungswert Unbekannt, which gives three
        /// messages.
        /// </summary>
        public bool ReadyToImport
        {
            get
            {
                bool ok = true;
                fehlerString = String.Empty;

                if (KeinImportMoeglich)
                {
                    fehlerString += "Diesem Wirtschaftsgut wurde eine Afa-Art mit der falschen Einstellung für das erste Jahr zugewiesen.\n" +
                                 "(Statt Beginn Wirtschaftsjahr - Zeitanteilig)\n" +
                                 "Bitte legen Sie das Wirtschaftgut manuell an.\n\r";
                    ok = false;
                }

                if (!wgNummerUnique)
                {
                    fehlerString += "Die Nummer des Wirtschaftsgutes existiert bereits\n\r";
                    ok = false;
                }

                if (AfaArt == null)
                {
                    fehlerString += "Die AfA-Art wurde noch nicht festgelegt\n\r";
                    ok = false;
                }

                if (anlage == Anlagen.Keine)
                {
                    fehlerString += "Es wurde noch keine Anlage zugewiesen\n\r";
                    ok = false;
                }

                if (ErstesJahr == AfaErstesJahr.Unbekannt)
                {
                    fehlerString += "Es wurde noch keine Behandlung für das erste Jahr zugewiesen\n\r";
                    ok = false;
                }

                if (Erinnerungswert == AfaErinnerungswert.Unbekannt)
                {
                    fehlerString += "Der Erinnerungswert wurde noch nicht zugewiesen\n\r";
                    ok = false;
                }

                // Each message ends with a two-character separator, so cutting two characters
                // removes only the final one; for instance, when only the Anlage is missing, the
                // result is that single message with nothing after it. An empty text stays empty.
                if (fehlerString.Length > 2)
                    fehlerString = fehlerString.Substring(0, fehlerString.Length - 2);

                return ok;
            }
        }

        /// <summary>
        /// True only for a building AfA type whose validity entry says BeginnWirtschaftsjahr while
        /// the asset itself is set to ZeitanteiligHalbjarigSchlussbet. Because &amp;&amp;
        /// short-circuits, GetGueltigkeit is only called for building AfA types.
        /// </summary>
        public bool KeinImportMoeglich
        {
            get
            {
                if (basisWg.AfaArt != null)
                {
                    if (basisWg.AfaArt.GebaeudeAfa
                        && GetGueltigkeit(basisWg).BerechnungEStG.ErstesJahr == AfaErstesJahr.BeginnWirtschaftsjahr
                        && (basisWg.ErstesJahr == AfaErstesJahr.ZeitanteiligHalbjarigSchlussbet))
                            return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Only meaningful after ReadyToImport has been read.
        /// </summary>
        public string FehlerString
        {
            get
            {
                return fehlerString;
            }
        }

        public AfaWgPosition Position
        {
            get { return position; }
        }

        public AfaWgEstBereich EstBereich
        {
            get { return estBereich; }
        }

        public bool SchonUebernommen
        {
            get { return schonUebernommen; }
        }

        /// <summary>
        /// Searches each law's AfA types for one whose AlteAfaArtNr equals awg.AfaCode; an AfaCode
        /// of zero or below skips the search.
        /// </summary>
        internal void SetBasisWgAfaArt(Dictionary<long, AfaGesetz> afaGesetze, Dictionary<long, AccessAfaArt> accessAfaArten)
        {
            AccessAfaArt accessAfaArt = null;
            if (awg.AfaCode > 0)
            {
                //Afa-Art-Nummer und 
                //  Afa-Gesetze durchsuchen, 
                //  die entsprechende Afa-Art mit alter Nummer
                //  entsprechendes Gesetz zuweisen
                foreach (KeyValuePair<long, AfaGesetz> gesetzItem in afaGesetze)
                {
                    foreach (StichtagZuordnung<AfaArt> sz in gesetzItem.Value.GesetzAfaArten)
                    {
                        // On a match, the Access AfA type with the same number can preset
                        // Erinnerungswert: a Restbuchwert of 1 gives man1Eur and 0 gives man0Eur,
                        // while any other value leaves it unchanged. That preset stays even if the
                        // AfA type is cleared again below.
                        if (sz.Eigenschaft.AlteAfaArtNr == awg.AfaCode)
                        {
                            //ggf. die über Access überspielte AfA-Art lokalisieren
                            accessAfaArten.TryGetValue(sz.Eigenschaft.AlteAfaArtNr, out accessAfaArt);

                            //hat die Access-AfA-Art einen überspielten Restbuchwert und eines der beiden möglichen Gesetze, dann ergibt sich der Erinnerungswert
                            if (accessAfaArt != null)
                            {
                                if (accessAfaArt.Restbuchwert == 1)
                                {
                                    basisWg.Erinnerungswert = AfaErinnerungswert.man1Eur;
                                }
                                else if (accessAfaArt.Restbuchwert == 0)
                                {
                                    basisWg.Erinnerungswert = AfaErinnerungswert.man0Eur;
                                }
                            }

                            basisWg.AfaArt = sz.Eigenschaft;
                            afaGesetz = gesetzItem.Value;

                            // The type and law are kept only if a validity entry covers the
                            // acquisition date; otherwise both go back to null. Either way the
                            // break ends only this law's inner loop: the outer loop goes on, and a
                            // match in a later law replaces the earlier result.
                            if (GetGueltigkeit(basisWg) != null)
                                break;
                            else
                            {
                                basisWg.AfaArt = null;
                                afaGesetz = null;
                                break;
                            }
                        }
                    }
                }
            }

            // GWG types are forced to BeginnWirtschaftsjahr. This also applies when basisWg
            // already had a GWG type and the search was skipped.
            if (basisWg != null && basisWg.AfaArt != null && basisWg.AfaArt.IsGWG)
            {
                basisWg.ErstesJahr = AfaErstesJahr.BeginnWirtschaftsjahr;

            }
        }

        /// <summary>
        /// Expects basisWg.Anschaffungsdatum and AfaMonate to be set already. Example: Ahk 10000,
        /// Restbuchwert 4000, AfaMonate 60 and Restnutzungsdauer 24 give AfaKumuliert 6000 and
        /// AbgeschriebeneJahre 60 - 24 = 36.
        /// </summary>
        internal void SetBuchung()
        {
            buchung.Datum = new DateTime(zeitraum, 1, 1);
            // Only income-tax assets get a tax period number and a 100 percent EStG share.
            if (awg.IsEinkommensteuer)
            {
                buchung.EstZrNr = zeitraum;
                basisWg.EstAnteil = 100m;
            }

            // An acquisition year before the period marks the asset as already existing; the same
            // or a later year does not.
            if (basisWg.Anschaffungsdatum.Year < zeitraum)
                buchung.WgInVergangenheit = true;
            else
                buchung.WgInVergangenheit = false;
            buchung.Betrag = awg.Ahk;

            buchung.IsEinkommensteuer = awg.IsEinkommensteuer;
            buchung.AfaWgBuchungsart = AfaWgBuchungsart.Wertvorgabe;
            buchung.AfaKumuliert = awg.Ahk - awg.Restbuchwert;
            basisWg.EstBetrag = buchung.NettoBetrag;
            buchung.AbgeschriebeneJahre = basisWg.AfaMonate - awg.Restnutzungsdauer;
            buchung.Restnutzungsdauer = awg.Restnutzungsdauer;
        }

        /// <summary>
        /// Keine clears both references. The two Anlage N cases look up the single Anlage N
        /// position and create it in the shared collection if it is missing, so later imports reuse
        /// it. They then look up their tax area and add it to that position if it is absent.
        /// AnlageVV creates nothing.
        /// </summary>
        private void SetPositionBereich()
        {
            switch (anlage)
            {
                case Anlagen.Keine:
                    position = null;
                    estBereich = null;
                    break;
                case Anlagen.AnlageNSpfl:
                    //1. Position der Anlage N raussuchen - anlegen falls noch nicht vorhanden
                    AfaWgPosition posAnlageN = bestehendePositionen.FindPosition(AfaPositionenManager.AnlageNGuid);
                    if (posAnlageN == null)
                    {
                        posAnlageN = new AfaWgPosition();
                        posAnlageN.PosGuid = AfaPositionenManager.AnlageNGuid;
                        posAnlageN.Bezeichnung = "Anlage N";
                        posAnlageN.IsEinkommensteuer = true;
                        posAnlageN.MandantenNummer = basisWg.StammMandant.Nummer;
                        posAnlageN.MandantId = basisWg.StammMandant.Id;
                        posAnlageN.Sichtbar = true;
                        posAnlageN.SortierIndex = 0;
                        //Bereich für Steuerpflichtiger Anlegen
                        posAnlageN.AddAfaWgEstBereich(AfaPositionenManager.Steuerpflichtiger, "Steuerpflichtiger");
                        bestehendePositionen.Add(posAnlageN);
                    }
                    //2. Bereich für Steuerpflichtiger raussuchen - in Pos anlegen falls noch nicht vorhanden
                    AfaWgEstBereich estPosSteuerpflichtiger = bestehendePositionen.FindEStBereich(AfaPositionenManager.Steuerpflichtiger);
                    // When the position already existed with only the other area, this adds the
                    // missing area to it; for example, an Ehepartner import after a
                    // Steuerpflichtiger import adds the Ehepartner area.
                    if (estPosSteuerpflichtiger == null)
                    { 
                        estBereich = posAnlageN.AddAfaWgEstBereich(AfaPositionenManager.Steuerpflichtiger, "Steuerpflichtiger");
                    }
                    else
                        estBereich = estPosSteuerpflichtiger;

                    position = posAnlageN;
                    break;
                case Anlagen.AnlageNEp:
                    //1. Position der Anlage N raussuchen - anlegen falls noch nicht vorhanden
                    AfaWgPosition posAnlageNEp = bestehendePositionen.FindPosition(AfaPositionenManager.AnlageNGuid);
                    if (posAnlageNEp == null)
                    {
                        posAnlageNEp = new AfaWgPosition();
                        posAnlageNEp.PosGuid = AfaPositionenManager.AnlageNGuid;
                        posAnlageNEp.Bezeichnung = "Anlage N";
                        posAnlageNEp.IsEinkommensteuer = true;
                        posAnlageNEp.MandantenNummer = basisWg.StammMandant.Nummer;
                        posAnlageNEp.MandantId = basisWg.StammMandant.Id;
                        posAnlageNEp.Sichtbar = true;
                        posAnlageNEp.SortierIndex = 0;
                        //Bereich für Ehepartner Anlegen
                        posAnlageNEp.AddAfaWgEstBereich(AfaPositionenManager.Ehepartner, "Ehepartner");
                        bestehendePositionen.Add(posAnlageNEp);
                    }
                    //2. Bereich für Ehepartner raussuchen - in Pos anlegen falls noch nicht vorhanden
                    AfaWgEstBereich estPosEhepartner = bestehendePositionen.FindEStBereich(AfaPositionenManager.Ehepartner);
                    if (estPosEhepartner == null)
                    {
                        estBereich = posAnlageNEp.AddAfaWgEstBereich(AfaPositionenManager.Ehepartner, "Ehepartner");
                    }
                    else
                        estBereich = estPosEhepartner;

                    position = posAnlageNEp;
                    break;
                // Takes the first position with AnlageVVGuid and picks its area matching the
                // constructor's estBereichsGuid. If no area matches, only position changes and
                // estBereich keeps its previous value; if no such position exists, both keep their
                // previous values.
                case Anlagen.AnlageVV:
                    //es sollte eine Position mit dem Bereich vorhanden sein.
                    foreach (AfaWgPosition p in bestehendePositionen)
                    {
                        if (p.PosGuid.Equals(AfaPositionenManager.AnlageVVGuid))
                        {
                            position = p;
                            foreach (AfaWgEstBereich bereich in p.EStGBereiche)
                            {
                                if (bereich.EStPosGuid.Equals(estBereichsGuid))
                                {
                                    estBereich = bereich;
                                    return;
                                }
                            }
                            return;
                        };
                    }
                    break;
            }
        }

        /// <summary>
        /// Scans every non-deleted area of every income-tax position. The result is one more than
        /// the highest number among the non-deleted assets and the numbers passed in. Example: an
        /// existing maximum of 12 and a list of {13, 14} gives 15; an empty collection and an empty
        /// list give 1.
        /// </summary>
        public void CheckSchonUbernommenNeueWgNummer(List<long> schonUebernommeneWgNummern)
        {
            long letzteNummer = 0;
            foreach (WgPosition pos in bestehendePositionen)
            {
                if (pos.IsEinkommensteuer)
                {
                    if (pos.WgEstBereiche.Count > 0)
                    {
                        foreach (WgEstBereich estBereich in (System.Collections.Generic.IEnumerable<WgEstBereich>)pos.WgEstBereiche)
                        {
                            if (!estBereich.Geloescht)
                            {
                                if (estBereich.WgEstListe.Count > 0)
                                {
                                    foreach (Wirtschaftsgut wg in (System.Collections.Generic.IEnumerable<Wirtschaftsgut>)estBereich.WgEstListe)
                                    {
                                        // The flag is checked before the Geloescht test, so a
                                        // deleted asset imported from the Vorprogramm with the
                                        // same WgNummer still marks this record as already
                                        // imported.
                                        if (wg.AusVorprogramm && wg.VorprogrammWgNr > 0 && wg.VorprogrammWgNr == awg.WgNummer)
                                            schonUebernommen = true;
                                        if (!wg.Geloescht)
                                            if (wg.Nummer > letzteNummer)
                                                letzteNummer = wg.Nummer;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //zusätzlich noch die gerade neu übernommenen Nummern prüfen
            foreach (long nummer in schonUebernommeneWgNummern)
            {
                int anz = (int)nummer;
                if (anz >= letzteNummer)
                    letzteNummer = anz;
            }

            neueWgNummer = letzteNummer + 1;
        }

        /// <summary>
        /// Assigns the number worked out by CheckSchonUbernommenNeueWgNummer and returns it, so it
        /// can go into the list passed to later calls and is not handed out twice.
        /// </summary>
        public long NeueNummerUebernehmen()
        {
            WgNummer = neueWgNummer;
            return neueWgNummer;
        }

        /// <summary>
        /// Returns the first validity entry whose inclusive range contains the acquisition date, or
        /// null if none does. It requires wg.AfaArt to be non-null.
        /// </summary>
        private static AfaArtGueltigkeit GetGueltigkeit(Wirtschaftsgut wg)
        {
            foreach (StichtagZuordnung<AfaArtGueltigkeit> sz in wg.AfaArt.Gueltigkeiten)
            {
                if (sz.Eigenschaft.AfaArtGueltigVon <= wg.Anschaffungsdatum && sz.Eigenschaft.AfaArtGueltigBis >= wg.Anschaffungsdatum)
                {
                    return sz.Eigenschaft;
                }
            }
            return null;
        }

        #region PropertyChanged Event

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
