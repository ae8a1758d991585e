/*
 * Resolves dotted property paths by reflection, both on types and on live objects.
 * ResolvePathPropertyInfo walks a path segment by segment on a type, looking each name up on the
 * class and then on its interfaces, and returns the chain of PropertyInfo objects.
 * GetSourceByReflection reads the object that owns the last segment. GetPropertyInfoByReflection
 * finds that segment's property on such an object, so together they give the owning object and the
 * final property of a path.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace Vallalia.Core.UI.Controls
{
    public static class ValidationReflectionExtensions
    {
        /// <summary>
        /// Spaces are stripped and the path is split on dots. The first segment is looked up on
        /// type, and every later one by a recursive call on the previous property's type. For "A.B"
        /// the result is [A, B]. If any segment is missing, the whole result is empty rather than
        /// partial.
        /// </summary>
        public static IEnumerable<PropertyInfo> ResolvePathPropertyInfo(this System.Type type, string path)
        {
            if (type == null) throw new System.ArgumentNullException("type");
            if (path == null) throw new System.ArgumentNullException("path");

            var props = new List<PropertyInfo>();
            PropertyInfo propertyInfo = null;

            var pathparts = path.Replace(" ", "").Split('.');
            foreach (var pathpart in pathparts)
            {
                if (propertyInfo != null)
                {
                    var subpropertys = ResolvePathPropertyInfo(propertyInfo.PropertyType, pathpart).ToList();
                    if (subpropertys.Count == 0) return Enumerable.Empty<PropertyInfo>();
                    foreach (var property in subpropertys)
                    {
                        props.Add(property);
                        propertyInfo = property;
                    }
                    continue;
                }

                propertyInfo = type.GetPropertyInClassesOrInterfacesFromTypeAndPath(pathpart);

                if (propertyInfo == null)
                {
                    Debug.WriteLine("The parameter " + type.Name + " has no property", "named " + path + " ");
                    return Enumerable.Empty<PropertyInfo>();
                }

                props.Add(propertyInfo);
            }

            return props;
        }

        private static object GetNestedPropertyValue(this object source, string path)
        {
            // A null value anywhere along the path ends the walk with null instead of throwing,
            // and so does a missing property.
            if (source == null) return source;

            if (string.IsNullOrEmpty(path)) throw new System.ArgumentNullException("path");

            if (path.Contains("."))
            {
                // Splits only at the first dot, so "A.B.C" reads A and then recurses on "B.C" with
                // A's value as the new source.
                var path_splits = path.Split(new[] { '.' }, 2);
                return GetNestedPropertyValue(
                    GetNestedPropertyValue(source, path_splits[0]),
                    path_splits[1]);
            }
                
            var prop = GetPropertyUnambiguous(source.GetType(), path, BindingFlags.Public | BindingFlags.Instance);
            return prop != null ? prop.GetValue(source, null) : null;
        }

        public static PropertyInfo GetPropertyUnambiguous(this System.Type type, string name, BindingFlags flags)
        {
            if (type == null) throw new System.ArgumentNullException("type");
            if (name == null) throw new System.ArgumentNullException("name");

            // DeclaredOnly limits each GetProperty call to a single type, so walking up BaseType
            // returns the most derived declaration first. A property hidden with new in a derived
            // class therefore never meets its base-class twin in one lookup, which can throw
            // AmbiguousMatchException.
            flags |= BindingFlags.DeclaredOnly;
            while (type != null)
            {
                var prop = type.GetProperty(name, flags);
                if (prop != null) return prop;
                type = type.BaseType;
            }
            return null;
        }

        public static object GetSourceByReflection(this object dataContext, string path)
        {
            if (dataContext != null)
            {
                string source;
                if (path.Contains("."))
                {
                    var pathparts = path.Replace(" ", "").Split('.').ToList();
                    // All segments but the last are kept: for "A.B.C" the value of A.B is
                    // returned, which is the object that holds C.
                    source = string.Join(".", pathparts.Take(pathparts.Count() - 1));
                }
                else
                {
                    source = path;
                }
                return dataContext.GetNestedPropertyValue(source);
            }
            else return null;
        }

        public static PropertyInfo GetPropertyInfoByReflection(this object source, string path)
        {
            if (string.IsNullOrEmpty(path)) throw new System.ArgumentNullException("path");

            if (source != null)
            {
                var pathparts = path.Replace(" ", "").Split('.').ToList();

                // Only the last segment is looked up, on the runtime type of source, and static
                // properties are included. Passing the object that GetSourceByReflection returns
                // for the same path yields the final property.
                return source.GetType().GetPropertyUnambiguous(pathparts.LastOrDefault(), BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
            }
            else return null;
        }


        internal static PropertyInfo GetPropertyInClassesOrInterfacesFromTypeAndPath(this System.Type type, string path)
        {
            var foundProperty = type.GetPropertyFromTypeAndPath(path);
            var interfacesFromCurrentType = type.GetInterfaces().ToList();

            if (foundProperty != null) return foundProperty;

            // Interfaces are searched because GetProperties on an interface type does not return
            // members inherited from its base interfaces. The class's own match wins, then the
            // first interface in GetInterfaces order that has the name.
            foreach (var typeInterface in interfacesFromCurrentType)
            {
                foundProperty = typeInterface.GetPropertyFromTypeAndPath(path);
                if (foundProperty != null) return foundProperty;
            }


            return null;
        }

        public static PropertyInfo GetPropertyFromTypeAndPath(this System.Type type, string path)
        {
            // Matches the exact, case-sensitive name among public properties. This call binds to
            // Type.GetProperties rather than the extension below, since instance methods take
            // precedence over extension methods.
            return type.GetProperties().Where(x => x.MemberType == MemberTypes.Property && x.Name == path).FirstOrDefault();
        }

        internal static IEnumerable<PropertyInfo> GetPropertiesInClassesOrInterfaces(this System.Type type)
        {
            var propertiesFromCurrentType = type.GetProperties().AsEnumerable();
            var interfacesFromCurrentType = type.GetInterfaces().ToList();

            // Yields lazily, class properties first and then each interface's. A public class
            // property that implements an interface property is yielded twice, once from each
            // declaring type.
            if (propertiesFromCurrentType != null) foreach (var item in propertiesFromCurrentType) yield return item;

            foreach (var typeInterface in interfacesFromCurrentType)
            {
                propertiesFromCurrentType = typeInterface.GetProperties();
                if (propertiesFromCurrentType != null) foreach (var item in propertiesFromCurrentType) yield return item;
            }
        }

        internal static IEnumerable<PropertyInfo> GetProperties(this System.Type type)
        {
            return type.GetProperties().Where(x => x.MemberType == MemberTypes.Property);
        }
    }
}
