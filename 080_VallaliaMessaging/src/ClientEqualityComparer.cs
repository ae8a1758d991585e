using System.Collections.Generic;

namespace Vallalia.Messaging
{
	/// <summary>
	/// Definiert die Methoden, die die Gleichheit von Objekten definieren.
	/// </summary>
	internal class ClientEqualityComparer : IEqualityComparer<IClientIdentity>
	{
		/// <summary>
		/// Gibt die eindeutige ID als Identifikationskriterium an.
		/// </summary>
		public static readonly ClientEqualityComparer Id = new ClientEqualityComparer(Mode.Id);

		/// <summary>
		/// Only the Id mode is exposed; with None, both Equals and GetHashCode throw
		/// NotSupportedException.
		/// </summary>
		private Mode mode;

		/// <summary>
		/// Gibt die Arten des Identifikationskriteriums an.
		/// </summary>
		private enum Mode
		{
			None,
			Id,
		}

		/// <summary>
		/// Initialisiert eine neue ClientEqualityComparer-Instanz.
		/// </summary>
		/// <param name="mode">Identifikationskriterium</param>
		private ClientEqualityComparer(Mode mode)
		{
			this.mode = mode;
		}

		/// <summary>
		/// Bestimmt, ob die angegebenen Objekte gleich sind.
		/// </summary>
		/// <returns>
		/// true, wenn die angegebenen Objekte gleich sind; ansonsten false.
		/// </returns>
		public bool Equals(IClientIdentity x, IClientIdentity y)
		{
			// Same reference, including both null, is equal without looking at the mode.
			if (x == y)
				return true;

			// At this point at most one is null, so this yields false.
			if (x == null || y == null)
				return x == y;

			if (this.mode == Mode.Id)
				return x.Id == y.Id;

			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Gibt einen Hashcode für das angegebene Objekt zurück.
		/// </summary>
		/// <returns>
		/// Ein Hashcode für das angegebene Objekt.
		/// </returns>
		int IEqualityComparer<IClientIdentity>.GetHashCode(IClientIdentity obj)
		{
			// Null hashes to 0, consistent with null only equalling null.
			if (obj == null)
				return 0;

			if (this.mode == Mode.Id)
				return obj.Id.GetHashCode();

			throw new System.NotSupportedException();
		}
	}
}
