using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Manages the clients' powers of receipt (table <c>mandantempfangsvollmacht</c>): which natural person
    /// may receive tax notices for which kinds of tax. Caller: EmpfangsvollmachtenForm.
    /// </summary>
    public class MandantEmpfangsvollmachtManager : ManagerBase<MandantEmpfangsvollmacht>
    {
        public MandantEmpfangsvollmachtManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public MandantEmpfangsvollmachtManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Loads the client's (not deleted) powers of receipt with their persons into
        /// <see cref="Mandant.Empfangsvollmachten"/>.
        /// </summary>
        public void LoadEmpfangsvollmachten(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            Empfangsvollmachten liste = mandant.Empfangsvollmachten;
            liste.Clear();
            if (mandant.Id != 0)
            {
                List<MandantEmpfangsvollmacht> vollmachten = LoadWhere("mandantid = @mandantid", mandant.Id).Values.OrderBy(v => v.Id).ToList();
                Dictionary<long, Person> personen = GetManager<PersonManager>().LoadPersonen(vollmachten.Select(v => v.PersonId).Where(id => id > 0).Distinct(), false);
                foreach (MandantEmpfangsvollmacht vollmacht in vollmachten)
                {
                    vollmacht.Mandant = mandant;
                    if (personen.TryGetValue(vollmacht.PersonId, out Person person))
                        vollmacht.Person = person as NatuerlichePerson;
                    vollmacht.Changed = false;
                    liste.Add(new Empfangsvollmacht(mandant, vollmacht, liste));
                }
            }
            mandant.EmpfangsvollmachtenLoaded = true;
        }

        /// <summary>
        /// Saves the client's powers of receipt: new ones with a person are created, changed ones written, ones marked for
        /// deletion deleted. New ones without a person are not saved.
        /// </summary>
        public void SaveEmpfangsvollmachten(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            foreach (Empfangsvollmacht vollmacht in mandant.Empfangsvollmachten)
            {
                if (vollmacht.IsNew && vollmacht.Base.Person == null)
                    continue;
                Save(vollmacht.Base);
            }
        }
    }
}
