using System.Windows.Forms;
using System.ComponentModel;

namespace Vallalia.Common.Controls
{
    /// <summary>
    /// Kapselt die Drag- und Drop-Inforamtionen im Zusammenhang mit der
    /// OnQueryStartDrag-Methode des ProfessionalFlexGrid.
    /// </summary>
    public class QueryStartDragEventArgs : MouseEventArgs
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der QueryStartDragEventArgs-Klasse.
        /// </summary>
        /// <param name="e">
        /// Eine MouseEventArgs, durch die ein Teil der Initialsiierungsdaten bereitgestellt werden.
        /// </param>
        protected internal QueryStartDragEventArgs(MouseEventArgs e)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        { }

        /// <summary>
        /// Initialisiert eine neue instanz der QueryStartDragEventArgs-Klasse.
        /// </summary>
        public QueryStartDragEventArgs()
            : base(MouseButtons.None, 0, -1, -1, 0)
        { }



        /// <summary>
        /// Die Daten, die weitergeleitet werden.
        /// </summary>
        public object DataObject { get; set; }

        /// <summary>
        /// Gibt an welche Drag-Methoden unterstützt werden.
        /// </summary>
        [DefaultValue(0)]
        public DragDropEffects AllowedEffects
        {
            // No default effect is set here, so the value stays DragDropEffects.None until a
            // handler assigns one.
            get;
            set;
        }
    }
}
