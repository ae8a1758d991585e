// Written for this build from its callers (the COM interface IComClearing, SEPAExport's check of the creditor identifier):
// the COM class of the clearing library.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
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
    }
}
