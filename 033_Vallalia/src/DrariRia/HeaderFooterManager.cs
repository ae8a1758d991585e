using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Kopf- und Fußzeilen (Tabelle headerfooterbase) mit ihren Sprachangaben
    /// (<see cref="HeaderFooterLanguageManager"/>).
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (077 HeaderFooterForm/HeaderFooterEditorForm, 025 ReportManager,
    /// 098 HeaderFooterExporter).</remarks>
    public class HeaderFooterManager : ManagerBase<HeaderFooter>
    {
        public HeaderFooterManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public HeaderFooterManager(ManagerPool pool)
            : base(pool)
        {
        }

        public HeaderFooterManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Die Kopf-/Fußzeile mit der Id (ohne Sprachangaben); <c>null</c>, wenn es sie nicht gibt.</summary>
        public HeaderFooter LoadHeaderFooter(long id)
        {
            return LoadList(new[] { id }).TryGetValue(id, out HeaderFooter headerFooter) ? headerFooter : null;
        }

        /// <summary>Alle Kopf- und Fußzeilen mit dem Archivkennzeichen (ohne Sprachangaben), nach Id.</summary>
        public Dictionary<long, HeaderFooter> LoadHeaderFooter(ArchivKennzeichnen archivKz)
        {
            return LoadWhere("archivkz = @ArchivKz", archivKz);
        }

        /// <summary>
        /// Id und Bezeichnung der Kopfzeilen mit dem Archivkennzeichen, die für eines der <paramref name="programms"/> gelten;
        /// <see cref="HeaderFooterProgramms.None"/> heißt ohne Filter.
        /// </summary>
        public Dictionary<long, string> LoadSimpleHeader(ArchivKennzeichnen archivKz, HeaderFooterProgramms programms)
        {
            return LoadSimple(archivKz, programms, false);
        }

        /// <summary>Wie <see cref="LoadSimpleHeader"/> für die Fußzeilen.</summary>
        public Dictionary<long, string> LoadSimpleFooter(ArchivKennzeichnen archivKz, HeaderFooterProgramms programms)
        {
            return LoadSimple(archivKz, programms, true);
        }

        private Dictionary<long, string> LoadSimple(ArchivKennzeichnen archivKz, HeaderFooterProgramms programms, bool isFooter)
        {
            return LoadWhere("archivkz = @ArchivKz AND isfooter = @IsFooter", archivKz, isFooter).Values
                .Where(hf => programms == HeaderFooterProgramms.None || (hf.Programms & programms) != 0)
                .ToDictionary(hf => hf.Id, hf => hf.Bezeichnung);
        }

        /// <summary>Lädt die Sprachangaben der Kopf-/Fußzeilen; schon geladene nur mit <paramref name="reload"/> erneut.</summary>
        public void LoadHeaderFooterLanguages(IEnumerable<HeaderFooter> headerFooters, bool reload)
        {
            List<HeaderFooter> list = headerFooters.Where(hf => hf != null && (reload || !hf.LanguagesLoaded)).ToList();
            if (list.Count == 0)
                return;
            ILookup<long, HeaderFooterLanguage> languages = GetManager<HeaderFooterLanguageManager>().LoadByHeaderFooter(list.Select(hf => hf.Id))
                .ToLookup(l => l.HeaderFooterId);
            foreach (HeaderFooter headerFooter in list)
            {
                bool changed = headerFooter.Changed;
#pragma warning disable CS0618 // zum Laden aus der Datenbank gedacht
                headerFooter.SetAllLanguages(languages[headerFooter.Id]);
#pragma warning restore CS0618
                headerFooter.LanguagesLoaded = true;
                headerFooter.Changed = changed;
            }
        }

        /// <summary>
        /// Speichert die Kopf-/Fußzeile und ihre Sprachangaben; sind die Sprachangaben geladen, werden gespeicherte, die sie
        /// nicht mehr hat, gelöscht.
        /// </summary>
        public void SaveHeaderFooter(HeaderFooter headerFooter)
        {
            if (headerFooter == null)
                throw new ArgumentNullException(nameof(headerFooter));
            Save(headerFooter);
            var languageManager = GetManager<HeaderFooterLanguageManager>();
            List<HeaderFooterLanguage> languages = headerFooter.GetAllLanguages().ToList();
            foreach (HeaderFooterLanguage language in languages)
            {
                language.HeaderFooter = headerFooter;
                languageManager.Save(language);
            }
            // Nicht geladene Sprachangaben sind nicht entfernt worden, sondern nur nicht gelesen.
            if (!headerFooter.LanguagesLoaded)
                return;
            foreach (HeaderFooterLanguage stored in languageManager.LoadByHeaderFooter(new[] { headerFooter.Id }))
            {
                if (!languages.Any(l => l.Id == stored.Id))
                    languageManager.RemoveExisting(stored.Id);
            }
        }

        /// <summary>Löscht die Kopf-/Fußzeile mit ihren Sprachangaben.</summary>
        public void RemoveHeaderFooter(HeaderFooter headerFooter)
        {
            if (headerFooter == null)
                throw new ArgumentNullException(nameof(headerFooter));
            var languageManager = GetManager<HeaderFooterLanguageManager>();
            foreach (HeaderFooterLanguage language in languageManager.LoadByHeaderFooter(new[] { headerFooter.Id }))
                languageManager.RemoveExisting(language.Id);
            RemoveExisting(headerFooter);
        }
    }
}
