using System;
using System.Collections.Generic;
using System.Linq;
using DrariRia;
using Vallalia.Rechnungswesen.Xbrl.BVV;

namespace Vallalia.Rechnungswesen.Xbrl {
    /// <summary>
    /// Entered values of one XBRL report (E-Bilanz): a tree of <see cref="XbrlValue"/> per XBRL element,
    /// plus the frame the report was made for (names, key date, client, outline).
    /// </summary>
    [Serializable]
    public sealed class XbrlValues {
        private readonly List<XbrlValue> values = new List<XbrlValue>();

        public XbrlValues(XBRLNames xbrlNames, XbrlPrograms program, DateTime stichtag) {
            this.XbrlNames = xbrlNames ?? throw new ArgumentNullException(nameof(xbrlNames));
            this.Program = program;
            this.Stichtag = stichtag;
        }

        public XBRLNames XbrlNames { get; }
        public XbrlPrograms Program { get; }
        public DateTime Stichtag { get; }
        public long MandantId { get; set; }
        public BuchungBilanzTypen BilanzWerte { get; set; }
        public Gliederung BaseGliederung { get; set; }
        public XbrlBVV BVV { get; set; }
        /// <summary>Asset schedule of the report; null when the report has none.</summary>
        public Anlagenspiegel.XbrlAnlagenspiegelTabelle Anlagenspiegel { get; set; }
        /// <summary>Capital account development of the partners.</summary>
        public XbrlValueKke Kapitalkontenentwicklung { get; } = new XbrlValueKke();

        /// <summary>Top level values; children hang below them.</summary>
        public List<XbrlValue> Values { get { return this.values; } }

        /// <summary>All values of the tree, parents before their children.</summary>
        public IEnumerable<XbrlValue> GetFlatValues() {
            var stack = new Stack<XbrlValue>(Enumerable.Reverse(this.values));
            while (stack.Count > 0) {
                var v = stack.Pop();
                yield return v;
                for (int i = v.ChildValues.Count - 1; i >= 0; i--) { stack.Push(v.ChildValues[i]); }
            }
        }

        /// <summary>Values entered for the element <paramref name="name"/>, in tree order.</summary>
        public IEnumerable<XbrlValue> FindValues(XBRLName name) {
            if (name == null) { throw new ArgumentNullException(nameof(name)); }
            return this.GetFlatValues().Where(v => v.Xbrl == name || v.Xbrl.Path == name.Path);
        }

        public XbrlValue GetFirstValue(XBRLName name) {
            return this.FindValues(name).FirstOrDefault();
        }

        /// <summary>
        /// Values holding only what decides which elements are valid: the legal form and
        /// the industries. Used to check outlines without an entered report.
        /// </summary>
        public static XbrlValues CreatePseudoValues(XBRLNames names, XbrlPrograms program, DateTime stichtag, Rechtsform rechtsform, IEnumerable<XBRLBranche> branchen) {
            var ret = new XbrlValues(names, program, stichtag);
            var legal = names.GetXbrlKeyGcd(XbrlKeyGcd.UnternehmensinformationRechtsform);
            if (legal != null && rechtsform != null && !String.IsNullOrEmpty(rechtsform.XbrlKey)) {
                ret.values.Add(new XbrlValue(legal, rechtsform.XbrlKey) { ParentValues = ret });
            }
            var industry = names.GetXbrlKeyGcd(XbrlKeyGcd.Branchen);
            if (industry != null && branchen != null) {
                var keys = branchen.Select(b => names.GetXbrlBranche(b.Branche)).Where(k => !String.IsNullOrEmpty(k)).ToList();
                if (keys.Count > 0) { ret.values.Add(new XbrlValue(industry, String.Join(" ", keys)) { ParentValues = ret }); }
            }
            return ret;
        }

        /// <summary>Value of one XBRL element, for the year and the year before.</summary>
        [Serializable]
        public sealed class XbrlValue {
            private static readonly char[] ChoiceSeparators = { ' ', ';', ',' };

            public XbrlValue(XBRLName xbrl, string wert) {
                this.Xbrl = xbrl ?? throw new ArgumentNullException(nameof(xbrl));
                this.Wert = wert;
            }

            public XBRLName Xbrl { get; }
            public string Wert { get; set; }
            public string WertVorjahr { get; set; }
            /// <summary>The report the value belongs to; set by the code that adds the value to it.</summary>
            public XbrlValues ParentValues { get; set; }
            /// <summary>True when the user typed the value in; it then overrides the calculated one.</summary>
            public bool UserEdit { get; set; }
            /// <summary>True when a prior-year value is entered.</summary>
            public bool HasValueVorjahr { get { return !String.IsNullOrEmpty(this.WertVorjahr); } }
            public string Footnote { get; set; }
            /// <summary>Id under which the footnote is written into the XML of one export.</summary>
            public string TemporaryFootnoteXmlKey { get; set; }
            public List<XbrlValue> ChildValues { get; } = new List<XbrlValue>();

            /// <summary>Entries chosen in a choice element: the element names in <see cref="Wert"/>.</summary>
            public List<string> GetChoiceEntries() {
                if (String.IsNullOrEmpty(this.Wert)) { return new List<string>(); }
                return this.Wert.Split(ChoiceSeparators, StringSplitOptions.RemoveEmptyEntries).ToList();
            }

            public override string ToString() { return this.Xbrl.NameOriginal + "=" + this.Wert; }
        }

        /// <summary>A balance-sheet account with its balance, exported under its XBRL position.</summary>
        [Serializable]
        public sealed class XbrlValueKonto {
            public XbrlValueKonto(XbrlValue position, string kontonummer, string kontobezeichnung) {
                this.Position = position ?? throw new ArgumentNullException(nameof(position));
                this.Kontonummer = kontonummer;
                this.Kontobezeichnung = kontobezeichnung;
            }

            public XbrlValue Position { get; }
            public string Kontonummer { get; }
            public string Kontobezeichnung { get; }
            public decimal? Saldo { get; set; }
            public decimal? SaldoVj { get; set; }
            public decimal? Ueberleitung { get; set; }
            public decimal? UeberleitungVj { get; set; }
        }

        /// <summary>Capital account development: one entry per partner.</summary>
        [Serializable]
        public sealed class XbrlValueKke {
            public List<XbrlValueKkeGes> Gesellschafter { get; } = new List<XbrlValueKkeGes>();
            /// <summary>True when the development is part of the report.</summary>
            public bool IsActive { get; set; }
        }

        /// <summary>Capital accounts of one partner.</summary>
        [Serializable]
        public sealed class XbrlValueKkeGes {
            public XbrlValueKkeGes(string partnerKey) { this.PartnerKey = partnerKey; }

            /// <summary>Partner key written as typed member of the contexts.</summary>
            public string PartnerKey { get; }
            public List<XbrlValueKkeGesKtoEntw> Entwicklungen { get; } = new List<XbrlValueKkeGesKtoEntw>();

            public IEnumerable<XbrlValueKkeGesKtoEntw> GetAlleEntwicklung() { return this.Entwicklungen; }
        }

        /// <summary>Development of one account kind of a partner.</summary>
        [Serializable]
        public sealed class XbrlValueKkeGesKtoEntw {
            private readonly Dictionary<XbrlKeyKke, decimal> werte = new Dictionary<XbrlKeyKke, decimal>();

            public XbrlValueKkeGesKtoEntw(XbrlValueKkeGes gesellschafter, XBRLName xbrlKontenart, XbrlKeyKke startKey, bool isEigenkapital) {
                this.Gesellschafter = gesellschafter ?? throw new ArgumentNullException(nameof(gesellschafter));
                this.XbrlKontenart = xbrlKontenart ?? throw new ArgumentNullException(nameof(xbrlKontenart));
                this.StartKey = startKey;
                this.IsEigenkapital = isEigenkapital;
            }

            public XbrlValueKkeGes Gesellschafter { get; }
            /// <summary>Account kind (member of the account-kind dimension).</summary>
            public XBRLName XbrlKontenart { get; }
            /// <summary>Element from which the development is written.</summary>
            public XbrlKeyKke StartKey { get; }
            /// <summary>Equity account (true) or other capital account.</summary>
            public bool IsEigenkapital { get; }
            /// <summary>Context id: one per partner and account kind.</summary>
            public string ContextId { get { return "KKE_" + this.Gesellschafter.PartnerKey + "_" + this.XbrlKontenart.NameOriginal; } }

            public decimal? GetValue(XbrlKeyKke key) { return this.werte.TryGetValue(key, out decimal d) ? d : (decimal?)null; }
            public void SetValue(XbrlKeyKke key, decimal? value) { if (value.HasValue) { this.werte[key] = value.Value; } else { this.werte.Remove(key); } }
        }
    }
}
