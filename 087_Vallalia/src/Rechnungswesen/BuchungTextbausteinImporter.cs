/*
 * Copies a vb client's text blocks into the BuchungTextbaustein store of a client id and skips
 * those already imported. Existing blocks record the source Id in VbId; matching vb blocks are
 * dropped from the loaded list, and the rest are saved as new blocks with their codes translated
 * by ModifyVbTextbausteinText.
 */
using System;
using System.Collections.Generic;
using Vallalia.Stamm;

namespace Vallalia.Rechnungswesen
{
    public static class BuchungTextbausteinImporter
    {
        public static bool ImportMandant(string laufwerk, uint vbMandantNr, long pgMandantId)
        {
            if (string.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Laufwerk übergeben", nameof(laufwerk));
            if (vbMandantNr <= 0) throw new ArgumentException("Keine gültige MandantNr übergeben", nameof(vbMandantNr));
            if (pgMandantId <= 0) throw new ArgumentException("Keine gültige MandantId übergeben", nameof(pgMandantId));

            List<Textbaustein> vbTextbausteine = TextbausteinManager.LoadMandantTextbausteine(laufwerk, vbMandantNr);
            using (var man = new BuchungTextbausteinManager(laufwerk))
            {
                List<BuchungTextbaustein> pgTextbausteine = man.LoadBausteineMandant(pgMandantId);
                foreach (var pgBaustein in pgTextbausteine)
                {
                    // Blocks with VbId 0 did not come from an import and never suppress a vb
                    // block.
                    if (pgBaustein.VbId == 0) continue;
                    
                    var vbToRemove = vbTextbausteine.Find(x => x.Id == pgBaustein.VbId);
                    // Find returns the first match, so each existing block removes at most one vb
                    // entry.
                    if (vbToRemove != null) vbTextbausteine.Remove(vbToRemove);
                }

                foreach (var vbBaustein in vbTextbausteine)
                {
                    // Imported blocks always start with a gross amount of 0; begin, end and
                    // activation count come from the vb block.
                    BuchungTextbaustein pgBaustein = new BuchungTextbaustein
                    {
                        MandantId = pgMandantId,
                        VbId = vbBaustein.Id,
                        Beginn = vbBaustein.Beginn,
                        Ende = vbBaustein.Ende,
                        AnzahlAkt = vbBaustein.AnzahlAktivierungen,
                        Bausteintext = BalanceIndexeManager.ModifyVbTextbausteinText(vbBaustein.Text),
                        BetragBrutto = 0,
                        Suchname = vbBaustein.Suchname
                    };

                    man.SaveBaustein(pgBaustein);
                }
            }

            // The only return is true; failures reach the caller as exceptions from the loads or
            // saves.
            return true;
        }
    }
}
