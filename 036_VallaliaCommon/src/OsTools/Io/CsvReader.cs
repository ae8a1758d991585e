using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Common.OsTools.Io
{
    /// <summary>
    /// Reads a delimited text file record by record as string arrays. With <see cref="HasHeader"/> the first
    /// record is taken as the column header and not returned by <see cref="GetContent"/>.
    /// </summary>
    [PublicAPI]
    public class CsvReader : LineWiseCsvReaderBase
    {
        public CsvReader(string fileName, CultureInfo cultureInfo = null, Encoding encoding = null,
            string cellDelimiter = null, string textDelimiter = null, string recordDelimiter = null)
            : base(fileName, cultureInfo, encoding, cellDelimiter, textDelimiter, recordDelimiter)
        {
        }

        /// <summary>
        /// The caller keeps ownership of the reader.
        /// </summary>
        public CsvReader(StreamReader streamReader, CultureInfo cultureInfo = null,
            string cellDelimiter = null, string textDelimiter = null, string recordDelimiter = null)
            : base(streamReader, cultureInfo, cellDelimiter, textDelimiter, recordDelimiter)
        {
        }

        /// <summary>
        /// The first record holds the column names.
        /// </summary>
        public bool HasHeader { get; set; } = true;

        /// <summary>
        /// Every record must have as many cells as the first one.
        /// </summary>
        public bool ReadStrict
        {
            get { return Strict; }
            set { Strict = value; }
        }

        /// <summary>
        /// The column names of the first record, once <see cref="GetContent"/> has read it (only with <see cref="HasHeader"/>).
        /// </summary>
        public string[] Header { get; private set; }

        /// <summary>
        /// The data records of the file, read one by one. The file is closed when the enumeration ends.
        /// </summary>
        public IEnumerable<string[]> GetContent()
        {
            var first = true;
            try
            {
                foreach (var record in ReadAllReadStringArray())
                {
                    if (first && HasHeader)
                    {
                        first = false;
                        Header = record;
                        continue;
                    }
                    first = false;
                    yield return record;
                }
            }
            finally
            {
                Dispose();
            }
        }
    }
}
