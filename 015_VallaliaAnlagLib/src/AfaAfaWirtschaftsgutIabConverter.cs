/*
 * Turns the temporary IAB assets of a position collection into saved AfaAfaWirtschaftsgutAfaIab
 * records and then removes those assets. ConvertIab only wraps an asset in a new record.
 */
using Vallalia.Common;

namespace Vallalia.Anlag.Lib
{
    public static class AfaAfaWirtschaftsgutIabConverter
    {
        public static AfaAfaWirtschaftsgutAfaIab ConvertIab(AfaWirtschaftsgut wirtschaftsgut)
        {
            return new AfaAfaWirtschaftsgutAfaIab(wirtschaftsgut);
        }

        public static bool ConvertIabs(ManagerPool pool, AfaWgPositionCollection positionen)
        {
            bool wgKonvertiert = false;

            foreach (AfaWirtschaftsgut iabwg in positionen.IabWirtschaftsgueter)
            {
                // Only temporary assets that have a matching account in positionen are converted;
                // the rest are skipped without notice.
                if(iabwg.IsTemporaeresWg)
                {
                    AfaWgKonto wgKonto = positionen.FindWirtschaftsgutKonto(iabwg.Id);

                    if(wgKonto != null)
                    {
                        AfaAfaWirtschaftsgutAfaIab wgIab = AfaAfaWirtschaftsgutIabConverter.ConvertIab(iabwg);

                        AfaAfaWirtschaftsgutIabManager wgIabMgr = pool.GetManager<AfaAfaWirtschaftsgutIabManager>();
                        AfaWirtschaftsgutManager mgr = pool.GetManager<AfaWirtschaftsgutManager>();

                        // Saving comes before RemoveWirtschaftsgut, so the record is already
                        // stored when the temporary asset is deleted. Its Changed flag is cleared
                        // once the save is done.
                        wgIabMgr.SaveWirtschaftsgutIab(wgIab, null, null);
                        wgIab.AfaIab.Changed = false;

                        mgr.RemoveWirtschaftsgut(wgKonto, iabwg);

                        wgKonvertiert = true;
                    }
                }
            }

            // True when at least one asset was converted.
            return wgKonvertiert;
        }
    }
}
