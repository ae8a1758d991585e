/*
 * Represents one posting as a read-only value. The constructor stores its inputs, decodes the
 * erfNrFibu text into erfNr, zrNr and buchungsart, and turns bKey into an AfaWgBuchungsart. No
 * property has a setter, so the decoded values are fixed at construction. Bad input surfaces as an
 * exception from the constructor: an empty erfNrFibu throws ArgumentException, and an unknown bKey
 * throws Exception.
 */
using System;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AfaAccessAfaBuchung
    {
        private long wgNummer;
        private DateTime buchungsdatum;
        private long konto;
        private long gKonto;
        private string erfNrFibu;
        private string buchungstext;
        private int bKey;
        private decimal betragEuro;
        private long erfNr;        // Abteilungsnummer
        private int zrNr;          // Zahlungsreihe
        private Buchungsarten buchungsart;
        private AfaWgBuchungsart buchungsCode;
        private long erfNrAfa;     // Abteilungsnummer
        
        /// <summary>
        /// The int erfNrAfa is widened to long when it is stored.
        /// </summary>
        public AfaAccessAfaBuchung(long wgNummer, DateTime buchungsdatum, long konto, long gkonto, string erfNrFibu, string buchungstext
                                  , int bkey, decimal bBetragEuro, int erfNrAfa)
        {
            // Null and empty are rejected here. "0" passes, and decoding then leaves erfNr, zrNr
            // and buchungsart at their defaults.
            if (string.IsNullOrEmpty(erfNrFibu))
            {
                throw new ArgumentException("Parameter erfNrFibu ungültig");
            }
            else
            {
                this.wgNummer = wgNummer;
                this.buchungsdatum = buchungsdatum;
                this.konto = konto;
                this.gKonto = gkonto;
                this.buchungstext = buchungstext;
                this.bKey = bkey;
                this.betragEuro = bBetragEuro;
                this.erfNrAfa = erfNrAfa;                
                this.erfNrFibu = erfNrFibu;
                // These fields have no other setter, so this call is the only place erfNr, zrNr
                // and buchungsart get their values.
                this.SplitErfNrFibu(this.erfNrFibu);
                // Has to run after betragEuro and erfNrAfa are assigned, because case 0 of the
                // conversion reads both fields.
                this.buchungsCode = ConvertToAfaWgBuchungsart(bKey);
            }
        }

        public long WgNummer
        {
            get { return this.wgNummer; }
        }

        public DateTime Buchungsdatum
        {
            get { return this.buchungsdatum; }
        }

        public long Konto
        {
            get { return this.konto; }
        }

        public long Gkonto
        {
            get { return this.gKonto; }
        }

        public string ErfNrFibu
        {
            get { return this.erfNrFibu; }
        }

        public string Buchungstext
        {
            get { return this.buchungstext; }
        }

        public int Bkey
        {
            get { return this.bKey; }
        }

        public decimal BetragEuro
        {
            get { return this.betragEuro; }
        }
        
        public long ErfNr
        {
            get { return this.erfNr; }
        }

        public int ZrNummer
        {
            get { return this.zrNr; }
        }

        public Buchungsarten Buchungsart
        {
           get { return this.buchungsart; } 
        }
        /// <summary>
        /// Turns buchungsart into a number: Zahlungsreihe 1, Handelsbilanz 3, Erfassung 4,
        /// Uebergabeprotokoll 5, anything else 0. Decoding never sets Erfassung, so 4 only appears
        /// if buchungsart gets that value another way.
        /// </summary>
        public int BuchArt 
        {
            get { switch (this.buchungsart)
            {
                case Buchungsarten.Zahlungsreihe :      return 1;
                case Buchungsarten.Erfassung :          return 4;
                case Buchungsarten.Handelsbilanz :    return 3;
                case Buchungsarten.Uebergabeprotokoll : return 5;
                default :                               return 0;
            }
        }

        }
        public AfaWgBuchungsart AfaBuchungsArt
        {
            get { return this.buchungsCode; }
        }

        public long ErfNrAfa
        {
            get { return this.erfNrAfa; }
        }

        /// <summary>
        /// Reads the text before the comma as erfNr and the two digits after it as zrNr. A
        /// four-digit tail also picks the posting kind, e.g. "7,0503" gives erfNr 7, zrNr 5 and
        /// Uebergabeprotokoll.
        /// </summary>
        private void SplitErfNrFibu(string erfNrFibu)
        {
            string mandant = string.Empty;
            string kom = string.Empty;
            string zrNr = string.Empty;
            int iDummyindex = 0;
            int iDummyKommaPos = 0;

            // erfnrdummy  pos,zr
            // 1,123       11  -> Buchungsart Zahlungsreihe
            // 1,12343     15  -> Buchungsart Erfassung

            // Ohne Buchugsart  zb : EinAfa , Reinvestitionsrücklage, Sonderpbschreibung usw.
            // Erfassungsnummer größer als 0


            if (erfNrFibu == "0" || String.IsNullOrEmpty(erfNrFibu))
            {
                // nicht setzen --> bleibt "0" oder Default leer
            }
            else
            {

                // Without a comma the whole string is the number and IndexOf returns -1; then
                // only erfNr is set.
                iDummyKommaPos = erfNrFibu.IndexOf(",");
                // A comma at position 0 fails this test, so ",12" parses the whole string, which
                // sets erfNr to 0, and then continues with zrNr 12.
                if (iDummyKommaPos > 0)
                {
                    mandant = erfNrFibu.Substring(0, iDummyKommaPos);
                }
                else
                {
                    mandant = erfNrFibu;
                }
                // TryParse sets erfNr to 0 when the text is not a number; no exception is raised.
                long.TryParse(mandant, out this.erfNr);
                if (iDummyKommaPos < 0)
                {
                    return;
                }

                // dezimalstellen MandantNummer in Feld "Komunituerzeichenfeld" 
                kom = erfNrFibu.Substring(erfNrFibu.IndexOf(",") + 1); // zr nummer + ggf. buchungsart die in der fibu benutzt wird.

                // wenn de Kommastelle 1 kommt wurde nur die Abteilungsnummer gebraucht und das komt aus secundäre Abteilungen in der Fibu.
                if (kom.Length == 1)
                {
                    return;
                }

                // At this point kom has at least two characters, so taking two characters is in
                // range. In "7,5" kom has one character, the method returned above, and zrNr stays
                // 0.
                int.TryParse(erfNrFibu.Substring(erfNrFibu.IndexOf(",") + 1, 2), out this.zrNr);
                // Two digits mean Zahlungsreihe. Three digits, as in "1,123", or five or more set
                // zrNr (12 here) but leave buchungsart at its default.
                if (kom.Length == 2)
                {
                    this.buchungsart = Buchungsarten.Zahlungsreihe; // assume 
                }
                else if (kom.Length == 4)
                {

                    // The last two digits choose the kind: 1 gives Handelsbilanz and 3 gives
                    // Uebergabeprotokoll, while any other value, e.g. "7,0502", leaves buchungsart
                    // unchanged.
                    kom = kom.Substring(2);
                    int.TryParse(kom, out iDummyindex);
                    if (iDummyindex == 1)
                        this.buchungsart = Buchungsarten.Handelsbilanz;
                    if (iDummyindex == 3)
                        this.buchungsart = Buchungsarten.Uebergabeprotokoll;

                }
            }

        }

        /// <summary>
        /// Turns the numeric key into an AfaWgBuchungsart and throws for keys not listed, e.g. 3 or
        /// 7.
        /// </summary>
        private AfaWgBuchungsart ConvertToAfaWgBuchungsart(int bKey)
        { 
            switch (bKey)
            {
                case 0:
                    // Key 0 depends on erfNrAfa. A value of 0 or 1 gives AfaHR. Above 1, the sign
                    // of the amount decides, e.g. erfNrAfa 2 with -10 gives AfaSr_neg. A negative
                    // erfNrAfa throws.
                    if(this.erfNrAfa == 1 || this.erfNrAfa == 0 )
                        return AfaWgBuchungsart.AfaHR;
                    else if (this.erfNrAfa > 1 )
                    {
                        if (this.betragEuro < 0)
                            return AfaWgBuchungsart.AfaSr_neg;  
                        else
                            return AfaWgBuchungsart.AfaSR; 
                    } else
                        throw new Exception(string.Format("Unbekannter Buchungscode {0}", bKey));
                               
                // Keys 1 and 11 both give Afa2Post.
                case 1:
                case 11:
                    return AfaWgBuchungsart.Afa2Post;
                    
                case 2:
                    return AfaWgBuchungsart.Afa_UmbuchungAfaImVj;
                    
                case 4:
                    return AfaWgBuchungsart.ZugangSonderposten;

                case 6:
                    return AfaWgBuchungsart.UmbuchungSR;
                    
                case 5:
                    return AfaWgBuchungsart.EinAfa;
                    
                case 31:
                    return AfaWgBuchungsart.UmbuchungHR;
                    
                default:
                    throw new Exception(string.Format("Unbekannter Buchungscode {0}", bKey));  
            }
        }
    }
}
