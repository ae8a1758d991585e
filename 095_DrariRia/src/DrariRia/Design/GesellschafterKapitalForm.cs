using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia;

namespace DrariRia.Design
{
	/// <summary>
	/// Bearbeitet die Kapitaleinträge (<see cref="GesellschafterKapital"/> mit Gültigkeit) eines Gesellschafters.
	/// Die Einträge werden im Gesellschafter geändert, gespeichert wird mit dem Mandanten. Abbrechen stellt den Stand
	/// beim Öffnen wieder her (<see cref="Gesellschafter.BackupKapital"/>/<see cref="Gesellschafter.ResetKapital"/>).
	/// Aus den Aufrufern (<see cref="Editor"/>, EditGesellschafterControl) geschrieben.
	/// </summary>
	internal class GesellschafterKapitalForm : Vallalia.Common.PositionedForm
	{
		private readonly Gesellschafter gesellschafter;
		private readonly Mandant mandant;
		private readonly string laufwerk;
		private readonly ListBox kapitalListBox;
		private readonly DateTimePicker gueltigAbPicker;
		private readonly PropertyGrid propertyGrid;

		internal GesellschafterKapitalForm(Gesellschafter gesellschafter, Mandant mandant, string laufwerk)
		{
			if (gesellschafter == null)
				throw new ArgumentNullException(nameof(gesellschafter));
			this.gesellschafter = gesellschafter;
			this.mandant = mandant;
			this.laufwerk = laufwerk;

			kapitalListBox = new ListBox { Dock = DockStyle.Left, Width = 220, IntegralHeight = false };
			kapitalListBox.Format += (s, e) => e.Value = FormatEintrag((StichtagZuordnung<GesellschafterKapital>)e.ListItem);
			kapitalListBox.SelectedIndexChanged += (s, e) => ShowSelected();
			gueltigAbPicker = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 120 };
			gueltigAbPicker.ValueChanged += GueltigAbPicker_ValueChanged;
			propertyGrid = new PropertyGrid { Dock = DockStyle.Fill };

			var addButton = new Button { Text = "Neu", Width = 90 };
			addButton.Click += AddButton_Click;
			var removeButton = new Button { Text = "Entfernen", Width = 90 };
			removeButton.Click += RemoveButton_Click;
			var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
			top.Controls.Add(new Label { Text = "Gültig ab:", AutoSize = true, Margin = new Padding(3, 8, 3, 3) });
			top.Controls.Add(gueltigAbPicker);
			top.Controls.Add(addButton);
			top.Controls.Add(removeButton);

			var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 90 };
			var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Width = 90 };
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);

			Controls.Add(propertyGrid);
			Controls.Add(kapitalListBox);
			Controls.Add(top);
			Controls.Add(buttons);
			AcceptButton = okButton;
			CancelButton = cancelButton;
			Font = System.Drawing.SystemFonts.MessageBoxFont;
			Text = string.Format("Kapital des Gesellschafters {0} {1}", gesellschafter.Nummer, gesellschafter.Person);
			Width = 760;
			Height = 560;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			gesellschafter.BackupKapital();
			Display(null);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// Anything but OK restores the entries as they were on opening.
			if (DialogResult != DialogResult.OK)
				gesellschafter.ResetKapital();
			base.OnFormClosed(e);
		}

		private static string FormatEintrag(StichtagZuordnung<GesellschafterKapital> kapital)
		{
			string bis = kapital.GueltigBis == DateTime.MaxValue ? "" : kapital.GueltigBis.ToShortDateString();
			return string.Format("{0} - {1}: {2:N2}", kapital.GueltigAb == DateTime.MinValue ? "" : kapital.GueltigAb.ToShortDateString(), bis, kapital.Eigenschaft.KapitalAnteil);
		}

		private List<StichtagZuordnung<GesellschafterKapital>> GetSortedKapitale()
		{
			var list = gesellschafter.Kapital.FindAll(item => !item.Geloescht && !item.Eigenschaft.Geloescht);
			list.Sort((x, y) => x.GueltigAb.CompareTo(y.GueltigAb));
			return list;
		}

		private void Display(StichtagZuordnung<GesellschafterKapital> select)
		{
			kapitalListBox.BeginUpdate();
			kapitalListBox.Items.Clear();
			foreach (var item in GetSortedKapitale())
				kapitalListBox.Items.Add(item);
			kapitalListBox.EndUpdate();
			if (select != null)
				kapitalListBox.SelectedItem = select;
			else if (kapitalListBox.Items.Count > 0)
				kapitalListBox.SelectedIndex = kapitalListBox.Items.Count - 1;
			ShowSelected();
		}

		private void ShowSelected()
		{
			var kapital = kapitalListBox.SelectedItem as StichtagZuordnung<GesellschafterKapital>;
			propertyGrid.SelectedObject = kapital == null ? null : kapital.Eigenschaft;
			gueltigAbPicker.Enabled = kapital != null;
			if (kapital != null && kapital.GueltigAb >= gueltigAbPicker.MinDate && kapital.GueltigAb <= gueltigAbPicker.MaxDate)
				gueltigAbPicker.Value = kapital.GueltigAb;
		}

		/// <summary>
		/// Rebuilds the validity periods from the start dates: each entry ends the day before the next one
		/// starts, the last one stays open.
		/// </summary>
		private void AssignGueltigkeiten()
		{
			var list = GetSortedKapitale();
			for (int i = 0; i < list.Count; i++)
				list[i].GueltigBis = i + 1 < list.Count ? list[i + 1].GueltigAb.AddDays(-1) : DateTime.MaxValue;
		}

		private void GueltigAbPicker_ValueChanged(object sender, EventArgs e)
		{
			var kapital = kapitalListBox.SelectedItem as StichtagZuordnung<GesellschafterKapital>;
			if (kapital == null || kapital.GueltigAb == gueltigAbPicker.Value.Date)
				return;
			kapital.GueltigAb = gueltigAbPicker.Value.Date;
			AssignGueltigkeiten();
			Display(kapital);
		}

		private void AddButton_Click(object sender, EventArgs e)
		{
			// The new entry starts today with the values of the latest one.
			var list = GetSortedKapitale();
			GesellschafterKapital werte = list.Count > 0 ? list[list.Count - 1].Eigenschaft.Copy() : new GesellschafterKapital();
			// Copy keeps the Id; the new entry is a record of its own.
			werte.Id = 0;
			var kapital = gesellschafter.AddKapital(werte, DateTime.Today, DateTime.MaxValue);
			AssignGueltigkeiten();
			Display(kapital);
		}

		private void RemoveButton_Click(object sender, EventArgs e)
		{
			var kapital = kapitalListBox.SelectedItem as StichtagZuordnung<GesellschafterKapital>;
			if (kapital == null)
				return;
			// A stored entry is only flagged as deleted, an unsaved one leaves the list.
			if (kapital.Id > 0)
				kapital.Geloescht = true;
			else
				gesellschafter.Kapital.Remove(kapital);
			AssignGueltigkeiten();
			Display(null);
		}
	}
}
