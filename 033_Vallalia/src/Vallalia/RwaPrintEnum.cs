/*
 * Declares the enums for printing outlines and their headers and footers. Three of them are
 * [Flags] enums with single-bit members that callers combine with |. These three also name a
 * FlagsEnumEditor by an assembly-qualified string, so the design-time editor is resolved by name.
 * The other two enums hold exactly one value at a time.
 */
namespace Vallalia
{
  using System;
  using System.ComponentModel;
  using System.Drawing.Design;

  using Vallalia.ComponentModel;

  /// <summary>
  /// Endgueltig and Intern can be set together: 0x1 | 0x2 = 3, which [Flags] formats as
  /// "Endgueltig, Intern".
  /// </summary>
  [Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(UITypeEditor))]
  [Flags]
  [TypeConverter(typeof(DescriptiveEnumConverter))]
  [Description("Positionsdruck")]
  public enum GliederungPositionsdruck
  {
    [Description("Keiner")]
    None = 0x0,
    [Description("Endgültig")]
    Endgueltig = 0x1,
    Intern = 0x2
  }

  [TypeConverter(typeof(DescriptiveEnumConverter))]
  public enum GliederungBerichtTypen
  {
    /// <summary>
    /// Values run 0 to 15 without gaps. Several kinds come as a current-year member followed by its
    /// with-prior-year member, for example Konten = 6 and KontenVorjahr = 7.
    /// </summary>
    [Description("Keiner")]
    None = 0,
    [Description("Spaltenform laufendes Jahr")]
    LfdJahr = 1,
    [Description("Spaltenform mit Vorjahr")]
    Vorjahr = 2,
    [Description("Ohne Wert")]
    OhneWert = 3,
    [Description("Staffelform laufendes Jahr")]
    LfdJahrStaffel = 4,
    [Description("Staffelform mit Vorjahr")]
    VorjahrStaffel = 5,
    [Description("Konten laufendes Jahr")]
    Konten = 6,
    [Description("Konten mit Vorjahr")]
    KontenVorjahr = 7,
    [Description("Anlagespiegel laufendes Jahr")]
    Anlagespiegel = 8,
    [Description("Anlagespiegel mit Vorjahr")]
    AnlagespiegelVorjahr = 9,
    [Description("Erläuterung")]
    Erlaeuterung = 10,
    [Description("Erläuterung mit Vorjahr")]
    ErlaeuterungVorjahr = 11,
    [Description("Kopfzeile Hochformat")]
    KopfzeileHoch = 12,
    [Description("Kopfzeile Querformat")]
    KopfzeileQuer = 13,
    [Description("Fußzeile Hochformat")]
    FusszeileHoch = 14,
    [Description("Fußzeile Querformat")]
    FusszeileQuer = 15
  }

  [TypeConverter(typeof(DescriptiveEnumConverter))]
  [Description("Darstellungstypen der Kopf-/Fußzeilen")]
  public enum HeaderFooterBoxes
  {
    /// <summary>
    /// Values are zero-based, so the box count is the value plus one: Three = 2.
    /// </summary>
    [Description("Ein Kasten")]
    One = 0,
    [Description("Zwei Kasten")]
    Two = 1,
    [Description("Drei Kasten")]
    Three = 2
  }

  [TypeConverter(typeof(DescriptiveEnumConverter))]
  [Description("Für welche Programmteile die Kopf-/Fußzeilen hergenommen werden können")]
  [Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(UITypeEditor))]
  [Flags]
  public enum HeaderFooterProgramms
  {
    [Description("-")]
    None = 0x0,
    Bericht = 0x01,
    [Description("Bilanz-Auswertungen")]
    AuswBilanz = 0x02,
    [Description("Fibu-Auswertungen")]
    AuswFibu = 0x04,
    [Description("AfA-Auswertungen")]
    AuswAfa = 0x08,
    [Description("Stammdaten-Auswertungen")]
    AuswStamm = 0x10,
    /// <summary>
    /// 0x20 is the highest bit in use, and All ORs all six bits to 0x3F (63), so a new program flag
    /// has to be added to All as well.
    /// </summary>
    [Description("Kostenstellen-Auswertungen")]
    AuswSolmerex = 0x20,
    // appended for 077 HeaderFooterControl ("Alle Programme"): every program of the flags above
    All = Bericht | AuswBilanz | AuswFibu | AuswAfa | AuswStamm | AuswSolmerex
  }

  [Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(UITypeEditor))]
  [Description("Jahresansicht")]
  [TypeConverter(typeof(DescriptiveEnumConverter))]
  [Flags]
  public enum GliederungJahresansicht
  {
    /// <summary>
    /// None = 0 means no year is selected, and LfdJahr | Vorjahr = 3 selects both.
    /// </summary>
    [Description("Keine")]
    None = 0,
    [Description("Laufendes Jahr")]
    LfdJahr = 1,
    Vorjahr = 2
  }
}
