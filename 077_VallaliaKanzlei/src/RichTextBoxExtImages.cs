using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using Message = System.Windows.Forms.Message;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// RichTextBox mit Bildern.
	/// </summary>
	[DesignerCategory("code")]
	internal sealed class RichTextBoxExtImages : RichTextBox
	{
		#region Felder
		/// <summary>
		/// Liste der Bilder.
		/// </summary>
		private readonly List<ImageExtended> images;

		/// <summary>
		/// ContextMenus für die Bilder.
		/// </summary>
		private readonly ContextMenuStrip imageContextMenu;

		/// <summary>
		/// Bilder entfernen.
		/// </summary>
		private readonly ToolStripItem imageRemoveStripMenu;

		/// <summary>
		/// Dpi von der Bilddatei verwenden.
		/// </summary>
		private readonly ToolStripMenuItem withPrintDpiFromImageStripMenu;

		/// <summary>
		/// Für die Anzeige der Hinweise des aktuellen Bildes.
		/// </summary>
		private readonly ToolTip toolTip;

		/// <summary>
		/// Aktuelle angeforderte Größe.
		/// </summary>
		private Rectangle requestedSize;

		/// <summary>
		/// Native Controls.
		/// </summary>
		private NativeInfoText nativeInfoText;

		/// <summary>
		/// Info Text.
		/// </summary>
		private string infoText;
		#endregion

		#region Ereignisse
		/// <summary>
		/// Ereignis bei Änderungen an den Bildern.
		/// </summary>
		[Description("Das Ereignis wird ausgelöst wenn Änderugnen an Bilder vorgenommen wurden (Neue, Entfernt, Positionen geändert, ...)")]
		public event EventHandler ImagesChanged;
		#endregion

		#region Konstruktor
		/// <summary>
		/// Erstellt eine neue Instanz der RichTextBoxExtImages Klasse.
		/// </summary>
		public RichTextBoxExtImages()
		{
			// The list holds the images in insertion order; ClearImages walks it backwards so
			// removal does not shift unvisited entries.
			images = new List<ImageExtended>();

			toolTip = new ToolTip();
			toolTip.ShowAlways = true;

			// One shared menu serves every image; the image it acts on is taken from SourceControl
			// when the menu opens and kept in the item Tags.
			this.imageContextMenu = new ContextMenuStrip();
			imageContextMenu.Opening += imageContextMenu_Opening;

			var ausrichtungMenu = new ToolStripMenuItem("Ausrichtung");
			this.imageContextMenu.Items.Add(ausrichtungMenu);
			// Each alignment item carries its ContentAlignment in Tag;
			// alignmentStateStripMenu_Click maps it to a fraction of the box, e.g. TopRight gives
			// (1, 0).
			ausrichtungMenu.DropDownItems
				.Add("Links oben", null, alignmentStateStripMenu_Click)
				.Tag = ContentAlignment.TopLeft;

			ausrichtungMenu.DropDownItems
				.Add("Links zentriert", null, alignmentStateStripMenu_Click)
				.Tag = ContentAlignment.MiddleLeft;

			ausrichtungMenu.DropDownItems
				.Add("Links unten", null, alignmentStateStripMenu_Click)
				.Tag = ContentAlignment.BottomLeft;

			ausrichtungMenu.DropDownItems
				.Add("Rechts oben", null, alignmentStateStripMenu_Click)
				.Tag = ContentAlignment.TopRight;

			ausrichtungMenu.DropDownItems
				.Add("Rechts zentriert", null, alignmentStateStripMenu_Click)
				.Tag = ContentAlignment.MiddleRight;

			ausrichtungMenu.DropDownItems
				.Add("Rechts unten", null, alignmentStateStripMenu_Click)
				.Tag = ContentAlignment.BottomRight;

			ausrichtungMenu.DropDownItems
				.Add("zentriert oben", null, alignmentStateStripMenu_Click)
				.Tag = ContentAlignment.TopCenter;

			ausrichtungMenu.DropDownItems
				.Add("zentriert zentriert", null, alignmentStateStripMenu_Click)
				.Tag = ContentAlignment.MiddleCenter;

			ausrichtungMenu.DropDownItems
				.Add("zentriert unten", null, alignmentStateStripMenu_Click)
				.Tag = ContentAlignment.BottomCenter;

			imageContextMenu.Items.Add("-");

			// CheckOnClick flips Checked before the click handler runs, so the handler copies the
			// already toggled state onto the image.
			withPrintDpiFromImageStripMenu = new ToolStripMenuItem(
				"Druckauflösung verwenden", null,
				withPrintDpiFromImageStripMenu_Click);
			withPrintDpiFromImageStripMenu.CheckOnClick = true;
			imageContextMenu.Items.Add(withPrintDpiFromImageStripMenu);

			imageContextMenu.Items.Add("-");

			this.imageRemoveStripMenu = imageContextMenu.Items.Add("Bild entfernen", null, imageRemoveStripMenu_Click);
		}
		#endregion

		#region Eigenschaften
		/// <summary>
		/// Ruft die angeforderte Größe ab.
		/// </summary>
		[Browsable(false)]
		public Rectangle RequestedSize
		{
			get
			{
				return this.requestedSize;
			}
		}

		/// <summary>
		/// Ruft die Liste der Bilder ab.
		/// </summary>
		[Browsable(false)]
		internal ReadOnlyCollection<ImageExtended> Images
		{
			get
			{
				return this.images.AsReadOnly();
			}
		}

		/// <summary>
		/// Gibt an oder legt den Text eines Information Hinweis fest.
		/// </summary>
		public string InfoText
		{
			get
			{
				return this.infoText;
			}
			set
			{
				// Null and empty count as the same value, so switching between them neither
				// creates nor disposes the hint window.
				if (string.IsNullOrEmpty(this.infoText) && string.IsNullOrEmpty(value))
				{
					return;
				}

				if (this.infoText != value)
				{
					this.infoText = value;

					if (string.IsNullOrEmpty(value))
					{
						// The native hint window exists only while there is text; it is created on
						// the first non-empty value and released when the text is cleared.
						DisposeNativeInfoText();
					}
					else if (this.nativeInfoText == null)
					{
						this.nativeInfoText = new NativeInfoText(this);
					}
				}
			}
		}
		#endregion

		#region Die öfffentlichen Funktionen
		/// <summary>
		/// Fügt ein neues Bild hinzu.
		/// </summary>
		/// <param name="filename">Der Pfad und Name der Bilddatei.</param>
		/// <param name="locationPercentage">Die Position in Prozent.</param>
		/// <param name="withPrintDpiFromImage">true wenn die Druckauflösung der Bilddatei verwendet werden soll; sonst, false.</param>
		public void AddImage(string filename, PointF locationPercentage, bool withPrintDpiFromImage)
		{
			// Only null and empty are rejected here; a path to a missing or unreadable file is
			// accepted and shown with the placeholder image.
			if (string.IsNullOrEmpty(filename))
			{
				throw new ArgumentException("filename");
			}
			var img = new ImageExtended(this, filename);
			img.WithPrintDpiFromImage = withPrintDpiFromImage;
			img.LocationPercentage = locationPercentage;
			img.ContextMenuStrip = imageContextMenu;
			// The image must be a child control before RefreshLocation, which positions it
			// relative to the box's Width and Height.
			this.Controls.Add(img);
			this.images.Add(img);

			img.RefreshLocation();
			img.BringToFront();
			toolTip.SetToolTip(img, filename);
			// The handler is attached after positioning, so the moves made while adding raise no
			// ImageMoved; one ImagesChanged follows instead.
			img.ImageMoved += imge_ImageMoved;

			OnImagesChanged(EventArgs.Empty);
		}
		#endregion

		#region Private Funktionen
		/// <summary>
		/// Tritt auf, wenn ein Bild bewegt wird.
		/// </summary>
		private void imge_ImageMoved(object sender, EventArgs e)
		{
			OnImagesChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Überprüft allle Bilder die einen Zoom-Wert haben.
		/// </summary>
		internal void CheckZooming()
		{
			foreach (ImageExtended img in this.images)
			{
				img.CheckZooming();
			}
		}
		#endregion

		#region Control Funktionen Überschreibungen

		/// <summary>
		/// Hides RichTextBox.Clear with new, so only calls through this type also remove the
		/// images; a call through a base reference clears text only.
		/// </summary>
		public new void Clear()
		{
			base.Clear();
			ClearImages();
		}

		public void ClearImages()
		{
			for (Int32 i = this.images.Count - 1; i >= 0; i--)
			{
				RemoveImage(this.images[i]);
			}
		}

		private void RemoveImage(ImageExtended img)
		{
			// Remove returns false for an image not in the list, so a repeated removal does
			// nothing and raises no event.
			if (this.images.Remove(img))
			{
				this.Controls.Remove(img);


				img.ContextMenuStrip = null;
				img.ImageMoved -= imge_ImageMoved;

				// Setting an empty tooltip text removes the image's entry from the shared ToolTip.
				toolTip.SetToolTip(img, String.Empty);

				if (!img.IsDisposed)
				{
					img.Dispose();
				}

				OnImagesChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Diese Methode wird ausgelöst, wenn die Bilder geändert wurden.
		/// </summary>
		/// <param name="e">Ereignisargument.</param>
		private void OnImagesChanged(EventArgs e)
		{
			if (this.ImagesChanged != null)
			{
				this.ImagesChanged(this, e);
			}
		}

		private void imageContextMenu_Opening(object sender, CancelEventArgs e)
		{
			if (!e.Cancel)
			{
				// SourceControl is null when the menu is not opened over an image; the Tags then
				// become null and the click handlers return early.
				ImageExtended img = imageContextMenu.SourceControl as ImageExtended;
				imageRemoveStripMenu.Tag = img;
				withPrintDpiFromImageStripMenu.Tag = img;
				if (img != null)
				{
					withPrintDpiFromImageStripMenu.Checked = img.WithPrintDpiFromImage;
				}
			}
		}

		private void alignmentStateStripMenu_Click(object sender, EventArgs e)
		{
			ToolStripItem menu = sender as ToolStripItem;
			if (menu == null || !(menu.Tag is ContentAlignment))
			{
				return;
			}
			// The alignment items read the image from the remove item's Tag, which Opening sets to
			// the same image as the DPI item.
			ImageExtended img = imageRemoveStripMenu.Tag as ImageExtended;
			if (img == null)
			{
				return;
			}
			switch ((ContentAlignment)menu.Tag)
			{
				case ContentAlignment.BottomCenter: img.LocationPercentage = new PointF(0.5f, 1.0f); break;
				case ContentAlignment.BottomLeft: img.LocationPercentage = new PointF(0.0f, 1.0f); break;
				case ContentAlignment.BottomRight: img.LocationPercentage = new PointF(1.0f, 1.0f); break;
				case ContentAlignment.MiddleCenter: img.LocationPercentage = new PointF(0.5f, 0.5f); break;
				case ContentAlignment.MiddleLeft: img.LocationPercentage = new PointF(0.0f, 0.5f); break;
				case ContentAlignment.MiddleRight: img.LocationPercentage = new PointF(1.0f, 0.5f); break;
				case ContentAlignment.TopCenter: img.LocationPercentage = new PointF(0.5f, 0.0f); break;
				case ContentAlignment.TopLeft: img.LocationPercentage = new PointF(0.0f, 0.0f); break;
				case ContentAlignment.TopRight: img.LocationPercentage = new PointF(1.0f, 0.0f); break;
			}
		}

		private void withPrintDpiFromImageStripMenu_Click(object sender, EventArgs e)
		{
			var img = withPrintDpiFromImageStripMenu.Tag as ImageExtended;
			if (img == null)
			{
				return;
			}
			img.WithPrintDpiFromImage = withPrintDpiFromImageStripMenu.Checked;
		}

		private void imageRemoveStripMenu_Click(object sender, EventArgs e)
		{
			ImageExtended img = imageRemoveStripMenu.Tag as ImageExtended;
			if (img == null)
			{
				return;
			}

			RemoveImage(img);
			// The Tag is reset so the menu holds no reference to the disposed image.
			imageRemoveStripMenu.Tag = null;
		}


		protected override void OnContentsResized(ContentsResizedEventArgs e)
		{
			// NewRectangle is the size the text content asks for, kept so callers can read it
			// through RequestedSize.
			this.requestedSize = e.NewRectangle;
			base.OnContentsResized(e);
		}


		private void DisposeNativeInfoText()
		{
			if (this.nativeInfoText != null)
			{
				this.nativeInfoText.Dispose();
				this.nativeInfoText = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Images are disposed directly here, without RemoveImage, so no ImagesChanged is
				// raised during disposal.
				foreach (var img in this.images)
				{
					img.Dispose();
				}
				this.images.Clear();

				DisposeNativeInfoText();
				toolTip.Dispose();
				imageContextMenu.Dispose();
			}

			base.Dispose(disposing);
		}
		#endregion

		#region Sub Klasse: ImageExtended
		/// <summary>
		/// A child control drawing one image file; its position is stored as fractions of the box
		/// size, so it keeps its relative place when the box is resized or zoomed.
		/// </summary>
		internal sealed class ImageExtended : Control
		{
			#region Felder
			/// <summary>
			/// Die Bilddatei.
			/// </summary>
			private readonly String fileName;

			/// <summary>
			/// Basis Control.
			/// </summary>
			private RichTextBoxExtImages rich;

			/// <summary>
			/// Das Bild.
			/// </summary>
			private Image image;

			/// <summary>
			/// Speicherbereich des Bildes.
			/// </summary>
			private System.IO.FileStream imageStream;

			private Boolean mouseHover;

			/// <summary>
			/// Für das Verschieben eines Bildes.
			/// </summary>
			private Point mouseDownPoint;

			private Boolean locationChangedByUser;

			/// <summary>
			/// Prozenzualer Wert für die Position.
			/// </summary>
			private PointF locationPercentage;

			/// <summary>
			/// Interne Variable für Dpi.
			/// </summary>
			private bool withPrintDpiFromImage;

			private bool raiseImageMovedEvent;

			/// <summary>
			/// Intern: Horizontale Auflösung.
			/// </summary>
			private readonly float dpiX;

			/// <summary>
			/// Intern: Vertikale Auflösung.
			/// </summary>
			private readonly float dpiY;
			#endregion

			#region Ereignisse
			/// <summary>
			/// Ereignis, wenn das Bild bewegt wurde.
			/// </summary>
			[Description("Das Ereignis wird ausgelöst wenn der Nutzer das Bild bewegt hat.")]
			public event EventHandler ImageMoved;
			#endregion

			#region Konstruktoren
			/// <summary>
			/// Erstellt eine neue Instanz der ImageExtended Klasse.
			/// </summary>
			internal ImageExtended(RichTextBoxExtImages rich, String fileName)
			{
				this.fileName = fileName;
				this.rich = rich;

				// Reading rich.Handle creates the box's window handle if it has none yet; the
				// screen DPI is used to scale by the file's own resolution.
				using (var graphics = System.Drawing.Graphics.FromHwnd(rich.Handle))
				{
					this.dpiX = graphics.DpiX;
					this.dpiY = graphics.DpiY;
				}

				if (!System.IO.File.Exists(fileName))
				{
					image = Vallalia.Kanzlei.Properties.Resources.imageNotFound;
				}
				else
				{
					try
					{
						// FileShare.ReadWrite lets other programs keep using the file. The stream
						// stays open for the image's lifetime because an image from FromStream
						// needs its stream, and both are released in Dispose.
						imageStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open,
							System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
						image = Image.FromStream(imageStream);
					}
					catch (Exception ex)
					{
						// Any load failure falls back to the placeholder resource, so the control
						// always has an image to size and draw.
						image = Vallalia.Kanzlei.Properties.Resources.imageNotFound;
						Trace.TraceError(ex.GetType().Name + ": " + ex.Message);
					}
				}

				this.Location = new Point(0, 0);
				// WithPrintDpiFromImage is still false here, so the first size is the plain pixel
				// size; AddImage sets the flag afterwards and the size is recalculated then.
				this.Size = GetImageSize();
				this.Cursor = Cursors.Hand;

				this.Anchor = AnchorStyles.None;
				this.RaiseImageMovedEvent = true;

				SetStyle(ControlStyles.Selectable, true);
				SetStyle(ControlStyles.ResizeRedraw, true);
				SetStyle(ControlStyles.SupportsTransparentBackColor, true);
				SetStyle(ControlStyles.UserPaint, true);
				SetStyle(ControlStyles.AllPaintingInWmPaint, true);
				SetStyle(ControlStyles.DoubleBuffer, true);

				this.BackgroundImage = image;
				this.BackgroundImageLayout = ImageLayout.Zoom;
			}
			#endregion

			#region Eigenschaften
			/// <summary>
			/// Ruft die Bilddatei ab
			/// </summary>
			public String FileName
			{
				get
				{
					return this.fileName;
				}
			}

			[DefaultValue(true)]
			public bool RaiseImageMovedEvent
			{
				get
				{
					return this.raiseImageMovedEvent;
				}
				set
				{
					this.raiseImageMovedEvent = value;
				}
			}

			/// <summary>
			/// Position in Prozent.
			/// </summary>
			public PointF LocationPercentage
			{
				get
				{
					return this.locationPercentage;
				}
				set
				{
					if (value.X != this.locationPercentage.X || value.Y != this.locationPercentage.Y)
					{
						this.locationPercentage = value;
						RefreshLocation();
						OnImageMoved(EventArgs.Empty);
					}
				}
			}

			public bool WithPrintDpiFromImage
			{
				get { return this.withPrintDpiFromImage; }
				set
				{
					if (this.withPrintDpiFromImage != value)
					{
						this.withPrintDpiFromImage = value;
						RefreshLocation();
						OnImageMoved(EventArgs.Empty);
					}
				}
			}

			/// <summary>
			/// Ruft das Bild ab.
			/// </summary>
			public Image Image
			{
				get
				{
					return this.image;
				}
			}
			#endregion

			#region Private Methoden
			/// <summary>
			/// Ruft die Größe des Bildes ab.
			/// </summary>
			/// <returns>Bild Größe.</returns>
			private Size GetImageSize()
			{
				// With the flag set, the pixel size is scaled by screen DPI over file DPI, e.g.
				// 600 px at 300 dpi on a 96 dpi screen gives 192 px. A zero resolution or a result
				// rounding to 0 falls back to the pixel size.
				if (this.WithPrintDpiFromImage)
				{
					if (this.image.HorizontalResolution > 0 && this.image.VerticalResolution > 0)
					{
						var width = (int)(this.image.Size.Width * (this.dpiX / this.image.HorizontalResolution));
						var height = (int)(this.image.Size.Height * (this.dpiY / this.image.VerticalResolution));
						if (width > 0 && height > 0)
						{
							return new Size(width, height);
						}
					}
				}
				return image.Size;
			}
			#endregion

			#region Intern
			/// <summary>
			/// Überprüft die momentane Zoom-Wert (Angepasst auf die momentane Anzeige).
			/// </summary>
			internal void CheckZooming()
			{
				Size oriSize = GetImageSize();
				float zoomFactor = this.rich.ZoomFactor;
				// The zoom is applied to the DPI-adjusted size, e.g. 192 px at zoom 1.5 gives 288
				// px; factor 1 keeps the size exact.
				this.Size = zoomFactor == 1.0f ? oriSize : new System.Drawing.Size((int)(oriSize.Width * zoomFactor), (int)(oriSize.Height * zoomFactor));
			}

			/// <summary>
			/// Aktualisiert die Position in Abhängigkeit zur Position in Prozent.
			/// </summary>
			internal void RefreshLocation()
			{
				CheckZooming();
				Point currentLocation = this.Location;
				PointF relativeLocation = this.LocationPercentage;

				// The fraction positions the image's centre, e.g. X 0.5 in a 400 px box with a 100
				// px image gives 200 - 50 = 150; CheckLocationPoints then keeps the image inside
				// the box.
				var newLocation = CheckLocationPoints((int)(relativeLocation.X * this.rich.Width - (this.Width / 2)),
					(int)(relativeLocation.Y * this.rich.Height - (this.Height / 2)));
				if (newLocation.X != currentLocation.X || newLocation.Y != currentLocation.Y)
				{
					bool oldLocationChangedByUser = this.locationChangedByUser;
					// The flag stops OnLocationChanged from calling RefreshLocation again for this
					// move; the earlier value is restored so nested calls keep their state.
					this.locationChangedByUser = true;
					this.Location = newLocation;
					this.locationChangedByUser = oldLocationChangedByUser;
				}
			}

			/// <summary>
			/// Prüft die Gültigkeit der Position.
			/// </summary>
			/// <param name="x">Position X</param>
			/// <param name="y">Position Y</param>
			/// <returns>Position welche gültig ist und im Textfeld angezeigt werden kann.</returns>
			private Point CheckLocationPoints(Int32 x, Int32 y)
			{
				// The left and top edges win: an image larger than the box is placed at 0, because
				// the right edge is only tested when x is above 0.
				if (x <= 0)
				{
					x = 0;
				}
				else if (x + this.Width > rich.Width)
				{
					x = rich.Width - Width;
				}

				if (y <= 0)
				{
					y = 0;
				}
				else if (y + this.Height > rich.Height)
				{
					y = rich.Height - Height;
				}

				return new Point(x, y);
			}

			/// <summary>
			/// Verschiebt das Bild.
			/// </summary>
			/// <param name="mouseScreen">Die aktuelle Mausposition.</param>
			private void Moving(Point mouseScreen)
			{
				// In a read-only box images cannot be dragged; clicks only select them.
				if (this.rich.ReadOnly)
				{
					return;
				}

				// Die Prozent Position berechen.
				// Internal Position vom Bild berechnen.
				if (!this.mouseDownPoint.IsEmpty && !mouseScreen.IsEmpty &&
					(this.mouseDownPoint.X != mouseScreen.X || this.mouseDownPoint.Y != mouseScreen.Y))
				{
					Int32 changeX = this.mouseDownPoint.X > mouseScreen.X ?
						-(this.mouseDownPoint.X - mouseScreen.X) :
						(mouseScreen.X - this.mouseDownPoint.X);

					Int32 changeY = this.mouseDownPoint.Y > mouseScreen.Y ?
						-(this.mouseDownPoint.Y - mouseScreen.Y) :
						(mouseScreen.Y - this.mouseDownPoint.Y);

					Point orgLocation = this.Location;

					changeX = orgLocation.X + changeX;
					changeY = orgLocation.Y + changeY;

					Point newLocation = CheckLocationPoints(changeX, changeY);

					// The stored fraction is the centre of the clamped position, so
					// LocationPercentage maps back to nearly the same place; an image touching the
					// left, top, right or bottom edge snaps to exactly 0 or 1.
					float x = newLocation.X == 0 ? 0 : (float)((newLocation.X + (this.Width / 2)) / (double)rich.Width);
					if (changeX + this.Width >= rich.Width)
					{
						x = 1;
					}

					float y = newLocation.Y == 0 ? 0 : (float)((newLocation.Y + (this.Height / 2)) / (double)rich.Height);
					if (changeY + this.Height >= rich.Height)
					{
						y = 1;
					}

					Boolean oldLocationChangedByUser = this.locationChangedByUser;
					this.locationChangedByUser = true;

					bool oldRaiseImageMovedEvent = this.RaiseImageMovedEvent;
					// Events are held back while the percentage is set, so one drag step raises at
					// most one ImageMoved.
					this.RaiseImageMovedEvent = false;

					this.LocationPercentage = new PointF(x, y);

					this.locationChangedByUser = oldLocationChangedByUser;
					this.RaiseImageMovedEvent = oldRaiseImageMovedEvent;

					// The reference point moves with each step, so the next delta is counted from
					// the current mouse position.
					this.mouseDownPoint = mouseScreen;

					if (this.RaiseImageMovedEvent)
					{
						this.OnImageMoved(EventArgs.Empty);
					}
				}
			}

			#endregion

			#region Control Methoden überschreibungen
			/// <summary>
			/// Diese Methode wird ausgelöst, wenn die Maus das Bild betritt.
			/// </summary>
			/// <param name="e">Ereignisargument.</param>
			protected override void OnMouseEnter(EventArgs e)
			{
				base.OnMouseEnter(e);
				this.mouseHover = true;
				Invalidate();
			}

			/// <summary>
			/// Diese Methode wird ausgelöst, wenn die Maus das Bild verlässt.
			/// </summary>
			/// <param name="e">Ereignisargument.</param>
			protected override void OnMouseLeave(EventArgs e)
			{
				base.OnMouseLeave(e);
				this.mouseHover = false;
				Invalidate();
			}

			/// <summary>
			/// Diese Methode wird ausgelöst, sobald die Maus einen Mausklick über der Textbox ausführt.
			/// </summary>
			/// <param name="e">Ereignisargument.</param>
			protected override void OnMouseDown(MouseEventArgs e)
			{
				base.OnMouseDown(e);

				// Neue Bildbewegung.
				if (e.Button == MouseButtons.Left)
				{
					// Screen coordinates are used because the control moves under the mouse during
					// a drag and client coordinates would shift with it.
					this.mouseDownPoint = MousePosition;
				}
			}

			/// <summary>
			/// Diese Methode wird ausgelöst, sobald die Maustaste losgelassen wird nachdem ein Mausklick über der Textbox ausführt wurde.
			/// </summary>
			/// <param name="e">Ereignisargument.</param>
			protected override void OnMouseUp(MouseEventArgs e)
			{
				base.OnMouseUp(e);
				if (e.Button == MouseButtons.Left)
				{
					// The drag ends here, and ImageMoved is raised once as the final notice after
					// OnMouseMove held back the events during the drag.
					this.mouseDownPoint = Point.Empty;
					OnImageMoved(EventArgs.Empty);
				}
			}

			/// <summary>
			/// Diese Methode wird ausgelöst, sobald die Maus bewegt wird.
			/// </summary>
			/// <param name="e">Ereignisargument.</param>
			protected override void OnMouseMove(MouseEventArgs e)
			{
				base.OnMouseMove(e);

				if (!this.mouseDownPoint.IsEmpty)
				{
					// Verschieben des Bildes.
					bool oldRaiseImageMovedEvent = this.RaiseImageMovedEvent;
					this.RaiseImageMovedEvent = false;

					try
					{
						Moving(MousePosition);
					}
					finally
					{
						this.RaiseImageMovedEvent = oldRaiseImageMovedEvent;
					}
				}
			}

			/// <summary>
			/// Diese Methode wird ausgelöst, wenn das Bild den Inputfocus bekommt.
			/// </summary>
			/// <param name="e">Ereignisargument.</param>
			protected override void OnEnter(EventArgs e)
			{
				base.OnEnter(e);
				Invalidate();
			}

			/// <summary>
			/// Diese Methode wird ausgelöst, wenn das Bild den Inputfocus verliert.
			/// </summary>
			/// <param name="e">Ereignisargument.</param>
			protected override void OnLeave(EventArgs e)
			{
				base.OnLeave(e);
				Invalidate();
			}

			/// <summary>
			/// Diese Methode wird ausgelöst, sobald der Rahmen von Bild gezeichnet wird.
			/// </summary>
			/// <param name="e">Ereignisargument.</param>
			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint(e);

				// The frame is drawn only while the mouse is over the image or it has focus, to
				// show which image is selected.
				if (!(mouseHover || Focused))
				{
					return;
				}

				// The width and height are reduced by one because DrawRectangle draws one pixel
				// beyond the given size.
				var rect = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
				using (var pen = new Pen(Color.Black, 1))
				{
					e.Graphics.DrawRectangle(pen, rect);
				}
			}

			/// <summary>
			/// Diese Methode wird ausgelöst, wenn sich die Position geändert hat.
			/// </summary>
			/// <param name="e">Ereignisargument.</param>
			protected override void OnLocationChanged(EventArgs e)
			{
				base.OnLocationChanged(e);

				// A location set from outside, such as by the parent's layout, is replaced with
				// the position from the stored percentage.
				if (!this.locationChangedByUser)
				{
					RefreshLocation();
				}
			}

			/// <summary>
			/// Diese Methode wird ausgelöst, wenn sich die Größe geändert hat.
			/// </summary>
			/// <param name="e">Ereignisargument.</param>
			protected override void OnSizeChanged(EventArgs e)
			{
				base.OnSizeChanged(e);
				// A new size changes the centre offset, so the position is recalculated from the
				// percentage.
				RefreshLocation();
			}

			/// <summary>
			/// Diese Methode wird ausgelöst, wenn sich das Bild bewegt hat.
			/// </summary>
			/// <param name="e">Ereignisargument.</param>
			private void OnImageMoved(EventArgs e)
			{
				if (this.RaiseImageMovedEvent && this.ImageMoved != null)
				{
					this.ImageMoved(this, e);
				}
			}

			/// <summary>
			/// Verwirft alle vom Control belegten Ressourcen.
			/// </summary>
			/// <param name="disposing">true zum Freigeben von verwalteten und nicht verwalteten Ressourcen; false, um nur nicht verwaltete Ressourcen freizugeben.</param>
			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					// The image is disposed before its stream, which it may still read from. When
					// the placeholder was used, this disposes the object returned by the resource
					// property.
					if (this.image != null)
					{
						this.image.Dispose();
						this.image = null;
					}

					if (this.imageStream != null)
					{
						this.imageStream.Dispose();
						this.imageStream = null;
					}

					if (rich != null)
					{
						rich = null;
					}
				}

				base.Dispose(disposing);
			}
			#endregion
		}
		#endregion

		#region Sub Klasse: NativeInfoText
		/// <summary>
		/// Info Hinweis.
		/// </summary>
		private sealed class NativeInfoText : NativeWindow, IDisposable
		{
			#region Felder
			/// <summary>
			/// Subclasses the text box's own window to draw the hint after the normal painting,
			/// without adding a child control.
			/// </summary>
			private RichTextBoxExtImages textBox;

			private bool isDisposed;

			private readonly Pen penBorder;

			private readonly SolidBrush sbForeColor;

			private readonly Font f;

			private readonly StringFormat sf;

			private readonly Dictionary<String, SizeF> textSizes;
			#endregion

			#region Konstruktoren
			internal NativeInfoText(RichTextBoxExtImages textBox)
			{
				this.textBox = textBox;
				AssignHandle(textBox.Handle);

				this.textSizes = new Dictionary<String, SizeF>();

				penBorder = new Pen(Color.Black);
				sbForeColor = new SolidBrush(Color.Black);
				f = new Font("Arial", 8);
				sf = new StringFormat();
				sf.Alignment = StringAlignment.Near; /// Rechts, links.
				sf.LineAlignment = StringAlignment.Center; /// Mitte, oben, unten.
			}

			#endregion

			#region Native Window
			protected override void WndProc(ref Message m)
			{
				if (isDisposed)
				{
					base.WndProc(ref m);
					return;
				}

				// WM_PAINT
				if (m.Msg == 0x0F)
				{
					// The box paints first so the hint is drawn on top of the text.
					base.WndProc(ref m);

					Paint();
				}
				else
				{
					base.WndProc(ref m);
				}
			}
			#endregion

			#region Private Methoden
			private void Paint()
			{
				using (var graphics = Graphics.FromHwnd(textBox.Handle))
				{
					// Die Größe vom Text ermitteln.
					SizeF textSize;
					// Measured sizes are cached per text string; the cache is never cleared, so
					// every distinct text adds an entry.
					if (!this.textSizes.TryGetValue(textBox.InfoText, out textSize))
					{
						textSize = graphics.MeasureString(textBox.InfoText, this.f);
						textSize.Width += 4;
						this.textSizes.Add(textBox.InfoText, textSize);
					}

					// The hint sits in the lower right corner, one pixel in from the right edge
					// and two from the bottom, so its border stays visible.
					var rect = new Rectangle(
						textBox.ClientRectangle.Width - ((int)textSize.Width + 1),
						textBox.ClientRectangle.Height - ((int)textSize.Height + 1) - 1,
						(int)textSize.Width,
						(int)textSize.Height);

					graphics.DrawRectangle(this.penBorder, rect);
					graphics.DrawString(textBox.InfoText, this.f, this.sbForeColor, rect, this.sf);
				}
			}
			#endregion

			#region IDisposable
			public void Dispose()
			{
				if (!this.isDisposed)
				{
					// The handle is released first so WndProc no longer calls Paint with pens and
					// fonts that are disposed.
					ReleaseHandle();
					penBorder.Dispose();
					sbForeColor.Dispose();
					f.Dispose();
					sf.Dispose();
					textBox = null;
					GC.SuppressFinalize(this);
					this.isDisposed = true;
				}
			}

			#endregion
		}
		#endregion
	}
}
