using System.Collections.ObjectModel;
using System.Diagnostics;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine
{
    /// <summary>
    /// A named constant brick (base of Constant). Unless Runtime is set, the displayed name is the
    /// constant's value; the stored name is used only while the value is empty.
    /// </summary>
    [DebuggerDisplay("Var: {Name} #{Id}# {Value}")]
    public class ConstantTemplate : ITextbaustein
    {
        private string _name;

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

        public int Id { get; private set; }

        public virtual string Cn => "CT";

        // A constant has no format.
        public string Format
        {
            get => null;
            set { }
        }

        public string Value { get; set; }

        public virtual string Name
        {
            get => Runtime || string.IsNullOrEmpty(Value) ? _name : Value;
            set => _name = value;
        }

        public string Description { get; set; }

        public string Typ { get; set; }

        public VariableFieldTypes FieldType { get; set; }

        public BrickOrigin BrickOrigin
        {
            get => BrickOrigin.Constant;
            set { }
        }

        public BausteineVerwendung Verwendung => BausteineVerwendung.All;

        public bool Runtime { get; set; }

        public virtual int SpecialChar
        {
            get => 0;
            set { }
        }

        public virtual char AlternateChar => '\0';

        public bool IsLeaf => true;

        // Runtime constants can be renamed but not valued; the others are the other way round.
        public virtual bool CanEditName => Runtime;

        public virtual bool CanEditValue => !Runtime;

        public bool CanFormat => false;

        public bool CanFormatText => false;

        public ObservableCollection<FormatItem> TextFormats { get; set; }

        public bool IsGlobal => true;

        public bool IsVisible { get; set; }

        public string Display => Name;

        public virtual ITextbaustein Clone() => new ConstantTemplate(Id, Name, Description, FieldType, Typ, Runtime, Value);
    }
}
