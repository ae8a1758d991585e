/*
 * Adviser record that keeps the companies it belongs to in an id-indexed company collection, plus
 * who created it and who last edited it. The public constructor turns each given Firma into an
 * active, unchanged link entry, adds it through AddFirma and sorts the result by company number.
 * The parameterless constructor only creates an empty collection. ZuletztBearbeitet builds a short
 * display text from the edit stamp, or from the creation stamp when there is no edit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Security;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Collections;

namespace DrariRia
{
    [Serializable]
    [DebuggerDisplay("{Beraternummer}; {Vorname} {Name}")]
    public class Beraterdaten : BeraterdatenBase
    {
        #region "Members"

        private readonly FirmaDatenCollection<BeraterFirmen> firmen;

        #endregion


        #region "Constructor"

        /// <summary>
        /// Marked obsolete as an error, so compiled code cannot call it directly; creation through
        /// reflection still works.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Nur interne Verwendnung.", true)]
        public Beraterdaten()
            : base()
        {
            firmen = new FirmaDatenCollection<BeraterFirmen>();
        }

        public Beraterdaten(IEnumerable<Firma> firmen)
        {
            if (firmen == null)
            {
                throw new ArgumentNullException("firmen");
            }

            this.firmen = new FirmaDatenCollection<BeraterFirmen>();
            // Each entry passes through the collection's insert rules. An entry whose FirmaId is 0
            // or already present throws ArgumentException and aborts the constructor.
            foreach (Firma firma in firmen)
            {
                AddFirma(new BeraterFirmen()
                {
                    Berater = this,
                    Firma = firma,
                    Aktiv = true,
                    Changed = false
                });
            }
            SortFirmen();
        }
        #endregion


        #region "Properties"


        /// <summary>
        /// Entspricht der Spalte IN_FIRMA in der Datenbank.
        /// </summary>
        [DisplayName("Firmenzugehörigkeit")]
        public FirmaDatenCollection<BeraterFirmen> Firmen { get { return firmen; } }


        /// <summary>
        /// Entspricht der Spalte ERST_SB_ID in der Datenbank
        /// </summary>
        public Sachbearbeiter ErstelltVonSachbearbeiter { get; internal set; }


        /// <summary>
        /// Entspricht der Spalte ZELBST_SB_ID in der Datenbank
        /// </summary>
        public Sachbearbeiter GeaendertVonSachbearbeiter { get; internal set; }


        public string ZuletztBearbeitet
        {
            get
            {
                // GeaendertAm at MinValue means there is no edit stamp, so the creation stamp is
                // shown instead. That is the initials, a dash and the time when a creator is
                // known, the bare time otherwise, and an empty string when no creation time is set
                // either.
                if (GeaendertAm == DateTime.MinValue)
                {
                    if (ErstelltVonSachbearbeiter != null)
                    {
                        // "HH" is the 24-hour clock, so 14:15 shows as 14:15.
                        return string.Format("{0} - {1:dd.MM.yyyy HH:mm}", ErstelltVonSachbearbeiter.Initialen, ErstelltAm);
                    }
                    else if (ErstelltAm == DateTime.MinValue)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return ErstelltAm.ToString("dd.MM.yyyy HH:mm");
                    }
                }
                else
                {
                    if (GeaendertVonSachbearbeiter != null)
                    {
                        return string.Format("{0} - {1:dd.MM.yyyy HH:mm}", GeaendertVonSachbearbeiter.Initialen, GeaendertAm);
                    }
                    else
                    {
                        return GeaendertAm.ToString("dd.MM.yyyy HH:mm");
                    }
                }
            }
        }


        #endregion


        protected internal void AddFirma(BeraterFirmen firmenDaten)
        {
            if(firmenDaten == null)
            {
                throw new ArgumentNullException("firmenDaten");
            }

            firmen.Add(firmenDaten);
        }

        protected internal bool ContainsFirma(long firmaId)
        {
            // Scans the list with a predicate instead of using the collection's id index; the
            // answer is the same, but it takes linear time.
            return firmen.Exists(bdfd => bdfd.FirmaId == firmaId);
        }

        protected internal void SortFirmen()
        {
            firmen.SortByFirmenNr();
        }
    }
}
