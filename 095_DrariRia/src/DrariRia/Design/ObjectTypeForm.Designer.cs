using System;
using System.Windows.Forms;

namespace DrariRia.Design
{
internal class ObjectTypeForm : Form
{
	private System.ComponentModel.IContainer components;

	private System.Windows.Forms.ListBox listBox;

	private System.Windows.Forms.Button okButton;

	private System.Windows.Forms.Button cancelButton;

	private System.Windows.Forms.BindingSource bindingSource;

	public ObjectTypeForm(Type abstractType, Type preselect)
	{
		this.InitializeComponent();
		this.Font = System.Drawing.SystemFonts.MessageBoxFont;
		this.AcceptButton = okButton;
		this.CancelButton = cancelButton;
		this.LoadTypes(abstractType, preselect);
	}

	private void LoadTypes(Type abstractType, Type preselect)
	{
		var items = new System.Collections.Generic.List<DisplayType>();
		foreach (var type in abstractType.Assembly.GetTypes())
		{
			if (!type.IsAbstract && type.IsPublic && abstractType.IsAssignableFrom(type))
			{
				items.Add(new DisplayType(type));
			}
		}

		items.Sort((a, b) => System.StringComparer.CurrentCultureIgnoreCase.Compare(a.DisplayName, b.DisplayName));

		bindingSource.DataSource = items;

		if (preselect != null)
		{
			var pos = items.FindIndex((DisplayType t) => t.Type == preselect);

			if (pos > -1)
			{
				bindingSource.Position = pos;
			}
		}
	}

	public Type Selected
	{
		get
		{
			if (bindingSource.Position > -1)
			{
				return ((DisplayType)bindingSource.Current).Type;
			}

			return null;
		}
	}

	private void listBox_DoubleClick(object sender, EventArgs e)
	{
		if (Selected != null)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.listBox = new System.Windows.Forms.ListBox();
		this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
		this.okButton = new System.Windows.Forms.Button();
		this.cancelButton = new System.Windows.Forms.Button();
		((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
		this.SuspendLayout();
		// 
		// listBox
		// 
		this.listBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
		this.listBox.DataSource = this.bindingSource;
		this.listBox.DisplayMember = "DisplayName";
		this.listBox.FormattingEnabled = true;
		this.listBox.IntegralHeight = false;
		this.listBox.Location = new System.Drawing.Point(15, 12);
		this.listBox.Name = "listBox";
		this.listBox.Size = new System.Drawing.Size(286, 148);
		this.listBox.TabIndex = 1;
		this.listBox.DoubleClick += new System.EventHandler(this.listBox_DoubleClick);
		// 
		// bindingSource
		// 
		this.bindingSource.DataSource = typeof(DisplayType);
		// 
		// okButton
		// 
		this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.okButton.Location = new System.Drawing.Point(307, 108);
		this.okButton.Name = "okButton";
		this.okButton.Size = new System.Drawing.Size(75, 23);
		this.okButton.TabIndex = 2;
		this.okButton.Text = "O&k";
		this.okButton.UseVisualStyleBackColor = true;
		// 
		// cancelButton
		// 
		this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.cancelButton.Location = new System.Drawing.Point(307, 137);
		this.cancelButton.Name = "cancelButton";
		this.cancelButton.Size = new System.Drawing.Size(75, 23);
		this.cancelButton.TabIndex = 3;
		this.cancelButton.Text = "Abbrechen";
		this.cancelButton.UseVisualStyleBackColor = true;
		// 
		// ObjectTypeForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(394, 172);
		this.Controls.Add(this.cancelButton);
		this.Controls.Add(this.okButton);
		this.Controls.Add(this.listBox);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.MinimumSize = new System.Drawing.Size(400, 200);
		this.Name = "ObjectTypeForm";
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "Objektyp wählen";
		((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
		this.ResumeLayout(false);
	}

	class DisplayType
	{
		readonly Type type;
		readonly string displayName;

		internal DisplayType(Type type)
		{
			this.type = type;

			var attributes = type.GetCustomAttributes(typeof(System.ComponentModel.DisplayNameAttribute), false);
			if ((attributes != null) && (attributes.Length == 1))
			{
				this.displayName = ((System.ComponentModel.DisplayNameAttribute)attributes[0]).DisplayName;
			}

			if (string.IsNullOrEmpty(this.displayName))
			{
				this.displayName = type.Name;
			}
		}

		public string DisplayName
		{
			get { return this.displayName; }
		}

		public Type Type
		{
			get { return this.type; }
		}
	}
}
}
