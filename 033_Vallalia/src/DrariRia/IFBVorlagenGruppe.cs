/*
 * Read-only view of a template group in a tree: Hauptgruppe, the only settable member, points to
 * the parent group, while Untergruppen and Vorlagen expose bindable child lists.
 */
using System.ComponentModel;
using Vallalia;

namespace DrariRia
{
    public interface IFBVorlagenGruppe
    {
        long Id { get; }
        bool Geloescht { get; }
        FBVorlagenArt VorlagenArt { get; }
        string Bezeichnung { get; }
        bool Gesperrt { get; }
        int SortIndex { get; }
        FBVorlagenGruppe Hauptgruppe { get; set; }
        IBindingListView Untergruppen { get; }
        IBindingListView Vorlagen { get; }
    }
}
