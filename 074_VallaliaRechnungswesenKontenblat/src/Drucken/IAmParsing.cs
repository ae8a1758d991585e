/*
 * Declares a parser that formats a variable for a given table cell or evaluates a predicate, both
 * reporting success and the resulting type.
 */
using System;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Drucken
{
    internal interface IAmParsing
    {
        bool Parse(string variable, string format, int rowIndex, int colIndex, out string formatted,
            out Type type, out bool noEscape);

        bool Parse(string predicate, out bool result, out Type type);
    }
}
