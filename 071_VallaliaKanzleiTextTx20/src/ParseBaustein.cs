/*
 * Expands building-block fields in a TX Text Control document. Each extended text field whose name
 * resolves to a text in an IBaustein is replaced by that text, loaded as plain text, RTF,
 * compressed internal-unicode data or an image. In a base document the inserted content is
 * bracketed by a start and an end document target named after the field. GetTargetAreas pairs
 * these targets back into TargetArea objects, which ResetAreas and RebuildTextfields collapse into
 * plain fields again. Stop fields are not expanded: they get numbered placeholders, are collected
 * in the shared stops and stopValues dictionaries, and for a base document are handed to a
 * StopFiller dialog and then cleared. The explicit interface members only cast or convert between
 * the ITx* types and the concrete TX Text Control types before calling the real implementations.
 */
namespace Vallalia.Kanzlei.Text.Tx20
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using C1.C1Zip;
    using Vallalia.Framework;
    using Vallalia.Kanzlei.Text.Tx20.Dialogs;
    using Vallalia.Utility;
    using TXTextControl;

    internal sealed class ParseBaustein : IBausteinParser, IDisposable
    {
        #region Felder

        /// <summary>
        /// Prefix that marks a document target as the start of an expanded area. The rest of the
        /// name is the Kuerzel plus optional suffixes, for example "krzStart,ABC".
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly string TargetPraefixStart = "krzStart,";

        /// <summary>
        /// Prefix of the matching end target. GetTargetAreas pairs a start and an end whose parsed
        /// Kuerzel are equal, ignoring case.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly string TargetPraefixEnd = "krzEnd,";

        /// <summary>
        /// Suffix that GetTargetInfos strips and reports as UserEdit. SetTargetInfos writes it
        /// right after the Kuerzel and before any selection key.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly string TargetSuffixUserEdit = ",krzUE";

        /// <summary>
        /// Separator before a value selection key. GetTargetInfos takes everything after it as the
        /// key, so it must be the last part of a target name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly string TargetSuffixValueSelKey = ",krzVSK->";

        /// <summary>
        /// Stop texts keyed by the placeholder text written into their field, such as
        /// "#STOPKUERZEL0#". ParseTxTextControl fills this while CollectStops is set and clears it
        /// after the stop dialog has run.
        /// </summary>
        private readonly Dictionary<string, IBausteintext> stops;

        /// <summary>
        /// The previous text of each stop field, under the same placeholder key as in stops. The
        /// entry is empty when the field held only its name or an older placeholder.
        /// </summary>
        private readonly Dictionary<string, string> stopValues;

        /// <summary>
        /// Control being parsed. ParseTxTextControl sets it to its argument for the duration of the
        /// call and restores the previous value in its finally block.
        /// </summary>
        private ITextControlBase currentTextControl;

        private bool showStopDialog;

        private bool collectStops;

        #endregion

        #region Konstruktoren

        /// <summary>
        /// Starts with empty stop collections. CollectStops defaults to true and ShowStopDialog to
        /// false, so stops are gathered but no dialog opens until a caller enables it.
        /// </summary>
        public ParseBaustein()
        {
            stops = new Dictionary<string, IBausteintext>();
            stopValues = new Dictionary<string, string>();
            collectStops = true;
        }

        #endregion

        #region Eigenschaften

        public ITextControlBase CurrentTextControl
        {
            get
            {
                return currentTextControl;
            }

            set
            {
                currentTextControl = value;
            }
        }

        /// <summary>
        /// Interface view of CurrentTextControl. A value that is not an ITextControlBase is stored
        /// as null, and a stored control that is not an ITxServerTextControl reads back as null.
        /// </summary>
        ITxServerTextControl IBausteinParser.CurrentTextControl
        {
            get
            {
                return CurrentTextControl as ITxServerTextControl;
            }

            set
            {
                CurrentTextControl = value as ITextControlBase;
            }
        }

        public bool CollectStops
        {
            get
            {
                return collectStops;
            }

            set
            {
                collectStops = value;
            }
        }

        public bool ShowStopDialog
        {
            get
            {
                return showStopDialog;
            }

            set
            {
                showStopDialog = value;
            }
        }

        /// <summary>
        /// Returns the live dictionary, so callers see and can change the same instance that
        /// ParseTxTextControl fills.
        /// </summary>
        public Dictionary<string, IBausteintext> Stops
        {
            get
            {
                return stops;
            }
        }

        public Dictionary<string, string> StopValues
        {
            get
            {
                return stopValues;
            }
        }
        #endregion

        #region Methoden

        /// <summary>
        /// Walks the document targets in collection order and pairs each start target with the next
        /// end target of the same Kuerzel. Only the latest start is kept pending. For targets start
        /// A, start B, end B, end A, start A is overwritten by start B, so only the B area is
        /// returned. An end whose Kuerzel does not match the pending start is skipped, and that
        /// start stays pending.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static List<TargetArea> GetTargetAreas(ITextControlBase textControl)
        {
            if (textControl == null)
            {
                throw new ArgumentNullException("textControl");
            }

            DocumentTarget dtBegin = null;
            List<TargetArea> areas = new List<TargetArea>();
            foreach (DocumentTarget dt in textControl.DocumentTargets)
            {
                // Targets carrying neither prefix are ignored, so ordinary document targets never
                // form areas.
                if (dt.TargetName.StartsWith(TargetPraefixStart))
                {
                    dtBegin = dt;
                }
                else if (dt.TargetName.StartsWith(TargetPraefixEnd) && default(object) != dtBegin)
                {
                    // TargetItem parses the prefixes and suffixes out of the target name, so only
                    // the bare Kuerzel of both ends is compared.
                    TargetItem itemBegin = new TargetItem(dtBegin);
                    TargetItem itemEnd = new TargetItem(dt);
                    if (string.Compare(itemBegin.Kuerzel, itemEnd.Kuerzel, true) == 0)
                    {
                        areas.Add(new TargetArea(itemBegin, itemEnd));
                        // Clearing the pending start stops a second end with the same Kuerzel from
                        // pairing with it again.
                        dtBegin = null;
                    }
                }
            }

            return areas;
        }

        /// <summary>
        /// Keeps the areas from the other overload where either selection end lies from the begin
        /// target's start up to, but not including, the end target's start. With begin at 10 and
        /// end at 20, selStart 15 qualifies and selStart 20 does not. A selection running from 5 to
        /// 25 around the whole area matches neither test, so that area is not returned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static List<TargetArea> GetTargetAreas(ITextControlBase textControl, int selStart, int selEnd)
        {
            if (textControl == null)
            {
                throw new ArgumentNullException("textControl");
            }

            List<TargetArea> all = GetTargetAreas(textControl);
            List<TargetArea> areas = new List<TargetArea>();
            foreach (TargetArea area in all)
            {
                bool inStart = selStart >= (area.Begin.Target as TextField).Start && selStart < (area.End.Target as TextField).Start;
                bool inEnd = selEnd >= (area.Begin.Target as TextField).Start && selEnd < (area.End.Target as TextField).Start;
                if (inStart || inEnd)
                {
                    areas.Add(area);
                }
            }

            return areas;
        }

        /// <summary>
        /// Wraps the concrete areas in an ITxTargetArea list. A control that is not an
        /// ITextControlBase is passed on as null and rejected there with ArgumentNullException.
        /// </summary>
        List<ITxTargetArea> IBausteinParser.GetTargetAreas(ITxServerTextControl textControl)
        {
            if (textControl == null)
            {
                throw new ArgumentNullException("textControl");
            }

            List<TargetArea> aera = GetTargetAreas(textControl as ITextControlBase);
            List<ITxTargetArea> ret = new List<ITxTargetArea>(aera.Count);
            foreach (TargetArea area in aera)
            {
                ret.Add(area);
            }

            return ret;
        }

        /// <summary>
        /// Same conversion as the overload above, applied to the selection-filtered areas.
        /// </summary>
        List<ITxTargetArea> IBausteinParser.GetTargetAreas(ITxServerTextControl textControl, int selStart, int selEnd)
        {
            if (textControl == null)
            {
                throw new ArgumentNullException("textControl");
            }

            List<TargetArea> aera = GetTargetAreas(textControl as ITextControlBase, selStart, selEnd);
            List<ITxTargetArea> ret = new List<ITxTargetArea>(aera.Count);
            foreach (TargetArea area in aera)
            {
                ret.Add(area);
            }

            return ret;
        }

        /// <summary>
        /// Returns the document to its unexpanded form. Each named extended text field gets its
        /// name back as its text. Then every start/end target pair is collapsed by ResetAreas into
        /// a field that shows the Kuerzel.
        /// </summary>
        public static void RebuildTextfields(ITextControlBase textControl)
        {
            if (textControl == null)
            {
                throw new ArgumentNullException("textControl");
            }

            // Both settings are saved so the finally block can restore them even if a step fails.
            // They stay off for all edits below.
            bool oldDocTrageteChanged = textControl.DocumentTargetAreaCheckChanged;
            textControl.DocumentTargetAreaCheckChanged = false;
            bool oldAllowUndo = textControl.AllowUndo;
            textControl.AllowUndo = false;

            try
            {
                // Iterates a snapshot of the fields, so changing their texts does not change the
                // collection being enumerated.
                foreach (TextField tf in new List<TextField>(textControl.ExtendedTextFields))
                {
                    if (!string.IsNullOrEmpty(tf.Name))
                    {
                        // The field is made editable only for the text change; its previous
                        // Editable state is put back afterwards.
                        bool oldEditable = tf.Editable;
                        tf.Editable = true;

                        // Reads the font at the field's position before overwriting the text, then
                        // applies it to the field range so the restored name keeps that font.
                        // Start - 1 converts the field start into the selection offset, as the
                        // other selection calls in this class do.
                        textControl.InputPosition = new InputPosition(tf.Start - 1, TextFieldPosition.InsideTextField);
                        string fontName = textControl.Selection.FontName;
                        int fontSize = textControl.Selection.FontSize;
                        tf.Text = tf.Name;
                        textControl.Selection = new Selection(tf.Start - 1, tf.Length);
                        textControl.Selection.FontName = fontName;
                        textControl.Selection.FontSize = fontSize;

                        tf.Editable = oldEditable;
                    }
                }

                // Runs after the fields are rebuilt, on a fresh scan of all areas. ResetAreas
                // saves and restores the same two flags on its own.
                ResetAreas(textControl, GetTargetAreas(textControl));
            }
            finally
            {
                textControl.DocumentTargetAreaCheckChanged = oldDocTrageteChanged;
                textControl.AllowUndo = oldAllowUndo;
            }
        }

        void IBausteinParser.RebuildTextfields(ITxServerTextControl textControl)
        {
            RebuildTextfields(textControl as ITextControlBase);
        }

        /// <summary>
        /// Handles each area whose BeforeRebuildTargetArea event does not veto it. It deletes the
        /// text fields and content between the begin and end targets, removes both targets, and
        /// inserts a new editable, deletable field at the begin position whose text is the area's
        /// Kuerzel. Returns each rebuilt area with its new field, and a vetoed area gets no entry.
        /// A null or empty area list yields an empty dictionary after the input position has been
        /// moved to 0.
        /// </summary>
        public static Dictionary<TargetArea, TextField> ResetAreas(ITextControlBase textControl, IEnumerable<TargetArea> areas)
        {
            Dictionary<TargetArea, TextField> result = new Dictionary<TargetArea, TextField>();
            bool oldDocTrageteChanged = textControl.DocumentTargetAreaCheckChanged;
            textControl.DocumentTargetAreaCheckChanged = false;
            bool oldAllowUndo = textControl.AllowUndo;
            textControl.AllowUndo = false;

            try
            {
                // A null area sequence is treated as empty.
                List<TargetArea> lst = new List<TargetArea>(areas ?? new TargetArea[0]);
                textControl.InputPosition = new InputPosition(0);
                if (lst.Count == 0)
                {
                    // This early return still passes through the finally block, so the saved flags
                    // are restored.
                    return new Dictionary<TargetArea, TextField>();
                }

                // The snapshot is taken once for all areas. Fields removed inside one area are
                // also dropped from it, so a later area does not try to remove them again.
                List<TextField> orgTextfields = new List<TextField>(textControl.ExtendedTextFields);

                foreach (TargetArea area in lst)
                {
                    if (textControl.RaiseBeforeRebuildTargetArea(area))
                    {
                        // Example: a begin target at 50 and an end target at 80 give posStart 50
                        // and length 30. Any field starting from 50 to 80 inclusive is removed.
                        int posStart = (area.Begin.Target as TextField).Start;
                        int length = (area.End.Target as TextField).Start - posStart;
                        // Walks the snapshot backwards, so removing entries does not skip the
                        // element after them.
                        for (int i = orgTextfields.Count - 1; i >= 0; --i)
                        {
                            TextField innerTf = orgTextfields[i];
                            if (innerTf.Start >= posStart && innerTf.Start <= (posStart + length))
                            {
                                textControl.TextFields.Remove(innerTf, true);
                                // Removing a field shifts the end target, so the length is
                                // measured again after each removal.
                                length = (area.End.Target as TextField).Start - posStart;
                                orgTextfields.Remove(innerTf);
                            }
                        }

                        textControl.DocumentTargets.Remove(area.Begin.Target);
                        textControl.DocumentTargets.Remove(area.End.Target);

                        // Deletes the remaining content between the two former targets only when
                        // some is left. The selection offset posStart - 1 matches the field-start
                        // convention used throughout.
                        if (length > 0)
                        {
                            textControl.Selection = new Selection(posStart - 1, length);
                            textControl.Selection.Text = string.Empty;
                        }

                        // Collapses the selection to the old begin position so the new field lands
                        // where the area started.
                        textControl.Selection = new Selection(posStart - 1, 0);
                        TextField tf = new TextField()
                        {
                            Deleteable = true,
                            DoubledInputPosition = true,
                            Editable = true,
                            ShowActivated = true,
                            Text = area.Kuerzel
                        };

                        textControl.TextFields.Add(tf);
                        // Keys are the area objects passed in, which lets a caller map each area
                        // it supplied to its replacement field.
                        result.Add(area, tf);
                    }
                }
            }
            finally
            {
                textControl.DocumentTargetAreaCheckChanged = oldDocTrageteChanged;
                textControl.AllowUndo = oldAllowUndo;
            }

            return result;
        }

        /// <summary>
        /// Only TargetArea instances can be reset; any other ITxTargetArea in the input is left out
        /// silently. Each new field in the result is wrapped in an InternalTextField.
        /// </summary>
        Dictionary<ITxTargetArea, ITxTextField> IBausteinParser.ResetAreas(ITxServerTextControl textControl, IEnumerable<ITxTargetArea> areas)
        {
            List<TargetArea> lst = new List<TargetArea>();
            foreach (ITxTargetArea area in areas ?? new ITxTargetArea[0])
            {
                if (area is TargetArea ta)
                {
                    lst.Add(ta);
                }
            }

            Dictionary<TargetArea, TextField> ret = ResetAreas(textControl as ITextControlBase, lst);

            Dictionary<ITxTargetArea, ITxTextField> retval = new Dictionary<ITxTargetArea, ITxTextField>();
            foreach (TargetArea key in ret.Keys)
            {
                retval.Add(key, new InternalTextField(ret[key]));
            }

            return retval;
        }

        /// <summary>
        /// Normalises the tail of an RTF string so it does not end in extra paragraphs. Example:
        /// "...\par\par\par}\r\n" loses "}\r\n" and gains " }", giving "...\par\par\par }". The
        /// loop then turns each "\par\par }" into "\par }", ending with "...\par }". Null or empty
        /// input is returned unchanged.
        /// </summary>
        public static string TrimEndNewLines(string rtf)
        {
            if (string.IsNullOrEmpty(rtf))
            {
                return rtf;
            }

            if (rtf.EndsWith("}\r\n"))
            {
                rtf = rtf.Remove(rtf.Length - "}\r\n".Length) + " }";
            }

            // Catches a closing brace that followed its own line break, giving the same " }"
            // ending as the step above.
            if (rtf.EndsWith("\r\n }"))
            {
                rtf = rtf.Remove(rtf.Length - "\r\n }".Length) + " }";
            }

            // Repeats until only one trailing paragraph mark is left before the closing brace.
            while (rtf.EndsWith("\\par\\par }"))
            {
                rtf = rtf.Remove(rtf.Length - "\\par\\par }".Length) + "\\par }";
            }

            return rtf;
        }

        string IBausteinParser.TrimEndNewLines(string rtf)
        {
            return TrimEndNewLines(rtf);
        }

        /// <summary>
        /// Removes every extended text field, and every document target carrying the start or end
        /// prefix; other targets stay. The selection is collapsed to 0 first. Undo and the
        /// target-area check are off for the duration and restored in finally.
        /// </summary>
        public static void RemoveKuerzel(ITextControlBase textControl)
        {
            if (textControl == null)
            {
                throw new ArgumentNullException("textControl");
            }

            bool oldDocTrageteChanged = textControl.DocumentTargetAreaCheckChanged;
            textControl.DocumentTargetAreaCheckChanged = false;
            bool oldAllowUndo = textControl.AllowUndo;
            textControl.AllowUndo = false;

            try
            {
                textControl.Selection = new Selection(0, 0);
                // Both collections are copied before anything is removed, so no loop modifies the
                // collection it enumerates.
                List<TextField> lst = new List<TextField>();
                foreach (TextField f in textControl.ExtendedTextFields)
                {
                    lst.Add(f);
                }

                foreach (var f in lst)
                {
                    textControl.TextFields.Remove(f, true);
                }

                List<DocumentTarget> lstDt = new List<DocumentTarget>();
                foreach (DocumentTarget dt in textControl.DocumentTargets)
                {
                    if (dt.TargetName.StartsWith(TargetPraefixStart))
                    {
                        lstDt.Add(dt);
                    }
                    else if (dt.TargetName.StartsWith(TargetPraefixEnd))
                    {
                        lstDt.Add(dt);
                    }
                }

                foreach (var dt in lstDt)
                {
                    textControl.DocumentTargets.Remove(dt);
                }
            }
            finally
            {
                textControl.DocumentTargetAreaCheckChanged = oldDocTrageteChanged;
                textControl.AllowUndo = oldAllowUndo;
            }
        }

        void IBausteinParser.RemoveKuerzel(ITxServerTextControl textControl)
        {
            RemoveKuerzel(textControl as ITextControlBase);
        }

        /// <summary>
        /// Deletes one character two positions before each section start of at least 2. It then
        /// removes every document target, not only the prefixed ones, and every field in
        /// TextFields. Unlike the other editing methods here, it leaves undo and the target-area
        /// check unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static  void Purge(ITextControlBase textControl)
        {
            if (textControl == null)
            {
                throw new ArgumentNullException("textControl");
            }

            List<Section> sections = new List<Section>();
            foreach (Section entry in textControl.Sections)
            {
                sections.Add(entry);
            }

            foreach (var section in sections)
            {
                // Sections starting below 2 are skipped because Start - 2 would be negative.
                if (section.Start >= 2)
                {
                    textControl.Selection.Start = section.Start - 2;
                    textControl.Selection.Length = 1;
                    textControl.Selection.Text = string.Empty;
                }
            }

            // Targets and fields are copied into lists first, so removal does not run over the
            // live collections.
            List<DocumentTarget> domcTargs = new List<DocumentTarget>();
            foreach (DocumentTarget dt in textControl.DocumentTargets)
            {
                domcTargs.Add(dt);
            }

            foreach (var dt in domcTargs)
            {
                textControl.DocumentTargets.Remove(dt);
            }

            List<TextField> exTextFields = new List<TextField>();
            foreach (TextField entry in textControl.TextFields)
            {
                exTextFields.Add(entry);
            }

            foreach (var exTextField in exTextFields)
            {
                textControl.TextFields.Remove(exTextField, true);
            }
        }

        void IBausteinParser.Purge(ITxServerTextControl textControl)
        {
            Purge(textControl as ITextControlBase);
        }

        /// <summary>
        /// Returns null for a target without either prefix, so callers can tell area markers from
        /// other targets.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static TargetItem CreateTargetItem(DocumentTarget target)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            string kuerzel = target.TargetName;
            if (kuerzel.StartsWith(TargetPraefixStart) || kuerzel.StartsWith(TargetPraefixEnd))
            {
                return new TargetItem(target);
            }

            return null;
        }


        /// <summary>
        /// Parses every extended text field the control currently holds.
        /// </summary>
        public void ParseTxTextControl(IBaustein baustein, ITextControlBase textControl, bool isBaseDoc)
        {
            ParseTxTextControl(baustein, textControl, isBaseDoc, textControl.ExtendedTextFields);
        }

        /// <summary>
        /// Expands the given fields one by one. A field whose name resolves to a stop gets a
        /// placeholder and is recorded. Otherwise an empty result becomes a single space, plain
        /// lines become the field text, and RTF, internal-unicode or logo content replaces the
        /// field. Afterwards the stop dialog may run, single spaces between adjacent fields are
        /// removed, and the scroll position and every changed setting are restored.
        /// </summary>
        public void ParseTxTextControl(IBaustein baustein, ITextControlBase textControl, bool isBaseDoc, IEnumerable<TextField> extendedTextFields)
        {
            if (baustein == null)
            {
                throw new ArgumentNullException("baustein");
            }

            if (textControl == null)
            {
                throw new ArgumentNullException("textControl");
            }

            // Spell checking, hyphenation, undo and the target-area check stay off for the whole
            // run. The finally block restores all four together with CurrentTextControl.
            bool oldSpell = textControl.SpellCheckerEnabled;
            textControl.SpellCheckerEnabled = false;
            bool oldHyph = textControl.HyphenationEnabled;
            textControl.HyphenationEnabled = false;
            bool oldDocTrageteChanged = textControl.DocumentTargetAreaCheckChanged;
            textControl.DocumentTargetAreaCheckChanged = false;
            bool oldAllowUndo = textControl.AllowUndo;
            textControl.AllowUndo = false;

            ITextControlBase lastCurrentTc = CurrentTextControl;
            CurrentTextControl = textControl;

            try
            {
                Point oldScrollLocation = textControl.ScrollLocation;
                // Iterates a snapshot because fields are removed or rewritten during the loop. A
                // null sequence is treated as empty.
                foreach (TextField tf in new List<TextField>(extendedTextFields ?? new TextField[0]))
                {
                    // Moves the caret to the field and scrolls vertically to its line, keeping the
                    // horizontal scroll position.
                    textControl.InputPosition = new InputPosition(tf.Start);
                    textControl.ExtendedScrollLocation = new Point(textControl.ScrollLocation.X, textControl.InputPosition.Location.Y);

                    // A field without a name takes its current text as its name. RebuildTextfields
                    // later uses that name to restore the field.
                    if (string.IsNullOrEmpty(tf.Name))
                    {
                        tf.Name = tf.Text;
                    }

                    // Fields whose name does not resolve to a building-block text are left
                    // untouched.
                    if (baustein.TryGetBausteinPlaintext(tf.Name, out IBausteintext bp))
                    {
                        tf.ShowActivated = false;

                        // Stops are only collected while CollectStops is set; otherwise a stop
                        // text is expanded like any other text.
                        if (CollectStops && bp.IsStop)
                        {
                            string value = tf.Text;
                            // Keeps the user's previous value unless it is just the field name or
                            // a placeholder left from an earlier parse.
                            if (value == tf.Name || (!string.IsNullOrEmpty(value) && value.StartsWith("#STOPKUERZEL")))
                            {
                                value = string.Empty;
                            }

                            // Placeholder numbers come from the current count, so with two stops
                            // already collected the next field reads "#STOPKUERZEL2#". The same
                            // text keys both dictionaries.
                            tf.Text = ("#STOPKUERZEL" + stops.Count.ToString()) + "#";
                            stops.Add(tf.Text, bp);
                            stopValues.Add(tf.Text, value);
                        }
                        else
                        {
                            // Gets the text lines for the name. The control is refreshed before
                            // the result is inspected.
                            List<string> erg = baustein.ParseBausteinPlaintext(tf.Name);
                            if (CurrentTextControl != null)
                            {
                                CurrentTextControl.Refresh();
                            }

                            if (erg.Count > 0)
                            {
                                bool isRtf = false;
                                bool isUnicode = false;
                                bool isLogo = false;
                                bool addMarks = true;
                                bool dontRemoveSpace = false;
                                // Only a text flagged IsRtf is scanned. The first line that
                                // contains an RTF header, contains the internal-unicode marker, or
                                // starts with the logo marker decides the type, and later lines
                                // cannot change it.
                                if (bp.IsRtf)
                                {
                                    foreach (string rLine in erg)
                                    {
                                        if (rLine != null && rLine.Contains("\\rtf"))
                                        {
                                            isRtf = true;
                                            break;
                                        }
                                        else if (rLine != null && rLine.Contains("\\txtunibyte"))
                                        {
                                            isUnicode = true;
                                            break;
                                        }
                                        else if (rLine != null && rLine.StartsWith("#BausteinLOGO#:"))
                                        {
                                            isLogo = true;
                                            break;
                                        }
                                    }
                                }

                                if (isRtf || isUnicode || isLogo)
                                {
                                    string rtf = string.Empty;
                                    byte[] data = null;
                                    string logoFile = string.Empty;
                                    if (isRtf)
                                    {
                                        // The RTF and unicode helpers assemble all lines in a
                                        // separate server control, so plain lines mixed in with
                                        // the marked line are inserted too.
                                        rtf = GetInnerRtf(baustein, bp, erg, addMarks, dontRemoveSpace);
                                    }
                                    else if (isUnicode)
                                    {
                                        data = GetInnerInternalUnicode(baustein, bp, erg, addMarks, dontRemoveSpace);
                                    }
                                    else if (isLogo)
                                    {
                                        // The rest of the first line that carries the logo marker
                                        // is used as the image file path.
                                        logoFile = erg.Find(l => l != null && l.StartsWith("#BausteinLOGO#:")).Substring("#BausteinLOGO#:".Length);
                                    }

                                    // In a base document the field is removed and its content
                                    // framed by start and end targets, so the expanded area can
                                    // later be found and reset.
                                    if (isBaseDoc)
                                    {
                                        // The font inside the field is read before the field is
                                        // removed, then reapplied at the start target so the
                                        // inserted content begins in that font.
                                        textControl.InputPosition = new InputPosition(tf.Start, TextFieldPosition.InsideTextField);
                                        string fontName = textControl.Selection.FontName;
                                        int fontSize = textControl.Selection.FontSize;
                                        int from = tf.Start - 1;
                                        string feldname = tf.Name;
                                        textControl.TextFields.Remove(tf, false);

                                        // The input position goes just outside the removed field's
                                        // place, one before its former Start, where the content is
                                        // inserted.
                                        textControl.InputPosition = new InputPosition(from, TextFieldPosition.OutsideTextField);
                                        if (addMarks)
                                        {
                                            // When the target collection reports that it cannot
                                            // add at the current position, a line break is
                                            // inserted before the start target.
                                            if (!textControl.DocumentTargets.CanAdd)
                                            {
                                                textControl.Selection.Text = "\r\n";
                                            }

                                            // Example: field "ABC" with selection key "K1" gives
                                            // "krzStart,ABC,krzVSK->K1". The end target carries no
                                            // key.
                                            string targetName = TargetPraefixStart + feldname;
                                            if (!string.IsNullOrEmpty(baustein.ValueSelektionKey))
                                            {
                                                targetName = targetName + TargetSuffixValueSelKey + baustein.ValueSelektionKey;
                                            }

                                            DocumentTarget dtBegin = new DocumentTarget(targetName);
                                            textControl.DocumentTargets.Add(dtBegin);
                                            // fonteinstellungen zum textfeld zurück
                                            textControl.Selection.FontName = fontName;
                                            textControl.Selection.FontSize = fontSize;
                                            // Non-flowable text gets its own line break before and
                                            // after the content; flowable RTF and logos stay
                                            // inline.
                                            if (!bp.RtfFlowable && !isLogo)
                                            {
                                                textControl.Selection.Text = "\r\n";
                                            }
                                        }

                                        // Loads RTF if there is any, else non-empty unicode data,
                                        // else an existing logo file. A missing logo file inserts
                                        // nothing.
                                        if (!string.IsNullOrEmpty(rtf))
                                        {
                                            textControl.Selection.Load(rtf, StringStreamType.RichTextFormat);
                                        }
                                        else if (data != null && data.Length > 0)
                                        {
                                            textControl.Selection.Load(data, BinaryStreamType.InternalUnicodeFormat);
                                        }
                                        else if (!string.IsNullOrEmpty(logoFile) && File.Exists(logoFile))
                                        {
                                            ParseTxTextControlAddImage(textControl, logoFile);
                                        }

                                        if (addMarks)
                                        {
                                            if (!bp.RtfFlowable && !isLogo)
                                            {
                                                textControl.Selection.Text = "\r\n";
                                            }

                                            // If the end target cannot be added here, a line break
                                            // is inserted and the selection stepped back one, so
                                            // the end target goes before that break.
                                            if (!textControl.DocumentTargets.CanAdd)
                                            {
                                                textControl.Selection.Text = "\r\n";
                                                textControl.Selection.Start -= 1;
                                            }

                                            DocumentTarget dtEnd = new DocumentTarget(TargetPraefixEnd + feldname);
                                            textControl.DocumentTargets.Add(dtEnd);
                                        }
                                    }
                                    else
                                    {
                                        // Outside a base document no targets are added. This looks
                                        // for a table at the field's start, then at its end.
                                        textControl.InputPosition = new InputPosition(tf.Start - 1);
                                        Table table = textControl.Tables.GetItem();
                                        if (table == null)
                                        {
                                            textControl.InputPosition = new InputPosition(tf.Start + tf.Length - 1);
                                            table = textControl.Tables.GetItem();
                                        }

                                        if (table != null)
                                        {
                                            TableCell t1 = table.Cells.GetItem(1, 1);
                                            TableCell t2 = table.Cells.GetItem(table.Rows.Count, table.Columns.Count);
                                            int endOfTable = t2.Start + t2.Length;
                                            int endOfField = tf.Start + tf.Length;

                                            // The table is removed only when its first cell starts
                                            // at or after the field and its last cell ends at or
                                            // before the field end, that is, when it lies wholly
                                            // inside the field.
                                            if (t1.Start >= tf.Start && endOfTable <= endOfField)
                                            {
                                                textControl.Tables.Remove();
                                            }
                                        }

                                        // The field is reduced to a single space sized 20, also
                                        // applied to the enclosing cell when there is one. The
                                        // selection then covers the field minus its last
                                        // character, and the content is loaded into that
                                        // selection.
                                        tf.Text = " ";

                                        textControl.Select(tf.Start - 1, tf.Length);
                                        textControl.Selection.FontSize = 20;

                                        Table tableInFjKp = textControl.Tables.GetItem();
                                        if (tableInFjKp != null)
                                        {
                                            TableCell cell = tableInFjKp.Cells.GetItem();
                                            if (cell != null)
                                            {
                                                cell.Select();
                                                textControl.Selection.FontSize = 20;
                                            }
                                        }

                                        textControl.Select(tf.Start - 1, tf.Length - 1);

                                        if (!string.IsNullOrEmpty(rtf))
                                        {
                                            textControl.Selection.Load(rtf, StringStreamType.RichTextFormat);
                                        }
                                        else if (data != null && data.Length > 0)
                                        {
                                            textControl.Selection.Load(data, BinaryStreamType.InternalUnicodeFormat);
                                        }
                                        else if (!string.IsNullOrEmpty(logoFile) && File.Exists(logoFile))
                                        {
                                            ParseTxTextControlAddImage(textControl, logoFile);
                                        }
                                    }
                                }
                                else
                                {
                                    // Plain lines are joined with Environment.NewLine and the
                                    // final separator is removed, so ["a","b"] becomes "a" +
                                    // NewLine + "b". A result of [""] leaves an empty string,
                                    // which becomes " ".
                                    string content = string.Empty;
                                    foreach (string c in erg)
                                    {
                                        content = content + c + Environment.NewLine;
                                    }

                                    if (!string.IsNullOrEmpty(content))
                                    {
                                        content = content.Remove(content.Length - Environment.NewLine.Length);
                                    }

                                    if (string.IsNullOrEmpty(content))
                                    {
                                        content = " ";
                                    }

                                    tf.Text = content;
                                }
                            }
                            else
                            {
                                // An empty line list also becomes a single space rather than an
                                // empty field.
                                tf.Text = " ";
                            }
                        }
                    }
                }

                // The dialog runs only for a base document. Stops gathered from other parses stay
                // collected for a later base-document call on the same instance.
                if (isBaseDoc && ShowStopDialog && stops.Count > 0)
                {
                    DialogStopKuerzel(baustein.Owner, baustein, stops, stopValues, textControl);
                    stops.Clear();
                    stopValues.Clear();
                }

                // Removes single spaces between adjacent fields until one full pass deletes
                // nothing. The field list is taken once, and each field's live Start and Length
                // are read on every pass, so shifted positions are picked up.
                bool bNmahr = false;
                List<TextField> lstFields = new List<TextField>(textControl.ExtendedTextFields);
                while (!bNmahr)
                {
                    bNmahr = true;
                    foreach (TextField field in lstFields)
                    {
                        foreach (TextField field2 in lstFields)
                        {
                            if (field != field2)
                            {
                                int employedInches;
                                int associatedInches;
                                // In each pair the earlier field must have empty text; otherwise
                                // the pair is skipped.
                                if (field.Start > field2.Start)
                                {
                                    if (!string.IsNullOrEmpty(field2.Text))
                                    {
                                        continue;
                                    }

                                    // Example: earlier field at Start 10 with Length 0 gives
                                    // employedInches 9. A later field at Start 11 gives
                                    // associatedInches 11 - 9 - 1 = 1, so the character at offset
                                    // 9 is checked.
                                    employedInches = field2.Start + field2.Length - 1;
                                    associatedInches = field.Start - employedInches - 1;
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(field.Text))
                                    {
                                        continue;
                                    }

                                    employedInches = field.Start + field.Length - 1;
                                    associatedInches = field2.Start - employedInches - 1;
                                }

                                // Only a gap of exactly one character is checked, and only a space
                                // is deleted. Any deletion triggers another full pass, because
                                // positions have shifted.
                                if (associatedInches == 1)
                                {
                                    textControl.Selection = new Selection(employedInches, associatedInches);
                                    if (textControl.Selection.Text == " ")
                                    {
                                        textControl.Selection.Text = string.Empty;
                                        bNmahr = false;
                                    }
                                }
                            }
                        }
                    }
                }

                // Restores the scroll position saved before the per-field scrolling.
                textControl.ExtendedScrollLocation = oldScrollLocation;
            }
            finally
            {
                textControl.SpellCheckerEnabled = oldSpell;
                textControl.HyphenationEnabled = oldHyph;
                textControl.DocumentTargetAreaCheckChanged = oldDocTrageteChanged;
                textControl.AllowUndo = oldAllowUndo;
                CurrentTextControl = lastCurrentTc;
            }
        }

        /// <summary>
        /// Picks a format index for the Image constructor from the file extension, ignoring case;
        /// other extensions use 0. The image is embedded as data at the selection start, and the
        /// selection moves one past it so following content lands after the image.
        /// </summary>
        private void ParseTxTextControlAddImage(ITextControlBase textControl, string logoFile)
        {
            int fwi = 0;
            if (logoFile.EndsWith(".gif", StringComparison.OrdinalIgnoreCase))
            {
                fwi = 6;
            }
            else if (logoFile.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) || logoFile.EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase))
            {
                fwi = 5;
            }
            else if (logoFile.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
            {
                fwi = 4;
            }
            else if (logoFile.EndsWith(".wmf", StringComparison.OrdinalIgnoreCase))
            {
                fwi = 3;
            }
            else if (logoFile.EndsWith(".tif", StringComparison.OrdinalIgnoreCase))
            {
                fwi = 2;
            }
            else if (logoFile.EndsWith(".bmp", StringComparison.OrdinalIgnoreCase))
            {
                fwi = 1;
            }

            TXTextControl.Image img = new TXTextControl.Image(logoFile, fwi)
            {
                SaveMode = ImageSaveMode.SaveAsData
            };
            textControl.Images.Add(img, textControl.Selection.Start);
            ++textControl.Selection.Start;
        }

        /// <summary>
        /// Builds the RTF to insert, using a temporary server control that is disposed afterwards.
        /// Marked lines are appended as RTF and other lines as plain paragraphs. Headers, footers,
        /// non-stop fields and all targets are then stripped before saving. For flowable text the
        /// trailing paragraph and spaces are trimmed so the result can run inline.
        /// </summary>
        private string GetInnerRtf(IBaustein baustein, IBausteintext text, List<string> erg, bool addMarks, bool dontRemoveSpace)
        {
            string rtf = string.Empty;
            using (InternalServerTextControl itctrl = new InternalServerTextControl())
            {
                foreach (string rLine in erg)
                {
                    // RTF lines of flowable text are trimmed before appending, so their trailing
                    // paragraph marks do not stack up.
                    if (rLine.Contains("\\rtf"))
                    {
                        string line = rLine;
                        if (text.RtfFlowable)
                        {
                            line = TrimEndNewLines(line);
                        }

                        itctrl.Append(line, StringStreamType.RichTextFormat, AppendSettings.None);
                    }
                    else
                    {
                        itctrl.Append(rLine, StringStreamType.PlainText, AppendSettings.StartWithNewParagraph);
                    }
                }

                // Headers and footers of every section are dropped, so only body text reaches the
                // outer document.
                foreach (Section section in itctrl.Sections)
                {
                    section.HeadersAndFooters.Remove(HeaderFooterType.Header);
                    section.HeadersAndFooters.Remove(HeaderFooterType.Footer);
                }

                // Keeps only stop fields: a field whose text starts with the placeholder (any
                // case), or whose name or text resolves to a stop text. Every other field is
                // removed.
                if (addMarks)
                {
                    foreach (TextField tf in new List<TextField>(itctrl.ExtendedTextFields))
                    {
                        if (!tf.Text.StartsWith("#STOPKUERZEL", StringComparison.OrdinalIgnoreCase)
                            && (!baustein.TryGetBausteinPlaintext(tf.Name, out var textInner) || !textInner.IsStop)
                            && (!baustein.TryGetBausteinPlaintext(tf.Text, out textInner) || !textInner.IsStop))
                        {
                            itctrl.TextFields.Remove(tf, true);
                        }
                    }
                }

                // All targets are removed, so the saved RTF carries no document targets into the
                // outer document.
                List<DocumentTarget> lstTarget = new List<DocumentTarget>();
                foreach (DocumentTarget entry in itctrl.DocumentTargets)
                {
                    lstTarget.Add(entry);
                }

                foreach (var t in lstTarget)
                {
                    itctrl.DocumentTargets.Remove(t);
                }

                // An empty flowable result becomes " ", and dontRemoveSpace is set so the trimming
                // below keeps that space.
                if (text.RtfFlowable && string.IsNullOrEmpty(itctrl.Text))
                {
                    itctrl.Text = " ";
                    dontRemoveSpace = true;
                }

                itctrl.Save(out rtf, StringStreamType.RichTextFormat);
            }

            // Example: "...x\par }" passes TrimEndNewLines unchanged, becomes "...x }", then
            // "...x}". With dontRemoveSpace set, the " }" ending stays.
            if (text.RtfFlowable)
            {
                rtf = TrimEndNewLines(rtf);

                if (rtf.EndsWith("\\par }"))
                {
                    rtf = rtf.Remove(rtf.Length - "\\par }".Length) + " }";
                }

                if (!dontRemoveSpace)
                {
                    while (rtf.EndsWith(" }"))
                    {
                        rtf = rtf.Remove(rtf.Length - " }".Length) + "}";
                    }
                }
            }

            return rtf;
        }

        /// <summary>
        /// Builds internal-unicode data the same way GetInnerRtf builds RTF, using the same header,
        /// footer, field and target stripping. The data is saved without any trailing trimming.
        /// </summary>
        private byte[] GetInnerInternalUnicode(IBaustein baustein, IBausteintext text, List<string> erg, bool addMarks, bool dontRemoveSpace)
        {
            byte[] data = null;
            using (InternalServerTextControl itctrl = new InternalServerTextControl())
            {
                foreach (string rLine in erg)
                {
                    // The text after the marker's length is base64-decoded and decompressed with
                    // C1ZStreamReader in chunks of 32 << 10 = 32768 bytes. An empty result appends
                    // nothing.
                    if (rLine.Contains("\\txtunibyte"))
                    {
                        byte[] dtmp = null;
                        using (MemoryStream msin = new MemoryStream(Convert.FromBase64String(rLine.Substring("\\txtunibyte".Length))))
                        {
                            using (C1ZStreamReader reader = new C1ZStreamReader(msin))
                            {
                                using (MemoryStream mout = new MemoryStream())
                                {
                                    int bufferlen = 32 << 10;
                                    byte[] buffer = new byte[bufferlen];
                                    int bytes;
                                    while ((bytes = reader.Read(buffer, 0, bufferlen)) > 0)
                                    {
                                        mout.Write(buffer, 0, bytes);
                                    }

                                    mout.Flush();
                                    mout.Position = 0;
                                    dtmp = mout.ToArray();
                                }
                            }
                        }

                        if (dtmp != null && dtmp.Length > 0)
                        {
                            itctrl.Append(dtmp, BinaryStreamType.InternalUnicodeFormat, AppendSettings.None);
                        }
                    }
                    else
                    {
                        itctrl.Append(rLine, StringStreamType.PlainText, AppendSettings.StartWithNewParagraph);
                    }
                }

                foreach (Section section in itctrl.Sections)
                {
                    section.HeadersAndFooters.Remove(HeaderFooterType.Header);
                    section.HeadersAndFooters.Remove(HeaderFooterType.Footer);
                }

                if (addMarks)
                {
                    foreach (TextField tf in new List<TextField>(itctrl.ExtendedTextFields))
                    {
                        if (!tf.Text.StartsWith("#STOPKUERZEL", StringComparison.OrdinalIgnoreCase)
                            && (!baustein.TryGetBausteinPlaintext(tf.Name, out IBausteintext textInner) || !textInner.IsStop)
                            && (!baustein.TryGetBausteinPlaintext(tf.Text, out textInner) || !textInner.IsStop))
                        {
                            itctrl.TextFields.Remove(tf, true);
                        }
                    }
                }

                List<DocumentTarget> lstTarget = new List<DocumentTarget>();
                foreach (DocumentTarget entry in itctrl.DocumentTargets)
                {
                    lstTarget.Add(entry);
                }

                foreach (var t in lstTarget)
                {
                    itctrl.DocumentTargets.Remove(t);
                }

                if (text.RtfFlowable && string.IsNullOrEmpty(itctrl.Text))
                {
                    itctrl.Text = " ";
                    dontRemoveSpace = true;
                }

                itctrl.Save(out data, BinaryStreamType.InternalUnicodeFormat);
            }

            return data;
        }

        /// <summary>
        /// Rejects a control that is not an ITextControlBase with ArgumentException before parsing.
        /// </summary>
        void IBausteinParser.ParseTxTextControl(IBaustein baustein, ITxServerTextControl textControl, bool isBaseDoc)
        {
            if (textControl == null)
            {
                throw new ArgumentNullException("textControl");
            }

            if (!(textControl is ITextControlBase))
            {
                throw new ArgumentException("TextControl nicht vom Typ InternalTextControl oder InternalServerTextControl.", "textControl");
            }

            ParseTxTextControl(baustein, textControl as ITextControlBase, isBaseDoc);
        }

        /// <summary>
        /// Each element must be an InternalTextField, because the foreach cast throws
        /// InvalidCastException otherwise. The unwrapped fields are parsed on the given control.
        /// </summary>
        void IBausteinParser.ParseTxTextControl(IBaustein baustein, ITxServerTextControl textControl, bool isBaseDoc, IEnumerable<ITxTextField> extendedTextFields)
        {
            List<TextField> lst = new List<TextField>();
            foreach (InternalTextField tf in extendedTextFields)
            {
                lst.Add(tf.InternalField);
            }

            ParseTxTextControl(baustein, textControl as ITextControlBase, isBaseDoc, lst);
        }

        /// <summary>
        /// Opens the modal StopFiller dialog on the same dictionaries and control, and disposes it
        /// once it closes.
        /// </summary>
        private void DialogStopKuerzel(IWin32Window owner, IBaustein baustein, Dictionary<string, IBausteintext> stops, Dictionary<string, string> stopValues, ITextControlBase textControl)
        {
            using (StopFiller entry = new StopFiller(baustein, stops, stopValues, textControl))
            {
                entry.ShowDialog(owner);
            }
        }

        #endregion

        #region Implementierungen Interface

        /// <summary>
        ///     Führt anwendungsspezifische freigabebezogene Aufgaben durch.
        /// </summary>
        public void Dispose()
        {
            // Only suppresses finalization; stops and stopValues keep their contents.
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Wraps one DocumentTarget. Kuerzel, UserEdit and ValueSelektionKey are parsed from the
        /// target's name on every read. Each setter parses the current name, replaces one part and
        /// writes the whole name back through SetTargetInfos.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class TargetItem : ITxTargetItem
        {
            private readonly DocumentTarget target;
            private ITxDocumentTarget iTarget;

            internal TargetItem(DocumentTarget target)
            {
                this.target = target;
            }

            [ReadOnly(true)]
            public string Kuerzel
            {
                get
                {
                    GetTargetInfos(out string prefix, out string kuerzel, out bool userEdit, out string selektionTag);
                    return kuerzel;
                }

                set
                {
                    GetTargetInfos(out string prefix, out string kuerzel, out bool userEdit, out string selektionTag);
                    SetTargetInfos(prefix, value, userEdit, selektionTag);
                }
            }

            [ReadOnly(true)]
            public bool UserEdit
            {
                get
                {
                    GetTargetInfos(out string prefix, out string kuerzel, out bool userEdit, out string selektionTag);
                    return userEdit;
                }

                set
                {
                    GetTargetInfos(out string prefix, out string kuerzel, out bool userEdit, out string selektionTag);
                    SetTargetInfos(prefix, kuerzel, value, selektionTag);
                }
            }

            [ReadOnly(true)]
            public string ValueSelektionKey
            {
                get
                {
                    GetTargetInfos(out string prefix, out string kuerzel, out bool userEdit, out string selektionTag);
                    return selektionTag;
                }

                set
                {
                    GetTargetInfos(out string prefix, out string kuerzel, out bool userEdit, out string selektionTag);
                    SetTargetInfos(prefix, kuerzel, userEdit, value);
                }
            }

            /// <summary>
            /// Example: "krzStart,ABC,krzUE,krzVSK-&gt;K1" first yields key "K1" and
            /// "krzStart,ABC,krzUE". The UE suffix then sets userEdit and leaves "krzStart,ABC",
            /// and removing the prefix leaves "ABC". A name without a prefix keeps its full text as
            /// the Kuerzel.
            /// </summary>
            internal void GetTargetInfos(out string praefix, out string kuerzel, out bool userEdit, out string selektionkey)
            {
                kuerzel = target.TargetName;
                praefix = string.Empty;
                userEdit = false;
                selektionkey = string.Empty;

                if (kuerzel.StartsWith(TargetPraefixStart))
                {
                    praefix = TargetPraefixStart;
                }
                else if (kuerzel.StartsWith(TargetPraefixEnd))
                {
                    praefix = TargetPraefixEnd;
                }

                // idx > 0 ignores a separator at the very start of the name.
                int idx = kuerzel.IndexOf(TargetSuffixValueSelKey);
                if (idx > 0)
                {
                    string key = kuerzel.Substring(idx);
                    selektionkey = key.Substring(TargetSuffixValueSelKey.Length);
                    kuerzel = kuerzel.Remove(idx);
                }

                if (kuerzel.EndsWith(TargetSuffixUserEdit))
                {
                    userEdit = true;
                    kuerzel = kuerzel.Remove(kuerzel.Length - TargetSuffixUserEdit.Length);
                }

                if (!string.IsNullOrEmpty(praefix))
                {
                    // A name that is only the prefix gives an empty Kuerzel.
                    kuerzel = kuerzel.Length > praefix.Length ? kuerzel.Substring(praefix.Length) : string.Empty;
                }
            }

            /// <summary>
            /// Rebuilds the name in the order prefix, Kuerzel, UE suffix, then separator and key,
            /// which GetTargetInfos parses back. The target is renamed only if the case-sensitive
            /// comparison finds a difference.
            /// </summary>
            private void SetTargetInfos(string praefix, string kuerzel, bool userEdit, string selektionkey)
            {
                string name = praefix + kuerzel + (userEdit ? TargetSuffixUserEdit : string.Empty);

                if (!string.IsNullOrEmpty(selektionkey))
                {
                    name = name + TargetSuffixValueSelKey + selektionkey;
                }

                if (string.Compare(target.TargetName, name) != 0)
                {
                    target.TargetName = name;
                }
            }

            /// <summary>
            /// The interface wrapper is created on first access and then cached.
            /// </summary>
            ITxDocumentTarget ITxTargetItem.Target
            {
                get
                {
                    if (default(object) == iTarget)
                    {
                        iTarget = new InternalDocumentTarget(Target);
                    }

                    return iTarget;
                }
            }

            internal DocumentTarget Target
            {
                get
                {
                    return target;
                }
            }
        }

        /// <summary>
        /// Pairs a begin and an end item. Kuerzel, UserEdit and ValueSelektionKey are copied from
        /// the begin target's name when the area is created, so later renames of that target are
        /// not reflected here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class TargetArea : ITxTargetArea
        {
            private readonly TargetItem begin;
            private readonly TargetItem end;
            private readonly string kuerzel;
            private readonly bool userEdit;
            private readonly string valueSelektionKey;

            internal TargetArea(TargetItem begin, TargetItem end)
            {
                this.begin = begin;
                this.end = end;
                begin.GetTargetInfos(out string prefix, out kuerzel, out userEdit, out valueSelektionKey);
            }

            ITxTargetItem ITxTargetArea.Begin
            {
                get
                {
                    return begin;
                }
            }

            public TargetItem Begin
            {
                get
                {
                    return begin;
                }
            }

            ITxTargetItem ITxTargetArea.End
            {
                get
                {
                    return end;
                }
            }

            public TargetItem End
            {
                get
                {
                    return end;
                }
            }

            public string Kuerzel
            {
                get
                {
                    return kuerzel;
                }
            }

            public bool UserEdit
            {
                get
                {
                    return userEdit;
                }
            }

            public string ValueSelektionKey
            {
                get
                {
                    return valueSelektionKey;
                }
            }

            /// <summary>
            /// True for positions after the begin target's start, up to and including the end
            /// target's start. With begin 10 and end 20, positions 11 to 20 count, while 10 and 21
            /// do not.
            /// </summary>
            public bool Contains(int inputPosition)
            {
                return (begin.Target as TextField).Start < inputPosition && inputPosition <= (end.Target as TextField).Start;
            }
        }
    }
}
