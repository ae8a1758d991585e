/*
 * Action for a Solmerex posting: none, new, update, delete or error.
 */
using System;

namespace Vallalia.Rechnungswesen.Kostenstellen
{
    [Serializable]
    public enum SolmerexBuchungBildungActions
    {
        None = 0,
        New = 1,
        Update = 2,
        Delete = 3,
        Error = 4
    }
}
