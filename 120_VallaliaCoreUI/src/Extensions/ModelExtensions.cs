/*
 * Walks an object graph depth-first through readable, non-indexed properties and through
 * collection elements. It calls an action on each reached object whose interfaces include one
 * named like TModel, doing children before parents. A shared visited list breaks cycles and stops
 * any object from being handled twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Vallalia.Core.UI.Extensions
{
    public static class ModelExtensions
    {
        public static void TraverseModel<TModel>(this TModel instance, Action<TModel> action, ref IList<object> listOfVisitedObjects) where TModel : class
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            if (listOfVisitedObjects == null)
                throw new ArgumentNullException(nameof(listOfVisitedObjects));

            // Reference comparison, so equal but distinct objects are each visited.
            if (instance == null || listOfVisitedObjects.Any(x => x == instance))
                return;

            var interfacesV1 = instance.GetType().GetInterfaces().ToList();

            // Marked before the interface check, so an object that does not match is recorded but
            // never gets the action.
            listOfVisitedObjects.Add(instance);


            // Compares simple interface names only, not full names.
            if (interfacesV1.All(x => x.Name != typeof(TModel).Name))
                return;

            var propertyInfo = instance.GetType().GetProperties().Where(x => x.CanRead && x.GetIndexParameters().Length == 0);

            foreach (var p in propertyInfo)
            {
                var interfaces = p.GetValue(instance)?.GetType().GetInterfaces().ToList();

                if (interfaces != null && interfaces.Any(x => x.Name == typeof(TModel).Name))
                    TraverseModel((TModel) p.GetValue(instance), action, ref listOfVisitedObjects);

                // A value also enumerated here if its type has an interface named exactly
                // IEnumerable, even when it matched above.
                if (interfaces == null || interfaces.All(x => x.Name != "IEnumerable"))
                {
                    continue;
                }

                var collection = (System.Collections.IEnumerable) p.GetValue(instance);

                if (collection == null)
                {
                    continue;
                }

                foreach (var v in collection)
                {
                    var types = v?.GetType().GetInterfaces().ToList();

                    if (types != null && types.Any(x => x.Name == typeof(TModel).Name))
                        TraverseModel((TModel) v, action, ref listOfVisitedObjects);
                }
            }

            // Runs last, after every nested object.
            action(instance);
        }
    }
}
