using System;
using Vallalia.Interop.Fibu;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Klasse BuchenInstanzCreator
    /// </summary>
    internal static class BuchenInstanzCreator
    {
        /// <summary>
        /// Erstellt eine neue Instanz der BuchenExtern Klasse, welche dann die ganzen Sachkonten, Archivkonten und Fibu-Buchungssätze beinhaltet
        /// </summary>
        /// <param name="pool">ManagerPool der AfA, hier sind die SQL-Verbindungsdatein enthalten</param>
        /// <param name="ba">Referenz auf die Buchungsart</param>
        /// <param name="buchen">Referenz auf die BuchenExtern Instanz</param>
        /// <param name="herkunft">Die aktuelle Buchungsart enum</param>
        /// <param name="buchungsZrNr">Nummer des zu ladenden Buchungszeitraumes</param>
        /// <param name="zrNr">Nummer des aktuell geladenen Geschäftsjahreszeitraumes</param>
        internal static void CreateBuchenInstanz(ManagerPool pool, ref short ba, ref BuchenExtern buchen, Buchungsarten herkunft, int buchungsZrNr, ref int zrNr, AfaMandant afaMandant)
        {
            // Only afaMandant is checked. A null pool reaches pool.Laufwerk only when a new
            // session has to be opened.
            if (afaMandant == null)
            {
                throw new ArgumentNullException("afaMandant");
            }
            // Posting types not listed here leave ba, zrNr and buchen unchanged.
            switch (herkunft)
            {
                // Bei der normalen AfA Buchungsart MUSS IMMER (auch bei BILMOG und BILMOR) die BA 1 verwendet werden !!!
                // Keine andere Verwendung ist gewünscht !!!
                case Buchungsarten.Auto:
                case Buchungsarten.BE:
                case Buchungsarten.AuthAP:
                case Buchungsarten.Vollbuchfuehrung:
                case Buchungsarten.Abschreibung:
                    // The condition reduces to "none open, other type or other period". A session is
                    // opened when none is open and reopened when the posting type or the period
                    // changes; otherwise the open instance is reused as it is.
                    if (buchen == null || ba != 1 || (ba == 1 && zrNr != buchungsZrNr))
                    {
                        ba = 1;
                        zrNr = buchungsZrNr;
                        // The previous session is disposed before it is replaced, so at most one
                        // session per caller reference is open at a time.
                        if (buchen != null)
                        {
                            buchen.Dispose();
                        }
                        // The new session is bound to the client number, the posting type and the
                        // period. ba and zrNr are written back through ref so the next call can
                        // tell whether this session still fits.
                        buchen = new BuchenExtern(pool.Laufwerk, afaMandant.AfaAccessMandant.MandNummer, ba, zrNr);
                    }
                    break;
                case Buchungsarten.AfaArchivBuchungsart:
                case Buchungsarten.Ergaenzung:
                    if (buchen == null || ba != 4 || (ba == 4 && zrNr != buchungsZrNr))
                    {
                        ba = 4;
                        zrNr = buchungsZrNr;
                        if (buchen != null)
                        {
                            buchen.Dispose();
                        }
                        buchen = new BuchenExtern(pool.Laufwerk, afaMandant.AfaAccessMandant.MandNummer, ba, zrNr);
                    }
                    break;
                case Buchungsarten.AfaJvzBuchungsart:
                case Buchungsarten.Manuell:
                case Buchungsarten.AuthCP1:
                case Buchungsarten.Korrektur:
                    if (buchen == null || ba != 3 || (ba == 3 && zrNr != buchungsZrNr))
                    {
                        ba = 3;
                        zrNr = buchungsZrNr;
                        if (buchen != null)
                        {
                            buchen.Dispose();
                        }
                        buchen = new BuchenExtern(pool.Laufwerk, afaMandant.AfaAccessMandant.MandNummer, ba, zrNr);
                    }
                    break;
                case Buchungsarten.AfaArchivJvzBuchungsart:
                case Buchungsarten.Automatisch:
                case Buchungsarten.GasCP2:
                case Buchungsarten.Bilanz:
                    if (buchen == null || ba != 5 || (ba == 5 && zrNr != buchungsZrNr))
                    {
                        // In the archive year-end accrual case, session type 3 is used instead of
                        // 5 when the current depreciation period exists and is not flagged
                        // IsBilmog. Type 5 is used when the period is flagged, and also when no
                        // current period is set. The type check in the condition above compares
                        // against 5, not against the type actually chosen here.
                        if (afaMandant.AktuellerAfaZeitraum != null && afaMandant.AktuellerAfaZeitraum.IsBilmog == false)
                        {
                            ba = 3;
                        }
                        else
                        {
                            ba = 5;
                        }
                        zrNr = buchungsZrNr;
                        if (buchen != null)
                        {
                            buchen.Dispose();
                        }
                        buchen = new BuchenExtern(pool.Laufwerk, afaMandant.AfaAccessMandant.MandNummer, ba, zrNr);
                    }
                    break;
            }
        }
    }
}
