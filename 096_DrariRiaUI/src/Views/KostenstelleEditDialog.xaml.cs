using Vallalia.Common.Ui;


namespace DrariRia.UI.Views
{
	/// <summary>
	/// Interaction logic for KostenstelleEditDialog.xaml
	/// </summary>
	internal partial class KostenstelleEditDialog
	{
		/// <summary>
		/// No code-behind logic; everything runs through bindings.
		/// </summary>
		public KostenstelleEditDialog()
		{
			this.InitializeComponent();
		}
	}
}
