using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Data;

namespace DrariRia.Controls.Edit
{
	/// <summary>
	/// Steuerelement für die Eingabe eines Landes (LaenderForm). Written from its host: the form sets the country with
	/// <see cref="SetLand"/>, checks it with <see cref="ValidSettings"/> and stores it with <see cref="Save"/>.
	/// </summary>
	[DesignerCategory("UserControl"), Description("Steuerelement für die Eingabe eines Landes")]
	public class EditLandControl : EditBaseControl
	{
		private const string DateFormat = "dd.MM.yyyy";

		private readonly BindingSource bindingSource = new BindingSource();
		private readonly ErrorProvider errorProvider = new ErrorProvider();
		private readonly TableLayoutPanel layout = new TableLayoutPanel();
		private readonly ComboBox kennungCb = new ComboBox();
		private Land land;
		private VallaliaDbConnection connection;
		private bool changingBinding;
		private bool hotlinemode;

		public EditLandControl()
		{
			this.errorProvider.ContainerControl = this;
			this.errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
			this.layout.ColumnCount = 2;
			this.layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200));
			this.layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			this.layout.Dock = DockStyle.Top;
			this.layout.AutoSize = true;
			this.layout.Padding = new Padding(3, 25, 3, 3);
			this.Controls.Add(this.layout);

			this.bindingSource.DataSource = typeof(Land);
			AddText("Name", "Name");
			AddText("ISO-Code (2 Zeichen)", "ISOCode2");
			AddText("ISO-Code (numerisch)", "ISOCodeNum");
			AddText("Staatsangehörigkeit", "BezeichnungStaatsangehoerigkeit");
			AddText("Länderkennung USt-IdNr.", "UStIdLaenderkennung");
			AddText("Währung", "Waehrung");
			AddText("Währungsbezeichnung", "WaehrungBez");
			AddText("Format der Postleitzahl", "PLZFormat");
			CheckBox euChk = new CheckBox();
			euChk.DataBindings.Add("Checked", this.bindingSource, "EULand", false, DataSourceUpdateMode.OnPropertyChanged);
			AddRow("EU-Land", euChk);
			AddDate("EU-Mitglied ab", "EULandAb");
			AddDate("EU-Mitglied bis", "EULandBis");
			this.kennungCb.DropDownStyle = ComboBoxStyle.DropDownList;
			this.kennungCb.DataSource = Enum.GetValues(typeof(KnownLand));
			this.kennungCb.DataBindings.Add("SelectedItem", this.bindingSource, "Kennung", false, DataSourceUpdateMode.OnPropertyChanged);
			AddRow("Kennung", this.kennungCb);
			this.bindingSource.CurrentItemChanged += this.bindingSource_CurrentItemChanged;
			UpdateKennungEnabled();
		}

		/// <summary>Das Land in der Bearbeitung (<c>null</c>, wenn keines gesetzt ist).</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Land Land
		{
			get { return this.land; }
		}

		/// <summary>
		/// Hotline-Modus (Strg+Alt+H mit Kennwort im Formular): erst dann lässt sich die Kennung eines Landes ändern.
		/// </summary>
		[DefaultValue(false)]
		public bool Hotlinemode
		{
			get { return this.hotlinemode; }
			set
			{
				this.hotlinemode = value;
				UpdateKennungEnabled();
			}
		}

		public override bool ReadOnly
		{
			get { return base.ReadOnly; }
			set
			{
				base.ReadOnly = value;
				UpdateKennungEnabled();
			}
		}

		/// <summary>Setzt das Land (auch <c>null</c>) und die Verbindung, über die <see cref="Save"/> speichert.</summary>
		public void SetLand(Land value, VallaliaDbConnection connection)
		{
			if (this.land != null)
				this.errorProvider.Clear();
			this.land = value;
			this.connection = connection;
			this.changingBinding = true;
			this.bindingSource.DataSource = (object)value ?? typeof(Land);
			this.changingBinding = false;
			// Loading a country is no edit.
			this.Changed = false;
		}

		/// <summary>Prüft die Pflichtfelder und die Formate; markiert die fehlerhaften Felder.</summary>
		public bool ValidSettings()
		{
			if (this.land == null)
				return false;
			this.errorProvider.Clear();
			bool invalid = InvalidBindingFieldsEx(this.errorProvider, this.land);
			if (string.IsNullOrWhiteSpace(this.land.Name))
			{
				SetError("Name", "Bitte geben Sie einen Namen an.");
				invalid = true;
			}
			if (!string.IsNullOrEmpty(this.land.ISOCode2) && this.land.ISOCode2.Length != 2)
			{
				SetError("ISOCode2", "Der ISO-Code hat zwei Zeichen.");
				invalid = true;
			}
			if (this.land.EULandAb != DateTime.MinValue && this.land.EULandBis != DateTime.MinValue && this.land.EULandBis < this.land.EULandAb)
			{
				SetError("EULandBis", "Das Ende liegt vor dem Beginn.");
				invalid = true;
			}
			return !invalid;
		}

		/// <summary>Speichert das Land (neu oder geändert); <c>true</c>, wenn es gespeichert ist.</summary>
		public bool Save()
		{
			if (this.land == null)
				return false;
			using (LandManager manager = this.connection != null ? new LandManager(this.Laufwerk, this.connection) : new LandManager(this.Laufwerk))
			{
				manager.Save(this.land);
			}
			this.Changed = false;
			return true;
		}

		private void bindingSource_CurrentItemChanged(object sender, EventArgs e)
		{
			if (!this.changingBinding && this.land != null && !this.ReadOnly)
				this.Changed = true;
		}

		private void UpdateKennungEnabled()
		{
			this.kennungCb.Enabled = this.hotlinemode && !this.ReadOnly;
		}

		private void SetError(string property, string text)
		{
			foreach (Control c in this.layout.Controls)
			{
				foreach (Binding b in c.DataBindings)
				{
					if (b.BindingMemberInfo.BindingField == property)
						this.errorProvider.SetError(c, text);
				}
			}
		}

		private void AddText(string label, string property)
		{
			TextBox txt = new TextBox();
			txt.DataBindings.Add("Text", this.bindingSource, property, false, DataSourceUpdateMode.OnPropertyChanged, string.Empty);
			AddRow(label, txt);
		}

		/// <summary>A date as text; empty stands for no date (DateTime.MinValue).</summary>
		private void AddDate(string label, string property)
		{
			TextBox txt = new TextBox();
			Binding b = new Binding("Text", this.bindingSource, property, true, DataSourceUpdateMode.OnValidation);
			b.Format += (s, e) =>
			{
				if (e.Value is DateTime d)
					e.Value = d == DateTime.MinValue ? string.Empty : d.ToString(DateFormat, CultureInfo.InvariantCulture);
			};
			b.Parse += (s, e) =>
			{
				string text = (e.Value as string ?? string.Empty).Trim();
				DateTime d;
				if (text.Length == 0)
					e.Value = DateTime.MinValue;
				else if (DateTime.TryParseExact(text, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
					|| DateTime.TryParse(text, CultureInfo.GetCultureInfo("de-DE"), DateTimeStyles.None, out d))
					e.Value = d.Date;
				else
					throw new FormatException("Ungültiges Datum: " + text);
			};
			txt.DataBindings.Add(b);
			AddRow(label, txt);
		}

		private void AddRow(string label, Control control)
		{
			Label lb = new Label();
			lb.Text = label;
			lb.AutoSize = true;
			lb.Anchor = AnchorStyles.Left;
			control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			int row = this.layout.RowCount++;
			this.layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			this.layout.Controls.Add(lb, 0, row);
			this.layout.Controls.Add(control, 1, row);
		}
	}
}
