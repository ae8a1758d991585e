// Derived from its callers (the COM interface IComClearing, SEPAExport's check of the creditor identifier):
// the COM class of the clearing library.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.C1Preview;
using C1.Win.C1Preview;
using Vallalia.Kanzlei.Portal;
using Vallalia.Fibu.Clearing.Sepa;

namespace Vallalia.Fibu.Clearing
{
    /// <summary>
    /// The clearing class COM clients create: IBAN and creditor identifier checks, IBAN calculation.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class Clearing : IComClearing
    {
        /// <summary>
        /// Program drive handed in by InitializeClearing; empty until then and after FreeClearing.
        /// </summary>
        public static string ProgramDrive { get; private set; } = string.Empty;

        bool IComClearing.CheckIban(string Iban) => IBANValidator.CheckIban(Iban);

        string IComClearing.CalculateIban(string Bankleitzahl, string ibanRegel, string Kontonummer, string Landeskuerzel)
            => IBANValidator.CalculateIBAN(Bankleitzahl, ibanRegel, Kontonummer, Landeskuerzel);

        bool IComClearing.CheckCreditorIdentifier(string CreditorIdentifier) => CheckCreditorIdentifier(CreditorIdentifier);

        /// <summary>
        /// Takes the program drive for the checks; false when that folder does not exist (guess: the drive is only kept).
        /// </summary>
        bool IComClearing.InitializeClearing(string ProgramDrive)
        {
            if (string.IsNullOrWhiteSpace(ProgramDrive) || !Directory.Exists(ProgramDrive))
                return false;
            Clearing.ProgramDrive = ProgramDrive;
            return true;
        }

        void IComClearing.FreeClearing()
        {
            ProgramDrive = string.Empty;
        }

        /// <summary>
        /// Checks a SEPA creditor identifier: country code, two check digits, three characters of business code
        /// (not part of the check) and the national identifier; the check digits are ISO 7064 MOD 97-10 over the
        /// national identifier followed by the country code and the check digits (letters as A = 10 ... Z = 35).
        /// </summary>
        public static bool CheckCreditorIdentifier(string creditorIdentifier)
        {
            if (string.IsNullOrWhiteSpace(creditorIdentifier))
                return false;
            string ci = new string(creditorIdentifier.Where(c => !char.IsWhiteSpace(c)).ToArray()).ToUpperInvariant();
            if (ci.Length < 8 || ci.Length > 35 || !char.IsLetter(ci[0]) || !char.IsLetter(ci[1]) || !char.IsDigit(ci[2]) || !char.IsDigit(ci[3]))
                return false;
            if (!ci.All(c => (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9')))
                return false;
            string rearranged = ci.Substring(7) + ci.Substring(0, 4);
            int rest = 0;
            foreach (char c in rearranged)
            {
                string digits = char.IsDigit(c) ? c.ToString() : (c - 'A' + 10).ToString();
                foreach (char d in digits)
                    rest = (rest * 10 + (d - '0')) % 97;
            }
            return rest == 1;
        }

        /// <summary>
        /// Appends one line to the booking log of an export run (buchlog.txt beside the export file).
        /// </summary>
        public static void AddBuchungsLog(string logDatei, string eintrag)
        {
            if (string.IsNullOrEmpty(logDatei))
                return;
            File.AppendAllText(logDatei, eintrag + Environment.NewLine);
        }

        /// <summary>
        /// Shows the journal and the accompanying sheet of an export in one preview window, one tab each; a null document is left out.
        /// </summary>
        public static void ShowCombinedDocs(IWin32Window owner, C1PrintDocument journal, C1PrintDocument begleitblatt)
        {
            var docs = new List<KeyValuePair<string, C1PrintDocument>>();
            if (journal != null)
                docs.Add(new KeyValuePair<string, C1PrintDocument>("Journal", journal));
            if (begleitblatt != null)
                docs.Add(new KeyValuePair<string, C1PrintDocument>("Begleitblatt", begleitblatt));
            if (docs.Count == 0)
                return;
            using (var form = new Form { Text = "Vorschau", Width = 900, Height = 700, StartPosition = FormStartPosition.CenterParent })
            {
                var tabs = new TabControl { Dock = DockStyle.Fill };
                foreach (var doc in docs)
                {
                    var page = new TabPage(doc.Key);
                    page.Controls.Add(new C1PrintPreviewControl { Dock = DockStyle.Fill, Document = doc.Value });
                    tabs.TabPages.Add(page);
                }
                form.Controls.Add(tabs);
                form.ShowDialog(owner);
            }
        }

        /// <summary>
        /// Attaches an export file to the client: with <paramref name="insPortal"/> it is uploaded to the client's portal
        /// under the given category. errorText is null on success, else the reason.
        /// </summary>
        /// <param name="anzeigename">guess: a name for the attachment; all callers pass null</param>
        /// <param name="anzeigen">guess: show the attachment afterwards; all callers pass false</param>
        /// <param name="callback">handed on by the SEPA protocol printers; all their callers pass null</param>
        public static void AddAnlageToFibuMandant(IWin32Window owner, string vallaliaLw, uint mandantenNummer, Vallalia.Stamm.Mandant mandant,
            DTSKategorie kategorie, string datei, string anzeigename, bool anzeigen, bool insPortal, IAnlageCallback callback, out string errorText)
        {
            errorText = null;
            if (!File.Exists(datei))
            {
                errorText = "Die Datei " + datei + " wurde nicht gefunden.";
                return;
            }
            if (!insPortal)
                return;
            if (mandant != null)
                Vallalia.Export.PortalUpload.UploadFiles(vallaliaLw, mandant, new List<string> { datei }, kategorie, out errorText);
            else
                Vallalia.Export.PortalUpload.UploadFiles(vallaliaLw, mandantenNummer, new List<string> { datei }, kategorie, out errorText);
        }
    }
}
