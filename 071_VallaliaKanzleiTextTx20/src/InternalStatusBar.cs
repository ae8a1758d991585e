/*
 * Extends the TXTextControl StatusBar as a code-only component hidden from the toolbox and adds
 * two bulk setters for ITxStatusBar. In both setters a null argument leaves that setting as it is,
 * so callers change only what they pass.
 */
namespace Vallalia.Kanzlei.Text.Tx20
{
    using System.ComponentModel;

    [Description ( "Die StatusBar für das TextControl" )]
    [DesignerCategory ( "code" )]
    [ToolboxItem ( false )]
    internal class InternalStatusBar : TXTextControl.StatusBar, ITxStatusBar
    {
        public void SetText(string columnText, string lineText, string pageCounterText, string pageText, string sectionCounterText, string sectionText)
        {
            // Only null is skipped; an empty string is assigned like any other text. For example,
            // SetText("Col", null, null, null, null, null) changes just ColumnText.
            if (columnText != null)
            {
                base.ColumnText = columnText;
            }
            if (lineText != null)
            {
                base.LineText = lineText;
            }
            if (pageCounterText != null)
            {
                base.PageCounterText = pageCounterText;
            }
            if (pageText != null)
            {
                base.PageText = pageText;
            }
            if (sectionCounterText != null)
            {
                base.SectionCounterText = sectionCounterText;
            }
            if (sectionText != null)
            {
                base.SectionText = sectionText;
            }
        }


        public void SetVisibility(bool? showColumn, bool? showKeyStates, bool? showLanguage, bool? showLine, bool? showPage, bool? showSection, bool? showSectionCounter, bool? showZoom, bool? showZoomTrackBar)
        {
            // A null argument keeps the current setting, while both true and false are applied, so
            // passing false sets ShowColumn to false rather than skipping it.
            if (showColumn.HasValue)
            {
                base.ShowColumn = showColumn.Value;
            }
            if (showKeyStates.HasValue)
            {
                base.ShowKeyStates = showKeyStates.Value;
            }
            if (showLanguage.HasValue)
            {
                base.ShowLanguage = showLanguage.Value;
            }
            if (showLine.HasValue)
            {
                base.ShowLine = showLine.Value;
            }
            if (showPage.HasValue)
            {
                base.ShowPage = showPage.Value;
            }
            if (showSection.HasValue)
            {
                base.ShowSection = showSection.Value;
            }
            if (showSectionCounter.HasValue)
            {
                base.ShowSectionCounter = showSectionCounter.Value;
            }
            if (showZoom.HasValue)
            {
                base.ShowZoom = showZoom.Value;
            }
            if (showZoomTrackBar.HasValue)
            {
                base.ShowZoomTrackBar = showZoomTrackBar.Value;
            }
        }

        /// <summary>
        /// Forwards the inherited IsDisposed, as InternalButtonBar does, so holders of the
        /// interface can check it without the library type.
        /// </summary>
        bool ITxStatusBar.IsDisposed => base.IsDisposed;
    }
}
