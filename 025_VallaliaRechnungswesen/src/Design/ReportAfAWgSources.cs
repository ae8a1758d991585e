/*
 * Selects which Wirtschaftsgüter an AfA report takes as its source. The filters cover all goods,
 * goods with or without IAB, goods whose HR and SR values agree or differ, S-AfA permission, new
 * goods and additions, full disposals, support, or the account selection. Many filters come in a
 * plain and a Zeitraum variant, the latter restricting the same filter to the report period. Alle
 * is the zero value and thus the default for an unset field.
 */
using Vallalia.ComponentModel;
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Design
{
  [Serializable]
  [TypeConverter(typeof (DescriptiveEnumConverter))]
  public enum ReportAfAWgSources
  {
    [Description("Alle WG")]
    Alle,
    [Description("WG ohne IAB")]
    WgOhneIAB,
    [Description("WG mit IAB")]
    WgMitIAB,
    [Description("WG HR = SR")]
    SbGleichHb,
    [Description("WG HR <> SR")]
    SbUngleichHb,
    [Description("Alle WG innerhalb Zeitraumes")]
    ZeitraumAlle,
    [Description("WG mit IAB innerhalb des Zeitraumes")]
    ZeitraumMitIAB,
    [Description("WG ohne IAB innerhalb des Zeitraumes")]
    ZeitraumOhneIAB,
    /// <summary>
    /// Selection takes the goods from the account selection instead of from a fixed filter.
    /// </summary>
    [Description("Laut Konten Auswahl")]
    Selection,
    [Description("WG mit S-AfA erlaubt")]
    WgSAfaErlaubt,
    [Description("S-AfA erlaubt innerhalb des Zeitraumes")]
    ZeitraumSAfaErlaubt,
    [Description("Alle WG's ohne gebildete IAB's")]
    AlleOhneGebildeteIAB,
    [Description("Alle WG's ohne gebildete IAB's innerhalb des Zeitraumes")]
    ZeitraumAlleOhneGebildeteIAB,
    [Description("Alle gebildeten IAB's ohne WJ hinzurechnung")]
    AlleIabOhneWjHinzurechnung,
    [Description("Alle gebildeten IAB's ohne WJ hinzurechnung innerhalb des Zeitraumes")]
    ZeitraumAlleIabOhneWjHinzurechnung,
    [Description("Alle neuen Wirtschaftsgüter innerhalb des Zeitraumes")]
    ZeitraumNeu,
    [Description("Alle Wirtschaftsgüter mit Vollabgang innerhalb des Zeitraumes")]
    ZeitraumVollabgang,
    [Description("Alle Wirtschaftsgüter ohne den temporären")]
    AlleOhneTemporaere,
    [Description("IAB im aktuellen Zeitraum einem Wirschaftsgut zugewiesen")]
    ZugewiesenAktuellesWJ,
    [Description("IAB's die Hinzugerechnet oder rückgängig gemacht wurden")]
    IabHinzuRueck,
    [Description("Wirtschaftsgüter mit Förderung")]
    AlleMitFoerderung,
    [Description("Neue Wirtschaftsgüter und Zugänge zu bestehenden WG")]
    ZeitraumNeuZugang,
  }
}
