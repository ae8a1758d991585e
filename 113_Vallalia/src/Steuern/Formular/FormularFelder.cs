using System;
using System.Collections;

namespace Vallalia.Steuern.Formular
{
	/// <summary>
	/// Klasse FormularFelder
	/// </summary>
	public class FormularFelder : IEnumerable
	{
		/// <summary>
		/// Keyed by field ID, so there is at most one field per ID; enumeration follows Hashtable
		/// order, which is neither insertion order nor ID order.
		/// </summary>
		private readonly Hashtable table;

		/// <summary>
		/// Konstruktor
		/// </summary>
		public FormularFelder()
		{
			table = new Hashtable();
		}

		/// <summary>
		/// Feld hinzufügen
		/// </summary>
		/// <param name="feld">das hinzuzufügende Feld</param>
		public void Add(FormularFeld feld)
		{
			// Adding a field whose ID already exists replaces the earlier field, so the last one
			// added wins. A null field throws ArgumentException.
			if (feld != null)
			{
				if (table.ContainsKey(feld.ID))
				{
					table.Remove(feld.ID);
				}
				table.Add(feld.ID, feld);	
			}
			else
			{
				throw new ArgumentException("FormularFelder.Add:feld darf nicht NULL sein!", "feld");
			}
		}

		/// <summary>
		/// bestimmtes Feld zurückgeben
		/// </summary>
		/// <param name="feldId">ID des Feldes</param>
		public FormularFeld Item(int feldId)
		{
			// The Hashtable indexer returns null for an unknown ID, so callers get null here
			// rather than an exception; use Exist to check first.
			return (FormularFeld)table[feldId];
		}

		/// <summary>
		/// existiert das Feld mit der angegebenen ID?
		/// </summary>
		public bool Exist(int feldId)
		{
			return table.ContainsKey(feldId);
		}

		public int Count
		{
			get { return table.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return table.Values.GetEnumerator();
		}
	}
}
