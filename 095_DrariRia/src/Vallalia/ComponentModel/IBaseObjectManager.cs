#region Using Directives

using System;

#endregion

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Definiert den Vertrag zum Speichern eines bearbeiteten Objekts.
	/// </summary>
	internal interface IBaseObjectManager
	{
		/// <summary>
		/// Gibt an, ob das bearbeitete Objekt gespeichert werden kann, und liefert andernfalls den Grund.
		/// </summary>
		bool CanSave(BaseObject editedObject, out string whyNot);

		/// <summary>
		/// Speichert das bearbeitete Objekt und liefert im Fehlerfall die Ausnahme.
		/// </summary>
		bool Save(BaseObject editedObject, out Exception error);
	}
}
