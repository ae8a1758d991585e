using System;

namespace Vallalia.Rechnungswesen.Design
{
    /// <summary>
    /// A report file without its content: id, name and the allowed kinds of values, as the report lists show them.
    /// </summary>
    [Serializable]
    public class ReportFileSimple
    {
        public ReportFileSimple(long id, string bezeichnung, ReportFileAllowedTypes allowedTypes)
        {
            Id = id;
            Bezeichnung = bezeichnung;
            AllowedTypes = allowedTypes;
        }

        public long Id { get; }

        public string Bezeichnung { get; }

        public ReportFileAllowedTypes AllowedTypes { get; }
    }
}
