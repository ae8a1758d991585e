using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Stamm.Kanzlei
{
	/// <summary>
	/// Umsetzung des GGW-Programms (Buch 2.06/607).
	/// </summary>
	[Serializable]
	[System.Diagnostics.DebuggerDisplay("{Id} - {Bezeichnung}")]
	public class GgwProgramm : IEnumerable<Gegenstandswert>
	{
		private int id;
		private string bezeichnung;
		/// <summary>
		/// Keyed by Gegenstandswert.Id, so an ID can appear only once per program.
		/// </summary>
		private readonly Dictionary<int, Gegenstandswert> gegenstandswerte;

		/// <summary>
		/// Erzeugt Programminstanz ohne Inhalt für neues Programm.
		/// </summary>
		/// <remarks>ID und Bezeichnung können später gefüllt werden.</remarks>
		public GgwProgramm()
		{
			this.gegenstandswerte = new Dictionary<int, Gegenstandswert>();
		}

		/// <summary>
		/// ID aus NNR.
		/// </summary>
		public GgwProgramm(int id, string bezeichnung) : this()
		{
			this.id = id;
			this.bezeichnung = bezeichnung;
		}

		/// <summary>
		/// Nummer des GgwProgramms, int, da ggf. nicht UInt im SQL-Server, UInt8 ist Byte in BL.
		/// </summary>
		public int Id { get { return this.id; } set { this.id = value; } }

		/// <summary>
		/// Bezeichung des Programms aus NNR.
		/// </summary>
		public string Bezeichnung { get { return this.bezeichnung; } set { this.bezeichnung = value; } }

		/// <summary>
		/// Fügt einen GGW zu diesem Programm hinzu.
		/// </summary>
		public void AddGegenstandswert(Gegenstandswert gegenstandswert)
		{
			if (gegenstandswert == null)
				throw new ArgumentNullException("gegenstandswert");

			// Throws ArgumentException when a value with the same Id is already present.
			this.gegenstandswerte.Add(gegenstandswert.Id, gegenstandswert);
		}

		/// <summary>
		/// Entfernt den GGW aus diesem Programm.
		/// </summary>
		public bool RemoveGegenstandswert(Gegenstandswert gegenstandswert)
		{
			if (gegenstandswert == null)
				throw new ArgumentNullException("gegenstandswert");

			// Removes by Id, so any instance with a matching Id removes the stored one.
			return this.gegenstandswerte.Remove(gegenstandswert.Id);
		}

		/// <summary>
		/// Versucht den GGW mit der angebenen ID aus diesem Programm zu holen.
		/// </summary>
		public bool TryGetGegenstandswert(int id, out Gegenstandswert gegenstandswert)
		{
			return this.gegenstandswerte.TryGetValue(id, out gegenstandswert);
		}

		/// <summary>
		/// Enumeriert über die im Programm enthaltenen GGW.
		/// </summary>
		public IEnumerator<Gegenstandswert> GetEnumerator()
		{
			// Order follows the dictionary and is not guaranteed to be insertion order.
			return this.gegenstandswerte.Values.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.gegenstandswerte.Values.GetEnumerator();
		}
	}
}
