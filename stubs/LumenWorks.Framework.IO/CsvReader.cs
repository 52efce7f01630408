// Stands in for LumenWorks.Framework.IO.Csv.CsvReader of the LumenWorks CSV reader (package LumenWorksCsvReader), which no package registry here serves.
using System.Text;

namespace LumenWorks.Framework.IO.Csv;

/// <summary>Which fields lose their leading and trailing white space.</summary>
public enum ValueTrimmingOptions
{
    None = 0,
    UnquotedOnly = 1
}

/// <summary>What a record with fewer fields than the first one gives for the fields it lacks.</summary>
public enum MissingFieldAction
{
    /// <summary>Reading a missing field fails.</summary>
    ParseError,

    /// <summary>A missing field reads as an empty text.</summary>
    ReplaceByEmpty
}

/// <summary>
/// Reads a CSV text record by record. The first record (the headers, where the text has them) fixes
/// the number of fields. Fields are split at the delimiter; a field that starts with the quote
/// character runs to the closing quote and may hold delimiters and line breaks, and the escape
/// character before a quote puts a quote into it. Unquoted fields lose their outer white space where
/// the trimming options say so. Empty lines, and lines that start with the comment character, are skipped.
/// </summary>
public class CsvReader : IDisposable
{
    public const int DefaultBufferSize = 4096;

    private readonly TextReader _reader;
    private readonly bool _hasHeaders;
    private readonly char _delimiter;
    private readonly char _quote;
    private readonly char _escape;
    private readonly char _comment;
    private readonly ValueTrimmingOptions _trimmingOptions;
    private readonly string? _nullValue;
    private readonly char[] _buffer;
    private int _bufferLength;
    private int _bufferPosition;

    private bool _initialized;
    private int _fieldCount;
    private string[] _fieldHeaders = Array.Empty<string>();
    private List<string?>? _firstRecord;
    private List<string?> _record = new();
    private long _recordNumber;

    /// <param name="reader">The CSV text; the reader closes it when disposed.</param>
    /// <param name="hasHeaders">Whether the first record holds the field names.</param>
    /// <param name="nullValue">A field with exactly this text reads as null; null for none.</param>
    public CsvReader(TextReader reader, bool hasHeaders, char delimiter, char quote, char escape, char comment,
        ValueTrimmingOptions trimmingOptions, int bufferSize = DefaultBufferSize, string? nullValue = null)
    {
        _reader = reader;
        _hasHeaders = hasHeaders;
        _delimiter = delimiter;
        _quote = quote;
        _escape = escape;
        _comment = comment;
        _trimmingOptions = trimmingOptions;
        _nullValue = nullValue;
        _buffer = new char[bufferSize > 0 ? bufferSize : DefaultBufferSize];
    }

    public MissingFieldAction MissingFieldAction { get; set; } = MissingFieldAction.ParseError;

    /// <summary>The number of fields of each record, taken from the first record.</summary>
    public int FieldCount
    {
        get
        {
            EnsureInitialized();
            return _fieldCount;
        }
    }

    /// <summary>The field <paramref name="field"/> (counted from 0) of the current record.</summary>
    public string this[int field]
    {
        get
        {
            if (field < 0 || field >= _fieldCount)
            {
                throw new ArgumentOutOfRangeException(nameof(field), field, $"A record has {_fieldCount} fields.");
            }
            if (field < _record.Count)
            {
                return _record[field]!;
            }
            if (MissingFieldAction == MissingFieldAction.ReplaceByEmpty)
            {
                return string.Empty;
            }
            throw new InvalidDataException($"Record {_recordNumber} has {_record.Count} fields; field {field} is missing.");
        }
    }

    /// <summary>The names of the fields from the header record; empty where the text has no headers.</summary>
    public string[] GetFieldHeaders()
    {
        EnsureInitialized();
        return (string[])_fieldHeaders.Clone();
    }

    /// <summary>Moves to the next record; false once the text has no more.</summary>
    public bool ReadNextRecord()
    {
        EnsureInitialized();
        List<string?>? record;
        if (_firstRecord != null)
        {
            record = _firstRecord;
            _firstRecord = null;
        }
        else
        {
            record = ReadRecord();
        }
        if (record == null)
        {
            return false;
        }
        _record = record;
        _recordNumber++;
        return true;
    }

    public void Dispose()
    {
        _reader.Dispose();
    }

    /// <summary>Reads the first record: the headers, or the first data record that then comes first from ReadNextRecord.</summary>
    private void EnsureInitialized()
    {
        if (_initialized)
        {
            return;
        }
        _initialized = true;
        List<string?>? first = ReadRecord();
        if (first == null)
        {
            return;
        }
        _fieldCount = first.Count;
        if (_hasHeaders)
        {
            _fieldHeaders = first.Select(header => header ?? string.Empty).ToArray();
        }
        else
        {
            _firstRecord = first;
        }
    }

    /// <summary>Reads the fields of one record; null at the end of the text.</summary>
    private List<string?>? ReadRecord()
    {
        int c;
        while (true)
        {
            c = Peek();
            if (c == -1)
            {
                return null;
            }
            if (c == '\r' || c == '\n')
            {
                ReadLineBreak();
            }
            else if (c == _comment)
            {
                SkipLine();
            }
            else
            {
                break;
            }
        }

        List<string?> fields = new();
        while (true)
        {
            fields.Add(ReadField(out bool endOfRecord));
            if (endOfRecord)
            {
                return fields;
            }
        }
    }

    private string? ReadField(out bool endOfRecord)
    {
        StringBuilder value = new();
        if (_trimmingOptions == ValueTrimmingOptions.UnquotedOnly)
        {
            int c;
            while (((c = Peek()) == ' ' || c == '\t') && c != _delimiter)
            {
                Read();
            }
        }
        bool quoted = Peek() == _quote;
        if (quoted)
        {
            Read();
            while (true)
            {
                int c = Read();
                if (c == -1)
                {
                    break;
                }
                if (c == _escape && Peek() == _quote)
                {
                    value.Append((char)Read());
                }
                else if (c == _quote)
                {
                    break;
                }
                else
                {
                    value.Append((char)c);
                }
            }
        }

        // Up to the delimiter or the end of the line (after a closing quote: whatever follows it).
        StringBuilder rest = quoted ? new StringBuilder() : value;
        while (true)
        {
            int c = Peek();
            if (c == -1 || c == '\r' || c == '\n')
            {
                ReadLineBreak();
                endOfRecord = true;
                break;
            }
            Read();
            if (c == _delimiter)
            {
                endOfRecord = false;
                break;
            }
            rest.Append((char)c);
        }

        string text;
        if (quoted)
        {
            text = value.Append(rest.ToString().Trim()).ToString();
        }
        else
        {
            text = value.ToString();
            if (_trimmingOptions == ValueTrimmingOptions.UnquotedOnly)
            {
                text = text.Trim();
            }
        }
        return _nullValue != null && !quoted && text == _nullValue ? null : text;
    }

    private void SkipLine()
    {
        int c;
        while ((c = Peek()) != -1 && c != '\r' && c != '\n')
        {
            Read();
        }
        ReadLineBreak();
    }

    /// <summary>Reads one line break: \r\n, \n or \r.</summary>
    private void ReadLineBreak()
    {
        int c = Peek();
        if (c == '\r')
        {
            Read();
            if (Peek() == '\n')
            {
                Read();
            }
        }
        else if (c == '\n')
        {
            Read();
        }
    }

    private int Peek()
    {
        if (_bufferPosition >= _bufferLength)
        {
            _bufferLength = _reader.Read(_buffer, 0, _buffer.Length);
            _bufferPosition = 0;
            if (_bufferLength <= 0)
            {
                _bufferLength = 0;
                return -1;
            }
        }
        return _buffer[_bufferPosition];
    }

    private int Read()
    {
        int c = Peek();
        if (c != -1)
        {
            _bufferPosition++;
        }
        return c;
    }
}
