/*
 * Declares a UITypeEditor that has only a constructor, so all editing behaviour comes from the
 * base class.
 */
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DrariRia;
using Vallalia.Properties;

namespace Vallalia.ComponentModel.Design {
	internal class BeziehungsartEditor : UITypeEditor {
		public BeziehungsartEditor() {
		}
	}
}
