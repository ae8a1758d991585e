/*
 * Defines the contract for a TX Text Control editor surface, covering its document content
 * collections, selection and input position, editing options, scrolling, and string-based load,
 * save and search. Code written against it can drive any implementing control without depending on
 * a concrete class.
 */
using static Vallalia.Kanzlei.Text.Tx20.ParseBaustein;
using System.Collections.Generic;
using System.Drawing;
using TXTextControl;

namespace Vallalia.Kanzlei.Text.Tx20
{
    internal interface ITextControlBase
    {
        string Text { get; set; }
        MeasuringUnit PageUnit { get; set; }

        TextFieldCollection TextFields { get; }
        TextCharCollection TextChars { get; }
        IEnumerable<TextField> ExtendedTextFields { get; }

        DocumentTargetCollection DocumentTargets { get; }

        Selection Selection { get; set; }
        InputPosition InputPosition { get; set; }

        SectionCollection Sections { get; }

        TableCollection Tables { get; }
        ImageCollection Images { get; }
        HeaderFooterCollection HeadersAndFooters { get; }
        TextFrameCollection TextFrames { get; }
        LineCollection Lines { get; }

        bool RaiseBeforeRebuildTargetArea(TargetArea area);

        bool DocumentTargetAreaCheckChanged { get; set; }

        bool AllowUndo { get; set; }

        Point ScrollLocation { get; set; }
        /// <summary>
        /// Set-only: callers can push a scroll position here, but reading the current position goes
        /// through ScrollLocation.
        /// </summary>
        Point ExtendedScrollLocation { set; }

        bool SpellCheckerEnabled { get; set; }

        bool HyphenationEnabled { get; set; }

        void Select(int start, int length);
        void Load(string stringData, StringStreamType stringStreamType);
        /// <summary>
        /// Returns the serialized document through the out parameter, in the format named by
        /// stringStreamType.
        /// </summary>
        void Save(out string stringData, StringStreamType stringStreamType);
        int Find(string text, int start, FindOptions options);

        PageCollection GetPages();

        void Refresh();
    }
}
