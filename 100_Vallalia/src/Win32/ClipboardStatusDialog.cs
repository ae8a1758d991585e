namespace Vallalia.Win32
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Shown by ClipboardHelper while files are copied from the clipboard: the current file and the percentage.
	/// Cancel closes it, and ClipboardHelper then stops the copy.
	/// </summary>
	internal sealed class ClipboardStatusDialog : Form
	{
		private readonly Label statusLabel;
		private readonly ProgressBar progressBar;

		public ClipboardStatusDialog()
		{
			Text = "Zwischenablage";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(360, 110);

			statusLabel = new Label { Location = new Point(12, 12), Size = new Size(336, 20), AutoEllipsis = true, Text = "Dateien werden kopiert..." };
			progressBar = new ProgressBar { Location = new Point(12, 38), Size = new Size(336, 20), Minimum = 0, Maximum = 100 };
			Button cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(273, 72), Size = new Size(75, 25) };
			Controls.AddRange(new Control[] { statusLabel, progressBar, cancelButton });
			CancelButton = cancelButton;
		}

		/// <summary>Posted from the copy thread; state is { status text, percent }.</summary>
		public void OnProgress(object state)
		{
			object[] args = (object[])state;
			statusLabel.Text = (string)args[0];
			progressBar.Value = Math.Max(0, Math.Min(100, (int)args[1]));
		}
	}
}
