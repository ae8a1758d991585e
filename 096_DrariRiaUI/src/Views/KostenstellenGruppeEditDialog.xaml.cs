using Vallalia.Common.Ui;


namespace DrariRia.UI.Views
{
	/// <summary>
	/// Interaction logic for KostenstellenGruppeEditDialog.xaml
	/// </summary>
	internal partial class KostenstellenGruppeEditDialog
	{
		/// <summary>
		/// No code-behind logic; all behaviour comes from bindings.
		/// </summary>
		public KostenstellenGruppeEditDialog()
		{
			this.InitializeComponent();
		}
	}
}
