/*
 * Implements a constant text brick whose displayed Name depends on the Runtime flag. For a runtime
 * constant, Name is the user-chosen NewName or, if none, the base name. Otherwise, Name is the
 * constant's Value or, if that is empty, the base name. Name and Value raise PropertyChanged so
 * bound views refresh. Format, SpecialChar and BrickOrigin are fixed, and writes to them are
 * discarded. Cn returns "CT" for this class.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using Newtonsoft.Json;

namespace vallalia.workflow3.ui.Models.Bausteine
{
    [DebuggerDisplay("Var: {Name} #{Id}# {Value}")]
    internal class ConstantTemplate : ITextbaustein, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the first name assigned while it was still empty; later renames go to NewName
        /// instead of replacing it.
        /// </summary>
        private string _name;
        private string _value;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;


        public ConstantTemplate()
        {
            
        }

        public ConstantTemplate(int id, string name, string description, VariableFieldTypes fieldType, string typ, bool runtime = false, string value = null)
        {
            Id = id;
            Value = value;
            Name = name;
            Description = description;
            FieldType = fieldType;
            Typ = typ;
            Runtime = runtime;
        }

        /// <summary>
        /// Written to and read from JSON under the key "Name", so a renamed runtime constant keeps
        /// its chosen name across save and load.
        /// </summary>
        [JsonProperty("Name", Order = 5)]
        public string NewName { get; set; }

        public int Id { get; private set; }

        public bool Runtime { get; set; }
        public string Value
        {
            get => _value;
            // Raises a change for Name as well, because the Name getter shows the value of a
            // non-runtime constant.
            set
            {
                if (value == _value)
                    return;
                _value = value;
                OnPropertyChanged(nameof(Value));
                OnPropertyChanged(nameof(Name));
            }
        }

        public virtual string Name
        {
            // Example: non-runtime with _name "Kunde" and _value "ACME" gives "ACME", or "Kunde"
            // when _value is empty; runtime with NewName "X" gives "X".
            get
            {
                if (Runtime)
                    return string.IsNullOrEmpty(NewName) ? _name : NewName;
                return string.IsNullOrEmpty(_value) ? _name : _value;
            }
            // Compares against the base name, not the displayed name, so assigning the base name
            // again returns early and leaves NewName as it was.
            set
            {
                if (value == _name)
                    return;
                if (string.IsNullOrEmpty(_name))
                    _name = value;
                else
                    NewName = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public string Description { get; set; }

        public string Typ { get; set; }

        /// <summary>
        /// The name can be edited only for runtime constants, and the value only for the others.
        /// </summary>
        [JsonIgnore]
        public virtual bool CanEditName => Runtime;

        [JsonIgnore]
        public virtual bool CanEditValue => !Runtime;

        public bool CanFormat => false;

        [JsonIgnore]
        public bool IsGlobal => true;
        [JsonIgnore]
        public Visibility Visibility { get; set; }

        public string Format
        {
            get => null;
            set { }
        }

        public bool IsLeaf => true;

        public BrickOrigin BrickOrigin
        {
            get => BrickOrigin.Constant;
            set{ }
        }

        public VariableFieldTypes FieldType { get; set; }
        public virtual int SpecialChar
        {
            get => 0;
            set {}
        }

        [JsonIgnore]
        public virtual char AlternateChar => '\0';


        public virtual ITextbaustein Clone()
        {
            // Passes the displayed Name, or the base name for runtime constants. A clone of a
            // non-runtime constant with a value therefore gets that value as its base name.
            return new ConstantTemplate(Id, Runtime ? _name : Name, Description, FieldType, Typ, Runtime, Value) { NewName = NewName };
        }

        public virtual string Cn => "CT";

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
