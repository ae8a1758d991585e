/*
 * Static print helpers shared by the print classes. They resolve the licensee name shown in report
 * headers, fill in document metadata, and provide a scratch folder named "Anlag" under the user's
 * temp path.
 */
using C1.C1Preview;
using Vallalia.Common;
using System.IO;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Hilfsmethoden für den Druck
    /// </summary>
    public static class PrintHelper
    {
        /// <summary>
        /// Liefert den Lizenznehmer zum Mandanten
        /// </summary>
        public static string GetLizenznehmer(string laufwerk, AfaMandant mandant)
        {
            // Licensee 1 is the default. The client's own index is used only when BasisMandant and
            // AfaAccessMandant are both set and the index lies in 1..anzahl. For example, with 3
            // licensees an index of 2 gives 2, while 0 or 5 falls back to 1.
            int anzahl = VallaliaLizenz.AnzahlLizenznehmer();
            short lznNr = 1;
            if (mandant.BasisMandant != null)
            {
                if (mandant.AfaAccessMandant != null && mandant.AfaAccessMandant.Mand.LizenznehmerIndex > 0 && mandant.AfaAccessMandant.Mand.LizenznehmerIndex <= anzahl)
                {
                    lznNr = mandant.AfaAccessMandant.Mand.LizenznehmerIndex;
                }
            }

            return VallaliaLizenz.Lizenznehmer(laufwerk, lznNr);
        }

        /// <summary>
        /// Setzt die DokumentInfos (Autor, Firma)
        /// </summary>
        public static void SetDocumentInfo(C1PrintDocument doc, string title)
        {
            // The title comes from the caller. Author, company, creator and producer always get
            // the same fixed string.
            doc.DocumentInfo.Title = title;
            doc.DocumentInfo.Author = "Musterfirma GmbH";
            doc.DocumentInfo.Company = "Musterfirma GmbH";
            doc.DocumentInfo.Creator = "Musterfirma GmbH";
            doc.DocumentInfo.Producer = "Musterfirma GmbH";
        }

        public static string GetTempAnlagPfad()
        {
            // Creates the folder only when it is missing and returns the same path either way.
            string anlagTemp = Path.Combine(Path.GetTempPath(), "Anlag");
            if (!Directory.Exists(anlagTemp))
            {
                Directory.CreateDirectory(anlagTemp);
            }

            return anlagTemp;
        }
    }
}
