using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Verwaltet die Verweise der Anhänge (Vorgang, Postbuch, Mandant, Rechnung) auf ihre Dokumente (Tabelle accessdokbase).
    /// </summary>
    /// <remarks>Aus dem Aufrufer abgeleitet (073 AttachmentManager, nur die Member, die er ruft).</remarks>
    public class AccessDokBaseManager : ManagerBase<AccessDokBase>
    {
        public AccessDokBaseManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AccessDokBaseManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Lädt den (nicht gelöschten) Verweis des Anhangs; null, wenn es keinen gibt.
        /// </summary>
        /// <param name="attId">Die Id des Anhangs.</param>
        /// <param name="dokType">Die Art des Anhangs.</param>
        /// <param name="key2">Der Bereich (beim Mandantenanhang die Mandantennummer).</param>
        public AccessDokBase LoadAccessDok(int attId, AccessDokType dokType, int key2)
        {
            return LoadWhere("attid = @AttId AND doktype = @DokType AND key2 = @Key2", attId, (int)dokType, key2)
                .Values.FirstOrDefault();
        }

        /// <summary>
        /// Lädt die Dokumente der Verweise (mit Inhalt) und weist sie zu.
        /// </summary>
        public void LoadDokument<T>(IEnumerable<AccessDokBase> accessDoks, InstanceCreatedDelegate<T> instanceCreated) where T : DokBase, new()
        {
            if (accessDoks == null)
                throw new ArgumentNullException(nameof(accessDoks));

            List<AccessDokBase> list = accessDoks.ToList();
            List<long> ids = list.Where(a => a.DokumentId != 0).Select(a => a.DokumentId).Distinct().ToList();
            Dictionary<long, T> dokumente = ids.Count == 0
                ? new Dictionary<long, T>()
                : GetManager<DokBaseManager>().LoadList(ids, instanceCreated, false);

            foreach (AccessDokBase accessDok in list)
            {
                bool changed = accessDok.Changed;
                dokumente.TryGetValue(accessDok.DokumentId, out T dokument);
                accessDok.Dokument = dokument;
                accessDok.DokumentLoaded = true;
                accessDok.Changed = changed;
            }
        }
    }
}
