/*
 * Bindable tree-view wrapper pairing an entity with an id and a name, plus visible, expanded and
 * selected flags. Entity, name and flags are set through SetProperty, while Id is a plain
 * auto-property.
 */
using Vallalia.Core.UI.ViewModels;

namespace Vallalia.Core.UI.Entities
{
    public class TreeViewEntityWrapper<T> : Bindable, ITreeViewEntityWrapper<T>
    {
        private string _name;
        private bool _isExpanded;
        private bool _isSelected;
        private T _entity;
        
        /// <summary>
        /// Defaults to no entity, id 0 and a null name.
        /// </summary>
        public TreeViewEntityWrapper() : this(default(T), 0, null)
        {
        }

        public TreeViewEntityWrapper(long id, string name) : this(default(T), id, name)
        {
        }

        /// <summary>
        /// Nodes start visible, while expanded and selected start false.
        /// </summary>
        private bool _isVisible = true;

        public TreeViewEntityWrapper(T entity, long id, string name)
        {
            Entity = entity;
            Id = id;
            Name = name;
        }
        
        public T Entity { get => _entity; internal set => SetProperty(ref _entity, value); }

        public long Id { get; set; }

        public string Name { get => _name; set => SetProperty(ref _name, value); }

        public bool IsVisible { get => _isVisible; set => SetProperty(ref _isVisible, value); }

        public bool IsExpanded { get => _isExpanded; set => SetProperty(ref _isExpanded, value); }

        public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }

        /// <summary>
        /// Returns null when Entity is null or is not a TCast.
        /// </summary>
        public TCast Get<TCast>() where TCast : class
        {
            return Entity as TCast;
        }
    }
}
