using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.Kanzlei.Text;
using Vallalia.Kanzlei.Txt;
using Vallalia.Beratung;
using Vallalia.Beratung.Editable;
using System.Drawing;

namespace Vallalia.Kanzlei.Text20
{
    /// <summary>
    /// implements the parser for automatic proceeding of the 
    /// text within a TxTextControl20
    /// </summary>
    public class ParseBaustein20 : Baustein, IBaustein, IDisposable, ITxParser
    {
        private IBausteinParser parser;
        /// <summary>
        /// constructor
        /// </summary>
        public ParseBaustein20()
        {
            // The parser implementation is resolved at run time; when no type is found the
            // constructor leaves the parser null, so every member that forwards to it would then
            // throw a NullReferenceException.
            Type parserType = RuntimeLoader.GetTypeParseBaustein();
            if (parserType == null)
                return;
            // The true argument lets Activator use a non-public parameterless constructor of the
            // loaded type, and the as-cast leaves the parser null when the type does not implement
            // IBausteinParser.
            this.parser = Activator.CreateInstance(parserType, true) as IBausteinParser;
        }
        /// <summary>
        /// the current implementation for the parser
        /// </summary>
        public IBausteinParser InternalParser
        {
            get
            {
                return this.parser;
            }
        }
        /// <summary>
        /// flag, wether to stop each <see cref="Stop"/>kuerzel
        /// while parsing 
        /// 
        /// before <see cref="ParseTxTextControl"></see>
        /// the <see cref="Stop"/>Values,
        /// the <see cref="Database"/>actuallity and
        /// the <see cref="ShowStopDialog"/>flag
        /// may affect the parsing sequence
        /// </summary>
        public bool CollectStops
        {
            get
            {
                // Reads and writes go straight to the inner parser, so this flag is parser state
                // shared by every caller of this instance, not a copy held here.
                return this.parser.CollectStops;
            }
            set
            {
                this.parser.CollectStops = value;
            }
        }
        /// <summary>
        /// flag, wether to stop each <see cref="Stop"/>kuerzel
        /// while parsing with opening a dialog
        /// 
        /// before <see cref="ParseTxTextControl"></see>
        /// the <see cref="Stop"/>Values,
        /// the <see cref="Database"/>actuallity and
        /// the <see cref="CollectStops"/>flag
        /// may affect the parsing sequence
        /// </summary>
        public bool ShowStopDialog
        {
            get
            {
                return this.parser.ShowStopDialog;
            }
            set
            {
                this.parser.ShowStopDialog = value;
            }
        }
        /// <summary>
        /// the currently colletced stop fields while parsing
        /// (in order of textfield occurence)
        /// 
        /// <see cref="ParseTxTextControl"></see>    
        /// </summary>
        public Dictionary<string, IBausteintext> Stops
        {
            get
            {
                return this.parser.Stops;
            }
        }

        /// <summary>
        /// parses a document for <see cref="Kuerzel"/>-Notations.
        /// uses <see cref="IBausteinParser.ParseTxTextControl"/>.
        /// 
        /// <see cref="RebuildTextfields"/>
        /// </summary>
        /// <param name="textControl">the textcontrol containing
        /// one or more <see cref="Kuerzel"/>-Notations</param>
        public void ParseTxTextControl(IVallaliaTextControlBase textControl)
        {
            if (textControl == null)
                throw new ArgumentNullException("textControl");
            // The public overloads always parse as the main document; only the protected overload
            // lets a caller pass false for isBaseDoc.
            this.parser.ParseTxTextControl(
                this,
                textControl.InternalControl,
                true);
        }
        /// <summary>
        /// parses a document for <see cref="Kuerzel"/>-Notations.
        /// uses <see cref="IBausteinParser.ParseTxTextControl"/>.
        /// 
        /// <see cref="RebuildTextfields"/>
        /// </summary>
        /// <param name="textControl">the textcontrol containing
        /// one or more <see cref="Kuerzel"/>-Notations</param>
        public void ParseTxTextControl(VallaliaTextControl20 textControl)
        {
            // The casts to IVallaliaTextControlBase only pick the overload that does the null
            // check and forwarding.
            this.ParseTxTextControl((IVallaliaTextControlBase)textControl);
        }
        /// <summary>
        /// parses a document for <see cref="Kuerzel"/>-Notations.
        /// uses <see cref="IBausteinParser.ParseTxTextControl"/>.
        /// 
        /// <see cref="RebuildTextfields"/>
        /// </summary>
        /// <param name="textControl">the textcontrol containing
        /// one or more <see cref="Kuerzel"/>-Notations</param>
        public void ParseTxTextControl(VallaliaServerTextControl20 textControl)
        {
            this.ParseTxTextControl((IVallaliaTextControlBase)textControl);
        }

        /// <summary>
        /// parses a document for <see cref="Kuerzel"/>-Notations.
        /// uses <see cref="IBausteinParser.ParseTxTextControl"/>.
        /// 
        /// <see cref="RebuildTextfields"/>
        /// </summary>
        /// <param name="textControl">the textcontrol containing
        /// one or more <see cref="Kuerzel"/>-Notations</param>
        /// <param name="isBaseDoc">flag, wether the textcontrol 
        /// contains the main document.
        /// <see cref="IBausteinParser.ParseTxTextControl"/></param>
        protected void ParseTxTextControl(IVallaliaTextControlBase textControl, bool isBaseDoc)
        {
            if (textControl == null)
                throw new ArgumentNullException("textControl");
            this.parser.ParseTxTextControl(
                this,
                textControl.InternalControl,
                isBaseDoc);
        }
        void ITxParser.ParseTxTextControl(
            InternalTextControl textControl,
            bool isBaseDoc)
        {
            // Parsing a nested control changes the parser's current control, so the caller's
            // control is saved here and put back in the finally block, even when parsing throws.
            ITxServerTextControl initialTextControl = this.parser.CurrentTextControl;
            try
            {
                // The type tests run from most to least specific wrapper, and each branch returns,
                // so a control matches only the first test it passes.
                if (textControl.TextControl is IVallaliaTextControlBase)
                {
                    this.ParseTxTextControl((IVallaliaTextControlBase)textControl.TextControl, isBaseDoc);
                    return;
                }
                if (textControl.TextControl is VallaliaTextControl20)
                {
                    this.ParseTxTextControl((IVallaliaTextControlBase)(VallaliaTextControl20)textControl.TextControl, isBaseDoc);
                    return;
                }
                if (textControl.TextControl is VallaliaServerTextControl20)
                {
                    this.ParseTxTextControl((IVallaliaTextControlBase)(VallaliaServerTextControl20)textControl.TextControl, isBaseDoc);
                    return;
                }
                // A bare server control is handed to the parser directly, without the null check
                // of the wrapper overloads.
                if (textControl.TextControl is ITxServerTextControl)
                {
                    this.parser.ParseTxTextControl(
                        this,
                        (ITxServerTextControl)textControl.TextControl,
                        isBaseDoc);
                    return;
                }
                // Any other control type is copied into a temporary server control through the
                // binary intern format, parsed there, and copied back, so the parse result
                // replaces the whole content of the original control.
                byte[] bytes;
                textControl.SaveToBinaryInternFormat(true, out bytes);
                using (VallaliaServerTextControl20 vallaliaServerTextControl20 = new VallaliaServerTextControl20())
                {
                    vallaliaServerTextControl20.LoadFromBinaryInternFormat(true, bytes);
                    this.ParseTxTextControl(vallaliaServerTextControl20, isBaseDoc);
                    // The result has to be saved before the using block disposes the temporary
                    // control, otherwise the parsed text would be lost.
                    vallaliaServerTextControl20.SaveToBinaryInternFormat(true, out bytes);
                    textControl.LoadFromBinaryInternFormat(true, bytes);
                }
            }
            finally
            {
                this.parser.CurrentTextControl = initialTextControl;
            }
        }
        /// <summary>
        /// A new InternalTextControl wrapper is created on each read, so two reads need not return
        /// the same instance.
        /// </summary>
        InternalTextControl ITxParser.CurrentTextControl
        {
            get
            {
                if (this.parser.CurrentTextControl == null)
                    return null;
                return InternalTextControl.CreateTx20(this.parser.CurrentTextControl);
            }
        }
        /// <summary>
        /// A struct that gives the parser a read-only IBausteintext view of a Bausteintext together
        /// with the drive it was loaded from.
        /// </summary>
        private struct BausteintextWrapper : IBausteintext
        {
            private string laufwerk;
            private Bausteintext text;
            internal BausteintextWrapper(string laufwerk, Bausteintext text)
            {
                this.laufwerk = laufwerk;
                this.text = text;
            }
            public bool IsStop
            {
                get
                {
                    return this.text.Objekt.Typ == BausteinKuerzelTyp.Stop;
                }
            }
            public bool IsStopDateTime
            {
                get
                {
                    // Each stop property builds a fresh BausteinEditableStop from the text and
                    // drive, so these reads are not cached and are repeated on every access.
                    return this.IsStop
                        && new BausteinEditableStop(this.text, laufwerk).StopFormat == StopFormatTypes.DateTime;
                }
            }
            public bool IsStopBoolean
            {
                get
                {
                    return this.IsStop
                        && new BausteinEditableStop(this.text, laufwerk).StopFormat == StopFormatTypes.Boolean;
                }
            }
            public string StopTitle
            {
                get
                {
                    // A text that is not a stop has no title, and an empty string is returned
                    // instead of null.
                    if (!this.IsStop)
                        return string.Empty;
                    return new BausteinEditableStop(this.text, laufwerk).ParaTitel;
                }
            }
            public bool IsRtf
            {
                get
                {
                    return this.text.Objekt.Typ.AlwaysRtf;
                }
            }
            public bool RtfFlowable
            {
                get
                {
                    return this.text.Objekt.RtfFlowable;
                }
            }
        }

        /// <summary>
        /// tries to find an item <see cref="IBausteintext"/> in the
        /// local baustein database by a given <paramref name="text"/>
        /// </summary>
        /// <param name="text">the searched text</param>
        /// <param name="item">the result item or <b>null</b></param>
        /// <returns>the result, wether an item with the given
        /// <paramref name="text"/> was found</returns>
        public bool TryGetBausteinPlaintext(string text, out IBausteintext item)
        {
            Bausteintext bausteintext;
            // The lookup uses the kuerzel collection of this instance and always the Aktenbrief
            // text type.
            if (!Baustein.TryGetBaustein(text, base.Kuerzel, TextTyp.Aktenbrief, out bausteintext))
            {
                item = null;
                return false;
            }
            // The wrapper is a struct, so the out value is a boxed copy.
            item = new BausteintextWrapper(base.VallaliaLw, bausteintext);
            return true;
        }
        /// <summary>
        /// parses (only the refereced Baustein, no <see cref="Kuerzel"/>) from a plaintext 
        /// (not RTF <b>or</b> XAML) to build the complete document text
        /// </summary>
        /// <param name="text">the plaintext</param>
        /// <returns>the <see cref="IBausteintext"/>s used to convert it</returns>
        public List<string> ParseBausteinPlaintext(string text)
        {
            return base.ParseBaustein(text, TextTyp.Aktenbrief);
        }


        /// <summary>
        /// initializes the textfields in the given (server)textcontrol
        /// </summary>
        /// <param name="textControl">a (client)textcontrol containing
        /// the <see cref="Kuerzel"/>-Notations previously replaced with the 
        /// <see cref="Baustein"/>-Texts</param>
        public void RebuildTextfields(VallaliaTextControl20 textControl)
        {
            if (textControl == null)
                throw new ArgumentNullException("textControl");
            this.parser.RebuildTextfields(textControl.InternalControl);
        }
        /// <summary>
        /// initializes the textfields in the given (server)textcontrol
        /// </summary>
        /// <param name="serverTextControl">a (clientserver)textcontrol containing
        /// the <see cref="Kuerzel"/>-Notations previously replaced with the 
        /// <see cref="Baustein"/>-Texts</param>
        public void RebuildTextfields(VallaliaServerTextControl20 serverTextControl)
        {
            if (serverTextControl == null)
                throw new ArgumentNullException("serverTextControl");
            this.parser.RebuildTextfields(serverTextControl.InternalControl);
        }
        /// <summary>
        /// removes all <see cref="Kuerzel"/>-Notations encapsulated in
        /// stopmarks in the given textcontrol
        /// </summary>
        /// <param name="textControl">a (client)textcontrol 
        /// containing stopmarks with <see cref="Kuerzel"/>-Notations</param>
        public void RemoveKuerzel(IVallaliaTextControlBase textControl)
        {
            if (textControl == null)
                throw new ArgumentNullException("textControl");
            this.parser.RemoveKuerzel(textControl.InternalControl);
        }
        /// <summary>
        /// re-parses the given areas
        /// </summary>
        /// <param name="textControl">a (client)textcontrol containing
        /// the <see cref="Kuerzel"/>-Notations previously replaced with the 
        /// <see cref="Baustein"/>-Texts</param>
        /// <param name="areas">the <see cref="ITxTargetArea"/>-List</param>
        public void ReParseAreas(IVallaliaTextControlBase textControl, IEnumerable<ITxTargetArea> areas)
        {
            if (textControl == null)
                throw new ArgumentNullException("textControl");
            if (areas == null)
                throw new ArgumentNullException("areas");
            this.ReParseAreas(textControl.InternalControl, areas, true);
        }
        /// <summary>
        /// re-parses the given areas
        /// </summary>
        /// <param name="textControl">a (server)textcontrol containing
        /// the <see cref="Kuerzel"/>-Notations previously replaced with the 
        /// <see cref="Baustein"/>-Texts</param>
        /// <param name="areas">the <see cref="ITxTargetArea"/>-List</param>
        public void ReParseAreas(ITxServerTextControl textControl, IEnumerable<ITxTargetArea> areas, bool holdStopValue)
        {
            if (textControl == null)
                throw new ArgumentNullException("textControl");
            if (areas == null)
                throw new ArgumentNullException("areas");
            // The areas are copied so the sort does not touch the caller's sequence; an empty list
            // returns without any change to the document.
            List<ITxTargetArea> lst = new List<ITxTargetArea>(areas);
            if (lst.Count == 0)
                return;
            // Areas are re-parsed from the last start position to the first, because re-expanding
            // an area changes the text length and would shift the positions of every area after
            // it. For example, with areas at 10 and 50, the one at 50 is done first so the one at
            // 10 keeps its position.
            lst.Sort(delegate(ITxTargetArea x, ITxTargetArea y)
            {
                return x.Begin.Target.Start.CompareTo(y.Begin.Target.Start);
            });
            lst.Reverse();

            foreach (ITxTargetArea area in lst)
                this.ReParseArea(textControl, area, holdStopValue);
        }
        /// <summary>
        /// re-parses the given area
        /// </summary>
        /// <param name="textControl">a (client)textcontrol containing
        /// the <see cref="Kuerzel"/>-Notations previously replaced with the 
        /// <see cref="Baustein"/>-Texts</param>
        /// <param name="area">the <see cref="ITxTargetArea"/> to re-parse</param>
        public void ReParseArea(IVallaliaTextControlBase textControl, ITxTargetArea area)
        {
            if (textControl == null)
                throw new ArgumentNullException("textControl");
            if (area == null)
                throw new ArgumentNullException("area");
            this.ReParseArea(textControl.InternalControl, area, true);
        }
        /// <summary>
        /// re-parses the given area
        /// </summary>
        /// <param name="textControl">a (server)textcontrol containing
        /// the <see cref="Kuerzel"/>-Notations previously replaced with the 
        /// <see cref="Baustein"/>-Texts</param>
        /// <param name="area">the <see cref="ITxTargetArea"/> to re-parse</param>
        public void ReParseArea(ITxServerTextControl textControl, ITxTargetArea area, bool holdStopValue)
        {
            if (textControl == null)
                throw new ArgumentNullException("textControl");
            if (area == null)
                throw new ArgumentNullException("area");

            Bausteintext baustein;
            // An area whose kuerzel no longer resolves is left as it is, without an error.
            if (!Baustein.TryGetBaustein(
                area.Kuerzel,
                this.kuerzel,
                TextTyp.Aktenbrief,
                out baustein))
            {
                // item not found, maybe kuerzel has been changed
                return;
            }
            if (!string.IsNullOrEmpty(area.ValueSelektionKey))
                baustein.Objekt.PreSelection(this, baustein, area.ValueSelektionKey);

            // The length counts only the characters between the begin and end marks, one mark
            // position being left out on each side. For example, marks at 10 and 20 give 20 - 1 -
            // 11 = 8 characters starting at 11; adjacent marks give zero or less, and no search is
            // done.
            int endStopLength = area.End.Target.Start - 1 - (area.Begin.Target.Start + 1);
            List<KuerzelStop> oldStops = endStopLength <= 0 ?
                new List<KuerzelStop>() :
                this.FindStops(textControl, area.Begin.Target.Start + 1, endStopLength);

            // Collecting and the dialog are both turned off for the re-parse, so no stop dialog
            // opens; the finally block restores both flags.
            bool initialCollectStops = this.CollectStops;
            this.CollectStops = false;
            bool initialShowStopDialog = this.ShowStopDialog;
            this.ShowStopDialog = false;
            // While this handler is attached, every stop value is cancelled and its complete text
            // is loaded in its place, so stops come back as their raw notation instead of being
            // filled in.
            EventHandler<BeforeBausteinValueLoadedEventArgs> handler = delegate(object sender, BeforeBausteinValueLoadedEventArgs bbve)
            {
                if (bbve.Cancel)
                    return;
                if (bbve.Baustein.Objekt.Typ == BausteinKuerzelTyp.Stop)
                {
                    bbve.Cancel = true;
                    bbve.Values.Add(bbve.Baustein.CompleteText);
                }
            };
            this.BeforeBausteinValueLoaded += handler;
            try
            {
                Dictionary<ITxTargetArea, ITxTextField> resets = this.parser.ResetAreas(
                    textControl,
                    new ITxTargetArea[] { area });
                // Only the case of exactly one restored field goes on; any other count leaves the
                // area reset but not parsed again.
                if (resets.Count != 1)
                    return;

                ITxTextField bkuerzel = null;
                // With a single entry, the loop just takes the one value out of the dictionary.
                foreach (ITxTextField field in resets.Values)
                    bkuerzel = field;
                // The position just after the restored field's start is kept, to find the area
                // that the new expansion produced at the same place.
                int pos = bkuerzel.Start + 1;

                this.parser.ParseTxTextControl(
                    this,
                    textControl,
                    true,
                    new ITxTextField[] { bkuerzel }
                    );
                // Old values are copied into the new stops only when holdStopValue is set and the
                // old area held stops.
                if (!holdStopValue)
                    return;

                // test, if there were some local <Stop>-Values
                if (oldStops.Count == 0)
                    return;

                List<ITxTargetArea> lookups = this.parser.GetTargetAreas(textControl);
                ITxTargetArea newArea = null;
                foreach (ITxTargetArea lookup in lookups)
                {
                    // The first area whose begin and end marks enclose the saved position is taken
                    // as the newly expanded area.
                    if (lookup.Begin.Target.Start <= pos &&
                        lookup.End.Target.Start >= pos)
                    {
                        newArea = lookup;
                        break;
                    }
                }
                if (newArea == null)
                    return;
                int endStopLengthNew = newArea.End.Target.Start - 1 - (newArea.Begin.Target.Start + 1);
                List<KuerzelStop> newStops = endStopLengthNew <= 0 ?
                    new List<KuerzelStop>() :
                    this.FindStops(textControl, newArea.Begin.Target.Start + 1, endStopLengthNew);

                // First pass: each titled new stop gets the value of the first old stop with the
                // same title, ignoring case. Both matched entries are removed, and n is
                // decremented so that the next element, which has moved into slot n, is not
                // skipped.
                for (int n = 0; n < newStops.Count; n++)
                {
                    KuerzelStop newStop = newStops[n];
                    if (string.IsNullOrEmpty(newStop.Title))
                        continue;// only replace local values with title
                    int? found = null;
                    for (int m = 0; m < oldStops.Count; m++)
                    {
                        if (!string.Equals(oldStops[m].Title, newStop.Title, StringComparison.OrdinalIgnoreCase))
                            continue;
                        found = m;
                        break;
                    }
                    if (found == null)
                        continue;
                    newStop.Field.Text = oldStops[found.Value].Value;
                    oldStops.RemoveAt(found.Value);
                    newStops.RemoveAt(n);
                    n--;
                }

                // now, replace at all rest items ordered (by list id):
                for (int n = Math.Min(newStops.Count, oldStops.Count) - 1; n >= 0; n--)
                    newStops[n].Field.Text = oldStops[n].Value;
            }
            finally
            {
                this.CollectStops = initialCollectStops;
                this.ShowStopDialog = initialShowStopDialog;
                this.BeforeBausteinValueLoaded -= handler;
            }
        }
        /// <summary>
        /// finds all <see cref="Stop"/>-Textfields identified by
        /// <see cref="ITxTextField.Name"/> or <see cref="ITxTextField.Text"/>
        /// starting at <paramref name="start"/> with the given <paramref name="length"/>
        /// or up to the end (of the document) <b>if</b> <paramref name="length"/>
        /// equals -1.
        /// </summary>
        /// <param name="textControl">the textcontrol containing the textrange
        /// to search in</param>
        /// <param name="start">the starting position where to search from</param>
        /// <param name="length">the length of the range to lookup</param>
        /// <returns>the list of found <see cref="Stop"/>-Textfields</returns>
        public List<KuerzelStop> FindStops(ITxServerTextControl textControl, int start, int length)
        {
            if (textControl == null)
                throw new ArgumentNullException("textControl");
            List<KuerzelStop> result = new List<KuerzelStop>();
            // A length of -1 means no upper bound. Otherwise a field is counted only when it lies
            // wholly inside start to start + length; a field that crosses either edge is skipped.
            int end = length == -1 ? -1 : start + length;
            foreach (ITxTextField field in textControl.ExtendedTextFields)
            {
                string value = field.Text;
                string name = field.Name;

                if (end != -1)
                {
                    if (field.Start < start || field.Start + field.Length > end)
                        continue;// not within this range
                }

                Bausteintext baustein;
                // The field name is tried first and the field text second, so a field whose name
                // resolves to a kuerzel is classified by its name even when its text also matches.
                if ((string.IsNullOrEmpty(name) || !Baustein.TryGetBaustein(
                         name,
                         this.kuerzel,
                         TextTyp.Aktenbrief,
                         out baustein))
                    &&
                    (string.IsNullOrEmpty(value) || !Baustein.TryGetBaustein(
                         value,
                         this.kuerzel,
                         TextTyp.Aktenbrief,
                         out baustein)))
                {
                    continue;// not an <Kuerzel>
                }
                if (baustein.Objekt.Typ != BausteinKuerzelTyp.Stop)
                    continue;// not an <Stop>
                BausteinEditableStop editableStop =
                    new BausteinEditableStop(baustein, this.VallaliaLw);
                // Value holds the field text as read now, not a live view, so later edits to the
                // field do not change it.
                result.Add(new KuerzelStop(editableStop.ParaTitel, value, field));
            }
            return result;
        }

        #region IBaustein Members

        IWin32Window IBaustein.Owner
        {
            get { return base.Owner; }
        }

        string IBaustein.VallaliaLw
        {
            get { return base.VallaliaLw; }
        }

        string IBaustein.ValueSelektionKey
        {
            get
            {
                return base.ValueSelektionKey;
            }
            set
            {
                base.ValueSelektionKey = value;
            }
        }

        #endregion



        #region overridden

        /// <summary>
        /// occurs if the given <paramref name="e"/>-argument
        /// is invalid to apply the current font (not initialized
        /// or missing) within
        /// </summary>
        /// <param name="e">the broker-dataobject</param>
        protected internal override void OnFontNeeded(FontNeededEventArgs e)
        {
            // The base class gets the first chance to supply a font; the selection font of the
            // current control is used only as a fallback.
            base.OnFontNeeded(e);
            if (e.Font != null)
                return;
            if (this.parser.CurrentTextControl != null)
            {
                string fontName;
                FontStyle style;
                float fontSize;
                this.parser.CurrentTextControl.GetSelectionFont(
                    out fontName,
                    out style,
                    out fontSize);
                if (!string.IsNullOrEmpty(fontName))
                    e.Font = new System.Drawing.Font(fontName, fontSize / 20, style);
            }
        }

        /// <summary>
        /// implements <see cref="IDisposable.Dispose"/>
        /// tp free the internal parser
        /// </summary>
        /// <param name="disposing">only <b>true</b></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose does not check the parser for null, so it throws when the constructor
                // found no parser type or when Dispose is called a second time.
                this.parser.Dispose();
                this.parser = null;
            }
            base.Dispose(disposing);
        }

        #endregion
        /// <summary>
        /// static helper method to remove the trailing new lines of the given rtf text.
        /// </summary>
        /// <param name="rtf">the rtf text</param>
        /// <returns>the text without trailing new lines</returns>
        public static string TrimEndNewLines(string rtf)
        {
            if (string.IsNullOrEmpty(rtf))
                return rtf;
            // Each static helper creates a temporary empty instance with its own kuerzel
            // collection, only to reach a parser, and disposes it before returning.
            using (ParseBaustein20 bp = Baustein.GetBausteinEmpty<ParseBaustein20>(
                       null, DateTime.MinValue, DateTime.MinValue, true,
                       new BausteinKuerzelCollection(true)))
            {
                // A null or empty input is returned unchanged, without creating a parser.
                return bp.parser.TrimEndNewLines(rtf);
            }
        }
        /// <summary>
        /// analyzes the given <paramref name="textControl"/>
        /// and returns all <see cref="ITxTargetArea"/>-Controls
        /// to identify parsed <see cref="Kuerzel"/>-Notations
        /// with the <see cref="Bausteintext"/>s.
        /// </summary>
        /// <param name="textControl">the textcontrol to lookup 
        /// the <see cref="ITxTargetArea"/>s</param>
        /// <returns>the list of <see cref="ITxTargetArea"/>s or an 
        /// empty List</returns>
        public static List<ITxTargetArea> GetTargetAreas(IVallaliaTextControlBase textControl)
        {
            if (textControl == null)
                throw new ArgumentNullException("textControl");
            return GetTargetAreas(textControl.InternalControl);
        }
        /// <summary>
        /// analyzes the given <paramref name="textControl"/>
        /// and returns all <see cref="ITxTargetArea"/>-Controls
        /// to identify parsed <see cref="Kuerzel"/>-Notations
        /// with the <see cref="Bausteintext"/>s.
        /// </summary>
        /// <param name="textControl">the textcontrol to lookup 
        /// the <see cref="ITxTargetArea"/>s</param>
        /// <returns>the list of <see cref="ITxTargetArea"/>s or an 
        /// empty List</returns>
        public static List<ITxTargetArea> GetTargetAreas(ITxServerTextControl textControl)
        {
            if (textControl == null)
                throw new ArgumentNullException("textControl");
            using (ParseBaustein20 bp = Baustein.GetBausteinEmpty<ParseBaustein20>(
                       null, DateTime.MinValue, DateTime.MinValue, true,
                       new BausteinKuerzelCollection(true)))
            {
                return bp.parser.GetTargetAreas(textControl);
            }
        }

        /// <summary>
        /// analyzes the given <paramref name="textControl"/>
        /// and returns all <see cref="ITxTargetArea"/>-Controls
        /// to identify parsed <see cref="Kuerzel"/>-Notations
        /// with the <see cref="Bausteintext"/>s.
        /// </summary>
        /// <param name="textControl">the textcontrol to lookup 
        /// the <see cref="ITxTargetArea"/>s</param>
        /// <param name="selStart">the lookup starting offset</param>
        /// <param name="selEnd">the lookup end offset</param>
        /// <returns>the list of <see cref="ITxTargetArea"/>s or an 
        /// empty List</returns>
        public static List<ITxTargetArea> GetTargetAreas(
            IVallaliaTextControlBase textControl,
            int selStart,
            int selEnd)
        {
            if (textControl == null)
                throw new ArgumentNullException("textControl");
            return GetTargetAreas(textControl.InternalControl, selStart, selEnd);
        }
        /// <summary>
        /// analyzes the given <paramref name="textControl"/>
        /// and returns all <see cref="ITxTargetArea"/>-Controls
        /// to identify parsed <see cref="Kuerzel"/>-Notations
        /// with the <see cref="Bausteintext"/>s.
        /// </summary>
        /// <param name="textControl">the textcontrol to lookup 
        /// the <see cref="ITxTargetArea"/>s</param>
        /// <param name="selStart">the lookup starting offset</param>
        /// <param name="selEnd">the lookup end offset</param>
        /// <returns>the list of <see cref="ITxTargetArea"/>s or an 
        /// empty List</returns>
        public static List<ITxTargetArea> GetTargetAreas(
            ITxServerTextControl textControl,
            int selStart,
            int selEnd)
        {
            using (ParseBaustein20 bp = Baustein.GetBausteinEmpty<ParseBaustein20>(
                       null, DateTime.MinValue, DateTime.MinValue, true,
                       new BausteinKuerzelCollection(true)))
            {
                return bp.parser.GetTargetAreas(textControl, selStart, selEnd);
            }
        }
        /// <summary>
        /// resets the given <paramref name="areas"/> and restores 
        /// the parsed <see cref="Kuerzel"/>-Notations (<see cref="ITxTextField"/>s).
        /// </summary>
        /// <param name="textControl">a textcontrol having parsed the
        /// <see cref="Kuerzel"/>-Notations with <see cref="Baustein"/>-Texts</param>
        /// <param name="areas">the list of <see cref="ITxTargetArea"/>s to reset</param>
        /// <returns>the reset state to replace the <see cref="ITxTargetArea"/>s
        /// with the original <see cref="ITxTextField"/></returns>
        public static Dictionary<ITxTargetArea, ITxTextField> ResetAreas(
            IVallaliaTextControlBase textControl,
            IEnumerable<ITxTargetArea> areas)
        {
            if (textControl == null)
                throw new ArgumentNullException("textControl");
            if (areas == null)
                throw new ArgumentNullException("areas");
            return ResetAreas(textControl.InternalControl, areas);
        }
        /// <summary>
        /// resets the given <paramref name="areas"/> and restores 
        /// the parsed <see cref="Kuerzel"/>-Notations (<see cref="ITxTextField"/>s).
        /// </summary>
        /// <param name="textControl">a textcontrol having parsed the
        /// <see cref="Kuerzel"/>-Notations with <see cref="Baustein"/>-Texts</param>
        /// <param name="areas">the list of <see cref="ITxTargetArea"/>s to reset</param>
        /// <returns>the reset state</returns>
        public static Dictionary<ITxTargetArea, ITxTextField> ResetAreas(
            ITxServerTextControl textControl,
            IEnumerable<ITxTargetArea> areas)
        {
            if (textControl == null)
                throw new ArgumentNullException("textControl");
            if (areas == null)
                throw new ArgumentNullException("areas");
            using (ParseBaustein20 bp = Baustein.GetBausteinEmpty<ParseBaustein20>(
                       null, DateTime.MinValue, DateTime.MinValue, true,
                       new BausteinKuerzelCollection(true)))
            {
                return bp.parser.ResetAreas(textControl, areas);
            }
        }
        /// <summary>
        /// initializes the given <paramref name="textControl"/>
        /// textfield traces after inserting (<see cref="RebuildTextfields"/>)
        /// in a reused or different environment.
        /// </summary>
        /// <param name="textControl">the textcontrol to restore</param>
        public static void RebuildTextfieldsEx(IVallaliaTextControlBase textControl)
        {
            if (textControl == null)
                throw new ArgumentNullException("textControl");
            RebuildTextfieldsEx(textControl.InternalControl);
        }
        /// <summary>
        /// initializes the given <paramref name="textControl"/>
        /// textfield traces after inserting (<see cref="RebuildTextfields"/>)
        /// in a reused or different environment.
        /// </summary>
        /// <param name="textControl">the textcontrol to restore</param>
        public static void RebuildTextfieldsEx(ITxServerTextControl textControl)
        {
            if (textControl == null)
                throw new ArgumentNullException("textControl");
            using (ParseBaustein20 bp = Baustein.GetBausteinEmpty<ParseBaustein20>(
                       null, DateTime.MinValue, DateTime.MinValue, true,
                       new BausteinKuerzelCollection(true)))
            {
                bp.parser.RebuildTextfields(textControl);
            }
        }
        /// <summary>
        /// tries to find any existing <see cref="Stop"/>
        /// <see cref="Baustein"/> Textfield (<see cref="ITxTextField"/>s)
        /// </summary>
        /// <param name="laufwerk">The drive that should be searched in.</param>
        /// <param name="textControl">a textcontrol having <see cref="Stop"/>
        /// values (previously) inserted using Baustein-Texts</param>
        /// <param name="start">the start of the textrange in chars</param>
        /// <param name="length">the length of the textrange in chars</param>
        /// <returns>the list of found stops</returns>
        public static List<KuerzelStop> FindStopsEx(
            string laufwerk,
            ITxServerTextControl textControl,
             int start,
             int length)
        {
            if (textControl == null)
                throw new ArgumentNullException("textControl");
            BausteinKuerzelCollection kuerzelCol = new BausteinKuerzelCollection(laufwerk, false);
            BausteinKuerzelBase kuerzel;
            // When the drive has no stop kuerzel, an empty list is returned. Otherwise a
            // collection holding only that kuerzel is built, so FindStops can only match stop
            // fields.
            if (!kuerzelCol.TryGetKuerzel(BausteinKuerzelTyp.Stop.Nummer, out kuerzel))
                return new List<KuerzelStop>();
            kuerzelCol = new BausteinKuerzelCollection(laufwerk, true);
            kuerzelCol.Add(kuerzel);

            using (ParseBaustein20 bp = Baustein.GetBausteinEmpty<ParseBaustein20>(
                       null, DateTime.MinValue, DateTime.MinValue, true,
                       kuerzelCol))
            {
                return bp.FindStops(textControl, start, length);
            }
        }
        /// <summary>
        /// provides information about a replaced
        /// <see cref="Stop"/>(or field based)
        /// <see cref="Kuerzel"/>-Notations
        /// </summary>
        public struct KuerzelStop
        {
            private readonly int start;
            private readonly int length;
            private readonly string title;
            private readonly string value;
            private readonly ITxTextField field;
            internal KuerzelStop(
                string title,
                string value,
                ITxTextField field)
            {
                if (field == null)
                    throw new ArgumentNullException("field");

                // Start and length are copied when the stop is created and do not follow later
                // edits of the field.
                this.start = field.Start;
                this.length = field.Length;
                this.title = title;
                this.value = value;
                this.field = field;
            }
            /// <summary>
            /// the textfield (in characters) start
            /// </summary>
            public int Start
            {
                get { return this.start; }
            }
            /// <summary>
            /// the textfield text length (not resulting length)
            /// </summary>
            public int Length
            {
                get { return this.length; }
            }
            /// <summary>
            /// the paratitle
            /// </summary>
            public string Title
            {
                get { return this.title; }
            }
            /// <summary>
            /// the replaced value
            /// </summary>
            public string Value
            {
                get { return this.value; }
            }
            /// <summary>
            /// the textfield holding the value
            /// after replacing
            /// </summary>
            public ITxTextField Field
            {
                get { return this.field; }
            }
        }
    }
}
