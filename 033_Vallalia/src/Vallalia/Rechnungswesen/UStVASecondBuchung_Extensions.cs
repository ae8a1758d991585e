/*
 * Adds comparison and correction helpers to the entry. BaseObjectEquals compares the persisted
 * values field by field, with an optional predicate to skip properties. VAZeitraum packs year and
 * month into one sortable number. NegateAndToUnreported turns the entry and its loaded Zusaetze
 * into a sign-flipped, unreported counterpart. EqualUStVADaten builds on BaseObjectEquals: it
 * ignores status fields and then compares the Zusaetze pairwise after sorting.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen
{
    partial class UStVASecondBuchung
    {
        /// <summary>
        /// Compares with no property ignored.
        /// </summary>
        public static bool BaseObjectEquals(UStVASecondBuchung x, UStVASecondBuchung y)
        {
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// References are compared by their Id properties, so a loaded object's Id counts over the
        /// stored key. A property is skipped when ignoreProperty returns true for its name.
        /// Zusaetze are not compared here. Two nulls are equal through ReferenceEquals; one null
        /// gives false.
        /// </summary>
        public static bool BaseObjectEquals(UStVASecondBuchung x, UStVASecondBuchung y, Boolean treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;

            if ((ignoreProperty?.Invoke(nameof(MandantId)) == true || x.MandantId == y.MandantId) &&
                (ignoreProperty?.Invoke(nameof(BuchungId)) == true || x.BuchungId == y.BuchungId) &&
                (ignoreProperty?.Invoke(nameof(VAJahr)) == true || x.VAJahr == y.VAJahr) &&
                (ignoreProperty?.Invoke(nameof(VAMonat)) == true || x.VAMonat == y.VAMonat) &&
                (ignoreProperty?.Invoke(nameof(Zaehler)) == true || x.Zaehler == y.Zaehler) &&
                (ignoreProperty?.Invoke(nameof(Datum)) == true || x.Datum == y.Datum) &&
                (ignoreProperty?.Invoke(nameof(DatumSteuer)) == true || x.DatumSteuer == y.DatumSteuer) &&
                (ignoreProperty?.Invoke(nameof(Kz13B)) == true || x.Kz13B == y.Kz13B) &&
                (ignoreProperty?.Invoke(nameof(IstGemeldetZM)) == true || x.IstGemeldetZM == y.IstGemeldetZM) &&
                (ignoreProperty?.Invoke(nameof(IstGemeldetUStVA)) == true || x.IstGemeldetUStVA == y.IstGemeldetUStVA) &&
                (ignoreProperty?.Invoke(nameof(Korrekturstatus)) == true || x.Korrekturstatus == y.Korrekturstatus) &&
                (ignoreProperty?.Invoke(nameof(IstMigrationAltePgUStVA)) == true || x.IstMigrationAltePgUStVA == y.IstMigrationAltePgUStVA) &&
                (ignoreProperty?.Invoke(nameof(UStVAMinderungKz)) == true || x.UStVAMinderungKz == y.UStVAMinderungKz) &&
                (ignoreProperty?.Invoke(nameof(UStVAMinderungFuer)) == true || x.UStVAMinderungFuer == y.UStVAMinderungFuer) &&
                (ignoreProperty?.Invoke(nameof(UStVAMinderungStornobuchungId)) == true || x.UStVAMinderungStornobuchungId == y.UStVAMinderungStornobuchungId) &&
                (ignoreProperty?.Invoke(nameof(SteuerschluesselId)) == true || x.SteuerschluesselId == y.SteuerschluesselId) &&
                (ignoreProperty?.Invoke(nameof(AbgabeNaechsteZeitraum)) == true || x.AbgabeNaechsteZeitraum == y.AbgabeNaechsteZeitraum) &&
                (ignoreProperty?.Invoke(nameof(KontoId)) == true || x.KontoId == y.KontoId) &&
                (ignoreProperty?.Invoke(nameof(GKontoId)) == true || x.GKontoId == y.GKontoId) &&
                (ignoreProperty?.Invoke(nameof(Betrag)) == true || x.Betrag == y.Betrag) &&
                (ignoreProperty?.Invoke(nameof(BetragKonto)) == true || x.BetragKonto == y.BetragKonto) &&
                (ignoreProperty?.Invoke(nameof(BetragGegenkonto)) == true || x.BetragGegenkonto == y.BetragGegenkonto) &&
                (ignoreProperty?.Invoke(nameof(IdNummerBinnenmarkt)) == true || x.IdNummerBinnenmarkt == y.IdNummerBinnenmarkt))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Year times 100 plus month, so periods sort numerically. Example: VAJahr 12 and VAMonat 5
        /// give 1205; after setVAMonatJahr0 both are 0 and the result is 0.
        /// </summary>
        public int VAZeitraum { get { return VAJahr * 100 + VAMonat; } }

        /// <summary>
        /// Plain auto-property with no change tracking; it stays null until assigned or until
        /// CreateZusatz creates it.
        /// </summary>
        public List<UStVASecondBuchungZusatz> Zusaetze { get; set; }

        /// <summary>
        /// Requires Zusaetze to be loaded and throws before changing anything when it is null. The
        /// entry gets the given status, all reporting and migration flags are cleared, and the
        /// three amounts change sign, for example Betrag 100 becomes -100. With increaseZaehler,
        /// Zaehler 2 becomes 3.
        /// </summary>
        public void NegateAndToUnreported(UStVASecondKorrekturstatuse status, bool setIds0, bool setVAMonatJahr0, bool increaseZaehler)
        {
            if (Zusaetze == null)
                throw new InvalidOperationException("Zusaetze ist nicht geladen/ist null.");

            // With setIds0, the entry's Id and each Zusatz Id are set to 0.
            if (setIds0)
                this.Id = 0;
            this.Korrekturstatus = status;
            this.IstGemeldetZM = false;
            this.IstGemeldetUStVA = false;
            this.IstMigrationAltePgUStVA = false;

            this.Betrag *= -1;
            this.BetragKonto *= -1;
            this.BetragGegenkonto *= -1;

            if (setVAMonatJahr0)
            {
                this.VAMonat = 0;
                this.VAJahr = 0;
            }

            if (increaseZaehler)
                this.Zaehler += 1;

            this.Zusaetze.ForEach(x =>
            {
                if (setIds0)
                    x.Id = 0;
                // Each Zusatz is re-pointed at this instance, and its Bemessungsgrundlage and
                // Betrag are negated like the entry's amounts.
                x.UStVABuchung = this;
                x.Bemessungsgrundlage *= -1;
                x.Betrag *= -1;
            });
        }

        /// <summary>
        /// An entry with a non-zero Id must have its Zusaetze loaded first; an entry with Id 0 gets
        /// an empty list on first use. The new Zusatz is linked to this entry, typed, added to the
        /// list and returned.
        /// </summary>
        public UStVASecondBuchungZusatz CreateZusatz(BuchungBilZusatzBetraege typ)
        {
            if (Id != 0 && Zusaetze == null)
                throw new InvalidOperationException("Zusätze sind nicht geladen");

            if (Zusaetze == null)
                Zusaetze = new List<UStVASecondBuchungZusatz>();

            UStVASecondBuchungZusatz ef = new UStVASecondBuchungZusatz();
            ef.UStVABuchung = this;
            ef.Typ = typ;
            Zusaetze.Add(ef);
            return ef;
        }

        /// <summary>
        /// Compares with only the built-in ignored properties.
        /// </summary>
        public static bool EqualUStVADaten(UStVASecondBuchung x, UStVASecondBuchung y, bool ignoreVA)
        {
            return EqualUStVADaten(x, y, ignoreVA, null, null);
        }

        /// <summary>
        /// Equality of VAT content only. Zaehler, Korrekturstatus, the reporting and migration
        /// flags and AbgabeNaechsteZeitraum are always ignored, and the period is ignored as well
        /// when ignoreVA is set. Both Zusaetze lists must be non-null, since Count is read
        /// directly.
        /// </summary>
        public static bool EqualUStVADaten(UStVASecondBuchung x, UStVASecondBuchung y, bool ignoreVA, IEnumerable<string> ignorePropsBuchung, IEnumerable<string> ignorePropsBuchungZusatz)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;

            if (x.Zusaetze.Count != y.Zusaetze.Count)
                return false;

            var ignoreProps = ignorePropsBuchung?.ToHashSet() ?? new HashSet<string>();
            ignoreProps.Add(nameof(Zaehler));
            ignoreProps.Add(nameof(Korrekturstatus));
            ignoreProps.Add(nameof(IstGemeldetZM));
            ignoreProps.Add(nameof(IstGemeldetUStVA));
            ignoreProps.Add(nameof(IstMigrationAltePgUStVA));
            ignoreProps.Add(nameof(AbgabeNaechsteZeitraum));
            if (ignoreVA)
            {
                ignoreProps.Add(nameof(VAMonat));
                ignoreProps.Add(nameof(VAJahr));
            }

            if (!BaseObjectEquals(x, y, true, a => ignoreProps.Contains(a)))
                return false;

            if (x.Zusaetze.Count != y.Zusaetze.Count)
                return false;

            // Both lists are sorted by Typ, then KontoId, so their original order does not matter.
            // OrderBy is stable, so entries tying on both keys keep their list order.
            var xv = x.Zusaetze.OrderBy(e => e.Typ).ThenBy(g => g.KontoId).ToList();
            var yv = y.Zusaetze.OrderBy(o => o.Typ).ThenBy(p => p.KontoId).ToList();
            for (int i = 0; i < xv.Count; i++)
            {
                var ignoreZusatzProps = ignorePropsBuchungZusatz?.ToHashSet() ?? new HashSet<string>();
                // The link back to the owning entry is always excluded, so Zusaetze of two
                // different entries can match.
                ignoreZusatzProps.Add("UStVABuchungId");
                if (!UStVASecondBuchungZusatz.BaseObjectEquals(xv[i], yv[i], true, q => ignoreZusatzProps.Contains(q)))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// True only for the two next-month values of UStVAKorrektur.
        /// </summary>
        public static bool IsNaechsteZeitraum(UStVAKorrektur status)
        {
            return status == UStVAKorrektur.NaechsterMonat || status == UStVAKorrektur.GeloeschtNaechsterMonat;
        }
    }
}
