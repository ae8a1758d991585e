/*
 * Replaces the C1Preview component's string resources with a resource set embedded in this
 * assembly.
 */
using System.Resources;

namespace Vallalia.Common
{
    public static class C1Localizer
    {
        public static void SetCustomStrings()
        {
            C1.Win.C1Preview.Strings.ResourceManager = new ResourceManager("Vallalia.ComponentOne.DE.C1.Win.C1Preview.2", typeof(C1Localizer).Assembly);
        }
    }
}
