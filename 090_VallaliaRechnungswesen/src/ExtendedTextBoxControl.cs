/*
 * Extends a TextBox in two ways. It raises MouseDownFirst when a left click lands on the box while
 * the box lacked focus, and it can draw a small boxed caption in the bottom-right corner. Setting
 * InfoText to a non-empty value hooks a NativeWindow onto the box's handle, and that window
 * redraws the caption after each paint. Clearing the text or disposing the control releases the
 * hook and its drawing objects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen
{
	[System.ComponentModel.DesignerCategory("Code")]
	[System.ComponentModel.Description("Erweites Textbox Steuerelement zum Handling des Mausklicks")]
	public class ExtendedTextBoxControl : System.Windows.Forms.TextBox
	{
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// Focus is read before base processing because the default handling of a left click
			// can move focus to the box, which would hide the first-click case.
			bool focused = Focused;

			base.WndProc(ref m);

			if (!focused && (m.Msg == 0x0201/*WM_LBUTTONDOWN*/))
				OnMouseDownFirst(System.EventArgs.Empty);
		}

		[System.ComponentModel.Description("Das Ereignis wird ausgelöst wenn mit der Maus auf die Textbox geklickt wird diese aber noch nicht den Focus hatte")]
		public event System.EventHandler MouseDownFirst;

		protected virtual void OnMouseDownFirst(EventArgs e)
		{
			if (MouseDownFirst != null)
				MouseDownFirst(this, e);
		}

		#region InfoText

		private string infoText;
		private NativeInfoText nativeInfoText;

		public string InfoText
		{
			get
			{
				return infoText;
			}
			set
			{
				// Null and empty count as the same value, so switching between them changes
				// nothing.
				if (String.IsNullOrEmpty(infoText) && String.IsNullOrEmpty(value))
					return;

				if (infoText != value)
				{
					infoText = value;

					// Empty text removes the overlay. Non-empty text creates it only once, and
					// later text changes show up at the next paint.
					if (String.IsNullOrEmpty(value))
					{
						DisposeNativeInfoText();
					} else

					if (nativeInfoText == null)
					{
						nativeInfoText = new NativeInfoText(this);
					}
				}
			}
		}

		private void DisposeNativeInfoText()
		{
			if (nativeInfoText != null)
			{
				nativeInfoText.Dispose();
				nativeInfoText = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				DisposeNativeInfoText();

			base.Dispose(disposing);
		}

		private sealed class NativeInfoText : System.Windows.Forms.NativeWindow, System.IDisposable
		{
			private ExtendedTextBoxControl textBox;
			bool isDisposed;
			readonly Pen penBorder;
			readonly SolidBrush sbForeColor;
			readonly Font f;
			readonly StringFormat sf;
			readonly Dictionary<string, SizeF> textSizes;

			internal NativeInfoText(ExtendedTextBoxControl textBox)
			{
				this.textBox = textBox;
				// Reading Handle creates the window if needed, and AssignHandle routes the text
				// box's messages through this class's WndProc.
				AssignHandle(textBox.Handle);

				textSizes = new Dictionary<string, SizeF>();
				penBorder = new Pen(Color.Black, 1);
				sbForeColor = new SolidBrush(Color.Black);
				f = new Font("Arial", 8.0f);
				sf = new StringFormat();
				sf.Alignment = StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Center;
			}

			protected override void WndProc(ref Message m)
			{
				if (isDisposed)
				{
					base.WndProc(ref m);
					return;
				}

				if (m.Msg == 0xF/*WM_PAINT*/)
				{
					// Default painting runs first so the caption ends up on top of the text.
					base.WndProc(ref m);
					Paint();

				} else

				base.WndProc(ref m);
			}

			private void Paint()
			{
				using (Graphics g = Graphics.FromHwnd(textBox.Handle))
				{
					SizeF textSize;

					// Sizes are cached per caption string, with 4 pixels of width padding added.
					if (!textSizes.TryGetValue(textBox.InfoText, out textSize))
					{
						textSize = g.MeasureString(textBox.InfoText, f);
						textSize.Width += 4;
						textSizes.Add(textBox.InfoText, textSize);
					}

					// Places the box bottom-right with one pixel spare: a 34x12 size in a 100x20
					// client area gives x = 100 - 35 = 65 and y = 20 - 13 = 7.
					Rectangle r = new Rectangle(
						textBox.ClientRectangle.Width - ((int)(textSize.Width) + 1),
						textBox.ClientRectangle.Height - ((int)(textSize.Height) + 1),
						(int)textSize.Width,
						(int)textSize.Height);

					g.DrawRectangle(penBorder, r);
					g.DrawString(textBox.InfoText, f, sbForeColor, r, sf);
				}
			}

			public void Dispose()
			{
				if (!isDisposed)
				{
					// Detaches from the text box handle, and the isDisposed flag turns any later
					// call into a no-op.
					ReleaseHandle();
					penBorder.Dispose();
					sbForeColor.Dispose();
					f.Dispose();
					sf.Dispose();
					textBox = null;
					GC.SuppressFinalize(this);
					isDisposed = true;
				}
			}
		}

		#endregion
	}
}
