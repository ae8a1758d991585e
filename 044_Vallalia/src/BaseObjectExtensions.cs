/*
 * Copies values from a returned object back into the matching source object, either for one pair
 * or for two lists paired by index. By default only the identity, audit and deletion fields plus
 * Changed are copied; with allProperties every public readable and writable property is copied by
 * name through reflection.
 */
namespace Vallalia
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;

	public static class BaseObjectExtensions
	{
		/// <summary>
		/// Pairs elements by position, so result[0] merges into source[0]; a null result list
		/// leaves source untouched, and lists of different length throw before anything is merged.
		/// </summary>
		public static void Merge<T>(this IList<T> source, IList<T> result, Boolean allProperties = false)
			where T : BaseObject
		{
			if (source == null) throw new ArgumentNullException(nameof(source));
			if (result == null) return;
			if (result.Count != source.Count) throw new ArgumentException("Eingabe und Ausgabe bei Serveraufruf unterschiedlich große Mengen");
			for (Int32 i = 0; i < result.Count; i++)
			{
				source[i].Merge(result[i], allProperties);
			}
		}

		public static void Merge<T>(this T source, T result, Boolean allProperties = false)
			where T : BaseObject
		{
			if (source == null) throw new ArgumentNullException(nameof(source));
			if (result == null) return;
			if (result.GetType() != source.GetType()) throw new ArgumentException("Eingabe und Ausgabe bei Serveraufruf unterschiedliche Typen");
			if (allProperties)
			{
				var properties = result.GetType().GetProperties(BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public);
				var setters = source.GetType().GetProperties(BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.Public);
				foreach (var property in properties.Where(p => p.CanWrite && p.CanRead))
				{
					var setter = setters.FirstOrDefault(x => x.Name == property.Name);
					setter?.SetValue(source, property.GetValue(result));
				}
				// Assigned after the property loop, so Changed ends up equal to result.Changed
				// whatever the setters did to it.
				source.Changed = result.Changed;
			}
			else
			{
				source.Id = result.Id;
				source.ErstelltVon = result.ErstelltVon;
				source.ErstelltAm = result.ErstelltAm;
				source.GeaendertVon = result.GeaendertVon;
				source.GeaendertAm = result.GeaendertAm;
				source.Geloescht = result.Geloescht;
				source.Changed = result.Changed;
			}
		}
	}
}
