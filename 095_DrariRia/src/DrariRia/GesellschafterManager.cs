using System;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Gesellschafter der Mandanten (Tabelle <c>gesellschafterbase</c>); ihre Beteiligung am Mandanten
    /// ist eine datierte Zuordnung des Mandanten (siehe <see cref="MandantManager.LoadGesellschafter"/>).
    /// </summary>
    public class GesellschafterManager : ManagerBase<GesellschafterBase>
    {
        public GesellschafterManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public GesellschafterManager(ManagerPool pool)
            : base(pool)
        {
        }

        public GesellschafterManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Legt einen neuen (noch nicht gespeicherten) Gesellschafter des Mandanten an, mit der nächsten Nummer nach der
        /// höchsten seiner Gesellschafter (auch der gelöschten).
        /// </summary>
        public Gesellschafter CreateNewGesellschafter(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            if (!mandant.GesellschafterLoaded)
                GetManager<MandantManager>().LoadGesellschafter(mandant);
            int nummer = 0;
            foreach (StichtagZuordnung<GesellschafterBase> zuordnung in mandant.Gesellschafter)
            {
                if (zuordnung.Eigenschaft != null && zuordnung.Eigenschaft.Nummer > nummer)
                    nummer = zuordnung.Eigenschaft.Nummer;
            }
            return new Gesellschafter(mandant, nummer + 1);
        }

        /// <summary>
        /// Creates and saves the balance-sheet client (Sonder-, Ergänzungs- or Negativbilanz) of the partner: a new client with
        /// the next free number and the fiscal years of <paramref name="mandant"/> (begin and end only, no bookings); it is set
        /// on the partner as the client of that kind (caller: EditMandantControl, when the kind's box is first checked).
        /// // guess: the number (highest + 1), the name and that only the years' dates are taken over
        /// </summary>
        public Mandant CreateNewBilanzMandant(Bilanzart bilanz, Mandant mandant, Gesellschafter gesellschafter)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            if (gesellschafter == null)
                throw new ArgumentNullException(nameof(gesellschafter));
            string art;
            switch (bilanz)
            {
                case Bilanzart.Sonderbilanz: art = "Sonderbilanz"; break;
                case Bilanzart.Ergaenzungsbilanz: art = "Ergänzungsbilanz"; break;
                case Bilanzart.Negativbilanz: art = "Negative Ergänzungsbilanz"; break;
                default: throw new ArgumentOutOfRangeException(nameof(bilanz));
            }
            MandantManager mandantManager = GetManager<MandantManager>();
            if (!mandant.WirtschaftsjahreLoaded)
                mandantManager.LoadWirtschaftsjahre(mandant);
            string name = gesellschafter.Person != null ? gesellschafter.Person.GetFullName() : gesellschafter.Nummer.ToString();
            var neu = new Mandant
            {
                Nummer = (int)Connection.ExecuteScalarLong("SELECT COALESCE(MAX(nummer), 0) FROM mandant") + 1,
                Bezeichnung = art + " " + name + " (" + mandant.Bezeichnung + ")",
            };
            foreach (Wirtschaftsjahr wj in mandant.Wirtschaftsjahre.Where(w => !w.Geloescht).OrderBy(w => w.Beginndatum))
                neu.Wirtschaftsjahre.Add(new Wirtschaftsjahr { Beginndatum = wj.Beginndatum, Endedatum = wj.Endedatum });
            neu.WirtschaftsjahreLoaded = true;
            mandantManager.SaveMandant(neu);
            switch (bilanz)
            {
                case Bilanzart.Sonderbilanz: gesellschafter.MandantSonderbilanz = neu; break;
                case Bilanzart.Ergaenzungsbilanz: gesellschafter.MandantErgaenzungsbilanz = neu; break;
                default: gesellschafter.MandantNegativbilanz = neu; break;
            }
            return neu;
        }

        /// <summary>
        /// Lädt die Person des Gesellschafters mit ihren Daten; ist sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadPerson(GesellschafterBase gesellschafter, bool reload)
        {
            if (gesellschafter == null)
                throw new ArgumentNullException(nameof(gesellschafter));
            if (gesellschafter.PersonLoaded && !reload && (gesellschafter.Person != null || gesellschafter.PersonId == 0))
                return;
            Person person = gesellschafter.PersonId == 0 ? null : GetManager<PersonManager>().LoadPerson(gesellschafter.PersonId);
            gesellschafter.SetPerson(person, true);
            gesellschafter.PersonLoaded = true;
        }

        /// <summary>
        /// Lädt die Konten (Zuordnungen zu Sachkonten je Kontoart) des Gesellschafters; sind sie schon geladen, nur mit
        /// <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadGesellschafterKonten(GesellschafterBase gesellschafter, bool reload = false)
        {
            if (gesellschafter == null)
                throw new ArgumentNullException(nameof(gesellschafter));
            if (gesellschafter.KontenLoaded && !reload)
                return;
            gesellschafter.Konten.Clear();
            if (gesellschafter.Id != 0)
            {
                var konten = GetManager<GesellschafterKontoManager>().LoadByGesellschafter(gesellschafter.Id).ToList();
                // The accounts are shown by their numbers, so the Sachkonten come along.
                var sachkontenManager = GetManager<Vallalia.Rechnungswesen.SachkontenManager>();
                var sachkonten = sachkontenManager.LoadSachkonten(konten.Select(k => k.SachkontoId).Where(id => id != 0).Distinct());
                sachkontenManager.LoadKontenzuordnungen(sachkonten.Values);
                foreach (GesellschafterKonto konto in konten)
                {
                    konto.Gesellschafter = gesellschafter;
                    if (sachkonten.TryGetValue(konto.SachkontoId, out var sachkonto))
                    {
                        konto.Sachkonto = sachkonto;
                        konto.SachkontoLoaded = true;
                    }
                    konto.Changed = false;
                    gesellschafter.Konten.Add(konto);
                }
            }
            gesellschafter.KontenLoaded = true;
        }

        /// <summary>
        /// Lädt die Konten der Gesellschafter (siehe <see cref="LoadGesellschafterKonten(GesellschafterBase, bool)"/>).
        /// </summary>
        public void LoadGesellschafterKonten(System.Collections.Generic.IEnumerable<GesellschafterBase> gesellschafter, bool reload)
        {
            if (gesellschafter == null)
                throw new ArgumentNullException(nameof(gesellschafter));
            foreach (GesellschafterBase g in gesellschafter)
                LoadGesellschafterKonten(g, reload);
        }

        /// <summary>
        /// Speichert die Konten eines Gesellschafters, wie sie in der Liste stehen: neue, geänderte und zum Löschen markierte
        /// (Aufrufer: 087 GewManager, KKEManager).
        /// </summary>
        public void SaveGesellschafterKonten(System.Collections.Generic.IEnumerable<GesellschafterKonto> konten)
        {
            if (konten == null)
                throw new ArgumentNullException(nameof(konten));
            GetManager<GesellschafterKontoManager>().Save(konten);
        }

        private sealed class GesellschafterKontoManager : ManagerBase<GesellschafterKonto>
        {
            public GesellschafterKontoManager(ManagerPool pool)
                : base(pool)
            {
            }

            internal System.Collections.Generic.IEnumerable<GesellschafterKonto> LoadByGesellschafter(long gesellschafterId)
            {
                return LoadWhere("gesellschafterid = @gesellschafterid", gesellschafterId).Values.OrderBy(k => k.Id);
            }
        }
    }
}
