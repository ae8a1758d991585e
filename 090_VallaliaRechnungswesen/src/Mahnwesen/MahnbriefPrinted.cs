/*
 * Holds the cached letter for one account and dunning level: its receipts, the editor text,
 * whether it must be recalculated, whether it failed to load and, after printing, the PDF bytes.
 * New entries start with ReCalc true, so the first display computes the letter.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.Mahnwesen
{
    internal class MahnbriefPrinted
    {
        #region Private Member
        private readonly MahnungKonto konto;
        private readonly int? mahnstufe;

        private readonly List<MahnungBeleg> belege;
        private string text;
        private bool isPrinted;
        private byte[] printedFile;
        private bool reCalc;
        private Guid guid;
        #endregion
        internal MahnbriefPrinted(MahnungKonto konto, int? mahnstufe)
        {
            this.konto = konto;
            this.mahnstufe = mahnstufe;
            guid = Guid.NewGuid();
            belege = new List<MahnungBeleg>();
            // Takes the receipts of the given level, or of all levels when mahnstufe is null, with
            // keys visited in ascending order. For example, levels {1: [a], 2: [b, c]} give [b, c]
            // for level 2 and [a, b, c] for null.
            SortedDictionary<int, List<MahnungBeleg>> belegeByStufe = konto.GetBelegeByStufe();
            foreach (int stufe in belegeByStufe.Keys)
            {
                if (mahnstufe == null || stufe == mahnstufe.Value)
                {
                    belege.AddRange(belegeByStufe[stufe]);
                }
            }
            reCalc = true;
        }

        #region "Public Property"
        public MahnungKonto Konto
        {
            get
            {
                return konto;
            }
        }

        public int? Mahnstufe
        {
            get
            {
                return mahnstufe;
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        public bool IsPrinted
        {
            get
            {
                return isPrinted;
            }
        }

        public bool ErrorOnDisplay
        {
            get;
            internal set;
        }
        public bool ReCalc
        {
            get
            {
                return reCalc;
            }
            set
            {
                if (reCalc != value)
                {
                    reCalc = value;
                    // Recalculating makes any printed copy stale, so the printed flag and PDF are
                    // dropped; setting the flag to false keeps them.
                    if (value == true)
                    {
                        isPrinted = false;
                        printedFile = null;
                    }
                }
            }
        }
        #endregion

        #region Public Methods
        public List<MahnungBeleg> Belege
        {
            get
            {
                return belege;
            }
        }

        public void SetPrinted(byte[] printedFileBytes)
        {
            // Null is rejected so that IsPrinted is never true without bytes.
            if (printedFileBytes == null)
            {
                throw new ArgumentNullException("printedFileBytes");
            }
            printedFile = printedFileBytes;
            isPrinted = true;
        }

        public byte[] GetPrintedFile()
        {
            // Only a printed letter has a file; otherwise this throws.
            if (!IsPrinted)
            {
                throw new InvalidOperationException("Brief wurde nicht gedruckt");
            }
            return printedFile;
        }
        #endregion
    }
}
