/*
 * Field attribute holding one help text; AllowMultiple lets a single field carry several, each a
 * separate attribute instance.
 */
using Vallalia.Common.OsTools.Annotations;
using System;

namespace Vallalia.Common.Ui.Attributes
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    [PublicAPI]
    public sealed class ShortHelpAttribute : Attribute
    {
        public string Helptext { get; }

        public ShortHelpAttribute(string helptext)
        {
            Helptext = helptext;
        }
    }
}
