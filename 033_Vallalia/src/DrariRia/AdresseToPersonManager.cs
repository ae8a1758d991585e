using System;
using System.Collections.Generic;
using Vallalia;
using System.Linq;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Verknüpfungen der importierten Adresscodes mit den Personen (Tabelle <c>adressetoperson</c>).
    /// </summary>
    public class AdresseToPersonManager : ManagerBase<AdresseToPerson>
    {
        public AdresseToPersonManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AdresseToPersonManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AdresseToPersonManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Die (nicht gelöschte) Verknüpfung der Person; <c>null</c>, wenn es keine gibt.
        /// </summary>
        public AdresseToPerson FindPersonId(long personId)
        {
            return FindPersonId(personId, false);
        }

        /// <summary>
        /// Die Verknüpfung der Person, gelöschte nur mit <paramref name="mitGeloeschten"/>; <c>null</c>, wenn es keine gibt.
        /// </summary>
        public AdresseToPerson FindPersonId(long personId, bool mitGeloeschten)
        {
            return LoadWhere<AdresseToPerson>(mitGeloeschten, "personid = @personid", personId).Values.OrderBy(a => a.Id).FirstOrDefault();
        }

        /// <summary>
        /// Die (nicht gelöschte) Verknüpfung mit dem Adresscode; <c>null</c>, wenn der Code noch nicht importiert wurde.
        /// </summary>
        public AdresseToPerson FindAdresscode(string adresscode)
        {
            return LoadWhere("adresscode = @adresscode", adresscode).Values.OrderBy(a => a.Id).FirstOrDefault();
        }

        /// <summary>
        /// Die (nicht gelöschten) Verknüpfungen, die aus der Firma importiert wurden.
        /// </summary>
        public IEnumerable<AdresseToPerson> Load(long importFirmaId)
        {
            return LoadWhere("importfirmaid = @importfirmaid", importFirmaId).Values.OrderBy(a => a.Id).ToList();
        }

        /// <summary>
        /// Die (nicht gelöschte) Verknüpfung des Adresscodes aus der Firma; <c>null</c>, wenn es keine gibt.
        /// </summary>
        public AdresseToPerson Load(string adresscode, long importFirmaId)
        {
            return LoadWhere("adresscode = @adresscode AND importfirmaid = @importfirmaid", adresscode, importFirmaId).Values.OrderBy(a => a.Id).FirstOrDefault();
        }

        /// <summary>
        /// Ob ein anderer (nicht gelöschter) Datensatz als der mit <paramref name="eigeneId"/> den Adresscode in der Standardfirma
        /// verwendet.
        /// </summary>
        public bool AdresscodeExistsInStandardFirma(string adresscode, long eigeneId)
        {
            return LoadWhere("adresscode = @adresscode AND importfirmaid = @importfirmaid AND id <> @id", adresscode, Pool.StandardFirmaId, eigeneId).Count > 0;
        }

        /// <summary>Lädt die Person der Verknüpfung; ist sie schon geladen, nur mit <paramref name="reload"/> erneut.</summary>
        public void LoadPerson(AdresseToPerson adresseToPerson, bool reload)
        {
            if (adresseToPerson == null)
                throw new ArgumentNullException(nameof(adresseToPerson));
            if (adresseToPerson.PersonLoaded && !reload)
                return;
            bool changed = adresseToPerson.Changed;
            adresseToPerson.Person = adresseToPerson.PersonId == 0 ? null : GetManager<PersonManager>().LoadPerson(adresseToPerson.PersonId);
            adresseToPerson.PersonLoaded = true;
            adresseToPerson.Changed = changed;
        }

        /// <summary>Löscht die Verknüpfung mit der Id endgültig (nicht nur als gelöscht markiert).</summary>
        public void RemoveForever(long id)
        {
            VallaliaDataConnector.ExecuteNonQuery(Connection, "DELETE FROM " + TableName + " WHERE id = @id", id);
        }
    }
}
