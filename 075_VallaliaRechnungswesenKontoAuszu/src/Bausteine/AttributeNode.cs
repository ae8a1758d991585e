/*
 * Represents a non-leaf grouping node in the text building block tree. It carries id, name,
 * description, type, usage and a global flag, and holds child blocks in Nodes. It reports itself
 * as not editable and not formattable, and it has no value; those members return fixed constants
 * and ignore assignments.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine
{
    [DebuggerDisplay("Node: {Name}")]
    public sealed class AttributeNode : ITextbaustein
    {

        public AttributeNode(int id, string name,string description,string typ, BausteineVerwendung verwendung = BausteineVerwendung.All, bool isGlobal = false)
        {
            this.Id = id;
            this.Name = name;
            this.Description = description;
            this.Typ = typ;
            // Each instance starts with its own empty child list, which callers fill through Nodes
            // because the setter is private.
            this.Nodes = new List<ITextbaustein>();
            Verwendung = verwendung;
            IsGlobal = isGlobal;
        }

        /// <summary>
        /// Takes every constructor value from the attribute, including usage and the global flag.
        /// </summary>
        public  AttributeNode(VariableGroupAttribute attr) : this(attr.Id, attr.Name, attr.Description, attr.Typ, attr.Verwendung, attr.IsGlobal)
        { 

        }


        public List<ITextbaustein> Nodes { get; private set; }

        /// <summary>
        /// Always false, and the setter discards the value, as with Format, BrickOrigin, FieldType,
        /// SpecialChar, Value and TextFormats.
        /// </summary>
        public bool Runtime
        { get { return false; } set { } }

        public int Id { get; private set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool IsLeaf => false;

        public string Typ { get; set; }

        public bool CanEditName => false;

        public bool CanEditValue => false;

        public bool CanFormat => false;

        public bool CanFormatText => false;

        public bool IsGlobal { get; }
        /// <summary>
        /// This is the only boolean flag that can be set, and it starts as false.
        /// </summary>
        public bool IsVisible { get; set; }

        public string Format { get { return null; } set { ;} }

        public BrickOrigin BrickOrigin { get { return BrickOrigin.Structure; } set { ; } }


        public VariableFieldTypes FieldType { get { return VariableFieldTypes.Text; } set { ; } }

        public int SpecialChar { get { return 0; } set { ; } }

        public char AlternateChar => '\0';

        public string Value { get { return null;} set { ; } }

        public string Display { get { return "";} }

        /// <summary>
        /// Builds a fresh node from the constructor values, so the copy has an empty Nodes list and
        /// IsVisible false instead of this node's children and visibility.
        /// </summary>
        public ITextbaustein Clone()
        {
            return new AttributeNode( Id,  Name,  Description,  Typ, Verwendung, IsGlobal);
        }

        public string Cn => "AN";

        public BausteineVerwendung Verwendung { get; }

        public ObservableCollection<FormatItem> TextFormats { get { return null;} set { ; } }
    }
}
