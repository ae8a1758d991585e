/*
 * Holds the display text and background colour for each of the five order statuses, plus a list of
 * actual-time colour thresholds, all read once per Bereich from its auftrag.ini. The constructor
 * fills two parallel five-slot arrays indexed by the status value. Any missing text or colour
 * falls back to a built-in default. The static Default instance has no Bereich, so it takes only
 * built-in values and reports Bereich number 0. After construction nothing is changed, and the
 * getters only index the arrays after checking that the status is in range.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using Vallalia.Config;
using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Kanzlei
{
    using AuftragStatus = Vallalia.Stamm.Kanzlei.AuftragStatus;

    /// <summary>
    /// Implements class <c>AuftragSettings</c>.
    /// </summary>
    [CLSCompliant(false)]
    [Serializable]
    public class AuftragSettings
    {
        /// <summary>Der Defaultwert von <see cref="AuftragSettings"/> mit Stufen-0-Informationen.</summary>
        /// <value>Eine leere <see cref="AuftragSettings"/>-Instanz.</value>
        public static readonly AuftragSettings Default = new AuftragSettings((Bereich)null);
        /// <summary>
        /// Indexed by (int)AuftragStatus; filled only in the constructor, and subclasses may read
        /// it.
        /// </summary>
        protected readonly string[] StatusTexte;

        /// <summary>
        /// Stays 0 when no available Bereich was given, as for Default.
        /// </summary>
        private readonly uint bereichNr;
        /// <summary>
        /// Parallel to StatusTexte: slot i holds the colour of status i.
        /// </summary>
        private readonly Color[] statusFarben;
        /// <summary>
        /// Never null after construction: either parsed thresholds or the three defaults.
        /// </summary>
        private readonly IReadOnlyCollection<AuftragIstzeitColor> istColors;

        /// <summary>Initializes a new instance of the <see cref="AuftragSettings"/> class.</summary>
        /// <remarks>The file "auftrag.ini" is read in the specified Bereich.</remarks>
        /// <param name="wmDrive">The working directory of winhmd.</param>
        /// <param name="bereichNr">The Bereich to initialize.</param>
        public AuftragSettings(string wmDrive, uint bereichNr)
            : this(BereichManager.LoadBereich(wmDrive, bereichNr))
        {
        }

        /// <summary>Initializes a new instance of the <see cref="AuftragSettings"/> class.</summary>
        /// <remarks>The file "auftrag.ini" is read in the directory of the Bereich. If the file <c>auftrag.ini</c> cannot be
        /// found, the default values are used. On error an exception is thrown.</remarks>
        /// <param name="bereich">The Bereich to initialize.</param>
        public AuftragSettings(Bereich bereich)
        {
            // Both arrays have five slots, and the code relies on the five named statuses casting
            // to 0 through 4; a status outside that range would fail on indexing.
            StatusTexte = new string[5];
            statusFarben = new Color[5];
            // Lokales Auftrags-Statusset der per Options-Dialog definierten Kanzlei-Status
            if (bereich != null && bereich.Available)
            {
                bereichNr = (uint)bereich.Nummer;
                var configfile = new IniFile(Path.Combine(bereich.Bereichspfad, "auftrag.ini"));
                // Each index 0..4 is both the array slot and the ini key, so status i is read as
                // key "i" in each section.
                for (int i = 0; i < 5; i++)
                {
                    var status = (AuftragStatus)i;
                    string text = configfile.GetValue("Statustexte", i.ToString());
                    // An absent or empty entry falls back to the built-in text for that status; a
                    // status with no built-in text throws ArgumentException.
                    if (string.IsNullOrEmpty(text))
                    {
                        switch (status)
                        {
                            case AuftragStatus.BelegeFehlen:
                                text = "Belege fehlen";
                                break;
                            case AuftragStatus.BelegeDa:
                                text = "Belege da";
                                break;
                            case AuftragStatus.InArbeit:
                                text = "In Arbeit";
                                break;
                            case AuftragStatus.Fertig:
                                text = "Fertig";
                                break;
                            case AuftragStatus.Abgerechnet:
                                text = "Abgerechnet";
                                break;
                            default:
                                throw new ArgumentException(string.Format("Auftragsstatus {0} unbekannt.", status));
                        }
                    }
                    StatusTexte[i] = text;

                    // The colour is stored as a decimal integer string, not hex, and is passed
                    // through ColorTranslator.FromWin32.
                    string color = configfile.GetValue("Statusfarbe", i.ToString());
                    Color stack;
                    if (string.IsNullOrEmpty(color))
                    {
                        switch (status)
                        {
                            case AuftragStatus.BelegeFehlen:
                                stack = Color.Red;
                                break;
                            case AuftragStatus.BelegeDa:
                                stack = ColorTranslator.FromWin32(0x99CC00);
                                break;
                            case AuftragStatus.InArbeit:
                                stack = ColorTranslator.FromWin32(0xFF9900);
                                break;
                            case AuftragStatus.Fertig:
                                stack = ColorTranslator.FromWin32(0xCC3333);
                                break;
                            case AuftragStatus.Abgerechnet:
                                stack = ColorTranslator.FromWin32(0x808080);
                                break;
                            default:
                                throw new ArgumentException(string.Format("Auftragsstatus {0} unbekannt.", status));
                        }
                    }
                    else
                    {
                        // Convert.ToInt32 throws on text that is not a decimal integer, so one bad
                        // colour entry makes the whole constructor fail instead of falling back.
                        stack = ColorTranslator.FromWin32(Convert.ToInt32(color));
                    }
                    statusFarben[i] = stack;
                }
                // GetIstColors returns null both for an empty section and when no entry parses,
                // and either case switches to the defaults.
                istColors = GetIstColors(configfile.GetValues("IstFarben")) ?? GetDefaultIstColors();
            }
            // Defaultstatus
            else
            {
                // Same texts and colours as the ini fallbacks, so Default and a Bereich without
                // overrides look alike.
                StatusTexte[(int)AuftragStatus.Abgerechnet] = "Abgerechnet";
                StatusTexte[(int)AuftragStatus.BelegeDa] = "Belege da";
                StatusTexte[(int)AuftragStatus.BelegeFehlen] = "Belege fehlen";
                StatusTexte[(int)AuftragStatus.Fertig] = "Fertig";
                StatusTexte[(int)AuftragStatus.InArbeit] = "In Arbeit";
                statusFarben[(int)AuftragStatus.Abgerechnet] = ColorTranslator.FromWin32(0x808080);
                statusFarben[(int)AuftragStatus.BelegeDa] = ColorTranslator.FromWin32(0x99CC00);
                statusFarben[(int)AuftragStatus.BelegeFehlen] = Color.Red;
                statusFarben[(int)AuftragStatus.Fertig] = ColorTranslator.FromWin32(0xCC3333);
                statusFarben[(int)AuftragStatus.InArbeit] = ColorTranslator.FromWin32(0xFF9900);
                istColors = GetDefaultIstColors();
            }
        }

        /// <summary>Gibt die Hintergrundfarbe des Auftragstatus zurück.</summary>
        /// <param name="status">Der gewünschte Auftragsstatus.</param>
        /// <exception cref="System.ComponentModel.InvalidEnumArgumentException">If the supplied status is invalid.</exception>
        /// <returns>Die zu <c>status</c> gehörige Hintergrundfarbe.</returns>
        public Color GetStatusfarbe(AuftragStatus status)
        {
            // The range test depends on the statuses from BelegeFehlen to Abgerechnet being
            // contiguous and matching the array slots, so a value outside it never reaches the
            // array.
            if (status >= AuftragStatus.BelegeFehlen && status <= AuftragStatus.Abgerechnet)
            {
                return statusFarben[(int)status];
            }
            throw new System.ComponentModel.InvalidEnumArgumentException("status", (int)status, (typeof(AuftragStatus)));
        }

        /// <summary>Gibt den Anzeigetext des Auftragstatus zurück.</summary>
        /// <param name="status">Der gewünschte Auftragsstatus.</param>
        /// <exception cref="System.ComponentModel.InvalidEnumArgumentException">If the supplied status is invalid.</exception>
        /// <returns>Der zu <c>status</c> gehörige Anzeigetext.</returns>
        public string GetStatustext(AuftragStatus status)
        {
            if (status >= AuftragStatus.BelegeFehlen && status <= AuftragStatus.Abgerechnet)
            {
                return StatusTexte[(int)status];
            }
            throw new System.ComponentModel.InvalidEnumArgumentException("status", (int)status, (typeof(AuftragStatus)));
        }

        /// <summary>
        /// Gibt die Bereich-Nr oder 0 zurück, wenn es sich um die AuftragSettings.Default handelt.
        /// </summary>
        public uint BereichNr => bereichNr;

        /// <summary>
        /// Gibt die verwendeten Ist-Farben zurück.
        /// </summary>
        public IReadOnlyCollection<AuftragIstzeitColor> IstColors => istColors;

        /// <summary>
        /// Three thresholds at 0, 80 and 100 percent, each a colour pair with white as the second
        /// colour, already ordered by FromPercent.
        /// </summary>
        private static IReadOnlyCollection<AuftragIstzeitColor> GetDefaultIstColors()
        {
            return new List<AuftragIstzeitColor>(3)
            {
                new AuftragIstzeitColor(0, Color.FromArgb(unchecked((int)0xFF339900)), Color.FromArgb(unchecked((int)0xFFFFFFFF))),
                new AuftragIstzeitColor(80, Color.FromArgb(unchecked((int)0xFFFF9900)), Color.FromArgb(unchecked((int)0xFFFFFFFF))),
                new AuftragIstzeitColor(100, Color.FromArgb(unchecked((int)0xFFFF0000)), Color.FromArgb(unchecked((int)0xFFFFFFFF))),
            }.AsReadOnly();
        }

        /// <summary>
        /// Parses an "IstFarben" section in which each key is a whole-number percentage and each
        /// value is "from|to" as two hex RGB parts; entries that do not match are skipped silently.
        /// </summary>
        private static IReadOnlyCollection<AuftragIstzeitColor> GetIstColors(IDictionary<string, string> colors)
        {
            if (colors.Count == 0)
            {
                return null;
            }
            var l = new List<AuftragIstzeitColor>(colors.Count);
            foreach (var c in colors)
            {
                int percentage;
                // Keys that are not integers, such as "abc" or "12.5", are dropped, and so are
                // negative percentages.
                if (int.TryParse(c.Key, out percentage))
                {
                    if (percentage >= 0 && !string.IsNullOrEmpty(c.Value))
                    {
                        // The value must split into exactly two parts, so "A|B|C" or a value
                        // without a separator is ignored.
                        string[] split = c.Value.Split('|');
                        int from, to;
                        // Prefixing "FF" fills the alpha byte when a part has six digits: "123456"
                        // becomes 0xFF123456, a negative int that hex parsing still accepts. A
                        // part with seven or more digits gives nine or more hex digits, overflows
                        // int, and drops the entry.
                        if (split.Length == 2 &&
                            int.TryParse("FF" + split[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out from) &&
                            int.TryParse("FF" + split[1], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out to))
                        {
                            l.Add(new AuftragIstzeitColor(percentage, Color.FromArgb(from), Color.FromArgb(to)));
                        }
                    }
                }
            }
            // When every entry was rejected, null tells the constructor to use the defaults.
            if (l.Count == 0)
            {
                return null;
            }
            // Dictionary order is not guaranteed, so the entries are ordered by ascending
            // threshold. Keys such as "80" and "080" both parse to 80, and List.Sort does not keep
            // their relative order.
            l.Sort((a, b) => a.FromPercent.CompareTo(b.FromPercent));
            return l.AsReadOnly();
        }
    }
}
