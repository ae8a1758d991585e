using System.Windows;
using System.Windows.Controls;
using Vallalia.Common.Resources;
using Vallalia.Common.Ui;

namespace DrariRia.UI.Views {
	/// <summary>
	/// Cost center group edit dialog.
	/// </summary>
	internal partial class KostenstellenGruppeEditDialog : WindowBaseExt {
		/// <summary>
		/// Initializes a new instance of the <see cref="KostenstellenGruppeEditDialog"/> class.
		/// </summary>
		public KostenstellenGruppeEditDialog() {
            // This dialog has no code-behind logic and relies on the base window and its
            // DataContext.
            this.InitializeComponent();
        }
    }
}
