using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;
using Vallalia.Kanzlei;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Die Elemente der Steuerbereiche (Tabelle steuerbereichelement), hier die Textanlagen der Archive.
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (098 TextanlageFile, TextanlagenExporter).</remarks>
    public class SteuerBereichElementManager : ManagerBase<SteuerBereichElement>
    {
        public SteuerBereichElementManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public SteuerBereichElementManager(ManagerPool pool)
            : base(pool)
        {
        }

        public SteuerBereichElementManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt die Textanlagen des Archivs für Steuerart und Jahr als <typeparamref name="TResult"/>.
        /// </summary>
        /// <param name="loadDokument">Wahr, wenn auch die Dokumente der Textanlagen geladen werden sollen.</param>
        /// <param name="includeDeleted">Wahr, wenn auch gelöschte Textanlagen geladen werden sollen.</param>
        public List<TResult> LoadTextanlagenArchiv<TResult>(ArchivKennzeichnen archiv, Steuerarten steuerart, int jahr, bool loadDokument, bool includeDeleted)
            where TResult : SteuerBereichElement, new()
        {
            List<TResult> elemente = LoadWhere<TResult>(includeDeleted, "archivkennzeichen = @Archiv AND steuerart = @Steuerart AND jahr = @Jahr AND art = @Art",
                (int)archiv, (int)steuerart, jahr, (int)SteuerElementArt.Textanlage).Values.OrderBy(e => e.Id).ToList();
            if (loadDokument)
            {
                Dictionary<long, Dokument> dokumente = GetManager<DokumentManager>().LoadList<Dokument>(elemente.Select(e => e.DokumentId).Where(id => id != 0).Distinct());
                foreach (TResult element in elemente)
                {
                    if (dokumente.TryGetValue(element.DokumentId, out Dokument dokument))
                    {
                        bool changed = element.Changed;
                        element.Dokument = dokument;
                        element.DokumentLoaded = true;
                        element.Changed = changed;
                    }
                }
            }
            return elemente;
        }
    }
}
