using System;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Utilities
{
    /// <summary>
    /// Marks the key constant of a template value: its name in templates, what it is and how it is formatted.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class ParsingValueAttribute : Attribute
    {
        public ParsingValueAttribute(string friendlyName, string description, string formatDescription)
        {
            FriendlyName = friendlyName;
            Description = description;
            FormatDescription = formatDescription;
        }

        public string FriendlyName { get; }

        public string Description { get; }

        public string FormatDescription { get; }
    }
}
