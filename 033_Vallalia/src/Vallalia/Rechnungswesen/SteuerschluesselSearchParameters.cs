/*
 * Serializable set of optional search criteria for tax keys: id, number, name, a reference date
 * and an archive flag; every property is nullable, so any criterion can be left unset.
 */
using System;

namespace Vallalia.Rechnungswesen
{
    [Serializable()]
    public class SteuerschluesselSearchParameters
    {
        #region Datenbankfelder

        public long? Id
        {
            get;
            set;
        }

        public int? Nummer
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public DateTime? Stichtag
        {
            get;
            set;
        }

        public ArchivKennzeichnen? ArchivKz
        {
            get;
            set;
        }

        #endregion
    }
}
