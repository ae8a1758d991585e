namespace Vallalia.Common.Xlsx.Utils {
	/// <summary>
	/// Helpers for addressing worksheet cells.
	/// </summary>
	public static class MiscHelper {
		/// <summary>
		/// The A1-style name of a cell from zero-based row and column indexes: (0, 0) is "A1", (4, 27) is "AB5".
		/// </summary>
		public static string Cellname(int row, int column) {
			var name = string.Empty;
			for (var c = column + 1; c > 0; c = (c - 1) / 26) {
				name = (char)('A' + (c - 1) % 26) + name;
			}
			return name + (row + 1);
		}
	}
}
