using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Vallalia.Common.Controls
{
	/// <summary>
	/// More informations see <see cref="System.Runtime.InteropServices.ComVisibleAttribute"/>.
	/// </summary>
	[ComVisible(true)]
	[Guid("C56D2B1B-E181-4EA5-8D2E-EEFE75EC1DAE")]
	public interface IComPreviewBox
	{
		/// <summary>
		/// Die Hintergrundfarbe des PreviewBox.
		/// </summary>
		[DispId(10)]
		[ComAliasName("stdole.OLE_COLOR")]
		int BackColor {
			
			// The OLE_COLOR alias gives COM clients a color type; on the managed side the value is
			// a plain int.
			[Description("Die Hintergrundfarbe des PreviewBox.")]
			get;

			[Description("Die Hintergrundfarbe des PreviewBox.")]
			set;
		}

		/// <summary>
		/// Gets or sets the border style of the view control.
		/// </summary>
		[DispId(20)]
		int BorderStyle
		{
			// BorderStyle crosses COM as a raw int, and this declaration restricts no values.
			[Description("Gets or sets the border style of the view control.")]
			get;
			[Description("Gets or sets the border style of the view control.")]
			set;
		}

		/// <summary>
		/// Der angezeigter Text, falls keine Vorschau angezeigt wird.
		/// </summary>
		[DispId(30)]
		string Text {

			[Description("Der angezeigter Text, falls keine Vorschau angezeigt wird.")]
			get;
			
			// Sets the fallback text. Clear with its default null argument shows the original
			// text, according to its description.
			[Description("Der angezeigter Text, falls keine Vorschau angezeigt wird.")]
			set;
		}

		/// <summary>
		/// Löscht die Vorschau und zeigt den angegebenen Text an. Wenn Text vbNullString ist, wird der ursprüngliche Text angezeigt.
		/// </summary>
		[DispId(40)]
		[Description("Löscht die Vorschau und zeigt den angegebenen Text an. Wenn Text vbNullString ist, wird der ursprüngliche Text angezeigt.")]
		void Clear(string Text = null);

		/// <summary>
		/// Erstellt die Vorschau der angegebenen Datei und zeigt diese an. Die Vorschau wird manchmal asynchron erstellt, manchmal synchron, je nach Dateityp.
		/// </summary>
		[DispId(50)]
		[Description("Erstellt die Vorschau der angegebenen Datei und zeigt diese an. Die Vorschau wird manchmal asynchron erstellt, manchmal synchron, je nach Dateityp.")]
		bool ShowPreview(string FileName);

		/// <summary>
		/// Gibt die verwendeten Ressourcen frei.
		/// </summary>
		[DispId(60)]
		[Description("Gibt die verwendeten Ressourcen frei.")]
		void Dispose();
	}
}
