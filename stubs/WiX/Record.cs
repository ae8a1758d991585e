// Stands in for the WiX deployment library (Microsoft.Deployment.WindowsInstaller.Record): the fields of an installer
// message, numbered from 1 (field 0 is the template).
using System;
using System.Globalization;

namespace Microsoft.Deployment.WindowsInstaller
{
    public class Record
    {
        private readonly object[] fields;

        public Record(params object[] fields)
        {
            this.fields = new object[(fields?.Length ?? 0) + 1];
            fields?.CopyTo(this.fields, 1);
        }

        public int FieldCount => fields.Length - 1;

        private object Get(int field)
        {
            if (field < 0 || field > FieldCount)
                throw new ArgumentOutOfRangeException(nameof(field));
            return fields[field];
        }

        /// <summary>0 for an empty field, as the installer answers.</summary>
        public int GetInteger(int field) => GetNullableInteger(field) ?? 0;

        public int? GetNullableInteger(int field)
        {
            var value = Get(field);
            if (value == null)
                return null;
            if (value is int i)
                return i;
            return int.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out var parsed) ? parsed : (int?)null;
        }

        public string GetString(int field) => Convert.ToString(Get(field), CultureInfo.InvariantCulture) ?? string.Empty;
    }
}
