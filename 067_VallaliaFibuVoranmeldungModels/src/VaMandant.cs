/*
 * Wraps a Mandant together with its UStVA account mapping rows (Zuordnungszeilen), its
 * per-Kennziffer ZM bookings and its master data. The account queries delegate to
 * Zuordnungszeilen, so that property must be assigned before any of them runs. Two checks,
 * ExistUngemeldeteKz and ExistChanged13b, use the mapping rows to decide whether open balances or
 * changed 13b codes affect what was reported. A list of SVZ entries for the assessment year
 * carries its own loaded flag, so callers can tell an unloaded list from a loaded empty one.
 */
using Vallalia.Rechnungswesen;
using DrariRia;
using Vallalia.Steuern;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    public class VaMandant
    {
        /// <summary>
        /// Backing field for UStVASecondSVZsImVeranlagungsjahr; it is written only through the
        /// property setter, which also raises the loaded flag.
        /// </summary>
        private List<(UStVASecondSVZ SVZ, string Konto, decimal? AlterSaldoFremd)> _uStVASecondSVZsImVeranlagungsjahr;

        public VaMandant(Mandant mandant)
        {
            Mandant = mandant;
            // Starts as an empty dictionary, so callers can add ZM rows without a null check.
            KzZMZeilen = new Dictionary<UStVaKennziffer, List<ZMKennzifferBuchungen>>();
        }

        public Mandant Mandant { get; }
        public string DisplayMandant
        {
            // For example, Nummer 100 with Bezeichnung "Muster" gives "100-Muster".
            get { return $"{Mandant.Nummer}-{Mandant.Bezeichnung}"; }
        }
        public SachkontoSimpleList SachkontoSimple { get; set; }
        public UStVaKontenzuordnungZeilen Zuordnungszeilen { get; set; }

        public Dictionary<UStVaKennziffer, List<ZMKennzifferBuchungen>> KzZMZeilen { get; set; }

        public VaStamm Stammdaten { get; set; }
        /// <summary>
        /// Asks the mapping rows for the tax accounts of the given period; GetBMGKontoIds makes the
        /// same call with Bemessungsgrundlage, so both lists share one element shape.
        /// </summary>
        public List<(bool AbzugFaehig, List<(bool skontoVerwenden, long kontoId, bool bkMitSkontoVerwenden, bool bkSingleAbzugFaehig)> SteuerKontoIds)> GetSteuerKontoIds(VaMeldezeitraum meldezeitraum)
        {
            return Zuordnungszeilen.GetUStVaKontoArtKontoIds(meldezeitraum, UStVaKontoArt.Steuer);
        }

        public List<(bool AbzugFaehig, List<(bool skontoVerwenden, long kontoId, bool bkMitSkontoVerwenden, bool bkSingleAbzugFaehig)> BMGKontoIds)> GetBMGKontoIds(VaMeldezeitraum meldezeitraum)
        {
            return Zuordnungszeilen.GetUStVaKontoArtKontoIds(meldezeitraum, UStVaKontoArt.Bemessungsgrundlage);
        }

        public List<(long kontoId, bool vanilla, bool skontoVerwenden)> GetKontoIds(VaMeldezeitraum meldezeitraum)
        {
            return Zuordnungszeilen.GetKontoIds(meldezeitraum);
        }

        public List<(bool Vollverguetung, long kontoId)> GetZMKontoIds(ZMArt zMArt)
        {
            return Zuordnungszeilen.GetZMKontoIds(zMArt);
        }

        /// <summary>
        /// Gathers the keys of every row's KontenIds and skips rows whose dictionary is null.
        /// </summary>
        public List<long> GetAllKontoIds()
        {
            var result = new List<long>();
            foreach (var zeile in Zuordnungszeilen.Zuordnungszeilen)
            {
                if (zeile.KontenIds != null)
                {
                    result.AddRange(zeile.KontenIds.Keys);
                }
            }

            // Distinct keeps the first occurrence of each id, so an account mapped in two rows
            // appears once, in the order of the first row that lists it.
            result = result.Distinct().ToList();
            return result;
        }

        /// <summary>
        /// Returns false on null or empty input; otherwise returns true at the first mapping row
        /// whose accounts hold a non-zero net open balance.
        /// </summary>
        public bool ExistUngemeldeteKz(IEnumerable<(decimal Saldo, long KontoId)> offeneKonten)
        {
            if (offeneKonten == null)
            {
                return false;
            }

            if (!offeneKonten.Any())
            {
                return false;
            }

            // Several entries for one account are summed first, so entries of 50 and -50 on
            // account 7 net to 0 for that account.
            var offen = offeneKonten.GroupBy(x => x.KontoId, x => x.Saldo).ToDictionary(x => x.Key, x => x.Sum());

            foreach (var zz in Zuordnungszeilen.Zuordnungszeilen)
            {
                if (zz.KontenIds != null)
                {
                    var relevant = offen.Where(x => zz.KontenIds.ContainsKey(x.Key));
                    // The test uses the total over the row's accounts, not each account alone:
                    // balances of 30 and -30 on two accounts of one row give 0 and are not
                    // reported, while 30 and -20 give 10 and return true.
                    if (relevant.Sum(x => x.Value) != 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Each pair holds an old and a new 13b Sachverhalt code, where 0 means no code; it returns
        /// true as soon as one pair changes which mapping row applies.
        /// </summary>
        public bool ExistChanged13b(IEnumerable<(int Old, int New)> changed13b)
        {
            if (changed13b == null)
            {
                return false;
            }

            if (!changed13b.Any())
            {
                return false;
            }

            // Maps each non-zero 13b code to the first mapping row that lists it, so a code that
            // appears in several rows resolves to the earliest of them.
            var zuordnungszeilenBySvz = Zuordnungszeilen.Zuordnungszeilen
                .SelectMany(x => x.Zeile.Kz13bSachverhalte.Select(y => (svz: y, zz: x)))
                .Where(x => x.svz != 0)
                .GroupBy(x => x.svz, x => x.zz).ToDictionary(x => x.Key, x => x.First());

            foreach (var c in changed13b)
            {
                var old = c.Old;
                var nw = c.New;
                // Setting a code where there was none, or removing one, always counts as a change.
                if (old == 0 && nw != 0)
                {
                    return true;
                }

                if (old != 0 && nw == 0)
                {
                    return true;
                }

                // Two different non-zero codes count as a change if either has no mapping row or
                // they resolve to different rows. Old 3 and new 5, both mapped to the same row,
                // are not a change.
                if (old != nw)
                {
                    if (!zuordnungszeilenBySvz.TryGetValue((short)old, out var oldZz))
                    {
                        return true;
                    }

                    if (!zuordnungszeilenBySvz.TryGetValue((short)nw, out var newZz))
                    {
                        return true;
                    }

                    if (oldZz != newZz)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public List<(UStVASecondSVZ SVZ, string Konto, decimal? AlterSaldoFremd)> UStVASecondSVZsImVeranlagungsjahr
        {
            get { return _uStVASecondSVZsImVeranlagungsjahr; }
            set
            {
                _uStVASecondSVZsImVeranlagungsjahr = value;
                // Assigning null also marks the list as loaded.
                IsUStVASecondSVZImVeranlagungsjahrLoaded = true;
            }
        }
        /// <summary>
        /// Only the UStVASecondSVZsImVeranlagungsjahr setter sets this flag, and nothing resets it.
        /// </summary>
        public bool IsUStVASecondSVZImVeranlagungsjahrLoaded { get; private set; }

        public bool IsUStVAActivImVeranlagungsjahr { get; set; }
    }
}
