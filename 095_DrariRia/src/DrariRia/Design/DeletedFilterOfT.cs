using Vallalia;
using Vallalia.ComponentModel;

namespace DrariRia.Design
{
    /// <summary>
    /// Der Filter der Listen: lässt die gelöschten Objekte weg, außer <see cref="IncludeDeleted"/> ist gesetzt.
    /// </summary>
    internal class DeletedFilter<T> : BindingListView<T>.ICustomFilter where T : BaseObject
    {
        /// <summary>Ob auch die gelöschten Objekte gezeigt werden.</summary>
        public bool IncludeDeleted { get; set; }

        public bool Include(T item)
        {
            return IncludeDeleted || !item.Geloescht;
        }

        public string Description
        {
            get { return IncludeDeleted ? "Alle, auch gelöschte" : "Ohne gelöschte"; }
        }
    }
}
