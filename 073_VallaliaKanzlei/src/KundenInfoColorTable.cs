using System.Drawing;

namespace Vallalia.Kanzlei
{
	/// <summary>Gibt die Farbtabelle für Kundeninfos an. Diese Klasse kann nicht vererbt werden.</summary>
	public static class KundenInfoColorTable
	{
		/// <summary>Die Standardfarbe für rote Kundeninfos.</summary>
		public static readonly Color Red = Color.FromArgb(255, 204, 204);
		/// <summary>Die Standardfarbe für grüne Kundeninfos.</summary>
		public static readonly Color Green = Color.FromArgb(204, 255, 204);
		/// <summary>Die Standardfarbe für gelbe Kundeninfos.</summary>
		public static readonly Color Yellow = Color.FromArgb(255, 255, 204);

		/// <summary>Gibt die zum angegebenen Farbindex zugeordnete Farbe aus der Kundeninfo-Farbtabelle zurück.</summary>
		/// <param name="colorIndex">Der Farbindex, für den die Farbe ausgegeben werden soll.</param>
		/// <returns>Die <see cref="Color"/> aus der Farbtabelle, die dem angegebenen Farbindex zugeordnet ist.
		/// Eine leere Farbe, falls der Farbindex nicht im Bereich von 1 bis 3 liegt.</returns>
		/// <remarks>Der Färbung erfolgt anhand<list type="bullet">
		/// <item>
		/// <description><see cref="Green"/> für den Farbindex 1</description>
		/// </item>
		/// <item>
		/// <description><see cref="Yellow"/> für den Farbindex 2</description>
		/// </item>
		/// <item>
		/// <description><see cref="Red"/> für den Farbindex 3</description>
		/// </item>
		/// </list></remarks>
		public static Color ColorFromDefinition(int colorIndex)
		{
			// Only the indices 1 to 3 map to a colour. Any other value, including 0 or a negative
			// number, yields Color.Empty, which callers can test with IsEmpty.
			switch (colorIndex)
			{
				case 1:
					return Green;
				case 2:
					return Yellow;
				case 3:
					return Red;
				default:
					return Color.Empty;
			}
		}
	}
}
