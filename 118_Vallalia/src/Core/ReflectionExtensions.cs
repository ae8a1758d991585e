/*
 * Finds public properties by exact name on a type, falling back to the interfaces it implements,
 * and resolves dotted paths into chains of properties. ResolvePathPropertyInfo looks up each
 * segment against the type of the previous property, and every lookup ends in
 * GetPropertyFromTypeAndPath. The remaining members list properties across a type and its
 * interfaces and pick a display label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Vallalia.Core
{
    public static class ReflectionExtensions
    {
        public static IEnumerable<PropertyInfo> ResolvePathPropertyInfo(this Type type, string path)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (path == null) throw new ArgumentNullException(nameof(path));
            var result = new List<PropertyInfo>();
            PropertyInfo propertyInfo = null;
            // Spaces are removed first, so "Address . City" resolves like "Address.City", giving
            // [the Address property, the City property of Address's type].
            foreach (var currentPath in path.Replace(" ", "").Split('.'))
            {
                // Later segments are resolved recursively against the previous property's type. An
                // unknown later segment makes the whole result empty.
                if (propertyInfo != null)
                {
                    // A single segment yields at most one property, which becomes the anchor for
                    // the next segment.
                    var next = ResolvePathPropertyInfo(propertyInfo.PropertyType, currentPath).ToList();
                    if (next.Count == 0) return Enumerable.Empty<PropertyInfo>();
                    foreach (var item in next)
                    {
                        result.Add(item);
                        propertyInfo = item;
                    }
                }
                else
                {
                    propertyInfo = type.GetPropertyInClassesOrInterfacesFromTypeAndPath(currentPath);
                    // An unknown first segment makes the whole result empty.
                    if (propertyInfo == null)
                    {
                        System.Diagnostics.Debug.WriteLine($"The parameter {type.Name} has no property", $"named {path} ");
                        return Enumerable.Empty<PropertyInfo>();
                    }

                    result.Add(propertyInfo);
                }
            }

            return result;
        }

        public static PropertyInfo GetPropertyInClassesOrInterfacesFromTypeAndPath(this Type type, string path)
        {
            // The type's own properties win, and interfaces are searched only on a miss. This
            // matters when type is itself an interface, because its GetProperties omits members of
            // the interfaces it extends. The result is null when nothing matches.
            var property = type.GetPropertyFromTypeAndPath(path);
            var interfaces = type.GetInterfaces().ToList();

            if (property != null)
                return property;

            foreach (var item in interfaces)
            {
                property = item.GetPropertyFromTypeAndPath(path);
                if (property != null)
                    return property;
            }

            return null;
        }

        public static PropertyInfo GetPropertyFromTypeAndPath(this Type type, string path)
        {
            // This binds to the instance method Type.GetProperties, which takes precedence over
            // the same-named extension below. The match is exact and case-sensitive, so dots are
            // not interpreted.
            return type.GetProperties()
                .FirstOrDefault(x =>
                    x.MemberType == MemberTypes.Property && x.Name == path);
        }

        /// <summary>
        /// Lazy, so nothing runs until enumeration. A class property that implements an interface
        /// member appears twice, once from the class and once from the interface.
        /// </summary>
        public static IEnumerable<PropertyInfo> GetPropertiesInClassesOrInterfaces(this Type type)
        {
            var propertiesFromCurrentType = type.GetProperties()
                .AsEnumerable();

            var interfaces = type.GetInterfaces().ToList();

            if (propertiesFromCurrentType != null)
            {
                foreach (var currentType in propertiesFromCurrentType)
                {
                    yield return currentType;
                }
            }
            

            foreach (var currentTypeInterface in interfaces)
            {
                propertiesFromCurrentType = currentTypeInterface.GetProperties();
                if (propertiesFromCurrentType != null)
                {
                    foreach (var currentType in propertiesFromCurrentType)
                    {
                        yield return currentType;
                    }
                }
                    
            }
        }

        /// <summary>
        /// Both this inner call and callers' type.GetProperties() bind to the instance method, so
        /// this extension runs only through a static call.
        /// </summary>
        public static IEnumerable<PropertyInfo> GetProperties(this Type type)
        {
            return type.GetProperties()
                .Where(x => x.MemberType == MemberTypes.Property);
        }

        public static string GetDisplayNameAttributeValue(this PropertyInfo propertyInfo)
        {
            var attributes = propertyInfo.GetCustomAttributes(false);

            var memberName = propertyInfo.Name;
            // Indexers get "[]" appended, e.g. the default indexer gives "Item[]".
            if (propertyInfo.GetIndexParameters().Any()) memberName += "[]";

            var displayNameAttribute =
                attributes.OfType<System.ComponentModel.DisplayNameAttribute>().SingleOrDefault();

            return displayNameAttribute != null ? displayNameAttribute.DisplayName : memberName;
        }
    }
}
