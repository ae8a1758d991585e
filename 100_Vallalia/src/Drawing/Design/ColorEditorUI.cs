/*
 * Shows a tabbed colour picker with a System list, a Web list, an 8-bit grid and a custom page.
 * Setting Value searches these pages in that order and switches to the first one holding the
 * colour, falling back to the custom page. A click on a list, a grid cell or the custom page's OK
 * stores the colour and raises ColorSelected; between Start and End it also closes the drop-down.
 */
namespace Vallalia.Drawing.Design
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Drawing;
	using System.Reflection;

	internal class ColorEditorUI : UserControl
	{
		private IContainer components = null;
		/// <summary>
		/// Set by Start and cleared by End; while it is non-null, each selection also closes the
		/// drop-down.
		/// </summary>
		private IWindowsFormsEditorService edSvc = null;
		private Color[] systemColors;
		private Color[] webColors;
		private Color value;
		private TabControl tabControl;
		private TabPage tsTabPage;
		private TabPage customTabPage;
		private TabPage systemTabPage;
		private ListBox systemListBox;
		private TabPage webTabPage;
		private SafetyPalette safetyPalette1;
		private ListBox webListBox;
		private CustomPalette customPalette;

		public ColorEditorUI()
		{
			InitializeComponent();

			systemListBox.Items.Clear();
			foreach (Color c in SystemColors)
			{
				systemListBox.Items.Add(c);
			}

			webListBox.Items.Clear();
			foreach (Color c in WebColors)
			{
				webListBox.Items.Add(c);
			}
		}

		public Color Value
		{
			get { return this.value; }
			set
			{
				this.value = value;

				TabPage selPage = customTabPage;

				// An empty colour has no list entry, so it opens the 8-bit page. Color equality
				// also compares the known-colour identity, so Color.Red matches the Web entry
				// while FromArgb(255, 0, 0) skips both lists and lands on the 8-bit grid.
				if (!value.IsEmpty)
				{
					// Tabs einen nach dem anderen nach der Farbe durchsuchen
					// und eventuell passenden Tab auswählen und ins Listenfeld
					// an die gesuchte Position scrollen.
					// 1. Systemfarben
					foreach (Color systemColor in systemListBox.Items)
					{
						if (systemColor == value)
						{
							systemListBox.SelectedItem = systemColor;
							selPage = systemTabPage;
							break;
						}
					}

					// 2. Webfarben
					if (selPage == customTabPage)
					{
						foreach (Color webColor in webListBox.Items)
						{
							if (webColor == value)
							{
								webListBox.SelectedItem = webColor;
								selPage = webTabPage;
								break;
							}
						}
					}

					// 3. 8-Bit-Farben
					if (selPage == customTabPage)
					{
						// A colour not in the grid makes IndexOf return -1 and Selected read back
						// Color.Empty, which differs from the non-empty value, so the custom page
						// stays selected.
						safetyPalette1.Selected = value;

						if (value == safetyPalette1.Selected)
						{
							selPage = tsTabPage;
						}
					}
				}
				else
				{
					selPage = tsTabPage;
				}

				customPalette.Color = value;
				tabControl.SelectedTab = selPage;
			}
		}

		public event EventHandler ColorSelected;

		/// <summary>
		/// Binds the editor service for one drop-down edit; End must follow so later selections
		/// stop trying to close it.
		/// </summary>
		internal void Start(IWindowsFormsEditorService edSvc, Color value)
		{
			this.edSvc = edSvc;
			this.Value = value;
		}

		internal void End()
		{
			this.edSvc = null;
		}

		private Color[] SystemColors
		{
			get
			{
				if (systemColors == null)
				{
					List<Color> sc = GetConstants(typeof(SystemColors));
					sc.Sort(new ColorComparer(ColorComparer.CompareModes.Name));
					systemColors = sc.ToArray();
				}

				return systemColors;
			}
		}

		private Color[] WebColors
		{
			get
			{
				if (webColors == null)
				{
					List<Color> wc = GetConstants(typeof(Color));
					wc.Sort(new ColorComparer(ColorComparer.CompareModes.AHSB));
					webColors = wc.ToArray();
				}

				return webColors;
			}
		}

		private static List<Color> GetConstants(Type enumType)
		{
			// FamANDAssem | Family equals the Public access value, so the mask test accepts only
			// public static getters, which lets GetValue run with a null target.
			MethodAttributes attr = MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Static;
			List<Color> data = new List<Color>(256);

			foreach (PropertyInfo property in enumType.GetProperties())
			{
				if (property.PropertyType == typeof(Color))
				{
					MethodInfo getter = property.GetGetMethod();
					if (getter != null && (getter.Attributes & attr) == attr)
					{
						data.Add((Color)property.GetValue(null, null));
					}
				}
			}

			return data;
		}

		private void OnColorSelected()
		{
			if (ColorSelected != null)
			{
				ColorSelected(this, EventArgs.Empty);
			}

			if (edSvc != null)
			{
				edSvc.CloseDropDown();
			}
		}

		private void ListBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			Color color = (Color)((ListBox)sender).Items[e.Index];
			Font font = this.Font;
			Graphics dc = e.Graphics;

			e.DrawBackground();

			// The swatch is 22 px wide with a 2 px margin; the outline uses 21 because
			// DrawRectangle covers width + 1 pixels. The name starts at X + 26, past the swatch.
			ColorEditor.PaintValue(color, dc, new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, 22, e.Bounds.Height - 4));
			dc.DrawRectangle(SystemPens.WindowText, e.Bounds.X + 2, e.Bounds.Y + 2, 21, e.Bounds.Height - 4 - 1);

			using (Brush b = new SolidBrush(e.ForeColor))
			{
				dc.DrawString(color.Name, font, b, e.Bounds.X + 26, e.Bounds.Y);
			}
		}

		private void ListBox_Click(object sender, EventArgs e)
		{
			ListBox lb = (ListBox)sender;
			if (lb.SelectedItem != null)
			{
				// Goes through the setter so the matching tab is selected again; an empty
				// selection resets to Color.Empty, which shows the 8-bit page.
				this.Value = (Color)lb.SelectedItem;
			}
			else
			{
				this.Value = Color.Empty;
			}

			OnColorSelected();
		}

		private void safetyPalette_Click(object sender, EventArgs e)
		{
			// Assigns the field, not Value, so the shown tab and the custom page stay unchanged.
			value = safetyPalette1.Selected;
			OnColorSelected();
		}

		private void customPalette_OkClicked(object sender, EventArgs e)
		{
			value = customPalette.Color;
			OnColorSelected();
		}

		#region Component Designer generated code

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
			this.tabControl = new System.Windows.Forms.TabControl();
			this.systemTabPage = new System.Windows.Forms.TabPage();
			this.systemListBox = new System.Windows.Forms.ListBox();
			this.webTabPage = new System.Windows.Forms.TabPage();
			this.webListBox = new System.Windows.Forms.ListBox();
			this.tsTabPage = new System.Windows.Forms.TabPage();
			this.safetyPalette1 = new SafetyPalette();
			this.customTabPage = new System.Windows.Forms.TabPage();
			this.customPalette = new CustomPalette();
			this.tabControl.SuspendLayout();
			this.systemTabPage.SuspendLayout();
			this.webTabPage.SuspendLayout();
			this.tsTabPage.SuspendLayout();
			this.customTabPage.SuspendLayout();
			this.SuspendLayout();
			this.tabControl.Controls.Add(this.systemTabPage);
			this.tabControl.Controls.Add(this.webTabPage);
			this.tabControl.Controls.Add(this.tsTabPage);
			this.tabControl.Controls.Add(this.customTabPage);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(259, 253);
			this.tabControl.TabIndex = 0;
			this.systemTabPage.Controls.Add(this.systemListBox);
			this.systemTabPage.Location = new System.Drawing.Point(4, 22);
			this.systemTabPage.Name = "systemTabPage";
			this.systemTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.systemTabPage.Size = new System.Drawing.Size(251, 227);
			this.systemTabPage.TabIndex = 2;
			this.systemTabPage.Text = "System";
			this.systemTabPage.UseVisualStyleBackColor = true;
			this.systemListBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.systemListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.systemListBox.FormattingEnabled = true;
			this.systemListBox.IntegralHeight = false;
			this.systemListBox.Location = new System.Drawing.Point(3, 3);
			this.systemListBox.Name = "systemListBox";
			this.systemListBox.Size = new System.Drawing.Size(245, 221);
			this.systemListBox.TabIndex = 0;
			this.systemListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ListBox_DrawItem);
			this.systemListBox.Click += new System.EventHandler(this.ListBox_Click);
			this.webTabPage.Controls.Add(this.webListBox);
			this.webTabPage.Location = new System.Drawing.Point(4, 22);
			this.webTabPage.Name = "webTabPage";
			this.webTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.webTabPage.Size = new System.Drawing.Size(251, 227);
			this.webTabPage.TabIndex = 3;
			this.webTabPage.Text = "Web";
			this.webTabPage.UseVisualStyleBackColor = true;
			this.webListBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.webListBox.FormattingEnabled = true;
			this.webListBox.IntegralHeight = false;
			this.webListBox.Location = new System.Drawing.Point(3, 3);
			this.webListBox.Name = "webListBox";
			this.webListBox.Size = new System.Drawing.Size(245, 221);
			this.webListBox.TabIndex = 1;
			this.webListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ListBox_DrawItem);
			this.webListBox.Click += new System.EventHandler(this.ListBox_Click);
			this.tsTabPage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.tsTabPage.Controls.Add(this.safetyPalette1);
			this.tsTabPage.Location = new System.Drawing.Point(4, 22);
			this.tsTabPage.Name = "tsTabPage";
			this.tsTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.tsTabPage.Size = new System.Drawing.Size(251, 227);
			this.tsTabPage.TabIndex = 0;
			this.tsTabPage.Text = "8-Bit";
			this.tsTabPage.UseVisualStyleBackColor = true;
			this.safetyPalette1.BackColor = System.Drawing.Color.White;
			this.safetyPalette1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.safetyPalette1.Location = new System.Drawing.Point(3, 3);
			this.safetyPalette1.Name = "safetyPalette1";
			this.safetyPalette1.Selected = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.safetyPalette1.Size = new System.Drawing.Size(245, 221);
			this.safetyPalette1.TabIndex = 2;
			this.safetyPalette1.Click += new System.EventHandler(this.safetyPalette_Click);
			this.customTabPage.Controls.Add(this.customPalette);
			this.customTabPage.Location = new System.Drawing.Point(4, 22);
			this.customTabPage.Name = "customTabPage";
			this.customTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.customTabPage.Size = new System.Drawing.Size(251, 227);
			this.customTabPage.TabIndex = 1;
			this.customTabPage.Text = "Benutzerdefiniert";
			this.customTabPage.UseVisualStyleBackColor = true;
			this.customPalette.Color = System.Drawing.SystemColors.Window;
			this.customPalette.Dock = System.Windows.Forms.DockStyle.Fill;
			this.customPalette.Location = new System.Drawing.Point(3, 3);
			this.customPalette.Name = "customPalette";
			this.customPalette.Size = new System.Drawing.Size(245, 221);
			this.customPalette.TabIndex = 0;
			this.customPalette.OkClicked += new System.EventHandler(this.customPalette_OkClicked);
			this.Controls.Add(this.tabControl);
			this.MaximumSize = new System.Drawing.Size(259, 253);
			this.MinimumSize = new System.Drawing.Size(259, 253);
			this.Name = "ColorEditorUI";
			this.Size = new System.Drawing.Size(259, 253);
			this.tabControl.ResumeLayout(false);
			this.systemTabPage.ResumeLayout(false);
			this.webTabPage.ResumeLayout(false);
			this.tsTabPage.ResumeLayout(false);
			this.customTabPage.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		#region SafetyPalette

		/// <summary>
		/// Holds 216 colours whose channels each take one of the six steps 0, 51, ..., 255, drawn
		/// as 18 rows of 12 cells in BSH order. A mouse press selects the cell under the pointer.
		/// </summary>
		private class SafetyPalette : Control
		{
			private List<Color> colors;
			private int mouseRow = -1;
			private int mouseCol = -1;
			private int selectedIndex;

			public SafetyPalette()
			{
				colors = new List<Color>(216);
				for (int r = 0; r <= 255; r += 51)
				{
					for (int g = 0; g <= 255; g += 51)
					{
						for (int b = 0; b <= 255; b += 51)
						{
							colors.Add(Color.FromArgb(r, g, b));
						}
					}
				}

				colors.Sort(new ColorComparer(ColorComparer.CompareModes.BSH));

				mouseRow = -1;
				mouseCol = -1;

				this.DoubleBuffered = true;
			}

			private int SelectedIndex
			{
				get { return selectedIndex; }
				set
				{
					if (value > -1)
					{
						// Row-major layout: index 30 gives row 30 / 12 = 2 and column 30 % 12 = 6.
						mouseRow = value / colCount;
						mouseCol = value % colCount;
					}
					else
					{
						mouseRow = -1;
						mouseCol = -1;
					}

					selectedIndex = value;
				}
			}

			public Color Selected
			{
				get
				{
					int i = SelectedIndex;
					if (i > -1)
					{
						return colors[i];
					}
					else
					{
						return Color.Empty;
					}
				}
				set
				{
					// IndexOf returns -1 for a colour not in the grid, which clears the highlight.
					SelectedIndex = colors.IndexOf(value);
				}
			}

			private static readonly Size stdSize = new Size(245, 221);
			private const int pWidth = 20, pHeight = 12;
			private const int rowCount = 18, colCount = 12;

			public override Size GetPreferredSize(Size proposedSize)
			{
				return stdSize;
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				e.Graphics.DrawRectangle(SystemPens.WindowFrame, 0, 0, this.Width - 1, this.Height - 1);
				int colorCount = 0;

				for (int line = 0; line < rowCount; line++)
				{
					for (int col = 0; col < colCount; col++)
					{
						int y = col * pWidth + 2;
						int x = line * pHeight + 2;

						Rectangle colorBorder = new Rectangle(y + 2, x + 2, pWidth - 4, pHeight - 4);
						e.Graphics.DrawRectangle(Pens.Black, colorBorder);

						Rectangle colorRect = new Rectangle(y + 3, x + 3, pWidth - 5, pHeight - 5);

						// colorCount runs from 0 to 215, one step per cell of the 18 by 12 grid.
						using (Brush b = new SolidBrush(colors[colorCount++]))
						{
							e.Graphics.FillRectangle(b, colorRect);
						}

						if (line == mouseRow && col == mouseCol)
						{
							colorBorder.Inflate(1, 1);
							e.Graphics.DrawRectangle(SystemPens.Highlight, colorBorder);

							colorBorder.Inflate(1, 1);
							e.Graphics.DrawRectangle(SystemPens.Highlight, colorBorder);
						}
					}
				}
			}

			protected override void OnResize(EventArgs e)
			{
				// Pins the control to its standard size whatever the dock or layout asks.
				this.Size = stdSize;
				base.OnResize(e);
			}

			protected override void OnMouseDown(MouseEventArgs e)
			{
				base.OnMouseDown(e);

				int oldRow = mouseRow;
				int oldCol = mouseCol;
				// A press at (50, 40) gives column (50 - 3) / 20 = 2 and row (40 - 3) / 12 = 3, so
				// index 38. Only a change of cell updates the selection and repaints.
				mouseRow = RowFromY(e.Y);
				mouseCol = ColFromX(e.X);

				if (oldRow != mouseRow || oldCol != mouseCol)
				{
					if (mouseRow > -1 && mouseCol > -1)
					{
						selectedIndex = mouseRow * colCount + mouseCol;
					}
					else
					{
						selectedIndex = -1;
					}

					this.Invalidate();
				}
			}

			protected override void OnClick(EventArgs e)
			{
				// Suppresses Click over the frame or the area outside the grid, so
				// safetyPalette_Click only runs after a press on a cell.
				if (mouseRow > -1 && mouseCol > -1)
				{
					base.OnClick(e);
				}
			}

			/// <summary>
			/// Gibt die Zeile zurück, die y enthält, -1 wenn außerhalb der Zeilen.
			/// </summary>
			private static int RowFromY(int y)
			{
				if (y < 3)
				{
					return -1;
				}

				// Rows are 12 px tall from y = 3; y = 219 gives 216 / 12 = 18, past the last row,
				// so -1.
				int rc = (y - 3) / pHeight;
				if (rc < rowCount)
				{
					return rc;
				}

				return -1;
			}

			/// <summary>
			/// Gibt die Spalte zurück, die x enthält, -1 wenn außerhalb der Spalten.
			/// </summary>
			private static int ColFromX(int x)
			{
				if (x < 3)
				{
					return -1;
				}

				// Columns are 20 px wide from x = 3; x = 243 gives 240 / 20 = 12, outside the
				// grid.
				int cc = (x - 3) / pWidth;
				if (cc < colCount)
				{
					return cc;
				}

				return -1;
			}
		}

		#endregion
	}
}
