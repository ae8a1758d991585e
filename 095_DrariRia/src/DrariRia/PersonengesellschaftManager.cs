using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Personengesellschaften (Tabelle <c>person</c> wie die übrigen Personen), für die Personenliste
    /// (PersonListForm: laden zum Stichtag, löschen).
    /// </summary>
    public class PersonengesellschaftManager : PersonManager
    {
        public PersonengesellschaftManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public PersonengesellschaftManager(ManagerPool pool)
            : base(pool)
        {
        }

        public PersonengesellschaftManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
