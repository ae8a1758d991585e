/*
 * Implements the template form of a variable brick, built from a VariableFieldAttribute or
 * explicit values. Runtime, SpecialChar, Value and Format have fixed values and discard writes, so
 * refreshing these from the factory in TextBausteinModel has no effect here. CanFormat marks the
 * field types that Variable gives a default format. Clone always produces a Variable, and Cn
 * returns "VT" for templates.
 */
using System;
using System.Diagnostics;
using System.Windows;
using Newtonsoft.Json;

namespace vallalia.workflow3.ui.Models.Bausteine
{
    [DebuggerDisplay("Doc: {Name} #{Id}#")]
    internal class VariableTemplate : ITextbaustein
    {
        public VariableTemplate()
        {
        }

        public VariableTemplate(VariableFieldAttribute attr, BrickOrigin origin, string typ, bool isGlobal)
        {
            Typ = typ;
            BrickOrigin = origin;
            Name = attr.Name;
            Description = attr.Description;
            FieldType = attr.FieldType;
            Id = attr.Id;
            IsGlobal = isGlobal;
        }

        protected VariableTemplate(int id, string name, string description, VariableFieldTypes fieldType, BrickOrigin origin, string typ, bool isGlobal)
        {
            BrickOrigin = origin;
            Name = name;
            Description = description;
            FieldType = fieldType;
            Id = id;
            Typ = typ;
            IsGlobal = isGlobal;
        }

        /// <summary>
        /// Fixed at false; the setter exists only so the interface can assign it and has no effect.
        /// </summary>
        public bool     Runtime     
        { 
            get => false; 
            set{ }
        }
        public BrickOrigin BrickOrigin { get; set; }
        public VariableFieldTypes FieldType { get; set; }
        public int SpecialChar
        {
            get => 0;
            set {}
        }

        public char AlternateChar => '\0';
        public string      Value       
        { 
            get => null; 
            set{ }
        }

        public int         Id          { get; private set; }
        public string      Name        { get; set; }
        public string      Description { get; set; }
        public bool        IsLeaf      => true;
        public string      Typ         { get; set; }
        public bool        CanEditName => false;
        public bool        CanEditValue => false;

        [JsonIgnore]
        public bool        CanFormat   
        { 
            get
            {
                // Text and Ganzzahl are the only field types with no format choice; an unlisted
                // field type throws.
                switch (FieldType)
                {
                    case VariableFieldTypes.Text:
                    case VariableFieldTypes.Ganzzahl:
                        return false;

                    case VariableFieldTypes.Waehrung:
                    case VariableFieldTypes.Datum:
                    case VariableFieldTypes.DatumZeit:
                    case VariableFieldTypes.Boolesch:
                    case VariableFieldTypes.Guid:
                        return true;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            } 
        }
        
        /// <summary>
        /// Has no setter and is excluded from JSON, so it is set only by the constructors and a
        /// template read from JSON reports false.
        /// </summary>
        [JsonIgnore]
        public bool IsGlobal { get; }

        [JsonIgnore]
        public Visibility Visibility { get; set; }

        public virtual string Format
        {
            get => null;
            set {}
        }

        /// <summary>
        /// Always yields a Variable; a template's copy gets the default format for its field type.
        /// Variable inherits this method, so cloning a Variable carries over its current Format.
        /// </summary>
        public ITextbaustein Clone()
        {
            var clone = new Variable(this);
            if (this is Variable)
                clone.Format = Format;
            return clone;
        }

        /// <summary>
        /// Returned as "VT" and read by TextBausteinModel.FromJson to pick the type to deserialize;
        /// Variable overrides it with "V".
        /// </summary>
        public virtual string Cn => "VT";
    }
}
