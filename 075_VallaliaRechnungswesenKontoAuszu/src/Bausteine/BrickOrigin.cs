/*
 * Sources a text building block can come from; VariableTemplate stores one in its BrickOrigin
 * property.
 */
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Attributes;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine
{
    public enum BrickOrigin
    {
        Structure,
        Beleg,
        Kontoauszugmanager,
        Constant
    }
}
