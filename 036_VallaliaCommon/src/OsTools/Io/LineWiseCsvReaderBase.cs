/*
 * Parses delimited text one record at a time, character by character, for subclasses that turn the
 * string arrays into their own types. A record ends at the record delimiter, which is detected
 * from the first line break when none is given. Quoted cells may hold cell delimiters, doubled
 * quotes and line breaks. CheckReturn takes the first record's cell count as the expected width
 * and, in Strict mode, rejects records that differ. The reader either opens and owns a file stream
 * or borrows a caller's StreamReader, which Dispose leaves open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Text;

namespace Vallalia.Common.OsTools.Io
{
    [PublicAPI]
    public abstract class LineWiseCsvReaderBase : IDisposable
    {
        private StreamReader _streamReader;

        private string _cellDelimiter;

        public const string DefaultTextDelimiter = "\"";

        private readonly string _textDelimiter;
        private string _recordDelimiter;
        protected readonly CultureInfo CultureInfo;

        public bool Strict { get; set; } = true;

        public bool EmptyValuesAsNull { get; set; } = true;

        public bool TrimValues { get; set; } = true;

        /// <summary>
        /// The cell delimiter defaults to the culture's list separator, for example ',' in en-US.
        /// The record delimiter must be empty (auto-detect), CR, LF or CRLF. The three delimiters
        /// must all differ.
        /// </summary>
        protected LineWiseCsvReaderBase(CultureInfo cultureInfo = null, string cellDelimiter = null, string textDelimiter = null, string recordDelimiter = null)
        {
            CultureInfo = cultureInfo ?? CultureInfo.CurrentCulture;
            _cellDelimiter = cellDelimiter ?? CultureInfo.TextInfo.ListSeparator;
            _textDelimiter = textDelimiter ?? DefaultTextDelimiter;
            _recordDelimiter = recordDelimiter ?? "";

            switch (_recordDelimiter)
            {
                case "":
                case "\r":
                case "\n":
                case "\r\n":
                    break;
                default:
                    throw new ArgumentException("Zeilentrenner darf nur CR LF oder CRLF oder leer sein", nameof(recordDelimiter));
            }

            if (string.IsNullOrEmpty(_cellDelimiter) || _cellDelimiter.Length != 1)
            {
                throw new ArgumentException("cellDelimiter");
            }
            if (string.IsNullOrEmpty(_textDelimiter) || _textDelimiter.Length != 1)
            {
                throw new ArgumentException("textDelimiter");
            }
            if (_cellDelimiter == _textDelimiter || _cellDelimiter == _recordDelimiter || _textDelimiter == _recordDelimiter)
            {
                throw new ArgumentException("cellDelimiter, textDelimiter und recordDelimiter müssen alle unterschiedlich sein!");
            }
        }


        /// <summary>
        /// Opens the file shared for reading and owns both streams, so Dispose closes them; without
        /// an encoding, Encoding.Default is used.
        /// </summary>
        protected LineWiseCsvReaderBase(string fileName, CultureInfo cultureInfo = null, Encoding encoding = null,
            string cellDelimiter = null, string textDelimiter = null, string recordDelimiter = null)
            : this(cultureInfo, cellDelimiter, textDelimiter, recordDelimiter)
        {
            _fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            _streamReader = new StreamReader(_fileStream, encoding ?? Encoding.Default);
            _disposeStreamReader = true;
        }

        /// <summary>
        /// Borrows the reader, so Dispose drops the reference without closing it.
        /// </summary>
        protected LineWiseCsvReaderBase(StreamReader streamReader, CultureInfo cultureInfo = null,
            string cellDelimiter = null, string textDelimiter = null, string recordDelimiter = null)
            : this(cultureInfo, cellDelimiter, textDelimiter, recordDelimiter)
        {
            _streamReader = streamReader;
            _disposeStreamReader = false;
        }

        /// <summary>
        /// Returns null only when the input is already exhausted before a record starts. End of
        /// input inside an unquoted record closes the last cell and returns the record, so a final
        /// line without a line break still counts. End of input inside quotes throws DataException.
        /// </summary>
        protected string[] ReadStringArray()
        {
            var result = new List<string>();
            var cell = string.Empty;
            var inTextDelimiter = false;

            if (_streamReader.Peek() == -1)
            {
                return null;
            }

            do
            {
                var c = _streamReader.Read();
                if (inTextDelimiter)
                {
                    // invalid EOF inside text
                    if (c == -1)
                    {
                        throw new DataException($"Ungültiges Dateiende in Zeile {_line}");
                    }

                    // Inside quotes a doubled text delimiter is a literal, so "a""b" yields a"b; a
                    // single one ends the quoted part.
                    if (c == _textDelimiter[0])
                    {
                        if (_streamReader.Peek() == _textDelimiter[0])
                        {
                            cell += _textDelimiter;
                            _streamReader.Read();
                        }
                        else
                        {
                            inTextDelimiter = false;
                        }
                    }
                    else if (c == 13) // CR
                    {
                        // CR, LF, CRLF and LFCR inside quotes each become one Environment.NewLine,
                        // consuming the second character of a pair.
                        if (_streamReader.Peek() == 10) // LF
                        {
                            cell += Environment.NewLine;
                            _streamReader.Read();
                        }
                        else
                        {
                            cell += Environment.NewLine;
                        }
                    }
                    else if (c == 10)
                    {
                        if (_streamReader.Peek() == 13)
                        {
                            cell += Environment.NewLine;
                            _streamReader.Read();
                        }
                        else
                        {
                            cell += Environment.NewLine;
                        }
                    }
                    else
                    {
                        cell += ((char)c).ToString();
                    }
                }
                else
                {
                    if (c == -1)
                    {
                        AddCell(result, ref cell);
                        return CheckReturn(result);
                    }

                    // The first line break outside quotes fixes _recordDelimiter for all later
                    // records. LF followed by CR is detected as the pair LF CR.
                    if (_recordDelimiter == "")
                    {
                        // Recorddelimiter Autodetect
                        if (c == 10) // LF
                        {
                            _recordDelimiter = _streamReader.Peek() == 13 ? "\n\r" : "\n";
                        }
                        else if (c == 13) // CR
                        {
                            _recordDelimiter = _streamReader.Peek() == 10 ? "\r\n" : "\r";
                        }
                    }

                    if (_recordDelimiter != "")
                    {
                        if (c == _recordDelimiter[0])
                        {
                            if (_recordDelimiter.Length > 1)
                            {
                                if (_streamReader.Peek() != _recordDelimiter[1])
                                {
                                    throw new DataException($"Ungültiger Zeilenumbruch in Zeile {_line}");
                                }
                                _streamReader.Read();
                            }
                            AddCell(result, ref cell);
                            return CheckReturn(result);
                        }

                        // Outside quotes the other line-break character is an error: with a
                        // CR-first delimiter a bare LF throws, otherwise a bare CR does.
                        if (c == (_recordDelimiter[0] == '\r' ? 10 : 13))
                        {
                            throw new DataException($"Ungültiges Zeilenumbruch-artiges Zeichen in Zeile {_line}");
                        }
                    }

                    if (c == _cellDelimiter[0])
                    {
                        AddCell(result, ref cell);
                    }
                    else if (c == _textDelimiter[0])
                    {
                        // Quoting opens only at the very start of a cell, so even a leading space
                        // before the text delimiter throws.
                        if (cell.Length > 0)
                        {
                            throw new DataException($"{_textDelimiter} nicht am Anfang einer Zelle in Zeile {_line}");
                        }
                        inTextDelimiter = true;
                    }
                    else
                    {
                        cell += ((char)c).ToString();
                    }
                }
            } while (true);
        }

        /// <summary>
        /// Lazily yields records until ReadStringArray returns null, each step reading the next
        /// record from the shared reader.
        /// </summary>
        protected IEnumerable<string[]> ReadAllReadStringArray()
        {
            while (ReadStringArray() is var value && value != null)
            {
                yield return value;
            }
        }

        /// <summary>
        /// The first record sets _cellCount, and in Strict mode later records must match it: a
        /// 4-cell record after a 3-cell first record throws. _line counts records, not physical
        /// lines, so quoted line breaks do not advance it. With _isVallaliaCsv the cell delimiter
        /// switches to ',' after the first record.
        /// </summary>
        private string[] CheckReturn(List<string> result)
        {
            if (_cellCount == 0)
            {
                _cellCount = result.Count;
                if (_isVallaliaCsv)
                {
                    _cellDelimiter = ",";
                }
            }
            if (Strict && _cellCount != result.Count)
            {
                throw new DataException($"Zeile {_line}: Falsche Anzahl Spalten, {result.Count} statt {_cellCount}");
            }
            _line++;

            var ret = result.ToArray();
            result.Clear();
            return ret;
        }

        /// <summary>
        /// Trimming also affects quoted content because it runs on the finished cell; with
        /// EmptyValuesAsNull the cell then passes through NullSet.
        /// </summary>
        private void AddCell(List<string> result, ref string cell)
        {
            if (TrimValues)
            {
                cell = cell.Trim();
            }
            if (EmptyValuesAsNull)
            {
                cell = cell.NullSet();
            }

            result.Add(cell);
            cell = string.Empty;
        }

        private FileStream _fileStream;
        private bool _disposeStreamReader;
        private int _cellCount;
        /// <summary>
        /// It is only checked when the first record fixes the column count, so it must be set
        /// before that record is read.
        /// </summary>
        protected bool _isVallaliaCsv;
        /// <summary>
        /// Record number used in the exception messages, starting at 1.
        /// </summary>
        protected int _line = 1;

        /// <summary>
        /// Closes the reader only when this instance opened it. The file stream exists only in that
        /// case, and nulling both fields makes a second call do nothing.
        /// </summary>
        public void Dispose()
        {
            if (_disposeStreamReader)
            {
                try
                {
                    _streamReader?.Close();
                }
                catch
                {
                    // ignored
                }
                _streamReader?.Dispose();
            }
            _streamReader = null;
            try
            {
                _fileStream?.Close();
            }
            catch
            {
                // ignored
            }
            _fileStream?.Dispose();
            _fileStream = null;
        }
    }
}
