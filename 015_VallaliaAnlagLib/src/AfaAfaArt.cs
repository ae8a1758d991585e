/*
 * Extends an AfA type with lookups over its Gueltigkeiten entries, one by day and one by latest
 * end.
 */
using System;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AfaAfaArt : Rechnungswesen.AfaArt
    {

        #region Properties
        public AfaAfaArt()
        {
        }

        /// <summary>
        /// True when the inherited TimeStamp, which the owning law pushes onto its types, falls
        /// inside any validity window.
        /// </summary>
        public bool IsGueltig
        {
            get
            {
                return FindGueltigkeit(TimeStamp) != null;
            }
        }

        #endregion
        #region Methodes
        /// <summary>
        /// Returns the first entry, in list order, whose window contains datum with both bounds
        /// inclusive and compared by day, or null if none does.
        /// </summary>
        public Rechnungswesen.AfaArtGueltigkeit FindGueltigkeit(System.DateTime datum)
        {

            Rechnungswesen.AfaArtGueltigkeit akt = null;

            foreach (var stig in Gueltigkeiten)
            {
                if (stig.Eigenschaft.AfaArtGueltigVon.Date <= datum.Date)
                    if (datum.Date <= stig.Eigenschaft.AfaArtGueltigBis.Date)
                    {
                        akt = stig.Eigenschaft;
                        break;
                    }
            }
            return akt;
        }

        /// <summary>
        /// Ignores dt and returns the entry with the latest AfaArtGueltigBis. A single entry is
        /// returned as is, ties keep the earlier entry, and an empty list gives null.
        /// </summary>
        public Rechnungswesen.AfaArtGueltigkeit GetLastGueltigkeit(DateTime dt)
        {
            var end = DateTime.MinValue;
            Rechnungswesen.AfaArtGueltigkeit gueltigkeit = null;
            if (this.Gueltigkeiten.Count == 1)
            {
                gueltigkeit = this.Gueltigkeiten[0].Eigenschaft;
            }
            else
            {
                foreach (var item in Gueltigkeiten)
                {
                    if (item.Eigenschaft.AfaArtGueltigBis > end)
                    {
                        end = item.Eigenschaft.AfaArtGueltigBis;
                        gueltigkeit = item.Eigenschaft;
                    }
                }
            }
            return gueltigkeit;
        }

        #endregion
    }
}
