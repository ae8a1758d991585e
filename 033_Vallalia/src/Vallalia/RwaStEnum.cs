/*
 * Declares enums that configure outline positions and their evaluation: template source, asset
 * selection, numbering style, how account and position values are taken over, formulas,
 * supplementary reports, company size and profit-sharing fields. Most are single-choice enums with
 * a zero member (None, Default or Undefiniert), so a field left at its default means no setting.
 * GliederungKapitalgroesse and GewinnverteilungFelder are [Flags] enums that name a
 * FlagsEnumEditor by string, and their members combine with |.
 */
namespace Vallalia
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.ComponentModel;
  using System.Drawing.Design;


  using Vallalia.ComponentModel;

  [TypeConverter(typeof(DescriptiveEnumConverter))]
  [Description("Extern Vorlagentyp")]
  public enum GliederungExternVorlageTyp
  {
    /// <summary>
    /// Undefiniert = 0 is what an uninitialized field holds until File or Template is chosen.
    /// </summary>
    Undefiniert = 0,
    [Description("Datei")]
    File = 1,
    [Description("Vorlage")]
    Template = 2
  }

  [TypeConverter(typeof(DescriptiveEnumConverter))]
  [SuppressMessage("ReSharper", "InconsistentNaming")]
  public enum GliederungWirtschaftsgueter
  {
    [Description("Keine")]
    None = 0,
    Alle = 1,
    [Description("Zugänge")]
    Zugaenge = 2,
    [Description("Abgänge")]
    Abgaenge =
      3
  }

  [Description("Numerierung")]
  [TypeConverter(typeof(DescriptiveEnumConverter))]
  public enum GliederungNumerierung
  {
    [Description("Keine")]
    None = 0,
    [Description("A, B, C")]
    Numerierung1 = 1,
    [Description("I, II, III")]
    Numerierung2 = 2,
    [Description("1, 2, 3")]
    Numerierung3 = 3,
    [Description("a, b, c ")]
    Numerierung4 = 4,
    [Description("aa, ab, ac")]
    Numerierung5 = 5,
    /// <summary>
    /// Members without initializers continue from Numerierung5, so Gesamtsumme to Postensumme are 6
    /// to 9.
    /// </summary>
    Gesamtsumme, // guess: appended for 025
    Hauptsumme, // guess: appended for 025
    Untersumme, // guess: appended for 025
    Postensumme, // guess: appended for 025
  }

  [TypeConverter(typeof(DescriptiveEnumConverter))]
  [Description("Wertübernahme Konten")]
  public enum GliederungWertUebernahmeKonten
  {
    /// <summary>
    /// Values run 0 to 6, and SaldoMitEB and SaldoOhneEB differ in whether the EB value is
    /// included, as their descriptions state.
    /// </summary>
    [Description("Keine")]
    None = 0,
    [Description("Saldo mit EB Wert")]
    SaldoMitEB = 1,
    [Description("Saldo ohne EB Wert")]
    SaldoOhneEB = 2,
    [Description("JVZ Soll")]
    JVZSoll = 3,
    [Description("JVZ Haben")]
    JVZHaben = 4,
    [Description("EB Wert")]
    EB = 5,
    UebernahmeBelassen_Aufrunden = 6, // guess: appended for 087 GliederungCalculator
  }

  [TypeConverter(typeof(DescriptiveEnumConverter))]
  [Description("Wertübernahme")]
  public enum GliederungWertUebernahme
  {
    /// <summary>
    /// Default = 0 is also default(GliederungWertUebernahme), so an unset position takes over all
    /// values.
    /// </summary>
    [Description("Alle Werte")]
    Default = 0,
    [Description("Nur negativen Wert")]
    NurNegativ = 1,
    [Description("Nur positiven Wert")]
    NurPositiv = 2,
    [Description("Nicht bei Summenzeilen mit einbeziehen")]
    NichtInSum = 3,
    /// <summary>
    /// This is not a flags enum, so the rules are alternatives rather than combinable bits:
    /// NurNegativ | KtoWertProz40 = 1 | 4 = 5, which reads as Aufwand.
    /// </summary>
    [Description("40% des Kontenwertes übernehmen")]
    KtoWertProz40 = 4,
    Aufwand = 5, // guess: appended for 087 GliederungCalculator
    Ertrag = 6, // guess: appended for 087 GliederungCalculator
    CheckboxManuell = 7, // guess: appended for 087 GliederungCalculator
    EintragBilanzJA = 8, // guess: appended for 087 GliederungCalculator
    SummeAusunterpositionFormelBeruecksichtigen = 9, // guess: appended for 087 GliederungCalculator
    Vorzeichenumkehrung = 10, // guess: appended for 087 GliederungCalculator
  }

  [TypeConverter(typeof(DescriptiveEnumConverter))]
  [Description("Wertübernhame Formeln")]
  public enum GliederungWertuebernahmeFormel
  {
    [Description("Keine")]
    None = 0,
    [Description("Summe Aktiva / Passiva")]
    InSumAP = 1,
    [Description("Summe GuV")]
    InSumGuV = 2,
    [Description("E-Bilanz")]
    InXbrl = 3,
    [Description("Summe steuerl. Gew. Hinzurechnung / Korrektur")]
    InSteuerlGew = 4,
    Aktiva2Passiva2 = 5, // guess: appended for 087 GliederungCalculator
    FuellzeileErzeugen = 6, // guess: appended for 087 GliederungCalculator
    JahresabschlussErsatzbilanzwertUeFormel = 7, // guess: appended for 087 GliederungCalculator
  }

  #region GST

  [Description("Zusatzauswertung")]
  [TypeConverter(typeof(DescriptiveEnumConverter))]
  public enum GliederungZusatzauswertung
  {
    /// <summary>
    /// One supplementary report per value, 0 to 4.
    /// </summary>
    [Description("Keine")]
    None = 0,
    Anlagenspiegel = 1,
    Kapitalspiegel = 2,
    Forderungsspiegel = 3,
    Verbindlichkeitenspiegel = 4
  }

  [Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(UITypeEditor))]
  [Flags]
  [TypeConverter(typeof(DescriptiveEnumConverter))]
  [Description("Kapitalgröße")]
  public enum GliederungKapitalgroesse
  {
    [Description("Keine")]
    None = 0x0,
    Klein = 0x1,
    Mittel = 0x2,
    [Description("Groß")]
    Gross = 0x4,
    /// <summary>
    /// Bits are 1, 2, 4 and 8 in declaration order, not in size order: Kleinst holds the highest
    /// bit 0x8, so comparing values numerically does not rank sizes. Klein | Mittel = 3 selects
    /// both.
    /// </summary>
    Kleinst = 0x8
  }

  [Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(UITypeEditor))]
  [TypeConverter(typeof(DescriptiveEnumConverter))]
  [Flags]
  public enum GewinnverteilungFelder
  {
    [Description("-")]
    None = 0x0,
    [Description("Tätigkeitsvergütung")]
    Taetigkeitsverguetung = 0x01,
    Tantieme = 0x02,
    Darlehensverzinsung = 0x04,
    [Description("Gebrauchsüberlassung")]
    Gebrauchsueberlassung = 0x08,
    [Description("Sonstige Vergütung")]
    SonstigeVerguetung = 0x10,
    [Description("Anteile an der Rücklagenveränderung")]
    AnteileAnRuecklVeraend = 0x20,
    [Description("Anteil am restlichen Jahres- bzw. Bilanzergebnis")]
    AnteilAmRestlJahresBilanzErg = 0x40,
    Quote = 0x80,
    /// <summary>
    /// Quote = 0x80 is the eighth single bit, and the members from here on have no initializers, so
    /// they continue at 0x81 to 0x87.
    /// </summary>
    VorabGewinn, // guess: appended for 025
    VorabVerlust, // guess: appended for 025
    ZugewinnEvg, // guess: appended for 025
    ZugewinnHbe, // guess: appended for 025
    ZugewinnKap, // guess: appended for 025
    ZugewinnRvl, // guess: appended for 025
    ZugewinnVor, // guess: appended for 025
  }
  #endregion
}
