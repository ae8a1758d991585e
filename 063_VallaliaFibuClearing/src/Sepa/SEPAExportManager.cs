using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Vallalia.Fibu.Clearing.Sepa
{
    /// <summary>
    /// Prepares the movements of a SEPA export run (written from the callers in SEPAExport): sorts them, merges the
    /// movements of one personal account between the same two IBANs into one payment, and shows errors of a run.
    /// </summary>
    public class SEPAExportManager : IDisposable
    {
        private readonly IWin32Window owner;
        private readonly string vallaliaLw;

        public SEPAExportManager(IWin32Window owner, string vallaliaLw)
        {
            this.owner = owner;
            this.vallaliaLw = vallaliaLw;
        }

        /// <summary>
        /// Like DTAUSExport.SortierenUndZusammenfassen, by IBAN instead of bank code and account: movements lacking an IBAN get
        /// AngabenFehlen; a payment is kept when its amount has the sign of the run (negative when balances are settled,
        /// else positive), the movements of a group that is not kept get NegativerSaldo. Returns whether a payment is left.
        /// </summary>
        public bool SortierenUndZusammenfassen(ref List<ISEPABewegung> bewegungen, bool bewegungenEinzelnAusgeben, bool sortierenNotwendig,
            out List<ISEPABewegung> sortierteBewegungen, bool guthabenAbrechnen)
        {
            sortierteBewegungen = new List<ISEPABewegung>();
            if (sortierenNotwendig)
                bewegungen.Sort();

            var gruppen = new Dictionary<string, List<ISEPABewegung>>();
            var reihenfolge = new List<string>();
            foreach (ISEPABewegung bew in bewegungen)
            {
                if (string.IsNullOrEmpty(bew.Verwendungszweck))
                    bew.Verwendungszweck = "Re. " + bew.BelegNummer + " / " + bew.Zahlbetrag.ToString("#0.00");
                if (!string.IsNullOrEmpty(bew.ManuellerVerwendungszweck))
                    bew.Verwendungszweck = Kuerzen(bew.Verwendungszweck + " " + bew.ManuellerVerwendungszweck);

                if (string.IsNullOrEmpty(bew.AuftraggeberIBAN) || string.IsNullOrEmpty(bew.EmpfaengerIBAN))
                {
                    bew.Ergebnis = VerarbeitungsErgebnis.AngabenFehlen;
                    continue;
                }
                bew.Ergebnis = VerarbeitungsErgebnis.AngabenKorrekt;
                string key = bewegungenEinzelnAusgeben ? "#" + reihenfolge.Count : bew.PersonenKonto + "_" + bew.AuftraggeberIBAN + "_" + bew.EmpfaengerIBAN;
                if (!gruppen.TryGetValue(key, out List<ISEPABewegung> gruppe))
                {
                    gruppe = new List<ISEPABewegung>();
                    gruppen.Add(key, gruppe);
                    reihenfolge.Add(key);
                }
                gruppe.Add(bew);
            }

            foreach (string key in reihenfolge)
            {
                List<ISEPABewegung> gruppe = gruppen[key];
                SEPABewegung zahlung = Zusammenfassen(gruppe);
                bool behalten = guthabenAbrechnen ? zahlung.Zahlbetrag < 0 : zahlung.Zahlbetrag > 0;
                zahlung.Ergebnis = behalten ? VerarbeitungsErgebnis.OK : VerarbeitungsErgebnis.NegativerSaldo;
                foreach (ISEPABewegung bew in gruppe)
                {
                    bew.Ergebnis = zahlung.Ergebnis;
                    if (bew is SEPABewegung sepa)
                        sepa.Uebernommen = behalten;
                }
                if (behalten)
                    sortierteBewegungen.Add(zahlung);
            }
            return sortierteBewegungen.Count > 0;
        }

        /// <summary>
        /// One payment from the movements of a group: amounts added up, the parties and the mandate of the first, the latest
        /// document, the purpose texts joined (cut to SepaHelper.MaxVZLength), and the OPOS text "'beleg',zahlung,skonto,sts;..."
        /// for the booking.
        /// </summary>
        private static SEPABewegung Zusammenfassen(List<ISEPABewegung> gruppe)
        {
            ISEPABewegung erste = gruppe[0];
            var zahlung = new SEPABewegung
            {
                AuftraggeberBIC = erste.AuftraggeberBIC,
                AuftraggeberIBAN = erste.AuftraggeberIBAN,
                AuftraggeberName = erste.AuftraggeberName,
                AuftraggeberBlz = erste.AuftraggeberBlz,
                AuftraggeberKto = erste.AuftraggeberKto,
                EmpfaengerBIC = erste.EmpfaengerBIC,
                EmpfaengerIBAN = erste.EmpfaengerIBAN,
                EmpfaengerName = erste.EmpfaengerName,
                EmpfaengerBlz = erste.EmpfaengerBlz,
                EmpfaengerKto = erste.EmpfaengerKto,
                MandantsReferenz = erste.MandantsReferenz,
                DatumSignatur = erste.DatumSignatur,
                PersonenKonto = erste.PersonenKonto,
                Kennz13b = erste.Kennz13b,
                Kostenstelle = erste.Kostenstelle,
                Kostentraeger = erste.Kostentraeger,
                Schluessel = erste.Schluessel,
                SkontoStS = erste.SkontoStS,
                Steuerschl = erste.Steuerschl,
                Kundennummer = erste.Kundennummer,
                Verwendungszweck = string.Empty,
            };
            if (erste is SEPABewegung ersteSepa)
            {
                zahlung.SeqType = ersteSepa.SeqType;
                zahlung.DatumLastOderGutschrift = ersteSepa.DatumLastOderGutschrift;
                zahlung.Erfassungszeitraum = ersteSepa.Erfassungszeitraum;
            }
            foreach (ISEPABewegung bew in gruppe)
            {
                zahlung.Zahlbetrag += bew.Zahlbetrag;
                zahlung.Betrag += bew.Betrag;
                zahlung.Skontobetrag += bew.Skontobetrag;
                if (zahlung.BelegDatum <= bew.BelegDatum)
                {
                    zahlung.BelegDatum = bew.BelegDatum;
                    zahlung.BelegNummer = bew.BelegNummer;
                }
                zahlung.Verwendungszweck = Kuerzen((zahlung.Verwendungszweck + " " + bew.Verwendungszweck).Trim());
                if (!string.IsNullOrEmpty(zahlung.oposBuchungsText))
                    zahlung.oposBuchungsText += ";";
                zahlung.oposBuchungsText += (string.IsNullOrEmpty(bew.BelegNummer) ? "''" : "'" + bew.BelegNummer + "'") + ","
                                          + bew.Zahlbetrag.ToString("#0.00").Replace(",", ".") + ","
                                          + bew.Skontobetrag.ToString("#0.00").Replace(",", ".") + ","
                                          + bew.SkontoStS.ToString();
            }
            return zahlung;
        }

        private static string Kuerzen(string text) => text.Length > SepaHelper.MaxVZLength ? text.Substring(0, SepaHelper.MaxVZLength) : text;

        public void Dispose()
        {
        }

        /// <summary>
        /// An error of a run for one movement (or for the whole run when the movement is null).
        /// </summary>
        public class ShowErrorEventArgs : EventArgs
        {
            public ShowErrorEventArgs(uint mandantennummer, ISEPABewegung bewegung, string fehler)
            {
                Mandantennummer = mandantennummer;
                Bewegung = bewegung;
                Fehler = fehler;
            }

            public uint Mandantennummer { get; }
            public ISEPABewegung Bewegung { get; }
            public string Fehler { get; }

            public void ShowErrorDialog(IWin32Window owner)
            {
                string text = Fehler;
                if (Bewegung != null)
                    text = "Personenkonto " + Bewegung.PersonenKonto + ", " + Bewegung.EmpfaengerName + ":" + Environment.NewLine + text;
                MessageBox.Show(owner, text, "SEPA-Export Mandant " + Mandantennummer, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
