namespace Vallalia.Kanzlei.Text
{
	/// <summary>
	/// Datenklasse zur Übergabe von Bausteinen, welche per Drag&amp;Drop gezogen werden
	/// </summary>
	internal class DragDropItem
	{
		/// <summary>
		/// Carries a single block through a drag operation, so the drop target gets the dragged
		/// block itself.
		/// </summary>
		private Vallalia.Beratung.BausteinKuerzelBase item;


		public DragDropItem(Vallalia.Beratung.BausteinKuerzelBase item)
		{
			this.item = item;
		}


		public Vallalia.Beratung.BausteinKuerzelBase Item
		{
			get { return item; }
		}
	}
}
