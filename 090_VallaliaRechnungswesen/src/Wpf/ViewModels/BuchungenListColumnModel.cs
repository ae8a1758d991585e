namespace Vallalia.Rechnungswesen.Wpf.ViewModels
{
	/// <summary>
	/// Eine Spalte der Buchungsliste, wie BuchungenListColumnsModel sie anlegt und ein- oder ausblendet.
	/// </summary>
	public sealed class BuchungenListColumnModel
	{
		// guess: die Bedeutung des zweiten Arguments (überall false) nennt kein Aufrufer; es wird nur gehalten.
		internal BuchungenListColumnModel(string identifier, bool fixiert, string header, string toolTip, double width)
		{
			this.Identifier = identifier;
			this.Fixiert = fixiert;
			this.Header = header;
			this.ToolTip = toolTip;
			this.Width = width;
		}

		public string Identifier { get; }

		public bool Fixiert { get; }

		public string Header { get; }

		public string ToolTip { get; }

		public double Width { get; }

		public bool Visible { get; set; }
	}
}
