/*
 * Tells whether a client is a person, a company or a sole proprietorship; Person is 0 and
 * therefore the default.
 */
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Angabe Mandant Typ
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum MandantTyp
    {
        Person,
        Unternehmen,
        Einzelunternehmen
    }
}
