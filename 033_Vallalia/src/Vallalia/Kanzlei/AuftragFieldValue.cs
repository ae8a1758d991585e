using System;
using System.ComponentModel;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Der Wert eines eigenen Eingabefeldes (<see cref="AuftragFieldDef"/>) zu einem Auftrag, wie er bearbeitet
    /// wird. Ein gültiger Wert wird in der Schreibweise des Feldtyps abgelegt (siehe <see cref="AuftragFieldDef.IsValid"/>).
    /// </summary>
    [Serializable]
    public class AuftragFieldValue : IDataErrorInfo, INotifyPropertyChanged
    {
        private readonly AuftragFieldDef field;
        private string fieldValue;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public AuftragFieldValue(AuftragFieldDef field)
        {
            this.field = field ?? throw new ArgumentNullException(nameof(field));
        }

        /// <summary>
        /// Die Definition des Eingabefeldes.
        /// </summary>
        [Browsable(false)]
        public AuftragFieldDef Field
        {
            get { return this.field; }
        }

        /// <summary>
        /// Die Bezeichnung des Eingabefeldes.
        /// </summary>
        [DisplayName("Bezeichnung")]
        public string Name
        {
            get { return this.field.Name; }
        }

        /// <summary>
        /// Der Wert als Text; ein gültiger Wert wird beim Setzen in die Schreibweise des Feldtyps gebracht, ein
        /// ungültiger bleibt wie eingegeben stehen und wird über <see cref="IDataErrorInfo"/> gemeldet.
        /// </summary>
        [DisplayName("Wert")]
        public string FieldValue
        {
            get { return this.fieldValue; }
            set
            {
                string normalized;
                if (this.field.IsValid(value, out normalized))
                    value = normalized;
                if (this.fieldValue != value)
                {
                    this.fieldValue = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FieldValue)));
                }
            }
        }

        string IDataErrorInfo.Error
        {
            get { return ((IDataErrorInfo)this)[nameof(FieldValue)]; }
        }

        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                if (columnName != nameof(FieldValue))
                    return string.Empty;

                string normalized;
                if (this.field.IsValid(this.fieldValue, out normalized))
                    return string.Empty;
                if (string.IsNullOrWhiteSpace(this.fieldValue))
                    return string.Format("{0}: Eine Eingabe ist erforderlich.", this.field.Name);
                if (!string.IsNullOrEmpty(this.field.AllowedValues))
                    return string.Format("{0}: \"{1}\" ist keiner der erlaubten Werte.", this.field.Name, this.fieldValue);
                return string.Format("{0}: \"{1}\" ist kein gültiger Wert ({2}).", this.field.Name, this.fieldValue,
                    TypeDescriptor.GetConverter(typeof(AuftragFieldType)).ConvertToString(this.field.FieldType));
            }
        }

        public override string ToString()
        {
            return this.field.Name + ": " + this.fieldValue;
        }
    }
}
