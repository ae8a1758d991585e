/*
 * A plain list of extension strings with no behaviour of its own.
 */
using System.Collections.Generic;

namespace Vallalia.TORDEREL.Documents
{
    public class ImportErweiterungen : List<string>
    {
        public ImportErweiterungen()
        {
        }
    }

}
