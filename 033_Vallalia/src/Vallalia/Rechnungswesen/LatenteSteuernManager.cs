using System;
using System.Linq;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Loads the deferred-tax data of a fiscal year (table latentesteuernbase) with its valuation differences. Written
    /// from its callers: 078 BausteinKuerzelAuswertung (the latent-tax placeholder) and 087 LatenteSteuernBuchenManager,
    /// which derives from it.
    /// </summary>
    public class LatenteSteuernManager : ManagerBase<LatenteSteuern>
    {
        public LatenteSteuernManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public LatenteSteuernManager(ManagerPool pool)
            : base(pool)
        {
        }

        public LatenteSteuernManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// The deferred taxes of <paramref name="wj"/>, null when none are saved. The accounts (the five booking accounts
        /// and those of the values) are taken from <paramref name="sachkonten"/>; an account not found there keeps its id only.
        /// </summary>
        public LatenteSteuern LoadLatenteSteuern(Wirtschaftsjahr wj, Sachkonten sachkonten)
        {
            if (wj == null) throw new ArgumentNullException(nameof(wj));

            LatenteSteuern ls = LoadWhere<LatenteSteuern>(false, "wirtschaftsjahrid = @WirtschaftsjahrId", wj.Id).Values
                .OrderBy(x => x.Id).FirstOrDefault();
            if (ls == null) return null;

            ls.BeginInit();
            ls.Wirtschaftsjahr = wj;
            if (sachkonten != null)
            {
                ls.KontoAktiv = sachkonten.FindKontoById(ls.KontoAktivId) ?? ls.KontoAktiv;
                ls.KontoPassiv = sachkonten.FindKontoById(ls.KontoPassivId) ?? ls.KontoPassiv;
                ls.KontoAufwand = sachkonten.FindKontoById(ls.KontoAufwandId) ?? ls.KontoAufwand;
                ls.KontoErtrag = sachkonten.FindKontoById(ls.KontoErtragId) ?? ls.KontoErtrag;
                ls.KontoRueckstellung = sachkonten.FindKontoById(ls.KontoRueckstellungId) ?? ls.KontoRueckstellung;
            }

            foreach (LatenteSteuernWert wert in GetManager<LatenteSteuernWerteManager>().LoadByLatenteSteuern(ls.Id))
            {
                wert.BeginInit();
                wert.LatenteSteuern = ls;
                Sachkonto konto = sachkonten?.FindKontoById(wert.KontoId);
                if (konto != null) wert.Konto = konto;
                wert.EndInit();
                wert.Changed = false;
                // guess: the values are keyed by their account (one valuation difference per account)
                ls.Werte[wert.KontoId] = wert;
            }
            ls.EndInit();
            ls.Changed = false;
            return ls;
        }
    }
}
