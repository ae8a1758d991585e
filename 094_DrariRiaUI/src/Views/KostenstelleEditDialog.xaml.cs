using System.Windows;
using System.Windows.Controls;
using Vallalia.Common.Resources;
using Vallalia.Common.Ui;

namespace DrariRia.UI.Views {
	/// <summary>
	/// Cost center edit dialog.
	/// </summary>
	internal partial class KostenstelleEditDialog : WindowBaseExt {
		/// <summary>
		/// Initializes a new instance of the <see cref="KostenstelleEditDialog"/> class.
		/// </summary>
		public KostenstelleEditDialog() {
            // This dialog has no code-behind logic and gets its behaviour from the base window and
            // its DataContext.
            this.InitializeComponent();
        }
    }
}
