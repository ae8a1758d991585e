/*
 * Builds import records for assets read from an Access source. It fills each record's base asset
 * from the source fields and skips records already taken over. Each asset number is checked
 * against the pool's database before anything else is filled in.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Anlag.Lib
{
    public static class WirtschaftsgutConverter
    {
        #region public methode

        /// <summary>
        /// Returns an empty list when positionen is null; otherwise it returns one record per
        /// source asset not yet imported, in source order. mandNr is used only for the number
        /// check.
        /// </summary>
        public static List<ImportWirtschaftsgut> ConvertAccessWgToImportWg(ManagerPool pool, List<AccessWirtschaftgut> accessWgs, Dictionary<long, Rechnungswesen.AfaGesetz> afaGesetze, Dictionary<long, AccessAfaArt> accessAfaArten, AfaWgPositionCollection positionen, long mandNr, int zeitraum, Guid estbereichsGuid)
        {
            var importwg = new List<ImportWirtschaftsgut>();
            ImportWirtschaftsgut iwg = null;
            if (positionen == null)
                return importwg;
            foreach (var acccessWg in accessWgs)
            {
                iwg = new ImportWirtschaftsgut(new AfaWirtschaftsgut(), acccessWg, zeitraum, positionen, estbereichsGuid);
                iwg.BasisWg.Nummer = acccessWg.WgNummer;
                // When the check reports the number as not unique,
                // CheckSchonUbernommenNeueWgNummer runs and may mark the record SchonUebernommen.
                iwg.WgNummerUnique = !SqlStatementManager.CheckExistingWgNummer(pool.Laufwerk, pool.Connection, mandNr, acccessWg.WgNummer, acccessWg.IsEinkommensteuer);
                if (!iwg.WgNummerUnique)
                    iwg.CheckSchonUbernommenNeueWgNummer(new List<long>());
                // Records already taken over are dropped before any field is copied.
                if (iwg.SchonUebernommen)
                    continue;
                iwg.BasisWg.AfaMonate = acccessWg.MonateAfa;
                iwg.BasisWg.Anschaffungsdatum = acccessWg.AnschaffungsDatum;
                iwg.BasisWg.BeginnAbschreibung = acccessWg.BeginnAbschreibung;
                iwg.BasisWg.Bezeichnung = acccessWg.WgBezeichnung;
                // Erinnerungswert is always NichtAbschreiben. The first-year rule is cast directly
                // from RegelJahr1, so its numbers must match AfaErstesJahr values.
                iwg.BasisWg.Erinnerungswert = AfaErinnerungswert.NichtAbschreiben;
                iwg.BasisWg.ErstesJahr = (AfaErstesJahr)acccessWg.RegelJahr1;
                iwg.BasisWg.IsEinkommensteuer = acccessWg.IsEinkommensteuer;
                iwg.SetBasisWgAfaArt(afaGesetze, accessAfaArten);
                iwg.BasisWg.AusVorprogramm = true;
                iwg.BasisWg.VorprogrammWgNr = acccessWg.WgNummer;
                // The acquisition booking type is set to VorprogrammJahr1 before SetBuchung runs,
                // after all base fields have been filled.
                iwg.BasisWg.AnschaffungsbuchungSb.AfaBuchungsart = Rechnungswesen.AfaWgBuchungsart.VorprogrammJahr1;
                iwg.SetBuchung();
                importwg.Add(iwg);
            }
            return importwg;
        }
        #endregion
    }
}
