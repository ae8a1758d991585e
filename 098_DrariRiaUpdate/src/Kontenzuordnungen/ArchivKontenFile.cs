using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using DrariRia.Update.UStVAKontenzuordnungen;
using Vallalia;
using Vallalia.IO;
using Vallalia.Rechnungswesen;
using Vallalia.Serialization;
using Vallalia.Steuern;

namespace DrariRia.Update.Kontenzuordnungen
{
    /// <summary>
    /// Die Datei der Archiv-Kontenzuordnungen der Steuerprogramme (kontenzuordnung.hbf). guess: no file shows its layout;
    /// it is read as its UStVA sibling (UStVAArchivKontenFile: header "KtoZos", LZMA, the zuordnungen with archive, year,
    /// program, key figure and account index numbers), and each zuordnung goes to the archive it names.
    /// </summary>
    public class ArchivKontenFile : VallaliaBinaryFile
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArchivKontenFile(string fileName, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
            : base(fileName, fileMode, fileAccess, fileShare)
        {
        }

        protected override string CustomHeaderData
        {
            get { return "KtoZos"; }
        }

        public override CompressionTypes CompressionType
        {
            get { return CompressionTypes.LZMAStream; }
        }

        public UStVAArchivKontoZuordnungen LoadArchivKontenZuordnungen()
        {
            using (Stream ctStream = GetContentStream(false))
            {
                return (UStVAArchivKontoZuordnungen)new BinaryFormatter { Binder = new AllowedTypesBinder() }.Deserialize(ctStream);
            }
        }

        /// <summary>
        /// Ersetzt die Archiv-Kontenzuordnungen der Programme und Archive, die die Datei enthält, durch die der Datei; Konten
        /// werden über ihre Indexnummer im vallalia-Archiv gefunden, unbekannte ausgelassen.
        /// </summary>
        public void ImportKontenzuordnungen(ManagerPool pool)
        {
            var zuordnungen = LoadArchivKontenZuordnungen().GetZuordnungen().ToList();
            var manager = pool.GetManager<KontenzuordnungNetManager>();
            using (var transaction = pool.Connection.StartTransaction())
            {
                Sachkonten konten = pool.GetManager<SachkontenManager>().LoadSachkontenArchiv(ArchivKennzeichnen.Vallalia);
                foreach (var bereich in zuordnungen.Select(z => new { z.Program, z.Archiv }).Distinct().ToList())
                {
                    foreach (KontenzuordnungNet alt in manager.LoadArchivKontenzuordnungen(new int[0], new[] { bereich.Program }, bereich.Archiv).Where(z => !z.Geloescht).ToList())
                        manager.RemoveExisting(alt);
                }
                foreach (UStVAArchivKontenZuordnungData data in zuordnungen)
                {
                    var zuordnung = new KontenzuordnungNet { Kennung = data.Kennziffer, ArchivKz = data.Archiv, Jahr = data.GueltigAbJahr, Program = data.Program };
                    foreach (string nummer in data.KontenIndexe)
                    {
                        Sachkonto konto = konten.FindKontoByIdxNr(nummer);
                        if (konto != null)
                            zuordnung.Konten.Add(new KontenzuordnungKonto { Konto = konto });
                    }
                    manager.Save(zuordnung);
                }
                if (transaction != null)
                    transaction.Commit();
            }
        }
    }
}
