/*
 * Extension methods use reflection to find the enum member's field and read its marker attributes,
 * reporting whether the member is flagged as a fixed required field or as read-only.
 */
using System;
using System.Linq;
using vallalia.workflow3.ui.Models;
using Vallalia.Workflow;

namespace vallalia.workflow3.ui.Helpers
{
    public static class AttribUtil
    {
        public static bool IsFixesPflichtFeld(this Enum enumValue)
        {
            var attribs = enumValue.GetType().GetField(enumValue.ToString()).GetCustomAttributes(false);
            if (attribs.Length == 0)
                return false;
            // Only the first PflichtFeldAttribute counts; no matching attribute yields false.
            var att = attribs.OfType<PflichtFeldAttribute>().FirstOrDefault();
            return att?.IsPflicht ?? false;
        }

        public static bool IsReadOnlyFeld(this Enum enumValue)
        {
            var attribs = enumValue.GetType().GetField(enumValue.ToString()).GetCustomAttributes(false);
            if (attribs.Length == 0)
                return false;
            // As above, the first ReadOnlyFeldAttribute decides, and none means not read-only.
            var att = attribs.OfType<ReadOnlyFeldAttribute>().FirstOrDefault();
            return att?.IsReadOnly ?? false;
        }
    }
}
