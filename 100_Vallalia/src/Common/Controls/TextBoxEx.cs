using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Vallalia.Common.Controls
{
	/// <summary>
	/// Ein Textfeld mit einem Hinweistext (Cue Banner), der angezeigt wird, solange das Feld leer ist.
	/// </summary>
	public class TextBoxEx : TextBox
	{
		const int EM_SETCUEBANNER = 0x1501;

		string cueBanner = string.Empty;
		bool showCueWithFocus;

		/// <summary>
		/// Der Hinweistext, der im leeren Feld angezeigt wird.
		/// </summary>
		[Category("Appearance")]
		[Description("Sets the textual cue, or tip, that is displayed by the edit control to prompt the user for information.")]
		[DefaultValue("")]
		public string CueBanner
		{
			get { return cueBanner; }
			set {
				cueBanner = value ?? string.Empty;
				UpdateCueBanner();
			}
		}

		/// <summary>
		/// True, wenn der Hinweistext auch angezeigt wird, während das Feld den Fokus hat.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(false)]
		public bool ShowCueWithFocus
		{
			get { return showCueWithFocus; }
			set {
				showCueWithFocus = value;
				UpdateCueBanner();
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			UpdateCueBanner();
		}

		void UpdateCueBanner()
		{
			// Das Edit-Steuerelement von Windows zeichnet den Hinweistext selbst; andere Plattformen kennen die Nachricht nicht.
			if (IsHandleCreated && Environment.OSVersion.Platform == PlatformID.Win32NT) {
				SendMessage(new HandleRef(this, Handle), EM_SETCUEBANNER, new IntPtr(showCueWithFocus ? 1 : 0), cueBanner);
			}
		}

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		static extern IntPtr SendMessage(HandleRef hWnd, int msg, IntPtr wParam, string lParam);
	}
}
