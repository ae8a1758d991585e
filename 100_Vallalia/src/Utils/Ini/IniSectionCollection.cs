/*
 * Keeps IniSection objects in an OrderedList keyed by section name. Callers can read a section by
 * position or by name, count, copy or enumerate the sections, and use the list's synchronization
 * members. Add and Remove are the only members that change the list.
 */
using System;
using System.Collections;

namespace Vallalia.Utils.Ini
{
	public class IniSectionCollection : ICollection
	{
		private OrderedList list 
			= new OrderedList();

		public IniSection this[int index]
		{
			get
			{
				return (IniSection) list[index];
			}
		}

		public IniSection this[string configName]
		{
			get
			{
				return (IniSection) list[configName];
			}
		}

		public int Count
		{
			get
			{
				return list.Count;
			}
		}

		public object SyncRoot
		{
			get
			{
				return list.SyncRoot;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return list.IsSynchronized;
			}
		}

		public void Add(IniSection section)
		{
			if (list.Contains(section)) 
			{
				throw new ArgumentException("IniSection already exists");
			}

			// The section is stored under section.Name. The string indexer, Remove and Contains
			// look entries up by that key.
			list.Add(section.Name, section);
		}

		public void Remove(string config)
		{
			list.Remove(config);
		}

		public void CopyTo(Array array, int index)
		{
			list.CopyTo(array, index);
		}
		
		public void CopyTo(IniSection[] array, int index)
		{
			((ICollection) list).CopyTo(array, index);
		}

		/// <summary>
		/// Ermittelt, ob die <see cref="IniSectionCollection" /> einen Abschnitt
		/// mit dem angegebenen Namen enthält.
		/// </summary>
		/// <param name="configName">Der Abschnittsname.</param>
		/// <returns>true, falls die Abschnittsname gefunden wurde; andernfalls false.</returns>
		public bool Contains(string configName)
		{
			return list.Contains(configName);
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}
}
