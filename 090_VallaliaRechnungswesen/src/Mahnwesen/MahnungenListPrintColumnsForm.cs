/*
 * Lets the user pick which columns the dunning list prints. The constructor turns a PrintColumns
 * flag value into one checkable grid row per column, and SelectedColumns combines the checked rows
 * back into flags. Rows sit in a BindingList bound to the grid, so ticking a checkbox writes
 * straight into each ColumnSelectable. Weiter closes with DialogResult OK, while Abbrechen closes
 * without setting it, so callers should read SelectedColumns only after OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Mahnwesen
{
	internal partial class MahnungenListPrintColumnsForm : Form
	{
		/// <summary>
		/// The order in which rows are added here is the order the grid shows them.
		/// </summary>
		private readonly BindingList<ColumnSelectable> bindList;

		internal sealed class ColumnSelectable : INotifyPropertyChanged
		{
			private bool selected;

			internal ColumnSelectable(MahnungenListPrintManager.PrintColumns column, string bezeichnung, bool selected)
			{
				this.Column = column;
				this.Bezeichnung = bezeichnung;
				this.Selected = selected;
			}
			public MahnungenListPrintManager.PrintColumns Column { get; }
			public string Bezeichnung { get; }
			public bool Selected
			{
				get { return selected; }
				set
				{
					// PropertyChanged is raised only on a real change, so the bound grid refreshes
					// just when a checkbox actually flips.
					if (selected != value)
					{
						selected = value;
						OnPropertyChanged("Selected");
					}
				}
			}

			public event PropertyChangedEventHandler PropertyChanged;

			private void OnPropertyChanged(string propertyName)
			{
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public MahnungenListPrintColumnsForm(MahnungenListPrintManager.PrintColumns columns)
		{
			InitializeComponent();
			this.Font = System.Drawing.SystemFonts.MessageBoxFont;

			this.AcceptButton = this.weiterBn;
			this.CancelButton = this.abbrBn;

			this.bindList = new BindingList<ColumnSelectable>();
			this.grid.DataSource = this.bindList;
			foreach ((MahnungenListPrintManager.PrintColumns Column, string Beschreibung) column in new[]
			{
				(MahnungenListPrintManager.PrintColumns.Anz, "Anz"),
				(MahnungenListPrintManager.PrintColumns.Kundennummer, "Kundennr."),
				(MahnungenListPrintManager.PrintColumns.Kontonummer, "Kontonummer"),
				(MahnungenListPrintManager.PrintColumns.Bezeichnung, "Bezeichnung"),
				(MahnungenListPrintManager.PrintColumns.Belegdatum, "Belegdatum"),
				(MahnungenListPrintManager.PrintColumns.Faellig, "fällig"),
				(MahnungenListPrintManager.PrintColumns.MS, "MZ"),
				(MahnungenListPrintManager.PrintColumns.Rechnung, "Betrag"),
				(MahnungenListPrintManager.PrintColumns.Zahlung, "Zahlung"),
				(MahnungenListPrintManager.PrintColumns.Rest, "Rest"),
				(MahnungenListPrintManager.PrintColumns.Mahngeb, "Mahngeb."),
				(MahnungenListPrintManager.PrintColumns.Zinsen, "Zinsen"),
			})
			{
				// A row starts checked when its flag shares a bit with columns; e.g. columns = Anz
				// | Rest checks only the Anz and Rest rows.
				this.bindList.Add(new ColumnSelectable(column.Column, column.Beschreibung, (columns & column.Column) != 0));
			}
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
		}
		public MahnungenListPrintManager.PrintColumns SelectedColumns
		{
			get
			{
				// Starting from None means an empty selection yields None.
				MahnungenListPrintManager.PrintColumns result = MahnungenListPrintManager.PrintColumns.None;
				foreach (ColumnSelectable column in this.bindList.Where(x => x.Selected))
				{
					result |= column.Column;
				}
				return result;
			}
		}

		private void abbrBn_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void weiterBn_Click(object sender, EventArgs e)
		{
			// DialogResult is set before Close so the caller sees OK rather than Cancel.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
