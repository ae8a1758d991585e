/*
 * Implements the concrete variable brick created from a VariableTemplate. Unlike the template, it
 * keeps a settable Format. The constructor sets a default format for each field type, and Cn
 * returns "V" for this class.
 */
using System.Diagnostics;
using Newtonsoft.Json;

namespace vallalia.workflow3.ui.Models.Bausteine
{
    [DebuggerDisplay("Doc: {Name} #{Id}#")]
    internal sealed class Variable : VariableTemplate
    {
        private string _format;

        public Variable()
        {
        }
        public Variable(VariableTemplate tmpl) : base(tmpl.Id, tmpl.Name, tmpl.Description, tmpl.FieldType, tmpl.BrickOrigin, tmpl.Typ, tmpl.IsGlobal)
        {
            // Defaults, for example: Waehrung gets "C2", Datum "dd.MM.yyyy" and Boolesch
            // "[True|False]". Text and Ganzzahl keep a null format, and any other field type
            // throws.
            switch (FieldType)
            {
                case VariableFieldTypes.Waehrung:
                    Format = "C2";
                    break;
                case VariableFieldTypes.Datum:
                    Format = "dd.MM.yyyy";
                    break;
                case VariableFieldTypes.DatumZeit:
                    Format = "dd.MM.yyyy HH:mm";
                    break;
                case VariableFieldTypes.Guid:
                    Format = "b";
                    break;
                case VariableFieldTypes.Boolesch:
                    Format = "[True|False]";
                    break;
                case VariableFieldTypes.Text:
                case VariableFieldTypes.Ganzzahl:
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Replaces the base Format, which always returns null and ignores writes, with a stored
        /// value.
        /// </summary>
        public override string Format
        {
            get => _format;
            set
            {
                if (_format == value)
                    return;
                _format = value;
            }
        }

        public override string Cn => "V";
    }
}
