/*
 * Navigation tree node that wraps an optional entity with a numeric id, a parent id, a display
 * name and an icon, and also serves as a search result. Shorter constructors fill in an empty icon
 * and a parent id of 0, and the entity-only form uses the entity's ToString as its name. Display
 * and search text both read the current Name, so renaming the node changes what is shown and
 * searched, and writes to either are ignored. Nodes are ordered by id.
 */
using Vallalia.Core.UI.Services;
using System;

namespace Vallalia.Core.UI.Entities
{
    public class TreeNavigationNode : TreeViewEntityWrapper<object>, ISearchResult, IComparable
    {

        #region Private Fields

        private string _displayText;
        private string _searchText;

        #endregion Private Fields

        #region Public Constructors

        public TreeNavigationNode(object entity, string description, long id, long parentId, string icon)
            : base(entity, id, description)
        {
            ParentId = parentId;
            Icon = icon;
        }

        public TreeNavigationNode(string description, long id, long parentId, string icon)
            : base(id, description)
        {
            ParentId = parentId;
            Icon = icon;
        }

        public TreeNavigationNode(object entity, string description, long id, long parentId)
            : this(entity, description, id, parentId, string.Empty)
        {
        }

        public TreeNavigationNode(string description, long id, long parentId)
            : this(description, id, parentId, string.Empty)
        {
        }

        public TreeNavigationNode(object entity, string description, long id)
            : this(entity, description, id, 0)
        {
        }

        public TreeNavigationNode(string description, long id)
            : this(description, id, 0)
        {
        }

        /// <summary>
        /// entity.ToString() is evaluated before the chained call runs, so a null entity throws a
        /// NullReferenceException here.
        /// </summary>
        public TreeNavigationNode(object entity, long id)
            : this(entity, entity.ToString(), id, 0)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public long ParentId { get; set; }

        public string Icon { get; }

        /// <summary>
        /// A null or empty icon counts as no icon.
        /// </summary>
        public bool HasIcon => !string.IsNullOrEmpty(Icon);

        public string DisplayText
        {
            get
            {
                _displayText = Name;
                return _displayText;
            }
            set { }
        }

        public string SearchText
        {
            get
            {
                _searchText = Name;
                return _searchText;
            }

            set { }
        }

        #endregion Public Properties

        #region Public Methods

        public int CompareTo(object obj)
        {
            // Ordering is by Id alone; an argument that is not a TreeNavigationNode makes this
            // cast throw.
            var other = (TreeNavigationNode) obj;
            return Id.CompareTo(other.Id);
        }

        public void SetEntity(object entity)
        {
            // Gives callers outside the assembly a way to replace the entity, whose setter is
            // internal.
            Entity = entity;
        }

        #endregion Public Methods
    }
}
