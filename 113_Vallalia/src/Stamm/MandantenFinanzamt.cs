/*
 * Holds one tax office entry of a client: the office number, the tax number registered there and
 * the kind of tax it concerns. These are set together through the constructor or one by one
 * through the properties. GetSteuerArtFromString turns the display text of a tax kind into the
 * matching MandantFinanzamtSteuerArt value, so text read from elsewhere can fill SteuerArt. The
 * class is marked serializable, so all three fields are carried along when an instance is
 * serialized.
 */
using System;

namespace Vallalia.Stamm
{
    [Serializable]
    public class MandantenFinanzamt
    {
        private uint finanzamtsNummer;

        /// <summary>
        /// Marked non-CLS-compliant because it exposes a uint, which CLS-compliant languages need
        /// not support.
        /// </summary>
        [System.CLSCompliant(false)]
        public uint FinanzamtsNummer
        {
            get { return finanzamtsNummer; }
            set { finanzamtsNummer = value; }
        }

        /// <summary>
        /// Starts as an empty string rather than null, though the setter and constructor still
        /// accept null.
        /// </summary>
        private string steuernummer = "";

        public string Steuernummer
        {
            get { return steuernummer; }
            set { steuernummer = value; }
        }

        private MandantFinanzamtSteuerArt steuerArt;

        public MandantFinanzamtSteuerArt SteuerArt
        {
            get { return steuerArt; }
            set { steuerArt = value; }
        }

        [System.CLSCompliant(false)]
        public MandantenFinanzamt(uint Finanzamtsnummer, string Steuernummer, MandantFinanzamtSteuerArt Steuerart)
        {
            finanzamtsNummer = Finanzamtsnummer;
            steuernummer = Steuernummer;
            steuerArt = Steuerart;
        }


        /// <summary>
        /// Compares the text against each known label, ignoring case under the current culture, and
        /// returns the first match; any other text, including null, yields Undefiniert. Labels must
        /// match in full: "lohnsteuer" gives Lohnsteuer, but "Lohnsteuer " with a trailing blank
        /// gives Undefiniert.
        /// </summary>
        public static MandantFinanzamtSteuerArt GetSteuerArtFromString(string Steuerart)
        {
            if (string.Compare(Steuerart, "Betriebssteuernummer", true) == 0)
            {
                return MandantFinanzamtSteuerArt.Betriebssteuernummer;
            }
            else if (string.Compare(Steuerart, "Umsatzsteuer", true) == 0)
            {
                return MandantFinanzamtSteuerArt.Umsatzsteuer;
            }
            else if (string.Compare(Steuerart, "Gewerbesteuer", true) == 0)
            {
                return MandantFinanzamtSteuerArt.Gewerbesteuer;
            }
            else if (string.Compare(Steuerart, "Körperschaftsteuer", true) == 0)
            {
                return MandantFinanzamtSteuerArt.Koerperschaftsteuer;
            }
            else if (string.Compare(Steuerart, "Einkommensteuer", true) == 0)
            {
                return MandantFinanzamtSteuerArt.Einkommensteuer;
            }
            else if (string.Compare(Steuerart, "Einkommensteuer (Ehegatte)", true) == 0)
            {
                return MandantFinanzamtSteuerArt.Einkommensteuer_Ehegatte;
            }
            else if (string.Compare(Steuerart, "Einheit.und ges. Feststellung", true) == 0)
            {
                return MandantFinanzamtSteuerArt.Einheit_und_ges_Feststellung;
            }
            else if (string.Compare(Steuerart, "Vermögensteuer", true) == 0)
            {
                return MandantFinanzamtSteuerArt.Vermoegensteuer;
            }
            else if (string.Compare(Steuerart, "Grund-/Gewerbesteuer", true) == 0)
            {
                return MandantFinanzamtSteuerArt.Grund_Gewerbesteuer;
            }
            else if (string.Compare(Steuerart, "Lohnsteuer", true) == 0)
            {
                return MandantFinanzamtSteuerArt.Lohnsteuer;
            }
            else if (string.Compare(Steuerart, "Erbschafts-/Schenkungssteuer", true) == 0)
            {
                return MandantFinanzamtSteuerArt.Erbschafts_Schenkungssteuer;
            }
            else
            {
                // Reached for empty input and for any label not listed above.
                return MandantFinanzamtSteuerArt.Undefiniert;
            }

        }
    }
}
