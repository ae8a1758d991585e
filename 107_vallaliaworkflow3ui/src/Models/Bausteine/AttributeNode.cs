/*
 * Represents a grouping node in the brick tree. It carries an id, name, description, a Typ string
 * and a list of child bricks, but has no value of its own. Every value-related member of the
 * interface returns a fixed answer, and its setter discards whatever is assigned. This lets the
 * node sit in lists of ITextbaustein without being insertable or editable.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;

namespace vallalia.workflow3.ui.Models.Bausteine
{
    [DebuggerDisplay("Node: {Name}")]
    internal sealed class AttributeNode : ITextbaustein
    {
        #region Constructors and Destructors

        public AttributeNode(int id, string name, string description, string typ, bool isGlobal = false)
        {
            Id = id;
            Name = name;
            Description = description;
            Typ = typ;
            // Starts empty; BausteinFactory fills it through AddSorted, so children stay ordered
            // by name only when they are added that way.
            Nodes = new List<ITextbaustein>();
            IsGlobal = isGlobal;
        }

        /// <summary>
        /// Builds a group node from a VariableGroupAttribute; its ParentId is not kept, because the
        /// node's tree position is set by whoever adds it to a parent.
        /// </summary>
        public AttributeNode(VariableGroupAttribute attr)
            : this(attr.Id, attr.Name, attr.Description, attr.Typ, attr.IsGlobal)
        {
        }

        #endregion
        
        #region Public Properties

        public List<ITextbaustein> Nodes { get; }

        public bool Runtime
        {
            get { return false; }
            // Assignments are ignored, so the node always reports false.
            set { }
        }

        public int Id { get; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool IsLeaf => false;

        public string Typ { get; set; }

        public bool CanEditName => false;

        #endregion

        #region ITextbaustein


        public bool CanEditValue => false;

        public bool CanFormat => false;

        public bool IsGlobal { get; }

        public Visibility Visibility { get; set; }

        public string Format
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
        
        public BrickOrigin BrickOrigin
        {
            get
            {
                return BrickOrigin.Structure;
            }
            set
            {
            }
        }
        public VariableFieldTypes FieldType
        {
            get { return VariableFieldTypes.Text; }
            set { }
        }

        public int SpecialChar
        {
            get { return 0; }
            set { }
        }

        /// <summary>
        /// Always the null character, matching the SpecialChar of 0.
        /// </summary>
        public char AlternateChar { get; } = '\x0';

        public string Value
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Copies only the scalar fields: the clone gets a new empty Nodes list and a default
        /// Visibility, so the subtree is not carried over.
        /// </summary>
        public ITextbaustein Clone()
        {
            return new AttributeNode(Id, Name, Description, Typ, IsGlobal);
        }

        public string Cn => "AN";

        #endregion
    }
}
