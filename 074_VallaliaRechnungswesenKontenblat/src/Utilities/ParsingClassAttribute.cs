using System;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Utilities
{
    /// <summary>
    /// Marks a class whose values and predicates print templates may use (the options' "Druck-Variablen" page lists them).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    internal sealed class ParsingClassAttribute : Attribute
    {
        public ParsingClassAttribute(string friendlyName, string description)
        {
            FriendlyName = friendlyName;
            Description = description;
        }

        public string FriendlyName { get; }

        public string Description { get; }
    }
}
