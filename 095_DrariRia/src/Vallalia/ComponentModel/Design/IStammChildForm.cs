#region Using Directives

using System.Windows.Forms;

using Vallalia.ComponentModel.Design;

#endregion

namespace Vallalia.ComponentModel.Design
{
	/// <summary>
	/// Definiert den Vertrag zwischen der StammForm und der untergeordneten Form im TabPage.
	/// </summary>
	public interface IStammChildForm
	{
		/// <summary>
		/// Gibt einen Wert, der angibt, ob dieses Formular eine Toolstrip aufweist, zurück.
		/// </summary>
		bool HasToolStrip { get; }

		/// <summary>
		/// Gibt die Toolstrip der Form zurück.
		/// </summary>
		ToolStrip ToolStrip { get; }

		/// <summary>
		/// Lädt die Form neu.
		/// </summary>
		void Reload();
	}
}
