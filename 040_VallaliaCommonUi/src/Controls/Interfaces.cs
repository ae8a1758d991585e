/*
 * Contracts for an IPostIt item and its factory. The factory reports through CanCreate whether it
 * may create an item and builds one for a given LaufendeNummer. Each item exposes author and
 * creation data, an editable Message, change and delete state, and raises property change
 * notifications.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Common.Ui.Controls
{
    public interface IPostIt : INotifyPropertyChanged
    {
        long AuthorNo { get; }
        string Author { get; }
        DateTime Creation { get; }
        string Message { get; set; }
        int LaufendeNummer { get; }
        bool IsReadOnly { get; }
        bool IsChanged { get; }
        object DbObject { get; }
        bool IsDeleted { get; set; }
        bool CheckChangesAllowed();
    }

    public interface IPostItFactory
    {
        bool CanCreate { get; }

        IPostIt Create(int laufendeNummer);
    }
}
