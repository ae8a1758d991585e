using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Firmen (Laden und Speichern).
    /// </summary>
    public class FirmaManager : ManagerBase<Firma>
    {
        public FirmaManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Lädt alle Firmen; gelöschte nur mit <paramref name="mitGeloeschten"/> (die Liste der Firmen blendet sie selbst aus).
        /// </summary>
        public FirmaCollection LoadFirmen(bool mitGeloeschten)
        {
            Dictionary<long, Firma> firmen = LoadList(null);
            if (mitGeloeschten)
            {
                var ids = new List<long>();
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT id FROM " + TableName))
                {
                    while (reader.Read())
                        ids.Add(System.Convert.ToInt64(reader.GetValue(0)));
                }
                if (ids.Count > 0)
                    firmen = LoadList(ids);
            }
            return new FirmaCollection(firmen.Values.OrderBy(f => f.Id));
        }

        /// <summary>
        /// Lädt die Standardfreigaben der Firma: je nicht gelöschte Firma (auch sie selbst) einen Eintrag, die gespeicherte aktive
        /// Freigabe oder eine neue, inaktive.
        /// </summary>
        public void LoadStandardFirmafreigaben(Firma firma)
        {
            if (firma == null)
                throw new System.ArgumentNullException(nameof(firma));
            List<StandardFirmafreigabe> gespeichert = GetManager<StandardFirmafreigabeManager>().LoadFreigaben(firma.Id);
            var freigaben = new StandardFirmafreigaben(firma);
            foreach (Firma andere in LoadFirmen(false))
            {
                StandardFirmafreigabe freigabe = gespeichert.FirstOrDefault(f => f.FreizugebendeFirmaId == andere.Id);
                if (freigabe == null)
                {
                    freigabe = new StandardFirmafreigabe { FirmaId = firma.Id, FreizugebendeFirmaId = andere.Id, Aktiv = false };
                    freigabe.Changed = false;
                }
                freigaben.Add(freigabe);
            }
            firma.StandardFirmafreigaben = freigaben;
            firma.StandardFirmafreigabenLoaded = true;
        }

        /// <summary>
        /// Lädt den Fibu-Mandanten der Firma (nach <see cref="Firma.FibuMandantId"/>); ein schon geladener nur mit
        /// <paramref name="reload"/>. Gibt es den Mandanten nicht, bleibt die Id stehen und die Firma meldet ihn als ungültig.
        /// Der Änderungsstand der Firma bleibt.
        /// </summary>
        public void LoadFibuMandant(Firma firma, bool reload)
        {
            if (firma == null)
                throw new System.ArgumentNullException(nameof(firma));
            if (firma.FibuMandantLoaded && !reload)
                return;
            bool changed = firma.Changed;
            long mandantId = firma.FibuMandantId;
            Mandant mandant = mandantId > 0 ? GetManager<MandantManager>().LoadMandant<Mandant>(mandantId) : null;
            if (mandant != null)
                firma.FibuMandant = mandant;
            firma.FibuMandantLoaded = true;
            firma.Changed = changed;
        }

        /// <summary>
        /// Speichert die Firma (neu, geändert oder zum Löschen markiert).
        /// </summary>
        public void SaveFirma(Firma firma)
        {
            if (firma == null)
                throw new System.ArgumentNullException(nameof(firma));
            Save(firma);
        }
    }
}
