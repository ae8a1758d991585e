using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Empfangsvollmachten der Mandanten (Tabelle <c>mandantempfangsvollmacht</c>): welche natürliche Person
    /// für welche Steuerarten Bescheide empfangen darf. Aufrufer: EmpfangsvollmachtenForm.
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
        /// Lädt die (nicht gelöschten) Empfangsvollmachten des Mandanten mit ihren Personen in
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
        /// Speichert die Empfangsvollmachten des Mandanten: neue mit Person werden angelegt, geänderte geschrieben, zum
        /// Löschen markierte gelöscht. Neue ohne Person werden nicht gespeichert.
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
