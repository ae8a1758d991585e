/*
 * Describes one wizard category and the items it lists. Items carry an XBRL name, a label, indent
 * and per-program flags for read-only, required, visible and the XBRL check. Help texts are given
 * as program-mask/text pairs and spread into one entry per single program, so they can be looked
 * up by a single program value. The category links each of its items back to itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Vallalia.Rechnungswesen.Xbrl {
    [DebuggerDisplay("{Bezeichnung}")]
    public sealed class XbrlWizardCategory {
        internal XbrlWizardCategory(string sequenceName, bool allowAddDeleteSequence, string bezeichnung, XbrlWizardPrograms visible, params XbrlWizardItem[] items) {
            if(sequenceName == null) { throw new ArgumentNullException(nameof(sequenceName)); }
            if(items == null) { throw new ArgumentNullException(nameof(items)); }
            this.SequenceName = sequenceName;
            this.AllowAddDeleteSequence = allowAddDeleteSequence;
            this.Bezeichnung = bezeichnung;
            this.Visible = visible;
            this.Items = new List<XbrlWizardItem>(items).AsReadOnly();
            // Each item gets a back-reference to this category. If an item is passed to more than
            // one category, it keeps the last one constructed.
            foreach(var item in items) { item.Category = this; }
        }

        public string Bezeichnung { get; }
        public System.Collections.ObjectModel.ReadOnlyCollection<XbrlWizardItem> Items { get; }
        public string SequenceName { get; }
        public bool AllowAddDeleteSequence { get; }
        public XbrlWizardPrograms Visible { get; }
    }

    [DebuggerDisplay("{XbrlName} - {Bezeichnung}")]
    public sealed class XbrlWizardItem {
        internal XbrlWizardItem(string xbrlName, string bezeichnung, XbrlWizardPrograms readOnly, int indent, XbrlWizardPrograms required, XbrlWizardPrograms visible, params (XbrlWizardPrograms programs, string hilfeText)[] hilfeText)
            : this(xbrlName, bezeichnung, readOnly, indent, required, visible, hilfeText, XbrlWizardPrograms.EBilanz) { }

        internal XbrlWizardItem(string xbrlName, string bezeichnung, XbrlWizardPrograms readOnly, int indent, XbrlWizardPrograms required, XbrlWizardPrograms visible, IEnumerable<(XbrlWizardPrograms programs, string hilfeText)> hilfeText, XbrlWizardPrograms requiredXbrlCheck) {
            this.XbrlName = xbrlName;
            this.Bezeichnung = bezeichnung;
            this.ReadOnly = readOnly;
            this.Indent = indent;
            this.Required = required;
            this.Visible = visible;
            this.RequiredXbrlCheck = requiredXbrlCheck;
            this.HilfeTexte = new Dictionary<XbrlWizardPrograms, string>();
            if(hilfeText != null && hilfeText.Count() > 0) {
                foreach(XbrlWizardPrograms value in Enum.GetValues(typeof(XbrlWizardPrograms))) {
                    // value & (value - 1) is zero only when exactly one bit is set, so combined
                    // enum members are skipped and help texts are stored only under single-program
                    // keys.
                    if(value != XbrlWizardPrograms.None && (value & (value - 1)) == 0) { //Eine InBeziehung Setzung auf genau ein programm, keine And-Verknüpfung
                        // Pairs are applied in order, and later ones overwrite earlier ones. For
                        // example, (A|B, "x") followed by (B, "y") leaves A→"x" and B→"y".
                        foreach(var hiKV in hilfeText.Where(x => (x.programs & value) != 0)) {
                            string tmp = hiKV.hilfeText;
                            if(!HilfeTexte.ContainsKey(value)) {
                                HilfeTexte.Add(value, tmp);
                            } else {
                                HilfeTexte[value] = tmp;
                            }
                        }
                    }
                }
            }
        }

        public string XbrlName { get; }
        public string Bezeichnung { get; }
        public XbrlWizardPrograms ReadOnly { get; }
        public int Indent { get; }
        public XbrlWizardPrograms Required { get; }
        public Dictionary<XbrlWizardPrograms, string> HilfeTexte { get; }
        public XbrlWizardPrograms RequiredXbrlCheck { get; }

        public XbrlWizardCategory Category { get; internal set; }
        public XbrlWizardPrograms Visible { get; }

        /// <summary>
        /// Returns an empty string for a null or empty label. Otherwise it reads the label line by
        /// line and appends each line after AppendText(tmp, " "), so a multi-line label comes back
        /// as one line.
        /// </summary>
        public string GetBezeichnungOneLine() {
            string tmp = String.Empty;
            if(string.IsNullOrEmpty(this.Bezeichnung)) {
                return tmp;
            }
            string s;
            using (StringReader sr = new StringReader(Bezeichnung)) {
                while ((s = sr.ReadLine()) != null) {
                    tmp = Vallalia.Common.Strings.AppendText(tmp, " ") + s;
                }
            }
            return tmp;
        }
    }
}
