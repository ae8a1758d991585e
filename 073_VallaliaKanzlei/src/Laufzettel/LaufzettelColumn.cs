/*
 * Column type for the slip's table, with no behaviour beyond TableColumn.
 */
using System;
using Vallalia.Data;

namespace Vallalia.Kanzlei.Laufzettel
{
    [Serializable]
    public class LaufzettelColumn : TableColumn
    {
        public LaufzettelColumn()
        {
        }
    }
}
