using System;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Utilities
{
    /// <summary>
    /// Marks the key constant of a template predicate (a condition templates may test): its name and meaning.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class ParsingPrediacteAttribute : Attribute
    {
        public ParsingPrediacteAttribute(string friendlyName, string description)
        {
            FriendlyName = friendlyName;
            Description = description;
        }

        public string FriendlyName { get; }

        public string Description { get; }
    }
}
