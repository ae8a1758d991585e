/*
 * Holds the settings of one signature connection: type, display names, PIN dialog text, URL, and
 * 32- and 64-bit DLL names. ToString shows "Name - Bezeichnung". CompareTo orders portals so that
 * entries whose Bezeichnung, or failing that Description, starts with "Mitgliedsausweis" come
 * first. The rest are ordered by Bezeichnung, then by Description, which gives a stable order when
 * a list of portals is sorted.
 */
using System;

namespace DrariRia
{
    public class SignaturPortal : IComparable<SignaturPortal>
    {
        private SignaturType signaturTyp;
        private string name;
        private string bezeichnung;
        private string pinDlgText;
        private string url;
        private string win32dll;
        private string win64dll;
        private string description;
        private string activeFilename;
        public override string ToString()
        {
            return string.Format("{0} - {1}", Name, Bezeichnung);
        }


        /// <summary>
        ///     Typ der Signaturanbindung
        /// </summary>
        public SignaturType SignaturTyp
        {
            get { return signaturTyp; }
            set { signaturTyp = value; }
        }

        /// <summary>
        ///     Name des Signaturportals
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        ///     Bezeichnung der Signatur
        /// </summary>
        public string Bezeichnung
        {
            get { return bezeichnung; }
            set { bezeichnung = value; }
        }

        /// <summary>
        ///     Dialogtext für die Eingabeaufforderung der Lese-PIN
        /// </summary>
        public string PinDlgText
        {
            get { return pinDlgText; }
            set { pinDlgText = value; }
        }

        /// <summary>
        ///     URL der Webserver-Anbindung (HTTP-Signatur)
        /// </summary>
        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        /// <summary>
        ///     Name der Win32-dll für die Anbindung (VALLALIA-Signatur | VALLALIA-UI)
        /// </summary>
        public string Win32dll
        {
            get { return win32dll; }
            set { win32dll = value; }
        }

        /// <summary>
        ///     Name der Win64-dll-Anbindung (VALLALIA-Signatur | VALLALIA-UI)
        /// </summary>
        public string Win64dll
        {
            get { return win64dll; }
            set { win64dll = value; }
        }

        /// <summary>
        ///     Beschreibende Information
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string ActiveFilename
        {
            get { return activeFilename; }
            set { activeFilename = value; }
        }

        public int CompareTo(SignaturPortal other)
        {
            // Checked before other, so an instance lacking Bezeichnung or Description always
            // reports 1 and sorts after other, even when other is incomplete too.
            if (this == null || Bezeichnung == null || Description == null)
            {
                return 1;
            }

            // A null other, or one missing either text, sorts after this instance.
            if (other == null || other.Bezeichnung == null || other.Description == null)
            {
                return -1;
            }

            // Equals is not overridden in this class, so this is reference identity. Distinct
            // portals with equal texts reach the final text comparison and get 0 there.
            if (Equals(other))
            {
                return 0;
            }

            // StartsWith(string) is case-sensitive and culture-sensitive. A "Mitgliedsausweis"
            // Bezeichnung wins over any other Bezeichnung, whatever the Descriptions are.
            if (Bezeichnung.StartsWith("Mitgliedsausweis") && !other.Bezeichnung.StartsWith("Mitgliedsausweis"))
            {
                return -1;
            }

            if (other.Bezeichnung.StartsWith("Mitgliedsausweis") && !Bezeichnung.StartsWith("Mitgliedsausweis"))
            {
                return 1;
            }

            // Reached only when both Bezeichnungen, or neither, have the prefix. The Description
            // prefix then decides.
            if (Description.StartsWith("Mitgliedsausweis") && !other.Description.StartsWith("Mitgliedsausweis"))
            {
                return -1;
            }

            if (other.Description.StartsWith("Mitgliedsausweis") && !Description.StartsWith("Mitgliedsausweis"))
            {
                return 1;
            }

            // The plain fallback order is Bezeichnung, then Description. For example, "A"/"x"
            // against "A"/"y" has equal Bezeichnungen, so "x" before "y" gives a negative result.
            if (!Bezeichnung.Equals(other.Bezeichnung))
            {
                return Bezeichnung.CompareTo(other.Bezeichnung);
            }
            return Description.CompareTo(other.Description);
        }
    }
}
