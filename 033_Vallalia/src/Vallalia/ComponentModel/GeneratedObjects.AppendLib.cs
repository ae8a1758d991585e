/*
 * Uses reflection to find, in the assembly that defines BaseObject, the public non-nested
 * subclasses marked with CompilerGeneratedAttribute, and reads their underscore-prefixed private
 * instance fields as ReflectedProperty entries. GetReflectionInfo searches every such type for
 * fields that point at a requested type or one of its ancestors below BaseObject, and caches the
 * result per type. GetBaseTypes walks a type's hierarchy upward and GetSubTypes walks it downward
 * to the leaf types. The two lazily built caches share the syncRoot lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.Reflection;
using System.Linq;
using System.Runtime.CompilerServices;
using Vallalia.Interfaces;

namespace Vallalia.ComponentModel
{  
	public static class BaseObjectReflector
	{
		/// <summary>
		/// Built once on first use and never rebuilt.
		/// </summary>
		private static List<Type> generatedTypes;
		private static readonly object syncRoot = new object();
		/// <summary>
		/// Maps a requested type to the fields in generated types that reference it; created lazily
		/// under the lock.
		/// </summary>
		private static Dictionary<Type, List<ReflectedProperty>> propertyCache;

		public static List<ReflectedProperty> GetReflectionInfo(Type objectType)
		{
			if (objectType == null) throw new ArgumentNullException("objectType");

			// The lock covers the whole scan, so callers asking about other types wait; the nested
			// lock in GetGeneratedObjectTypes succeeds because Monitor locks are reentrant.
			lock (syncRoot)
			{
				if (propertyCache == null)
					propertyCache = new Dictionary<Type, List<ReflectedProperty>>();

				if (propertyCache.TryGetValue(objectType, out List<ReflectedProperty> info))
				{
					return info;
				}
				info = new List<ReflectedProperty>();
				// The list is cached before it is filled, and the catch removes it again, so a
				// failed scan is not left behind as an empty or partial entry.
				propertyCache.Add(objectType, info);
				try
				{
				// The set holds the type itself plus its ancestors below BaseObject; GetBaseTypes
				// throws for BaseObject itself or an unrelated type, and the catch removes the
				// cache entry before rethrowing.
				HashSet<Type> baseTypes = GetBaseTypes(objectType, true).ToHashSet();
				foreach (Type generatedType in GetGeneratedObjectTypes())
				{
					FieldInfo[] fields = generatedType.GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
					foreach (FieldInfo field in fields)
					{
						if (field.Name.StartsWith("_"))
						{
							Type fieldType;
							if (typeof(IStichtagZuordnung).IsAssignableFrom(field.FieldType) || typeof(IStichtagZuordnungCollection).IsAssignableFrom(field.FieldType))
							{
								// For Zuordnung fields and collections, the first generic type
								// argument is taken as the referenced type instead of the field
								// type.
								fieldType = field.FieldType.GetGenericArguments()[0];
							}
							else
							{
								fieldType = field.FieldType;
							}
							// Fields typed as an ancestor also match: asking for C, where C
							// derives from B and B from BaseObject, collects fields of type C or
							// B.
							if (baseTypes.Contains(fieldType))
							{
								info.Add(new ReflectedProperty(field));

							}
						}
					}
				}
				}
				catch
				{
					propertyCache.Remove(objectType);
					throw;
				}
				// The cached list instance itself is returned, so all callers share it.
				return info;
			}
		}

		public static ReflectedProperty GetProperty(Type objectType, string propertyName)
		{
			if (objectType == null) throw new ArgumentNullException("objectType");
			if (string.IsNullOrEmpty(propertyName))
				throw new ArgumentException("'propertyName' cannot be null or empty.", "propertyName");
			// The first entry whose PropertyName is equal under a case-sensitive ordinal
			// comparison wins.
			ReflectedProperty match = GetReflectionInfo(objectType).FirstOrDefault(x => x.PropertyName == propertyName);
			if (match == null)
				throw new MissingMemberException(objectType.FullName, propertyName);

			return match;
		}

		public static IEnumerable<ReflectedProperty> GetBoReflectedProperties(Type objectType)
		{
			if (objectType == null) throw new ArgumentNullException("objectType");
			// Argument checks in these iterator methods run only when enumeration starts, not when
			// the method is called; a non-subclass gives an empty sequence.
			if (!objectType.IsSubclassOf(typeof(BaseObject)))
				yield break;

			// Base types are walked explicitly because GetFields does not return private fields
			// declared in a base class.
			foreach (FieldInfo field in GetAllFields(objectType))
			{
				if (field.Name[0].Equals('_'))
				{
					if (typeof(BaseObject).IsAssignableFrom(field.FieldType) || typeof(IStichtagZuordnungCollection).IsAssignableFrom(field.FieldType))
						yield return new ReflectedProperty(field);
				}
			}
		}

		public static IEnumerable<ReflectedProperty> GetZuordnungProperties(Type objectType)
		{
			if (objectType == null) throw new ArgumentNullException("objectType");


			// Unlike GetBoReflectedProperties, base classes are not walked here, so private fields
			// declared in a base class are left out.
			FieldInfo[] fields = objectType.GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
			foreach (FieldInfo field in fields)
			{
				if (field.Name.StartsWith("_"))
				{
					// A field type that implements both interfaces is yielded twice, once for each
					// check.
					if (typeof(IStichtagZuordnung).IsAssignableFrom(field.FieldType))
						yield return new ReflectedProperty(field);
                    if (typeof(IStichtagZuordnungCollection).IsAssignableFrom(field.FieldType))
                        yield return new ReflectedProperty(field);
                }
			}
		}

		public static IEnumerable<Type> GetGeneratedObjectTypes()
		{
			// Double-checked locking: the field is assigned only after the list is complete, so
			// readers outside the lock never see a partial list.
			if (generatedTypes == null)
			{
				lock (syncRoot)
				{
					if (generatedTypes == null)
					{
						List<Type> types = new List<Type>();
						Type objType = typeof(BaseObject);
						Type[] allTypes = objType.Assembly.GetTypes();
						foreach (Type type in allTypes)
						{
							if (!type.IsPublic) continue;
							if (type.IsInterface) continue;
							if (type.IsGenericType) continue;
							if (type.IsEnum) continue;
							if (type.IsNested) continue;
							if (type.IsSubclassOf(objType) && IsCompilerGenerated(type))
								types.Add(type);
						}
						generatedTypes = types;
					}
				}
			}
			foreach (Type t in generatedTypes)
			{
				yield return t;
			}
		}

		private static bool IsCompilerGenerated(Type type)
		{
			// The inherit flag is false, so the attribute must sit on the type itself.
			return type.GetCustomAttributes(typeof(CompilerGeneratedAttribute), false).Length > 0;
		}

		private static IEnumerable<FieldInfo> GetAllFields(Type objectType)
		{
			IEnumerable<Type> baseTypes = GetBaseTypes(objectType, true);
			foreach (Type baseType in baseTypes)
			{
				foreach (FieldInfo fi in baseType.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
				{
					yield return fi;
				}
			}
		}

		public static IEnumerable<Type> GetBaseTypes(Type objectType, bool includeOwn)
		{
			if (objectType == null) throw new ArgumentNullException("objectType");
			Type bot = typeof(BaseObject);
			// BaseObject itself is rejected, and the loop below stops on reaching it, so
			// BaseObject is never yielded; the order is the type itself first, then each ancestor
			// upward.
			if (!bot.IsAssignableFrom(objectType) || objectType == bot)
				throw new ArgumentException(objectType.AssemblyQualifiedName + " is keine Subklasse von " + bot.FullName + ".", "objectType");

			if (includeOwn)
				yield return objectType;
			for (Type t = objectType.BaseType; t != bot; t = t.BaseType)
			{
				yield return t;
			}
		}

		public static IEnumerable<Type> GetSubTypes(Type objectType)
		{
			if (objectType == null) throw new ArgumentNullException("objectType");
			Type bot = typeof(BaseObject);
			if (!bot.IsAssignableFrom(objectType) || objectType == bot)
				throw new ArgumentException(objectType.AssemblyQualifiedName + " is keine Subklasse von " + bot.FullName + ".", "objectType");

			// Only leaf descendants are returned. If B and C derive from A and D derives from B,
			// GetSubTypes(A) yields D and C, skipping B. The type itself is never yielded.
			foreach (Type type in GetSubTypes(GetGeneratedObjectTypes(), objectType))
			{
				yield return type;
			}
		}

		private static IEnumerable<Type> GetSubTypes(IEnumerable<Type> generatedTypes, Type objectType)
		{
			// The parameter hides the static field; the recursion filters the same snapshot for
			// direct subclasses at each level.
			IEnumerable<Type> isSubType = generatedTypes.Where((Type x) => x.BaseType == objectType);
			foreach (Type subType in isSubType)
			{
				// Tracks whether the subtype had descendants, so only types without generated
				// children are yielded.
				bool isParent = false;
				foreach (Type t in GetSubTypes(generatedTypes, subType))
				{
					isParent = true;
					yield return t;
				}
				if (!isParent)
					yield return subType;
			}
		}
	}
}
