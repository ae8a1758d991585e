/*
 * Holds one accounting entry as a serializable data record that is exposed to COM, together with a
 * small struct that groups four identifying values of an entry. The parameterless constructor of
 * Erfassung sets defaults. The long constructor runs it first and then overwrites only the fields
 * it takes, so every other field keeps its default. The properties read and write the backing
 * fields directly. The one exception is Gegenkonto, which converts between the public decimal and
 * the stored ulong.
 */
using System;
using System.Runtime.InteropServices;

namespace Vallalia.Util
{
    /// <summary>
    /// The fixed Guid gives the COM class a stable identity. ClassInterfaceType.None means COM
    /// clients reach the members only through IErfassung, not through a generated class interface.
    /// Serializable makes the formatters write every private field below.
    /// </summary>
    [Guid("B9892FDA-D0E8-47f5-AD31-1428B9DABFAA")]
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    internal class Erfassung : IErfassung
    {
        private uint m_Nummer;
        private VallaliaErfType m_Art;
        private VallaliaErfBereich m_Bereich;
        /// <summary>
        /// Neither constructor assigns this field, so it starts at the enum's zero value until the
        /// Gegenkontenart setter runs.
        /// </summary>
        private VallaliaKontenArt m_Gegenkontenart;
        private String m_Belegnummer;
        private String m_Belegnummer2;
        private decimal m_BetragHaben;
        private decimal m_BetragSoll;
        private DateTime m_Datum;
        /// <summary>
        /// This is stored as an unsigned integer but exposed as decimal by the Gegenkonto property,
        /// so any fraction set through the property is lost.
        /// </summary>
        private ulong m_Gegenkonto;
        private String m_Text;
        private uint m_Steuerschluessel;
        private uint m_Zeitraum;
        private decimal m_Steuerprozent;
        private ulong m_Kostenstelle;
        private ulong m_Kostentraeger;
        private bool m_HasAnlagen;
        private String m_AbstimmKzKommentar;
        private String m_KorrekturKommentar;
        private String m_TextBausteinSuchname;
        private uint m_AbstimmNr;
        private ulong m_KorrHerkunft;
        private String m_KorrPcName;
        private String m_KorrSbName;
        private DateTime m_KorrDatum;
        private uint m_MaxKorrZaehler;
        private int m_OposZaehler;
        private int m_BlattnummerKontodruck;
        private bool m_StBExport;
        private uint m_AbstimmungZROriginal;
        private DateTime m_Datum2;
        /// <summary>
        /// Unlike the other enum fields, this one is reset explicitly to the undefined flag rather
        /// than left at its zero value.
        /// </summary>
        private VallaliaSollHaben m_KzSollHaben;
        private ulong m_MandantMUeB;
        /// <summary>
        /// No constructor assigns these five fields, so they stay at their CLR defaults (zero)
        /// until a setter runs.
        /// </summary>
        private decimal m_Menge;
        private decimal m_BetragNf;
        private ulong m_kontoNrSteuerNf;
        private uint m_KzBrutto;
        private int m_kzHerkunft;


        /// <summary>
        /// String fields start as empty strings rather than null. Date fields start at zero ticks,
        /// the same value as DateTime.MinValue. Callers can therefore read any property without a
        /// null check unless a setter later stores null.
        /// </summary>
        public Erfassung()
        {
            m_Nummer = 0;
            m_Art = VallaliaErfType.ErfTypUnbekannt;
            m_Bereich = VallaliaErfBereich.ErfBereichUnbekannt;
            m_Belegnummer = "";
            m_Belegnummer2 = "";
            m_BetragHaben = 0;
            m_BetragSoll = 0;
            // new DateTime(0L) is zero ticks, the smallest representable DateTime, used here as
            // the "no date" value.
            m_Datum = new DateTime(0L);
            m_Gegenkonto = 0L;
            m_Text = "";
            m_Steuerschluessel = 0;
            m_Zeitraum = 0;
            m_Kostenstelle = 0L;
            m_Kostentraeger = 0L;
            m_HasAnlagen = false;
            m_AbstimmKzKommentar = "";
            m_KorrekturKommentar = "";
            m_TextBausteinSuchname = "";
            m_AbstimmNr = 0;
            m_KorrDatum = new DateTime(0L);
            m_KorrHerkunft = 0L;
            m_KorrPcName = "";
            m_KorrSbName = "";
            m_MaxKorrZaehler = 0;
            m_OposZaehler = 0;
            m_BlattnummerKontodruck = 0;
            m_StBExport = false;
            m_AbstimmungZROriginal = 0;
            m_Datum2 = new DateTime(0L);
            // ERF_UNDEFINED marks an unset debit/credit flag.
            m_KzSollHaben = VallaliaSollHaben.ERF_UNDEFINED;
            m_MandantMUeB = 0L;
            m_kzHerkunft = 0;
        }

        /// <summary>
        /// The : this() chain runs the defaults first. Belegnummer2, StBExport, Gegenkontenart,
        /// Steuerprozent and the other unlisted fields therefore keep those defaults. String
        /// arguments are stored as passed, so passing null replaces the empty-string default with
        /// null.
        /// </summary>
        public Erfassung(uint Nummer, VallaliaErfType Art, VallaliaErfBereich Bereich, string Belegnummer,
            decimal BetragHaben, decimal BetragSoll, DateTime Datum, ulong Gegenkonto, string Text,
            uint Steuerschluessel, uint Zeitraum, ulong Kostenstelle, ulong Kostentraeger, bool HasAnlagen,
            string AbstimmKzKommentar, string KorrekturKommentar, string TextBausteinSuchname,
            uint AbstimmNr, ulong KorrHerkunft, string KorrPcName, string KorrSbName, DateTime KorrDatum,
            uint MaxKorrZaehler, int OposZaehler, int BlattnummerKontodruck,
            uint AbstimmungZROriginal, DateTime Datum2, VallaliaSollHaben KzSollHaben, ulong MandantMUeB,
            int kzHerkunft) : this()
        {
            m_Nummer = Nummer;
            m_Art = Art;
            m_Bereich = Bereich;
            m_Belegnummer = Belegnummer;
            m_BetragHaben = BetragHaben;
            m_BetragSoll = BetragSoll;
            m_Datum = Datum;
            m_Gegenkonto = Gegenkonto;
            m_Text = Text;
            m_Steuerschluessel = Steuerschluessel;
            m_Zeitraum = Zeitraum;
            // The order of assignment has no effect here because each argument goes to its own
            // field.
            m_Kostentraeger = Kostentraeger;
            m_Kostenstelle = Kostenstelle;
            m_HasAnlagen = HasAnlagen;
            m_AbstimmKzKommentar = AbstimmKzKommentar;
            m_KorrekturKommentar = KorrekturKommentar;
            m_TextBausteinSuchname = TextBausteinSuchname;
            m_AbstimmNr = AbstimmNr;
            m_KorrDatum = KorrDatum;
            m_KorrHerkunft = KorrHerkunft;
            m_KorrPcName = KorrPcName;
            m_KorrSbName = KorrSbName;
            m_MaxKorrZaehler = MaxKorrZaehler;
            m_OposZaehler = OposZaehler;
            m_BlattnummerKontodruck = BlattnummerKontodruck;
            m_AbstimmungZROriginal = AbstimmungZROriginal;
            m_Datum2 = Datum2;
            m_KzSollHaben = KzSollHaben;
            m_MandantMUeB = MandantMUeB;
            m_kzHerkunft = kzHerkunft;
        }

        #region IErfassung Implementation
        public VallaliaErfType Art { get => m_Art; set => m_Art = value; }
        public string Belegnummer { get => m_Belegnummer; set => m_Belegnummer = value; }
        public string Belegnummer2 { get => m_Belegnummer2; set => m_Belegnummer2 = value; }
        public VallaliaErfBereich Bereich { get => m_Bereich; set => m_Bereich = value; }
        public decimal BetragHaben { get => m_BetragHaben; set => m_BetragHaben = value; }
        public decimal BetragSoll { get => m_BetragSoll; set => m_BetragSoll = value; }
        public DateTime Datum { get => m_Datum; set => m_Datum = value; }
        /// <summary>
        /// The decimal-to-ulong cast truncates toward zero, so setting 1200.7 stores 1200 and
        /// reading gives back 1200. A value below zero after truncation, such as -1, or one above
        /// ulong.MaxValue throws OverflowException, and the field then keeps its old value.
        /// </summary>
        public decimal Gegenkonto { get => (decimal)m_Gegenkonto; set => m_Gegenkonto = (ulong)value; }
        public uint Nummer { get => m_Nummer; set => m_Nummer = value; }
        public string Text { get => m_Text; set => m_Text = value; }
        /// <summary>
        /// The public name differs from the field: this reads and writes m_Zeitraum, the same value
        /// the long constructor takes as Zeitraum.
        /// </summary>
        public uint Zeitraumsnummer { get => m_Zeitraum; set => m_Zeitraum = value; }
        public uint Steuerschluessel { get => m_Steuerschluessel; set => m_Steuerschluessel = value; }
        public decimal Steuerprozent { get => m_Steuerprozent; set => m_Steuerprozent = value; }
        public VallaliaKontenArt Gegenkontenart { get => m_Gegenkontenart; set => m_Gegenkontenart = value; }
        public ulong Kostenstelle { get => m_Kostenstelle; set => m_Kostenstelle = value; }
        public ulong Kostentraeger { get => m_Kostentraeger; set => m_Kostentraeger = value; }
        public bool HasAnlagen { get => m_HasAnlagen; set => m_HasAnlagen = value; }
        public string AbstimmKzKommentar { get => m_AbstimmKzKommentar; set => m_AbstimmKzKommentar = value; }
        public string KorrekturKommentar { get => m_KorrekturKommentar; set => m_KorrekturKommentar = value; }
        public string TextBausteinSuchname { get => m_TextBausteinSuchname; set => m_TextBausteinSuchname = value; }
        public uint AbstimmNr { get => m_AbstimmNr; set => m_AbstimmNr = value; }
        public ulong KorrHerkunft { get => m_KorrHerkunft; set => m_KorrHerkunft = value; }
        /// <summary>
        /// These two properties spell PC and SB in upper case while the backing fields use Pc and
        /// Sb. Interface callers must use the property spelling.
        /// </summary>
        public string KorrPCName { get => m_KorrPcName; set => m_KorrPcName = value; }
        public string KorrSBName { get => m_KorrSbName; set => m_KorrSbName = value; }
        public DateTime KorrDatum { get => m_KorrDatum; set => m_KorrDatum = value; }
        public uint MaxKorrZaehler { get => m_MaxKorrZaehler; set => m_MaxKorrZaehler = value; }
        public int OposZaehler { get => m_OposZaehler; set => m_OposZaehler = value; }
        public int BlattnummerKontodruck { get => m_BlattnummerKontodruck; set => m_BlattnummerKontodruck = value; }
        public bool StBExport { get => m_StBExport; set => m_StBExport = value; }
        /// <summary>
        /// This maps to m_AbstimmungZROriginal. The property writes Zr where the field writes ZR.
        /// </summary>
        public uint AbstimmungZrOriginal { get => m_AbstimmungZROriginal; set => m_AbstimmungZROriginal = value; }
        public DateTime Datum2 { get => m_Datum2; set => m_Datum2 = value; }
        public VallaliaSollHaben KzSollHaben { get => m_KzSollHaben; set => m_KzSollHaben = value; }
        public ulong MandantMUeB { get => m_MandantMUeB; set => m_MandantMUeB = value; }
        public decimal Menge { get => m_Menge; set => m_Menge = value; }
        public decimal BetragNf { get => m_BetragNf; set => m_BetragNf = value; }
        public ulong KontoNrSteuerNf { get => m_kontoNrSteuerNf; set => m_kontoNrSteuerNf = value; }
        public uint KzBrutto { get => m_KzBrutto; set => m_KzBrutto = value; }
        public int KzHerkunft { get => m_kzHerkunft; set => m_kzHerkunft = value; }
        #endregion
    }

    /// <summary>
    /// The public uint fields are not CLS-compliant, hence the attribute. Being a struct, ErfIdx is
    /// copied on assignment, and default(ErfIdx) has both numbers at zero and both enums at their
    /// zero values.
    /// </summary>
    [CLSCompliant(false)]
    [Serializable]
    public struct ErfIdx
    {
        public uint Nummer;
        public uint Zeitraum;
        public VallaliaErfBereich ErfBereich;
        public VallaliaErfType BuchungsTyp;

        /// <summary>
        /// C# requires a struct constructor to assign every field, and this one assigns all four
        /// from its arguments in declaration order.
        /// </summary>
        public ErfIdx(uint uiErfNummer, uint uiZeitraum,
                         VallaliaErfBereich ebErfBereich, VallaliaErfType etBuchungsTyp)
        {
            Nummer = uiErfNummer;
            Zeitraum = uiZeitraum;
            ErfBereich = ebErfBereich;
            BuchungsTyp = etBuchungsTyp;
        }
    }
}
