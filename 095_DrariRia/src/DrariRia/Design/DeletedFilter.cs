using Vallalia;
using Vallalia.ComponentModel;

namespace DrariRia.Design
{
    /// <summary>
    /// Der Filter der gelöschten Objekte für Listen beliebiger Objekte und für Listen von Zuordnungen zum Stichtag
    /// (<see cref="Vallalia.ComponentModel.Design.StichtagZuordnungEditorForm"/>).
    /// </summary>
    internal class DeletedFilter : DeletedFilter<BaseObject>, BindingListView<IStichtagZuordnung>.ICustomFilter
    {
        bool BindingListView<IStichtagZuordnung>.ICustomFilter.Include(IStichtagZuordnung item)
        {
            return IncludeDeleted || !item.Geloescht;
        }
    }
}
