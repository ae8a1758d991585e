/*
 * Finds the most derived class that a set of objects shares, then fills a runtime-built List<T> of
 * that class by reflection.
 */
namespace Vallalia.Common.Ui.Utils.DragDrop2
{
    #region Using

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    #endregion
    public static class TypeUtilities
    {
        public static IEnumerable CreateDynamicallyTypedList(IEnumerable source)
        {
            // Array input is used as it is, and other sequences are read once so the type scan and
            // the fill see the same items.
            var elems = source as object[] ?? source.Cast<object>().ToArray();
            var commonType = GetCommonBaseClass(elems);

            var listType = typeof(List<>).MakeGenericType([commonType]);
            var addMethod = listType.GetMethod("Add");
            var ctor = listType.GetConstructor(Type.EmptyTypes);
            if (ctor == null)
            {
                return null;
            }

            var list = ctor.Invoke(null);
            foreach (var o in elems)
            {
                addMethod.Invoke(list, [o]);
            }

            return (IEnumerable)list;
        }

        public static Type GetCommonBaseClass(IEnumerable e)
        {
            return GetCommonBaseClass(e.Cast<object>().Select(o => o.GetType()).ToArray());
        }

        public static Type GetCommonBaseClass(Type[] types)
        {
            if (types.Length == 0)
            {
                return typeof(object);
            }

            var ret = types[0];

            // Only base classes are walked, not interfaces. For [string, object], object accepts
            // string, so ret becomes object. For [ArgumentException, InvalidOperationException],
            // neither accepts the other, so ret climbs to SystemException.
            for (var i = 1; i < types.Length; ++i)
            {
                if (types[i].IsAssignableFrom(ret))
                {
                    ret = types[i];
                }
                else
                {
                    while (ret != null && !ret.IsAssignableFrom(types[i]))
                    {
                        ret = ret.BaseType;
                    }
                }
            }

            return ret;
        }
    }
}
