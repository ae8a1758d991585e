/*
 * Keeps one shared, lazily created list of resource names that callers fill with SetResources and
 * query by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Core.UI
{
    public sealed class VallaliaCoreUiResources
    {
        private static readonly Lazy<VallaliaCoreUiResources> lazy = new Lazy<VallaliaCoreUiResources>(() => new VallaliaCoreUiResources());

        public static VallaliaCoreUiResources Instance
        {
            get { return lazy.Value; }
        }

        private IList<string> _resources = new List<string>();

        public bool HasResourcesLoaded => _resources != null && _resources.Any();

        public bool HasResource(string resourceName)
        {
            // Matches by substring, so a name counts as present when any stored entry contains it.
            return _resources != null && _resources.Any(x => x.Contains(resourceName));
        }

        public void SetResources(IList<string> resources)
        {
            // Null keeps the earlier list; otherwise the caller's list itself is kept, so later
            // edits to it show here.
            if (resources != null)
                _resources = resources;
        }
    }
}
