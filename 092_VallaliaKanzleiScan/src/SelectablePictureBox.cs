/*
 * Shows one scanned page as a thumbnail tile. Assigning Image disposes the previous image, draws a
 * scaled thumbnail, classifies the page, and colours the inner frame yellow for a separator sheet
 * or green otherwise. The outer ring shows selection, which changes only through the Selected
 * setter. Clicks merely raise SelectionChanged, so the owner has to set Selected. The tile owns
 * every image assigned to it and disposes it on replacement and in Dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Vallalia.Common.Controls;

namespace Vallalia.Kanzlei.Scan
{
	internal class SelectablePictureBox : UserControl, IDisposable
	{
		Color cSelected = Color.FromArgb(35, 72, 255);
		Color cTrennBlatt = Color.FromArgb(255, 212, 0);
		Color cNormal = Color.FromArgb(0, 136, 10);

		private string fileName;
		private bool selected;
		private Image image;
		private bool trennblatt;

		private System.ComponentModel.IContainer components;
		private PictureBox pictureBox;
		private Panel pnlTyp;

		public SelectablePictureBox()
		{
			InitializeComponent();
		}

		public bool Selected
		{
			get { return this.selected; }
			set
			{
				if (this.selected != value)
				{
					this.selected = value;
					this.ChangeProperties();
				}
			}
		}

		public Image Image
		{
			get { return this.image; }
			set
			{
				// Reassigning the same instance does nothing. A new value must not be null, since
				// MakeThumbnail and CalcImage read its size and pixels.
				if (!ReferenceEquals(this.image, value))
				{
					if (this.image != null)
					{
						this.image.Dispose();
					}
					this.image = value;
					this.MakeThumbnail();
					this.CalcImage();
					this.ChangeProperties();
				}
			}
		}

		public bool TrennBlatt
		{
			get { return this.trennblatt; }
		}

		public string FileName
		{
			get { return this.fileName; }
			set { this.fileName = value; }
		}

		private void MakeThumbnail()
		{
			// The old thumbnail is disposed only after the box shows the new one, so the box never
			// holds a disposed image.
			var size = ImageHelper.GetScaledSize(this.image.Size, this.pictureBox.Size);
			var alterThumbnail = this.pictureBox.Image;
			this.pictureBox.Image = this.image.GetThumbnailImage(size.Width, size.Height, () => false, IntPtr.Zero);
			if (alterThumbnail != null)
			{
				alterThumbnail.Dispose();
			}
		}

		/// <remarks>
		/// Folgende Erkennungsmethode wird im Scantool verwendet:
		/// - Bild auf die Groesse 50x50 Pixel skalieren.
		/// - Farbeintrag 10er Schritten zusammenfassen. Es ergeben sich maximal 25 Eintraege pro R, G, B; 253 / 10 = 25 (0-9, 10-19, ..., 250-253)
		/// - Die 3 Eintraege auswerten welches am oeftesten vorkommt.
		/// - Und um das Image zu beachten auch die direkten Nachbarn. Bei der 10er Addierung am Signifikatensprung wird der hoechste Wert in die andere Signifikat übernommen.
		/// - Liegen R, G und B jeweils im Bereich von 200-253 so ist das Bild ev. Weiß.
		/// - Es wird dann ein weiterer Durchlauf durchgeführt. Diesmal wird R, G und B zusaetzlich ein Wert im Bereich 0-99 zugewiesen, wobei hoeherer Bereich überschreibt.
		/// - als Ergebiss wird die Summe an Farbpunkte im Bereich 0-9 ermittelt und gegen Grenzwert geprueft
		/// </remarks>>
		private void CalcImage()
		{
			this.trennblatt = false;
			using (var img = this.image.GetThumbnailImage(50, 50, () => false, IntPtr.Zero))
			using (Bitmap bmp = (Bitmap)img)
			{
				var farbzaehler = new int[3, 26];
				var schwellwert = 20;
				var s1 = 10;
				var grenzwertweiss = 98f;
				var grenzwertgrau = 99f;
				var grenzwertschwarz = 50f;
				// Border pixels are skipped, so a 50×50 thumbnail gives 48×48 = 2304 pixels and
				// 6912 channel values. Each percentage test divides by 69.12, so "more than 98"
				// needs at least 6774 values.
				var pixel = (bmp.Width - 2) * (bmp.Height - 2);

				for (int x = 1; x < bmp.Width - 1; x++)
				{
					for (int y = 1; y < bmp.Height - 1; y++)
					{
						var farbe = bmp.GetPixel(x, y);
						// Buckets are ten values wide: 0–9 is bucket 0 and 250–255 is bucket 25,
						// hence 26 slots.
						farbzaehler[0, farbe.R / 10]++;
						farbzaehler[1, farbe.G / 10]++;
						farbzaehler[2, farbe.B / 10]++;
					}
				}

				var maximum = new int[3];
				var evaluieren = 0;
				for (int s = 0; s < 3; s++)
				{
					int hoechstwert = 0;
					for (int i = 0; i < 26; i++)
					{
						// Ties keep the lowest bucket. evaluieren sums each channel's peak and its
						// neighbouring buckets, bounded at 0 and 25.
						if (hoechstwert < farbzaehler[s, i])
						{
							maximum[s] = i;
							hoechstwert = farbzaehler[s, i];
						}
					}

					evaluieren += hoechstwert;
					if (maximum[s] > 0)
					{
						evaluieren += farbzaehler[s, maximum[s] - 1];
					}
					if (maximum[s] < 25)
					{
						evaluieren += farbzaehler[s, maximum[s] + 1];
					}
				}

				// Peaks above bucket 20 in all three channels mean values of 210 or more, and such
				// a bright page stays not a separator.
				if (maximum[0] > schwellwert && maximum[1] > schwellwert && maximum[2] > schwellwert)
				{
					//Weiß?
					if ((evaluieren / ((pixel * 3) / 100f)) > grenzwertgrau)
					{
						//Leer
						this.trennblatt = false;
					}
				}
				else
				{
					// Otherwise a page whose values cluster more than 98 percent around the peaks,
					// such as a uniformly coloured sheet, is a separator.
					if ((evaluieren / ((pixel * 3) / 100f)) > grenzwertweiss)
					{
						trennblatt = true;
					}
					else
					{
						//Verdacht auf schwarz-weiss?
						var bw = false;
						// Black and white means 1-bit indexed, or a two-colour palette whose
						// channels are all 0 or 255, the only values giving zero mod 255.
						if (this.image.PixelFormat == PixelFormat.Format1bppIndexed)
						{
							bw = true;
						}
						else
						{
							if (this.image.Palette.Entries.Length == 2)
							{
								bw = 
									(this.image.Palette.Entries[0].R % 255) +
									(this.image.Palette.Entries[0].G % 255) +
									(this.image.Palette.Entries[0].B % 255) +
									(this.image.Palette.Entries[1].R % 255) +
									(this.image.Palette.Entries[1].G % 255) +
									(this.image.Palette.Entries[1].B % 255) == 0;
							}
						}

						if (bw)
						{
							evaluieren = 0;
							// Buckets 0 to s1 = 10 cover values 0–109. More than 50 percent dark
							// values marks a black-and-white page as a separator.
							for (int hellCounter = 0; hellCounter < 3; hellCounter++)
							{
								for (int i = 0; i <= s1; i++)
								{
									evaluieren += farbzaehler[hellCounter, i];
								}
							}

							if ((evaluieren / ((pixel * 3) / 100f)) > grenzwertschwarz)
							{
								//Trennblatt
								this.trennblatt = true;
							}
						}
					}
				}
			}

			if (this.trennblatt)
			{
				this.pnlTyp.BackColor = this.cTrennBlatt;
			}
			else
			{
				this.pnlTyp.BackColor = this.cNormal;
			}
		}

		private void ChangeProperties()
		{
			this.BackColor = this.selected ? this.cSelected : Color.Gainsboro;
		}

		private void pictureBox_MouseClick(object sender, MouseEventArgs e)
		{
			this.OnSelectionChanged();
		}

		public event EventHandler SelectionChanged;
		protected virtual void OnSelectionChanged()
		{
			if (this.SelectionChanged != null)
			{
				this.SelectionChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Calls through an IDisposable reference land here and are forwarded to Dispose(), which
		/// runs Dispose(bool).
		/// </summary>
		void IDisposable.Dispose()
		{
			this.Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			if (disposing && this.image != null)
			{
				this.image.Dispose();
			}
			if (disposing && this.pictureBox != null && this.pictureBox.Image != null)
			{
				this.pictureBox.Image.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The padding nests the rings: the control is 148 with padding 3, pnlTyp is 142 with
		/// padding 2, and the picture box is 138, so the selection colour frames the type colour.
		/// Clicks on the picture box and on the control both go to pictureBox_MouseClick.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBox = new PictureBox();
			this.pnlTyp = new Panel();
			((System.ComponentModel.ISupportInitialize)this.pictureBox).BeginInit();
			this.pnlTyp.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox
			// 
			this.pictureBox.Dock = DockStyle.Fill;
			this.pictureBox.Location = new Point(2, 2);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Padding = new Padding(3);
			this.pictureBox.Size = new Size(138, 138);
			this.pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pictureBox.TabIndex = 0;
			this.pictureBox.TabStop = false;
			this.pictureBox.MouseClick += new MouseEventHandler(this.pictureBox_MouseClick);
			// 
			// pnlTyp
			// 
			this.pnlTyp.BackColor = Color.Gainsboro;
			this.pnlTyp.Controls.Add(this.pictureBox);
			this.pnlTyp.Dock = DockStyle.Fill;
			this.pnlTyp.Location = new Point(3, 3);
			this.pnlTyp.Name = "pnlTyp";
			this.pnlTyp.Padding = new Padding(2);
			this.pnlTyp.Size = new Size(142, 142);
			this.pnlTyp.TabIndex = 1;
			// 
			// SelectablePictureBox
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = SystemColors.Control;
			this.BorderStyle = BorderStyle.FixedSingle;
			this.Controls.Add(this.pnlTyp);
			this.Name = "SelectablePictureBox";
			this.Padding = new Padding(3);
			this.Size = new Size(148, 148);
			this.MouseClick += new MouseEventHandler(this.pictureBox_MouseClick);
			((System.ComponentModel.ISupportInitialize)this.pictureBox).EndInit();
			this.pnlTyp.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
