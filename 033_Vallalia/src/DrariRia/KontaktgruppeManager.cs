using System.Collections.Generic;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Kontaktgruppen (<see cref="Kontaktgruppe"/>).
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (KontaktgruppenImport).</remarks>
    public class KontaktgruppeManager : ManagerBase<Kontaktgruppe>
    {
        public KontaktgruppeManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KontaktgruppeManager(ManagerPool pool)
            : base(pool)
        {
        }

        public KontaktgruppeManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Alle Kontaktgruppen nach ihrer Id, auch gelöschte (die Aufrufer prüfen <c>Geloescht</c>).</summary>
        public Dictionary<long, Kontaktgruppe> Load()
        {
            return LoadWhere<Kontaktgruppe>(true, "TRUE");
        }

        /// <summary>Ob die Adressselektionen der Standardfirma schon in Kontaktgruppen übernommen sind (<see cref="KontaktgruppenImport"/>).</summary>
        public bool IsMigratedOnCurrentFirma()
        {
            return KontaktgruppenImport.StandardFirmaMigrated(Pool);
        }
    }
}
