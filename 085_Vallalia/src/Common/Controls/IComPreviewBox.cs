/*
 * Declares the COM-visible contract of a preview box, through which COM hosts set its colour,
 * border and fallback text, ask it to preview a file or clear it, and release it. Late-bound
 * callers bind members by their fixed DispIds, so renumbering or reusing an id breaks existing
 * callers.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Vallalia.Common.Controls
{
    [ComVisible(true)]
    [Guid("c56d2b1b-e181-4ea5-8d2e-eefe75ec1dae")]
    public interface IComPreviewBox
    {
        [DispId(10)]
        [ComAliasName("stdole.OLE_COLOR")]
        int BackColor
        {
            [Description("Die Hintergrundfarbe des PreviewBox.")]
            get;
            [Description("Die Hintergrundfarbe des PreviewBox.")]
            set;
        }

        [DispId(20)]
        int BorderStyle
        {
            [Description("Gets or sets the border style of the view control.")]
            get;
            [Description("Gets or sets the border style of the view control.")]
            set;
        }

        [DispId(30)]
        string Text
        {
            [Description("Der angezeigter Text, falls keine Vorschau angezeigt wird.")]
            get;
            [Description("Der angezeigter Text, falls keine Vorschau angezeigt wird.")]
            set;
        }

        [Description("Löscht die Vorschau und zeigt den angegebenen Text an. Wenn Text vbNullString ist, wird der ursprüngliche Text angezeigt.")]
        [DispId(40)]
        void Clear(string Text = null);

        [Description("Erstellt die Vorschau der angegebenen Datei und zeigt diese an. Die Vorschau wird manchmal asynchron erstellt, manchmal synchron, je nach Dateityp.")]
        [DispId(50)]
        bool ShowPreview(string FileName);

        [Description("Gibt die verwendeten Ressourcen frei.")]
        [DispId(60)]
        void Dispose();
    }
}
