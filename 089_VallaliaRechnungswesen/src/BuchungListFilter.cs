/*
 * Serializable bag of optional criteria for listing bookings. It covers filter sets, switches for
 * loading extra data, number range, paging, sort order, and text, document and amount searches.
 * Every property is a reference or a nullable value, so each criterion can be left null. The class
 * itself checks no combination of settings.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen
{
  [Serializable]
  public class BuchungListFilter
  {
    public BuchungListFilter()
    {
    }

    public IEnumerable<Buchungscodes> Buchungscodes { get; set; }

    /// <summary>
    /// Maps each balance type to the value flags wanted for that type.
    /// </summary>
    public IDictionary<BuchungBilanzTypen, IEnumerable<BuchungswertKennzeichen>> BuchungswertKennzeichen { get; set; }

    public IEnumerable<long> KonsoMandIds { get; set; }

    public BuchungSearchDates? BuchungSearchDate { get; set; }

    /// <summary>
    /// A nullable tuple pairing a negate flag with a list of opposite-account ids. Either both are
    /// given, or the whole tuple is null.
    /// </summary>
    public (bool negate, IEnumerable<long> values)? OppositeKonten { get; set; }

    public bool? LoadWirtschaftsgutIds { get; set; }

    public bool? LoadMultiBuchungVerrechnungIds { get; set; }

    public bool? LoadHasDokumente { get; set; }

    public bool? LoadHasKommentare { get; set; }

    public bool? LoadVorprogrammKorrekturZaehler { get; set; }

    public bool? LoadUStVAMinderungen { get; set; }

    public bool? LoadSondermeldungOSS { get; set; }

    public bool? LoadUStVAKorrekturZeitraumKorrektur { get; set; }


    public long? ListeBuchungStartNr { get; set; }

    public long? ListeBuchungEndNr { get; set; }

    public long? ListeBuchungResultOffset { get; set; }

    public long? ListeBuchungResultCount { get; set; }

    public bool? ListeBuchungDescending { get; set; }

    public BuchungListeOrderBy? ListeBuchungOrderBy { get; set; }

    public bool? ListeBuchungOrderByDescending { get; set; }

    public BuchungListeQuellen? ListeBuchungQuellen { get; set; }

    public bool? ListeBuchungOnlyWithKorrektur { get; set; }

    public bool? ListeBuchungOnlyWithKommentar { get; set; }

    public bool? ListeBuchungOnlyWithInfoBriefKommentar { get; set; }

    public string ListeBuchungSearchText { get; set; }

    /// <summary>
    /// Each IsRegexPattern flag belongs to the search string declared just before it, text or
    /// Beleg.
    /// </summary>
    public bool? ListeBuchungSearchTextIsRegexPattern { get; set; }

    public string ListeBuchungSearchBeleg { get; set; }

    public bool? ListeBuchungSearchBelegIsRegexPattern { get; set; }

    public decimal? ListeBuchungSearchBetrag { get; set; }

    public BooleanDefaultable? ListeBuchungSearchBetragEqual { get; set; }

    public SollHabenKennzeichen? ListeBuchungSearchBetragSHKz { get; set; }

    public IEnumerable<long> ListeSteuerschluesselIds { get; set; }

    public IEnumerable<long> ListeKostenstellenIds { get; set; }

    public IEnumerable<long> ListeKostentraegerIds { get; set; }

    public bool? ListeBuchungSearchDirectKontoGKonto { get; set; }

    public string ListeBuchungSearchUStIdNummer { get; set; }

    public bool? ListeBuchungSearchUStVAKorrekturen { get; set; }

    public int? ListeBuchungSearchUStVAKorrekturenZeitraum { get; set; }

    public bool? ListeBuchungSearchUStVAKorrekturenStatusOriginal { get; set; }

    public int? ListeBuchungSearchUStVAMinderungKz { get; set; }
  }
}
