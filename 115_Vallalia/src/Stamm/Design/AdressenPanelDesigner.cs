/*
 * Adds a left snap line at offset 8 to the base snap lines of an AdressenPanel at design time, so
 * controls dragged beside it can align to that inset.
 */
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms.Design;

namespace Vallalia.Stamm.Design
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class AdressenPanelDesigner : ControlDesigner
    {
        public override IList SnapLines
        {
            get
            {
                IList snapLines = base.SnapLines;
                // Any other control gets the base snap lines unchanged.
                if (this.Control is AdressenPanel)
                {
                    snapLines.Add(new SnapLine(SnapLineType.Left, 8));
                }
                return snapLines;
            }
        }
    }
}
