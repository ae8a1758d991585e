using System;

namespace Vallalia.Kanzlei.Text
{
	/// <summary>
	/// Ereignisdaten, bevor ein Editor-Objekt angezeigt wird, damit der Anwender Einträge ändern kann. Dabei kann ein
	/// zuvor festgelegtes, eigenes Editor-Objekt eingebunden oder ein Standard-Objekt verwendet werden.
	/// </summary>
	public class BeforeBausteinEditableBaseShowedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Stays null unless a handler sets it; then the standard editor object is used.
		/// </summary>
		Vallalia.Beratung.Editable.BausteinEditableBase editableBaustein;
		Vallalia.Beratung.Bausteintext bausteinText;

		/// <summary>
		/// The text to be edited; fixed at construction and read-only for handlers.
		/// </summary>
		public BeforeBausteinEditableBaseShowedEventArgs(Vallalia.Beratung.Bausteintext typ)
		{
			this.bausteinText = typ;
		}

		public Vallalia.Beratung.Editable.BausteinEditableBase EditableBaustein
		{
			get { return editableBaustein; }
			set { editableBaustein = value; }
		}

		public Vallalia.Beratung.Bausteintext BausteinText
		{
			get { return bausteinText; }
		}
	}
}
