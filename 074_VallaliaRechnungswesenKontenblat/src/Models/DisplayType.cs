using System;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    /// <summary>
    /// One way to show an account sheet: which kinds of postings (Fibu, trade balance, tax balance) it
    /// lists, with its name for the selection and the print header.
    /// </summary>
    internal sealed class DisplayType
    {
        [Flags]
        public enum BuchungsTypen
        {
            Fibu = 1,
            HandelsBilanz = 2,
            SteuerBilanz = 4
        }

        // guess: the two numbers of KontoDisplayModel's list (Fibu 1/1, HB 0/3, HB incl. Fibu 3/3, SB 0/5,
        // SB incl. Fibu and HB 5/5) are taken as the posting kind the sheet hands on to the next sheet
        // (BuchungsArtNaus) and the posting kind it shows (BuchungsArt).
        public DisplayType(BuchungsTypen typen, long buchungsArtNaus, long buchungsArt, string name, string zusatz)
        {
            Typen = typen;
            BuchungsArtNaus = buchungsArtNaus;
            BuchungsArt = buchungsArt;
            Name = name;
            Zusatz = zusatz;
        }

        public BuchungsTypen Typen { get; }

        public long BuchungsArtNaus { get; }

        public long BuchungsArt { get; }

        public string Name { get; }

        public string Zusatz { get; }

        /// <summary>"Handelsbilanz incl. Fibuerfassungen", or only the name when there is no addition.</summary>
        public string PrintString => string.IsNullOrEmpty(Zusatz) ? Name : $"{Name} {Zusatz}";
    }
}
