using System;
using Vallalia;
using Vallalia.Common.Ui.Controls;

namespace vallalia.workflow3.ui.Models
{
    /// <summary>
    /// Makes the notes (post-its) of a document: each is a note line of its business object,
    /// written by the logged-in user.
    /// </summary>
    internal sealed class PostItsFactory : IPostItFactory
    {
        private readonly WorkflowItemModel _item;

        public PostItsFactory(WorkflowItemModel item)
        {
            _item = item ?? throw new ArgumentNullException(nameof(item));
        }

        /// <summary>
        /// Archived documents take no new notes.
        /// </summary>
        public bool CanCreate => !_item.IsArchive;

        public IPostIt Create(int laufendeNummer)
        {
            if (!CanCreate || !_item.TryLock())
                return null;
            var user = _item.DataModel.LoggedInUser;
            var zeile = _item.WorkflowObjekt.AddTextzeile(WorkflowTextzeilenTyp.Notiz, string.Empty, user);
            zeile.LaufendeNummer = laufendeNummer;
            return new Notiz(zeile, user, () => !_item.IsArchive && _item.TryLock());
        }
    }
}
