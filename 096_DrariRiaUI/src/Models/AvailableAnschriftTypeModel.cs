/*
 * Describes one address type that can still be added to a person, with its display name and an
 * optional icon glyph. The static factory subtracts the types already in use from the list for the
 * person kind.
 */
using System.Collections.Generic;
using System.Linq;
using Vallalia.Common.OsTools.Text;

namespace DrariRia.UI.Models
{
    public class AvailableAnschriftTypeModel
    {
        public AnschriftEditType Type { get; set; }

        public string Name => Type.GetEnumDescription();

        /// <summary>
        /// Returns a glyph code for five of the types and null for every other type, so callers
        /// must handle a missing icon.
        /// </summary>
        public char? Icon
        {
            get
            {
                switch (Type)
                {
                    case AnschriftEditType.Wohnanschrift: return '\xF015';
                    case AnschriftEditType.Unternehmensanschrift: return '\xF275';
                    case AnschriftEditType.Rechnungsanschrift: return '\xF0D6';
                    case AnschriftEditType.Lieferanschrift: return '\xF0D1';
                    case AnschriftEditType.Urlaubsanschrift: return '\xF072';
                }
                return null;
            }
        }

        /// <summary>
        /// A null existingTypes counts as empty. Except works on sets, so the result keeps the
        /// first-seen order of GetTypes and drops duplicates. For example, a natural person who
        /// already has Wohnanschrift gets the seven remaining types.
        /// </summary>
        public static IList<AvailableAnschriftTypeModel> GetAvailableAnschriftTypen<T>(IEnumerable<AnschriftEditType> existingTypes) where T : Person
        {
            return AnschriftEditTypeExtensions.GetTypes<T>()
                .Select(x => x.Key)
                .Except(existingTypes ?? Enumerable.Empty<AnschriftEditType>())
                .Select(x => new AvailableAnschriftTypeModel
                {
                    Type = x
                })
                .ToList();
        }
    }
}
