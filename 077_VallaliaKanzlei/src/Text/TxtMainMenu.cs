using System;
using System.Windows.Forms;
using Vallalia.Kanzlei.Text.Dialogs;

namespace Vallalia.Kanzlei.Text
{
	/// <summary>
	/// Hauptmenü des Korrespondenz-Editors (<see cref="VallaliaTextControl"/>): Bearbeiten, Einfügen, Format. Die Fenster
	/// blenden es aus und mischen <see cref="MenuStrip"/> in ihr eigenes Menü; <see cref="MenuEinfuegen"/> ergänzen sie um
	/// eigene Einträge. Geschrieben nach den Aufrufern (KorrespondenzForm, KorrespondenzEditForm); es liegt im ersten
	/// Stand nicht vor.
	/// </summary>
	public class TxtMainMenu : UserControl
	{
		private readonly MenuStrip menuStrip;
		private readonly ToolStripMenuItem menuBearbeiten;
		private readonly ToolStripMenuItem menuEinfuegen;
		private readonly ToolStripMenuItem menuFormat;
		private VallaliaTextControl vallaliaTextControl;

		public TxtMainMenu()
		{
			menuStrip = new MenuStrip { Dock = DockStyle.Fill };

			menuBearbeiten = new ToolStripMenuItem("&Bearbeiten") { MergeAction = MergeAction.Append };
			menuBearbeiten.DropDownItems.Add(Item("&Rückgängig", Keys.Control | Keys.Z, tc => tc.Undo()));
			menuBearbeiten.DropDownItems.Add(Item("&Wiederholen", Keys.Control | Keys.Y, tc => tc.Redo()));
			menuBearbeiten.DropDownItems.Add(new ToolStripSeparator());
			menuBearbeiten.DropDownItems.Add(Item("&Ausschneiden", Keys.Control | Keys.X, tc => tc.Cut()));
			menuBearbeiten.DropDownItems.Add(Item("&Kopieren", Keys.Control | Keys.C, tc => tc.Copy()));
			menuBearbeiten.DropDownItems.Add(Item("&Einfügen", Keys.Control | Keys.V, tc => tc.Paste()));
			menuBearbeiten.DropDownItems.Add(Item("Alles &markieren", Keys.Control | Keys.A, tc => tc.SelectAll()));
			menuBearbeiten.DropDownItems.Add(new ToolStripSeparator());
			menuBearbeiten.DropDownItems.Add(Item("&Suchen...", Keys.Control | Keys.F, tc => tc.Find()));
			menuBearbeiten.DropDownItems.Add(Item("E&rsetzen...", Keys.Control | Keys.H, tc => ReplaceDialog.ShowDialog(tc.FindForm(), tc)));

			menuEinfuegen = new ToolStripMenuItem("&Einfügen") { MergeAction = MergeAction.Append };
			menuEinfuegen.DropDownItems.Add(Item("&Umbruch...", Keys.None, tc => SeitenUmbruch.ShowDialog(tc.FindForm(), tc)));
			menuEinfuegen.DropDownItems.Add(Item("&Bild...", Keys.None, tc => tc.InsertImage()));
			menuEinfuegen.DropDownItems.Add(Item("&Datei...", Keys.None, tc => tc.InsertFile()));
			menuEinfuegen.DropDownItems.Add(Item("&Hyperlink...", Keys.None, tc => HyperLink.ShowDialog(tc.FindForm(), tc)));

			menuFormat = new ToolStripMenuItem("&Format") { MergeAction = MergeAction.Append };
			menuFormat.DropDownItems.Add(Item("&Zeichen...", Keys.None, tc => tc.FontDialog()));
			menuFormat.DropDownItems.Add(Item("&Absatz...", Keys.None, tc => tc.ParagraphFormatDialog()));

			menuStrip.Items.AddRange(new ToolStripItem[] { menuBearbeiten, menuEinfuegen, menuFormat });
			Controls.Add(menuStrip);
		}

		/// <summary>Der Editor, auf den die Menübefehle wirken.</summary>
		public VallaliaTextControl VallaliaTextControl
		{
			get { return vallaliaTextControl; }
			set { vallaliaTextControl = value; }
		}

		public MenuStrip MenuStrip
		{
			get { return menuStrip; }
		}

		public ToolStripMenuItem MenuEinfuegen
		{
			get { return menuEinfuegen; }
		}

		private ToolStripMenuItem Item(string text, Keys shortcut, Action<VallaliaTextControl> action)
		{
			ToolStripMenuItem item = new ToolStripMenuItem(text);
			if (shortcut != Keys.None)
				item.ShortcutKeys = shortcut;
			item.Click += (s, e) =>
			{
				// Without an editor the commands do nothing.
				if (vallaliaTextControl != null)
					action(vallaliaTextControl);
			};
			return item;
		}
	}
}
