using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Rechnungswesen;

namespace DrariRia
{
    public partial class WirtschaftsjahrManager
    {
        /// <summary>
        /// Loads the accounts the fiscal years refer to (collective debtor and creditor accounts, exchange gain and loss accounts,
        /// the bonus accounts) in one query; references already loaded are loaded again only with <paramref name="reload"/>
        /// (caller: EditMandantControl).
        /// </summary>
        public void LoadReferencedKonten(IEnumerable<Wirtschaftsjahr> wirtschaftsjahre, bool reload)
        {
            if (wirtschaftsjahre == null)
                throw new ArgumentNullException(nameof(wirtschaftsjahre));
            var refs = new List<(Func<Wirtschaftsjahr, bool> loaded, Func<Wirtschaftsjahr, long> id, Action<Wirtschaftsjahr, Sachkonto> set)>
            {
                (wj => wj.SammelDebitorenLoaded, wj => wj.SammelDebitorenId, (wj, k) => { wj.SetSammelDebitoren(k, false); wj.SammelDebitorenLoaded = true; }),
                (wj => wj.SammelKreditorenLoaded, wj => wj.SammelKreditorenId, (wj, k) => { wj.SetSammelKreditoren(k, false); wj.SammelKreditorenLoaded = true; }),
                (wj => wj.FWKontoKursgewinnLoaded, wj => wj.FWKontoKursgewinnId, (wj, k) => { wj.SetFWKontoKursgewinn(k, false); wj.FWKontoKursgewinnLoaded = true; }),
                (wj => wj.FWKontoKursverlustLoaded, wj => wj.FWKontoKursverlustId, (wj, k) => { wj.SetFWKontoKursverlust(k, false); wj.FWKontoKursverlustLoaded = true; }),
                (wj => wj.TantiemeKontoAufwandLoaded, wj => wj.TantiemeKontoAufwandId, (wj, k) => { wj.SetTantiemeKontoAufwand(k, false); wj.TantiemeKontoAufwandLoaded = true; }),
                (wj => wj.TantiemeKontoForderungLoaded, wj => wj.TantiemeKontoForderungId, (wj, k) => { wj.SetTantiemeKontoForderung(k, false); wj.TantiemeKontoForderungLoaded = true; }),
                (wj => wj.TantiemeKontoRueckstellungLoaded, wj => wj.TantiemeKontoRueckstellungId, (wj, k) => { wj.SetTantiemeKontoRueckstellung(k, false); wj.TantiemeKontoRueckstellungLoaded = true; }),
            };
            List<Wirtschaftsjahr> list = wirtschaftsjahre.Where(wj => wj != null).ToList();
            var offen = list.SelectMany(wj => refs.Where(r => reload || !r.loaded(wj)).Select(r => (wj, r))).ToList();
            Dictionary<long, Sachkonto> konten = GetManager<SachkontenManager>().LoadSachkonten(offen.Select(x => x.r.id(x.wj)).Where(id => id != 0).Distinct());
            foreach (var (wj, r) in offen)
            {
                long id = r.id(wj);
                // An account that is no longer there is left unset, so the year keeps its stored Id.
                konten.TryGetValue(id, out Sachkonto konto);
                if (konto != null || id == 0)
                    r.set(wj, konto);
            }
        }

        /// <summary>
        /// Loads the tax keys the fiscal years refer to (those of the debtors and of the creditors); references already loaded
        /// are loaded again only with <paramref name="reload"/> (caller: EditMandantControl).
        /// </summary>
        public void LoadReferencedSteuerschluessel(IEnumerable<Wirtschaftsjahr> wirtschaftsjahre, bool reload)
        {
            if (wirtschaftsjahre == null)
                throw new ArgumentNullException(nameof(wirtschaftsjahre));
            List<Wirtschaftsjahr> list = wirtschaftsjahre.Where(wj => wj != null).ToList();
            var ids = list.SelectMany(wj => new[]
            {
                reload || !wj.StsDebitorenLoaded ? wj.StsDebitorenId : 0,
                reload || !wj.StsKreditorenLoaded ? wj.StsKreditorenId : 0,
            }).Where(id => id != 0).Distinct();
            Dictionary<long, Steuerschluessel> schluessel = GetManager<SteuerschluesselManager>().LoadSteuerschluessel(ids);
            foreach (Wirtschaftsjahr wj in list)
            {
                if (reload || !wj.StsDebitorenLoaded)
                {
                    schluessel.TryGetValue(wj.StsDebitorenId, out Steuerschluessel sts);
                    if (sts != null || wj.StsDebitorenId == 0)
                        wj.SetStsDebitoren(sts, false);
                    wj.StsDebitorenLoaded = true;
                }
                if (reload || !wj.StsKreditorenLoaded)
                {
                    schluessel.TryGetValue(wj.StsKreditorenId, out Steuerschluessel sts);
                    if (sts != null || wj.StsKreditorenId == 0)
                        wj.SetStsKreditoren(sts, false);
                    wj.StsKreditorenLoaded = true;
                }
            }
        }
    }
}
