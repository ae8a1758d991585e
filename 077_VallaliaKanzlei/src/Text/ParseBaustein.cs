/*
 * Replaces Kuerzel text fields in a VallaliaTextControl with the Baustein texts they resolve to,
 * and can later undo or strip that replacement. ParseTxTextControl walks the extended text fields
 * and resolves each name through TryGetBaustein. Depending on the result, it writes plain text
 * into the field, parks Stop entries under numbered placeholders for a dialog, or loads merged RTF
 * in place between a pair of DocumentTargets named with the krzStart,/krzEnd, prefixes.
 * GetTargetAreas pairs those targets into TargetArea objects, and RebuildTextfields uses them to
 * delete the inserted content and put back a text field holding the Kuerzel; RemoveKuerzel and
 * Purge drop fields and targets instead. Every method that mutates the control turns off undo and
 * the target-area check flag and restores both in a finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Timers;
using System.Windows.Forms;

using Vallalia.Beratung;

using TXTextControl;
using TXTextControl.RapidSpell;

namespace Vallalia.Kanzlei.Text
{
    /// <summary>
    /// Bausteine parsen und Baustein-Kürzel in Textcontrol gegen Bausteintexte austauschen.
    /// </summary>
    public class ParseBaustein : Baustein, ITxParser
    {
        #region static methods

        #region GetTargetAreas

        /// <summary>
        /// Targetbereiche eines TextControl ermitteln.
        /// </summary>
        /// <param name="textControl">TextControl</param>
        /// <returns>Liste mit allen gefundenen TargetAreas.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static List<ParseBaustein.TargetArea> GetTargetAreas(VallaliaTextControl textControl)
        {
            // The null check runs before any enumeration, so a missing control fails with
            // ArgumentNullException instead of a NullReferenceException later.
            if (textControl == null)
                throw new ArgumentNullException("textControl");

            // Holds the latest start target that has not been paired yet; a second start target
            // before any end simply replaces it, so only the last start before an end can form an
            // area.
            DocumentTarget begin = null;
            List<TargetArea> list = new List<TargetArea>();
            foreach (DocumentTarget item in textControl.DocumentTargets)
            {
                // A target's role comes only from its name prefix; targets carrying neither prefix
                // are ignored and break no pairing.
                if (item.TargetName.StartsWith(TargetPraefixStart)) //item ist TargetBegin
                    begin = item;
                else if (item.TargetName.StartsWith(TargetPraefixEnd)) //item ist TargetEnd
                {
                    // An end target seen while no start is pending is skipped without creating an
                    // area.
                    if (begin != null)
                    {
                        //Kürzel Begin und End müssen gleich sein
                        ParseBaustein.TargetItem targetItemBegin = new TargetItem(begin);
                        ParseBaustein.TargetItem targetItemEnd = new TargetItem(item);
                        // The Kuerzel comparison ignores case, so "krzStart,ABC" pairs with
                        // "krzEnd,abc". On a mismatch the start stays pending, and a later end
                        // with the matching Kuerzel can still close it.
                        if (String.Compare(targetItemBegin.Kuerzel, targetItemEnd.Kuerzel, true) == 0)
                        {
                            // Areas are added in the enumeration order of DocumentTargets;
                            // clearing begin afterwards keeps one start target from closing two
                            // areas.
                            list.Add(new TargetArea(targetItemBegin, targetItemEnd));
                            begin = null;
                        }
                    }
                }
            }
            // An empty list means no complete start/end pair was found.
            return list;
        }

        /// <summary>
        /// Targetbereiche eines TextControl ermitteln.
        /// </summary>
        /// <param name="textControl">TextControl</param>
        /// <param name="selStart">1-basierter Textstart</param>
        /// <param name="selEnd">1-basiertes Textende</param>
        /// <returns>Liste mit allen gefundenen TargetAreas.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static List<ParseBaustein.TargetArea> GetTargetAreas(VallaliaTextControl textControl, Int32 selStart, Int32 selEnd)
        {
            if (textControl == null)
                throw new ArgumentNullException("textControl");

            // Filters the complete area list instead of searching positions anew, so the same
            // pairing rules apply.
            List<TargetArea> all = GetTargetAreas(textControl);
            List<TargetArea> list = new List<TargetArea>();
            foreach (TargetArea item in all)
            {
                // A bound counts as inside when it lies in [begin start, end start), so the end
                // target's own position is excluded. Example: begin 10, end 20: selStart 19
                // matches, 20 does not. A selection from 5 to 25 fully encloses the area, but
                // neither bound is inside, so that area is not returned.
                bool startIn = ((selStart >= item.Begin.Target.Start) && (selStart < item.End.Target.Start));
                bool endIn = ((selEnd >= item.Begin.Target.Start) && (selEnd < item.End.Target.Start));

                if (startIn || endIn)
                    list.Add(item);
            }
            return list;
        }

        #endregion

        #region RebuildTextfields

        /// <summary>
        /// Bausteintextfelder auf Integriertheit prüfen und gegebenenfalls korrigieren.
        /// </summary>
        /// <param name="textControl">TextControl</param>
        public static void RebuildTextfields(VallaliaTextControl textControl)
        {
            // Throws before any control state is saved, so nothing needs restoring on this path.
            if (textControl == null)
                throw new ArgumentNullException("textControl");

            // The check flag is saved and cleared while fields and targets are rewritten, and
            // restored in the finally block.
            bool bChanged = textControl.DocumentTargetAreaCheckChanged;
            textControl.DocumentTargetAreaCheckChanged = false;

            // Undo is off for the whole rebuild and restored in finally, so an exception cannot
            // leave it switched off.
            Boolean bOldAllowUndo = textControl.AllowUndo;
            textControl.AllowUndo = false;
            try
            {
                // Works on a copy because each field's text and the tables around it change inside
                // the loop.
                List<TextField> arrKuerzel = new List<TextField>(textControl.ExtendedTextFields);
                foreach (TextField textField in arrKuerzel)
                {
                    // Kürzel verarbeiten
                    if (!String.IsNullOrEmpty(textField.Name))
                    {
                        // The field is made editable so its Text can be rewritten; the saved value
                        // is put back at the end of this block.
                        bool usedEditable = textField.Editable;
                        textField.Editable = true;

                        // Text field Start is 1-based and InputPosition 0-based, hence the -1; the
                        // caret inside the field yields the font name and size of its first
                        // character, which are reapplied after the text changes.
                        textControl.InputPosition = new InputPosition(textField.Start - 1, TextFieldPosition.Inside);
                        string fontName = textControl.Selection.FontName;
                        int fontSize = textControl.Selection.FontSize;

                        /* SKELETON-FIX: textControl.Tables.Copy() und Delete()
                         * kopieren/löschen nicht ganze Tabelle, im Fall dass
                         * die Tabelle beschädigt ist. Folge ist dass
                         * 'Bausteine nachladen' das Kürzel als Text integriert.
                         * Dieser Fixroutine behebt das Problem indem
                         * "beschädigte" Tabellen bestimmt werden und entsprechend
                         * mit 'DocumentController.Table.Remove(...)' gelöscht
                         * werden.
                        */
                        int workStart = textField.Start;
                        // workStart/workLength describe the range searched for tables and are
                        // re-read from the field after each successful removal.
                        int workLength = textField.Length;
                        int enumCount = 0;
                        // Table IDs handed out here start at 11 and count upward until an ID no
                        // table uses is found.
                        int tableIdCounter = 11;

                        // Repeats the search-and-remove until no table lies in the field range, or
                        // until a pass leaves the table count unchanged.
                        do
                        {
                            enumCount = textControl.Tables.Count;
                            Table table = null;
                            foreach (Table item in textControl.Tables)
                            {
                                // Select() moves the control's selection onto the table, so
                                // Selection.Start and Length then give the table's 0-based extent.
                                item.Select();
                                // The whole table must lie inside the field. Example: field Start
                                // 10, Length 5 gives the 0-based range 9..14, so a table selected
                                // at 9 with length 5 qualifies, and one with length 6 does not.
                                if (textControl.Selection.Start >= (workStart - 1) &&
                                    (textControl.Selection.Start + textControl.Selection.Length) <= (workStart + workLength - 1))
                                {
                                    table = item;
                                    break;
                                }
                            }

                            // No enclosed table is left, so the loop ends before any ID is
                            // changed.
                            if (table == null)
                                break;

                            // Wenn irgendeine Tabelle im Kbsteuerzeichen liegt, wird die doppelt
                            // eingefuegte gesucht
                            // die ID wird ermittelt
                            while (textControl.Tables.GetItem(tableIdCounter) != null) // solange die ID ermitteln, wie die Tabelle
                                tableIdCounter++;
                            // The table gets a fresh, unused ID so that Remove(id) addresses
                            // exactly this table and no other.
                            table.ID = tableIdCounter;
                            // Tabelle auf die ermittele ID Löschen
                            // wenn die Tabelle gelöscht wurde, muss der Suchbereich neu ermittelt werden,
                            // da alle anderen Tabellen ggf. auch in der Suchzeichenkette enthalten sind.
                            // Wenn die Tabelle keine Endlosschilfe produziert ist die enum count hier trotzdem gleich
                            if (textControl.Tables.Remove(tableIdCounter) == true)
                            {
                                // Removing the table shifts text, so the field's current position
                                // and length replace the old search range.
                                workStart = textField.Start;
                                workLength = textField.Length;
                            }

                            // Die Tabellen werden gelöscht bis die Anzahl der Tabellenanzahl gleich ist.
                        } while (enumCount != textControl.Tables.Count);
                        // ENDE "Fix-Red"

                        textField.Text = textField.Name;
                        // The field now shows its Name again; selecting its text and reapplying
                        // the saved font keeps the restored Kuerzel in the font found at the
                        // field's start.
                        textControl.Selection = new Selection(textField.Start - 1, textField.Length);
                        textControl.Selection.FontName = fontName;
                        textControl.Selection.FontSize = fontSize;

                        // Restores the editability recorded before the table cleanup.
                        textField.Editable = usedEditable;
                    }
                }

                //Bausteintextfelder ermitteln
                List<TargetArea> arrBaust = GetTargetAreas(textControl);
                // The caret goes to the document start before the area processing begins.
                textControl.InputPosition = new InputPosition(0);

                //Prüfen, ob Bausteintextfelder existieren und beschädigt sind
                if (arrBaust.Count == 0)
                    return;

                //Liste aller Textfelder
                arrKuerzel = new List<TextField>();
                // A fresh snapshot is needed because the first loop may have replaced fields;
                // entries are removed from this list as their fields are deleted.
                foreach (TextField item in textControl.TextFieldsCollection)
                    arrKuerzel.Add(item);

                //alle Bausteintextfelder bearbeiten
                foreach (TargetArea targetArea in arrBaust)
                {
                    // The event handler can veto an area; only areas for which it returns true are
                    // turned back into a Kuerzel field.
                    if (textControl.RaiseBeforeRebuildTargetArea(targetArea))
                    {
                        // The area runs from the start target to the end target. Example: start
                        // target at 40, end target at 95 gives stLength 55.
                        Int32 stStart = targetArea.Begin.Target.Start;
                        Int32 stLength = targetArea.End.Target.Start - stStart;

                        //Kürzel löschen, die im Begin/Ende Bereich liegen
                        for (Int32 i = arrKuerzel.Count - 1; i >= 0; --i)
                        {
                            TextField kuerzel = arrKuerzel[i];
                            // Any field starting in [stStart, stStart + stLength] is deleted, end
                            // included. The loop runs backwards so removing from arrKuerzel does
                            // not skip entries, and the length is re-read from the end target
                            // after each removal.
                            if (kuerzel.Start >= stStart && kuerzel.Start <= stStart + stLength)
                            {
                                textControl.TextFields.Remove(kuerzel, true);
                                stLength = targetArea.End.Target.Start - stStart;
                                arrKuerzel.Remove(kuerzel);
                            }
                        }


                        /* SKELETON-FIX: textControl.Tables.Copy() und Delete()
                         * kopieren/löschen nicht ganze Tabelle, im Fall dass
                         * die Tabelle beschädigt ist. Folge ist dass
                         * 'Bausteine nachladen' das Kürzel als Text integriert.
                         * Dieser Fixroutine behebt das Problem indem
                         * "beschädigte" Tabellen bestimmt werden und entsprechend
                         * mit 'DocumentController.Table.Remove(...)' gelöscht
                         * werden.
                        */
                        int enumCount = 0;
                        // The ID counter restarts at 11 for each area.
                        int tableIdCounter = 11;

                        do
                        {
                            enumCount = textControl.Tables.Count;
                            Table table = null;
                            foreach (Table item in textControl.Tables)
                            {
                                // Tables that contain nested tables are never chosen here.
                                if (item.NestedTables.Count > 0)
                                    continue;

                                item.Select();
                                // Unlike the first loop, only the table's start has to fall in
                                // [stStart-1, stStart+stLength-1); a table that merely begins
                                // inside the area is removed as well.
                                if (textControl.Selection.Start >= (stStart - 1) &&
                                    textControl.Selection.Start < (stStart + stLength -1))
                                {   // Wenn irgendeine Tabelle im Kbsteuerzeichen liegt, wird die doppelt
                                    // eingefuegte gesucht
                                    table = item;
                                    break;
                                }

                            }

                            //kein table im Bereich, break des äusseren while
                            if (table == null)
                                break;

                            // die ID wird ermittelt
                            while (textControl.Tables.GetItem(tableIdCounter) != null) // solange die ID ermitteln, wie die Tabelle
                                tableIdCounter++;
                            // A free ID makes the following Remove hit only this table.
                            table.ID = tableIdCounter;

                            // Tabelle auf die ermittele ID Löschen
                            // wenn die Tabelle gelöscht wurde, muss der Suchbereich neu ermittelt werden,
                            // da alle anderen Tabellen ggf. auch in der Suchzeichenkette enthalten sind.
                            // Wenn die Tabelle keine Endlosschilfe produziert ist die enum count hier trotzdem gleich
                            if (textControl.Tables.Remove(tableIdCounter))
                            {
                                // After a removal the area bounds are re-read. When the end target
                                // reports -1, the length becomes 0, so the later text deletion is
                                // skipped.
                                stStart = targetArea.Begin.Target.Start;
                                if (targetArea.End.Target.Start > -1)
                                    stLength = targetArea.End.Target.Start - stStart;
                                else
                                    stLength = 0;
                            }

                            // Die Tabellen werden gelöscht bis die Anzahl der Tabellenanzahl gleich ist.
                        } while (enumCount != textControl.Tables.Count);
                        // ENDE "Fix-Red"

                        textControl.DocumentTargets.Remove(targetArea.Begin.Target);
                        textControl.DocumentTargets.Remove(targetArea.End.Target);

                        // Deletes the text between the former targets; with a length of 0 nothing
                        // is deleted and only the caret is placed.
                        if (stLength > 0)
                        {
                            textControl.Selection = new Selection(stStart - 1, stLength);
                            textControl.Selection.Text = String.Empty;
                        }
                        // A collapsed selection at the area start marks where the new Kuerzel
                        // field is inserted.
                        textControl.Selection = new Selection(stStart - 1, 0);

                        // The replacement field is deletable, editable and shown activated, and it
                        // carries the Kuerzel read from the start target's name.
                        TextField textField = new TextField();
                        textField.Deleteable = true;
                        textField.DoubledInputPosition = true;
                        textField.Editable = true;
                        textField.ShowActivated = true;

                        textField.Text = targetArea.Kuerzel;
                        // The field is added at the current selection, that is, at the former
                        // start of the area.
                        textControl.TextFields.Add(textField);
                    }
                }
            }
            finally
            {
                // Restores the check flag and the undo setting even if a table or field operation
                // threw.
                textControl.DocumentTargetAreaCheckChanged = bChanged;
                textControl.AllowUndo = bOldAllowUndo;
            }
        }

        #endregion

        #region TrimEndNewLines

        /// <summary>
        /// Normalises the tail of an RTF string to end in " }" with trailing line breaks and \par
        /// marks removed; null or empty input is returned unchanged.
        /// </summary>
        public static string TrimEndNewLines(string rtf)
        {
            if (String.IsNullOrEmpty(rtf))
                return rtf;

            // Step 1: a closing brace followed by CR LF becomes " }", so the later checks see the
            // brace at the very end.
            if (rtf.EndsWith(@"}" + "\r\n")) // Textfeldinhalt endet mit dem RTF-Kürzel \par (0x0D 0x0A), das wir vor }möchten 
                rtf = rtf.Remove(rtf.Length - (@"}" + "\r\n").Length) + " }"; // PTLD: 9283 Fix

            // Step 2 removes a CR LF sitting before a final " }". Example: "x\par\r\n }" becomes
            // "x\par }", and step 3 then makes it "x }".
            if (rtf.EndsWith("\r\n }")) // Textfeldinhalt endet mit dem RTF-Kürzel \par (0x0D 0x0A), das wir vor }möchten 
                rtf = rtf.Remove(rtf.Length - ("\r\n }").Length) + " }"; // PTLD: 9283 Fix

            // Only one of the two \par forms is removed per call; the double form is checked first
            // so that it is not reduced to a single \par.
            if (rtf.EndsWith(@"\par\par }"))
                rtf = rtf.Remove(rtf.Length - (@"\par\par }").Length) + " }";
            else if (rtf.EndsWith(@"\par }"))
                rtf = rtf.Remove(rtf.Length - (@"\par }").Length) + " }";

            // The result keeps exactly one " }" ending when any of the patterns matched.
            return rtf;
        }

        #endregion

        #region RemoveKuerzel

        /// <summary>
        /// Kürzel und DocumentTargets aus optimiertem Dokument entfernen.
        /// </summary>
        /// <param name="textControl"></param>
        public static void RemoveKuerzel(VallaliaTextControl textControl)
        {
            if (textControl == null)
                throw new ArgumentNullException("textControl");

            // Saves and clears the check flag and undo; both are restored in finally.
            bool bChanged = textControl.DocumentTargetAreaCheckChanged;
            textControl.DocumentTargetAreaCheckChanged = false;
            bool bOldAllowUndo = textControl.AllowUndo;
            textControl.AllowUndo = false;
            try
            {
                // prepend für leere Dokumente
                textControl.Selection = new Selection(0, 0);

                // TextFields entfernen und hier zwischenspeichern. Dieser
                // Block entfernt keine bearbeiten Kürzel mehr
                List<TextField> arrKuerzel = new List<TextField>();
                // The text fields are collected first and removed in a second loop, so the
                // collection is not changed while it is being enumerated.
                foreach (TextField field in textControl.TextFieldsCollection)
                {
                    // Kürzel als Sichtbares Feld zwischenspeichern.
                    arrKuerzel.Add(field);
                }

                // Each field is removed with true as the second argument, unlike the field removal
                // in ParseTxTextControl, which passes false.
                foreach (TextField field in arrKuerzel)
                {
                    textControl.TextFields.Remove(field, true);
                }

                // DocumentTargets entfernen und hier zwischenspeichern
                List<DocumentTarget> arrBaust = new List<DocumentTarget>();
                foreach (DocumentTarget target in textControl.DocumentTargets)
                {
                    // Only targets with the start or end prefix are collected; other
                    // DocumentTargets stay in the document, and the text between the targets stays
                    // as it is.
                    if (target.TargetName.StartsWith(TargetPraefixStart))
                        arrBaust.Add(target);
                    else if (target.TargetName.StartsWith(TargetPraefixEnd))
                        arrBaust.Add(target);
                }
                // Removal happens on the snapshot for the same enumeration reason as the text
                // fields above.
                foreach (DocumentTarget target in arrBaust)
                {
                    textControl.DocumentTargets.Remove(target);
                }
            }
            finally
            {
                textControl.DocumentTargetAreaCheckChanged = bChanged;
                textControl.AllowUndo = bOldAllowUndo;
            }
        }

        #endregion

        #region Purge

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void Purge(TXTextControl.TextControl textControl)
        {
            if (textControl == null)
                throw new ArgumentNullException("textControl");

            // Sections are copied into a list before any text is deleted.
            List<Section> sections = new List<Section>();
            foreach (Section section in textControl.Sections) sections.Add(section);
            foreach (Section sect in sections)
            {
                /* Diese zwei Zeichen zwischen den Sektionen löschen scheints fix zu sein.
                 * Wehe wenn das nicht stimmt, denn dann wäre das schlecht.
                 */ 
                if (sect.Start >= 2)
                {
                    // For each section starting at position 2 or later, the single character at
                    // 0-based position Start-2 is deleted.
                    textControl.Selection.Start = sect.Start - 2;
                    textControl.Selection.Length = 1;
                    textControl.Selection.Text = string.Empty;
                }
            }

            // DocumentTargets entfernen und hier zwischenspeichern
            List<DocumentTarget> arrBaust = new List<DocumentTarget>();
            // Unlike RemoveKuerzel, every DocumentTarget is removed here, whatever its name.
            foreach (DocumentTarget target in textControl.DocumentTargets) arrBaust.Add(target);
            foreach (DocumentTarget target in arrBaust) textControl.DocumentTargets.Remove(target);
        
            // TextFields entfernen und hier zwischenspeichern. Dieser
            // Block entfernt keine bearbeiten Kürzel mehr
            List<TextField> arrKuerzel = new List<TextField>();
            // Uses the plain TextFields collection of the base control and removes every field
            // with true as the second argument.
            foreach (TextField field in textControl.TextFields) arrKuerzel.Add(field);
            foreach (TextField field in arrKuerzel) textControl.TextFields.Remove(field, true);
        }

        #endregion

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class TargetArea
        {
            /// <summary>
            /// All four values are fixed at construction; the Kuerzel and UserEdit values are
            /// copies taken from the start target's name at that moment.
            /// </summary>
            private readonly TargetItem begin;
            private readonly TargetItem end;
            private readonly string kuerzel;
            private readonly bool userEdit;

            /// <summary>
            /// Only the start target's name is parsed; a UserEdit suffix on the end target does not
            /// affect the area.
            /// </summary>
            internal TargetArea(TargetItem begin, TargetItem end)
            {
                this.begin = begin;
                this.end = end;

                string dummy;
                begin.GetTargetInfos(out dummy, out kuerzel, out userEdit);
            }

            public TargetItem Begin
            {
                get { return begin; }
            }

            public TargetItem End
            {
                get { return end; }
            }

            public string Kuerzel
            {
                get { return kuerzel; }
            }

            public bool UserEdit
            {
                get { return userEdit; }
            }

            /// <summary>
            /// True when begin start &lt; inputPosition &lt;= end start. Example: begin 10, end 20:
            /// 10 gives false, 11 and 20 give true, 21 gives false.
            /// </summary>
            public bool Contains(int inputPosition)
            {
                // Anfang liegt vor InputPosition und Ende liegt danach
                return (begin.Target.Start < inputPosition) && !(inputPosition > end.Target.Start);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class TargetItem
        {
            /// <summary>
            /// Wraps a DocumentTarget and reads or writes the Kuerzel and UserEdit parts encoded in
            /// its name.
            /// </summary>
            private readonly DocumentTarget target;

            internal TargetItem(DocumentTarget target)
            {
                this.target = target;
            }

            [ReadOnly(true)]
            public string Kuerzel
            {
                // Parses the target name on every read, so renaming the target is reflected
                // immediately.
                get
                {
                    string dummyPraefix;
                    string kuerzel;
                    bool dummyUserEdit;
                    GetTargetInfos(out dummyPraefix, out kuerzel, out dummyUserEdit);
                    return kuerzel;
                }
                // Rebuilding keeps the existing prefix and UserEdit flag and replaces only the
                // Kuerzel part of the name.
                set
                {
                    string praefix;
                    string dummyKuerzel;
                    bool userEdit;
                    GetTargetInfos(out praefix, out dummyKuerzel, out userEdit);
                    this.SetTargetInfos(praefix, value, userEdit);
                }
            }

            [ReadOnly(true)]
            public bool UserEdit
            {
                get
                {
                    string dummyPraefix;
                    string dummyKuerzel;
                    bool userEdit;
                    GetTargetInfos(out dummyPraefix, out dummyKuerzel, out userEdit);
                    return userEdit;
                }
                set
                {
                    string praefix;
                    string kuerzel;
                    bool dummyUserEdit;
                    GetTargetInfos(out praefix, out kuerzel, out dummyUserEdit);
                    this.SetTargetInfos(praefix, kuerzel, value);
                }
            }

            /// <summary>
            /// Example: "krzStart,ABC,krzUE" yields praefix "krzStart,", kuerzel "ABC" and userEdit
            /// true. A name with neither prefix keeps its full text, minus the suffix, as kuerzel,
            /// with an empty praefix.
            /// </summary>
            internal void GetTargetInfos(out string praefix, out string kuerzel, out bool userEdit)
            {
                kuerzel = target.TargetName;
                praefix = String.Empty;
                userEdit = false;

                if (kuerzel.StartsWith(TargetPraefixStart))
                    praefix = TargetPraefixStart;
                else if (kuerzel.StartsWith(TargetPraefixEnd))
                    praefix = TargetPraefixEnd;

                // The suffix is stripped before the prefix, so a name consisting only of prefix
                // and suffix ends up with an empty Kuerzel.
                if (kuerzel.EndsWith(TargetSuffixUserEdit))
                {
                    userEdit = true;
                    kuerzel = kuerzel.Remove(kuerzel.Length - TargetSuffixUserEdit.Length);
                }

                // A name that equals the prefix exactly gives an empty Kuerzel instead of failing
                // in Substring.
                if (!String.IsNullOrEmpty(praefix))
                    kuerzel = kuerzel.Length > praefix.Length ? kuerzel.Substring(praefix.Length) : String.Empty;
            }

            /// <summary>
            /// Builds names in the format prefix + Kuerzel + optional ",krzUE", which
            /// GetTargetInfos reverses.
            /// </summary>
            private void SetTargetInfos(string praefix, string kuerzel, bool userEdit)
            {
                string targetName = praefix +
                    kuerzel +
                    (userEdit ? TargetSuffixUserEdit : String.Empty);

                // The name is assigned only when it differs, so setting an unchanged value leaves
                // the target untouched.
                if (String.Compare(target.TargetName, targetName) != 0)
                    target.TargetName = targetName;
            }

            public DocumentTarget Target
            {
                get { return target; }
            }
        }

        /// <summary>
        /// Prefix of the target placed before inserted Baustein content; GetTargetAreas and
        /// RemoveKuerzel recognise start targets by it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly string TargetPraefixStart = "krzStart,";

        /// <summary>
        /// Prefix of the target placed after inserted content; it pairs with a start target that
        /// carries the same Kuerzel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly string TargetPraefixEnd = "krzEnd,";

        /// <summary>
        /// Optional name suffix that marks a target pair as UserEdit.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly string TargetSuffixUserEdit = ",krzUE";

        /// <summary>
        /// Textitem aus Documenttarget erzeugen.
        /// </summary>
        /// <param name="target">Documenttarget</param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static TargetItem CreateTargetItem(DocumentTarget target)
        {
            // Throws for a null target; targets without either prefix give null instead of an
            // exception.
            if (target == null)
                throw new ArgumentNullException("target");

            string Name = target.TargetName;
            if (Name.StartsWith(TargetPraefixStart) || Name.StartsWith(TargetPraefixEnd))
                return new TargetItem(target);

            // Callers must handle null for targets that do not belong to a Kuerzel area.
            return null;
        }

        #endregion // static methods

        #region Fields
        /// <summary>
        /// Maps each placeholder text "#STOPKUERZEL&lt;n&gt;#" to its Stop Baustein. n is the count
        /// at insertion time, so keys start again at 0 after Clear.
        /// </summary>
        private readonly Dictionary<string, Bausteintext> stops;
        /// <summary>
        /// The control currently being parsed; OnFontNeeded and the ITxParser property read it, and
        /// it is null outside a parse.
        /// </summary>
        private VallaliaTextControl currentTextControl;
        /// <summary>
        /// Only when this is true, and only for a base document, does ParseTxTextControl open the
        /// Stop dialog.
        /// </summary>
        private bool showStopDialog;
        #endregion

        #region Construction

        /// <summary>
        /// Konstructor nur für abgeleitete Objekte, nicht direkt aufrufen
        /// </summary>
        [Obsolete("Konstructor nur für abgeleitete Objekte, nicht direkt aufrufen")]
        public ParseBaustein()
        {
            // Every constructor creates the Stop dictionary, so Stops is never null.
            this.stops = new Dictionary<string, Bausteintext>();
        }

        /// <summary>
        /// Obsolete with error set to true, so any call to this constructor fails to compile.
        /// </summary>
        [Obsolete("Baustein.GetBausteinVb verwenden", true)]
        public ParseBaustein(IWin32Window owner, string vallaliaLw, Vallalia.Stamm.Mandant mandant, DateTime stichTagBilanz, DateTime stichTagFibu, bool isASP, BausteinKuerzelCollection kuerzel)
            : base(owner, vallaliaLw, mandant, stichTagBilanz, stichTagFibu, isASP, kuerzel)
        {
            this.stops = new Dictionary<string, Bausteintext>();
        }

        #endregion // Construction

        #region Properties

        protected VallaliaTextControl CurrentTextControl
        {
            get { return this.currentTextControl; }
            private set { this.currentTextControl = value; }
        }

        public bool ShowStopDialog
        {
            get { return this.showStopDialog; }
            set { this.showStopDialog = value; }
        }

        protected Dictionary<string, Bausteintext> Stops
        {
            get { return stops; }
        }

        #endregion

        #region Optimierung durchführen

        /// <summary>
        /// Saves the current control and restores it in finally, so a parse nested inside another
        /// parse leaves the outer control in place.
        /// </summary>
        void ITxParser.ParseTxTextControl(InternalTextControl textControl, bool isBaseDoc)
        {
            VallaliaTextControl old = this.currentTextControl;
            try
            {
                // A VallaliaTextControl is parsed directly; any other control takes the binary
                // round trip described below.
                if (textControl.TextControl is VallaliaTextControl)
                {
                    this.ParseTxTextControl((VallaliaTextControl)textControl.TextControl, isBaseDoc);
                }
                else
                {
                    // A control that is not a VallaliaTextControl is round-tripped through the
                    // internal binary format. It is loaded into a temporary control, parsed there,
                    // and the result is loaded back into the original.
                    byte[] data;
                    // The data buffer is reused: it first holds the original content and then the
                    // parsed result that is loaded back.
                    textControl.SaveToBinaryInternFormat(true, out data);
                    using (VallaliaTextControl tmpCtrl = new VallaliaTextControl())
                    {
                        tmpCtrl.Load(data, BinaryStreamType.InternalFormat);
                        this.ParseTxTextControl(tmpCtrl, isBaseDoc);
                        tmpCtrl.Save(out data, BinaryStreamType.InternalFormat);
                        textControl.LoadFromBinaryInternFormat(true, data);
                    }
                }
            }
            finally
            {
                this.CurrentTextControl = old;
            }
        }

        /// <summary>
        /// Returns null while no parse is running; otherwise it wraps the current control by
        /// calling InternalTextControl.CreateTx15 on each read.
        /// </summary>
        InternalTextControl ITxParser.CurrentTextControl
        {
            get
            {
                if (this.CurrentTextControl == null)
                    return null;
                return InternalTextControl.CreateTx15(this.CurrentTextControl);
            }
        }

        /// <summary>
        /// das TextControl wird optimiert indem die Kürzel mit
        /// den Bausteinen, die sie enthalten, überschrieben werden.
        /// </summary>
        /// <param name="textControl"></param>
        public void ParseTxTextControl(VallaliaTextControl textControl)
        {
            // The public overload always treats the control as a base document, so Baustein RTF is
            // bracketed with start and end targets.
            ParseTxTextControl(textControl, true);
        }

        /// <summary>
        /// das TextControl wird optimiert indem die Kürzel mit
        /// den Bausteinen, die sie enthalten, überschrieben werden.
        /// </summary>
        private void ParseTxTextControl(VallaliaTextControl textControl, bool isBaseDoc)
        {
            // PTLD 3392 optimieren in Schnell/Vollerfassung dauert zu lange.
            bool bCheck = textControl.SpellCheckerEnabled;
            // Spell checking, the check flag and undo are switched off for the parse and restored
            // in the finally block.
            textControl.SpellCheckerEnabled = false;
            bool bChanged = textControl.DocumentTargetAreaCheckChanged;
            textControl.DocumentTargetAreaCheckChanged = false;

            // PTLD3243_BAUSTEINSTAMM: Beim Optimieren der Kürzel, die User dennoch nicht überschreiben
            bool bOldAllowUndo = textControl.AllowUndo;
            textControl.AllowUndo = false;
            VallaliaTextControl old = this.CurrentTextControl;
            // Set through the field; OnFontNeeded and nested Baustein parsing can read the control
            // during the loop.
            currentTextControl = textControl;
            // ENDE PTLD3243_BAUSTEINSTAMM

            try
            {
                // The scroll position is restored after the loop, because each field scrolls the
                // view to itself.
                Point oldLocation = textControl.ScrollLocation;
                // Copied because fields are removed or rewritten while the loop runs.
                foreach (TextField textField in new List<TextField>(textControl.ExtendedTextFields))
                {
                    // Moves the caret to the field and scrolls vertically to it while keeping the
                    // horizontal scroll position.
                    textControl.InputPosition = new InputPosition(textField.Start);
                    textControl.ExtendedScrollLocation = new Point(textControl.ScrollLocation.X, textControl.InputPosition.Location.Y);

                    // Kürzel verarbeiten
                    if (String.IsNullOrEmpty(textField.Name))
                        textField.Name = textField.Text;

                    Bausteintext baustein;
                    // Names that do not resolve to a Baustein leave the field untouched.
                    if (TryGetBaustein(textField.Name, this.kuerzel, TextTyp.LanRtf, out baustein))
                    {
                        textField.ShowActivated = false;

                        // Stop Bausteine are not expanded; the field gets a numbered placeholder,
                        // for example "#STOPKUERZEL2#" when two Stops are already stored.
                        if (baustein.Objekt.Typ == BausteinKuerzelTyp.Stop)
                        {
                            textField.Text = "#STOPKUERZEL" + this.stops.Count.ToString() + "#";
                            this.stops.Add(textField.Text, baustein);
                        }
                        else
                        {
                            // Expands the Baustein into a list of texts; Refresh lets the control
                            // repaint after that work.
                            List<string> arrTexts = this.ParseBaustein(textField.Name, TextTyp.LanRtf);
                            if (this.currentTextControl != null)
                                this.currentTextControl.Refresh();

                            if (arrTexts.Count > 0)
                            {
                                bool hasRtf = false;
                                // isStructure is never changed after this line, so the
                                // field-stripping block further down always runs.
                                bool isStructure = true;
                                bool rtfFlowable = false;

                                // PTLD1891FiBu Mit aufsteigender Bildzahl kann sich das Kürzel
                                // für die Fibu-Bausteine so unterscheiden, dass im Kürzel das
                                // "@rtf" fehlt. Dies wird hier dann so abgefangen.
                                if (baustein.Objekt.Typ.AlwaysRtf)
                                {
                                    foreach (string dummy in arrTexts)
                                    {
                                        if (dummy != null && dummy.Contains(@"\rtf"))
                                        {
                                            hasRtf = true;
                                            break;
                                        }
                                    }
                                }

                                if (hasRtf)
                                {
                                    string rtfString = String.Empty;
                                    // The texts are merged in a scratch control: RTF entries are
                                    // appended as RTF (trimmed first when flowable), the others as
                                    // plain text starting a new paragraph.
                                    VallaliaTextControl tx = new VallaliaTextControl();
                                    try
                                    {
                                        tx.AllowUndo = false;
                                        foreach (string rtf in arrTexts)
                                        {
                                            if (rtf.Contains(@"\rtf"))
                                            {
                                                string newRtf = rtf;
                                                if (baustein.Objekt.RtfFlowable)
                                                    newRtf = TrimEndNewLines(newRtf);

                                                tx.Append(newRtf, StringStreamType.RichTextFormat, AppendSettings.None);
                                            }
                                            else
                                            {
                                                tx.Append(rtf, StringStreamType.PlainText, AppendSettings.StartWithNewParagraph);
                                            }
                                        }

                                        // Headers and footers of the merged sections are removed
                                        // and do not reach the target document.
                                        foreach (Section section in tx.Sections)
                                        {
                                            section.HeadersAndFooters.Remove(HeaderFooterType.Header);
                                            section.HeadersAndFooters.Remove(HeaderFooterType.Footer);
                                        }

                                        if (isStructure)
                                        {
                                            // Removes every field whose text does not start with
                                            // "#STOPKUERZEL" (case ignored), so nested Stop
                                            // placeholders survive into the document.
                                            foreach (TextField field in new List<TextField>(tx.ExtendedTextFields))
                                            {
                                                if (!field.Text.StartsWith("#STOPKUERZEL", StringComparison.OrdinalIgnoreCase))
                                                {
                                                    tx.TextFields.Remove(field, true);
                                                }
                                            }
                                        }

                                        // All targets of the merged content are removed, so nested
                                        // Kuerzel areas do not end up inside the new target pair.
                                        List<DocumentTarget> arrBaust = new List<DocumentTarget>();
                                        foreach (DocumentTarget target in tx.DocumentTargets)
                                            arrBaust.Add(target);
                                        foreach (DocumentTarget target in arrBaust)
                                            tx.DocumentTargets.Remove(target);

                                        // Flowable content that came out empty gets a single
                                        // space; rtfFlowable records this so that its " }" ending
                                        // is kept below.
                                        if (baustein.Objekt.RtfFlowable && String.IsNullOrEmpty(tx.Text))
                                        {
                                            tx.Text = " ";
                                            rtfFlowable = true;
                                        }

                                        // The merged content is saved as one RTF string before the
                                        // scratch control is disposed in finally.
                                        tx.Save(out rtfString, StringStreamType.RichTextFormat);
                                    }
                                    finally
                                    {
                                        tx.Dispose();
                                    }

                                    // A trailing \par or \par\par is replaced by " }". Unless the
                                    // placeholder space was added, every trailing " }" is then
                                    // reduced to "}". Example: "...abc\par }" becomes "...abc }"
                                    // and then "...abc}".
                                    if (baustein.Objekt.RtfFlowable)
                                    {
                                        if (rtfString.EndsWith(@"\par\par }"))
                                            rtfString = rtfString.Remove(rtfString.Length - (@"\par\par }").Length) + " }";
                                        else if (rtfString.EndsWith(@"\par }"))
                                            rtfString = rtfString.Remove(rtfString.Length - (@"\par }").Length) + " }";

                                        if (!rtfFlowable)
                                        {
                                            while (rtfString.EndsWith(" }"))
                                            {
                                                rtfString = rtfString.Remove(rtfString.Length - (" }").Length);
                                                rtfString = rtfString + "}";
                                            }
                                        }

                                    }

                                    // A base document gets the content between a start and an end
                                    // target with the field removed; otherwise the content is
                                    // loaded over the field's own range.
                                    if (isBaseDoc)
                                    {
                                        textControl.InputPosition = new InputPosition(textField.Start - 1, TextFieldPosition.Inside);
                                        // Start (converted to 0-based) and Name are read before
                                        // the field is removed, because both are needed
                                        // afterwards.
                                        int start = textField.Start - 1;
                                        string name = textField.Name;
                                        textControl.TextFields.Remove(textField, false);

                                        textControl.InputPosition = new InputPosition(start, TextFieldPosition.Start);

                                        if (hasRtf)
                                        {
                                            if (!textControl.DocumentTargets.CanAdd)
                                                textControl.Selection.Text = "\r\n"; // bei Target-Beginn Zeilenumbruch einfügen, um Textverlust am Anfang zu vermeiden

                                            // The start target's name is the prefix plus the
                                            // Kuerzel, the form GetTargetAreas and TargetArea
                                            // parse later.
                                            DocumentTarget target = new DocumentTarget(TargetPraefixStart + name);
                                            textControl.DocumentTargets.Add(target);

                                            // Non-flowable content is separated from the start
                                            // target by a line break.
                                            if (!baustein.Objekt.RtfFlowable)
                                                textControl.Selection.Text = "\r\n"; // bei target-Beginn Zeilenumbruch, wenn Text nicht sowieso mit Zeilenumbruch endet
                                        }

                                        // Loads the merged RTF at the caret, after the start
                                        // target.
                                        textControl.Selection.Load(rtfString, StringStreamType.RichTextFormat);

                                        if (hasRtf)
                                        {
                                            if (!baustein.Objekt.RtfFlowable)
                                                textControl.Selection.Text = "\r\n"; // bei target-Ende Zeilenumbruch, wenn Text nicht sowieso mit Zeilenumbruch endet

                                            // When no target can be added at this position, a line
                                            // break is inserted and the selection moves back one
                                            // position in front of it before the end target is
                                            // added.
                                            if (!textControl.DocumentTargets.CanAdd)
                                            {
                                                textControl.Selection.Text = "\r\n"; // bei Target-Ende Zeilenumbruch einfügen, um Textverlust am Anfang zu vermeiden
                                                textControl.Selection.Start = textControl.Selection.Start - 1;  
                                            }

                                            // The end target carries the same Kuerzel, so
                                            // GetTargetAreas can pair it with the start target.
                                            DocumentTarget target = new DocumentTarget(TargetPraefixEnd + name);
                                            textControl.DocumentTargets.Add(target);
                                        }
                                    }
                                    else
                                    {
                                        // Looks for a table at the field's start and, failing
                                        // that, at its end.
                                        textControl.InputPosition = new InputPosition(textField.Start - 1);
                                        // prüfen ob die Tabellen die im Kürzel liegen komplett
                                        // (Tabellenstart und Tabellenende) im KürzelBereich liegen
                                        // wenn sich nur das Ende der Tabelle im Kürzel befindet,
                                        // wurde das Kürzel im Textinput eingefügt.
                                        Table tbl = textControl.Tables.GetItem();
                                        if (tbl == null)
                                        {
                                            textControl.InputPosition = new InputPosition(textField.Start + textField.Length - 1);
                                            tbl = textControl.Tables.GetItem();
                                        }
                                        // The table is deleted only when it lies wholly inside the
                                        // field. Example: field Start 50, Length 30 gives an end
                                        // of 80, so a table from 55 to 78 is removed, and one
                                        // running to 85 stays.
                                        if (tbl != null)
                                        {
                                            TableCell tblCellFirst = tbl.Cells.GetItem(1, 1);
                                            TableCell tblCell = tbl.Cells.GetItem(tbl.Rows.Count, tbl.Columns.Count);
                                            int tblEndLocation = tblCell.Start + tblCell.Length;
                                            int tfEndLocation = textField.Start + textField.Length;

                                            if ((tblCellFirst.Start >= textField.Start) && (tblEndLocation <= tfEndLocation))
                                            {
                                                // die Tabelle ist komplett im Kürzelbereich eingeschlossen
                                                // also Tabelle löschen.
                                                textControl.Tables.Remove();
                                            }

                                        }

                                        // Kürzel durch blank ersetzen.
                                        textField.Text = " ";
                                        // The font size is set to 20 on the field's blank;
                                        // OnFontNeeded divides FontSize by 20 to get points, so
                                        // this value is one point.
                                        textControl.Select(textField.Start - 1, textField.Length);
                                        // unmittelbar vorher wurde dort das Blank eingegeben, daher hat
                                        // das Blank die FontSize des Textboxrandes (idR 10pt).
                                        textControl.Selection.FontSize = 20;

                                        // If the caret is inside a table cell, that cell also gets
                                        // font size 20.
                                        Table table = textControl.Tables.GetItem();
                                        if (table != null)
                                        {
                                            TableCell cell = table.Cells.GetItem();
                                            if (cell != null)
                                            {
                                                cell.Select();
                                                textControl.Selection.FontSize = 20;
                                            }
                                        }

                                        // Das vorletzte Zeichen darf natürlich nicht markiert bzw gelöscht werden ! Grund: buggy der RTF Ausgabe (\f343)
                                        textControl.Select(textField.Start - 1, textField.Length - 1); 

                                        textControl.Selection.Load(rtfString, StringStreamType.RichTextFormat);
                                    }
                                }
                                else
                                {
                                    // Joins the entries with Environment.NewLine and drops the
                                    // final separator; ["a", "b"] gives "a", a newline, then "b".
                                    // An all-empty result becomes a single space, so the field is
                                    // never left empty.
                                    string text = string.Empty;
                                    foreach (string item in arrTexts)
                                        text += item + Environment.NewLine;

                                    if (!String.IsNullOrEmpty(text))
                                        text = text.Remove(text.Length - Environment.NewLine.Length);
                                    if (String.IsNullOrEmpty(text))
                                        text = " ";

                                    textField.Text = text;
                                }
                            }
                            else
                                textField.Text = " "; // PTLD3584
                        }
                    }
                }

                // The Stop dialog runs only for base documents with ShowStopDialog set; without
                // it, the stored Stops are kept for a later call.
                if (isBaseDoc && this.ShowStopDialog && this.stops.Count > 0)
                {
                    this.DialogStopKuerzel(this.stops, textControl);
                    this.stops.Clear();
                }

                // PTLD1681 PERF Alle normalen u. übrig gebliebenen Stop-Kürzel enfernen
                List<TextField> arrKuerzelKM = new List<TextField>(textControl.ExtendedTextFields);
                // Passes repeat until one deletes nothing. Each pass compares every ordered pair
                // of distinct fields and, when the earlier field's text is empty and exactly one
                // space separates it from the later field, deletes that space.
                bool next = true;
                do
                {
                    next = true;
                    foreach (TextField textField in arrKuerzelKM)
                    {
                        foreach (TextField textField1 in arrKuerzelKM)
                        {
                            if (textField != textField1)
                            {
                                int start;
                                int length;
                                // Whichever field starts earlier has to have empty text; otherwise
                                // this pair is skipped.
                                if (textField.Start > textField1.Start)
                                {
                                    if (!String.IsNullOrEmpty(textField1.Text))
                                        continue;

                                    // The gap starts right after the earlier field. Example:
                                    // earlier Start 10, Length 4, later Start 15 gives start 13
                                    // and length 15-13-1 = 1, one character between the fields.
                                    start = textField1.Start + textField1.Length - 1;
                                    length = textField.Start - start - 1;
                                }
                                else
                                {
                                    if (!String.IsNullOrEmpty(textField.Text))
                                        continue;

                                    start = textField.Start + textField.Length - 1;
                                    length = textField1.Start - start - 1;
                                }
                                // Only a one-character gap that holds a space is deleted, and the
                                // deletion forces another pass because positions have shifted.
                                if (length == 1)
                                {
                                    textControl.Selection = new Selection(start, length);

                                    if (textControl.Selection.Text == " ")
                                    {
                                        textControl.Selection.Text = String.Empty;
                                        next = false;
                                    }
                                }
                            }
                        }
                    }

                }  while (next == false);

                // die ursprüngliche Position wiederherstellen
                textControl.ExtendedScrollLocation = oldLocation;
            }
            finally
            {
                // Restores spell checking, the check flag, undo and the previous current control
                // even when parsing throws.
                textControl.SpellCheckerEnabled = bCheck;
                textControl.DocumentTargetAreaCheckChanged = bChanged;

                // PTLD3243_BAUSTEINSTAMM: Beim Optimieren der Kürzel, die User dennoch nicht überschreiben
                textControl.AllowUndo = bOldAllowUndo;
                this.CurrentTextControl = old;
                // ENDE PTLD3243_BAUSTEINSTAMM
            }
        }

        /// <summary>
        /// Shows the Stop entries modally over the Owner window and disposes the dialog afterwards;
        /// clearing the entries is left to the caller.
        /// </summary>
        private void DialogStopKuerzel(Dictionary<string, Bausteintext> stops, VallaliaTextControl textControl)
        {
            using (StopFiller filler = new StopFiller(this.VallaliaLw, stops, textControl))
            {
                filler.ShowDialog(this.Owner);
            }
        }

        /// <summary>
        /// After the base handler has run, a font is supplied from the current selection when none
        /// was set and a parse is running.
        /// </summary>
        protected internal override void OnFontNeeded(FontNeededEventArgs e)
        {
            base.OnFontNeeded(e);
            if (e.Font == null && this.CurrentTextControl != null)
            {
                // FontSize is divided by 20 to give points; for example, 240 becomes a 12-point
                // font.
                e.Font = new System.Drawing.Font(CurrentTextControl.Selection.FontName, this.CurrentTextControl.Selection.FontSize / 20F);
            }
        }

        #endregion // Optimierung durchführen
    }
}
