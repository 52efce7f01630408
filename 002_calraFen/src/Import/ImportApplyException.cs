using calraFen.Properties;

namespace calraFen.Import
{
    /// <summary>
    /// Taking the entries over failed; everything taken over so far was
    /// undone.
    /// </summary>
    public sealed class ImportApplyException : Exception
    {
        /// <summary>
        /// The resource text receives row, column and value as format arguments 0, 1 and 2.
        /// </summary>
        public ImportApplyException(int row, string column, string value, Exception innerException)
            : base(string.Format(Resources.ErrorImportingUndoing, row, column, value), innerException)
        {
            Row = row;
            Column = column;
            Value = value;
        }

        /// <summary>The line in the file being taken over.</summary>
        public int Row { get; }

        /// <summary>The column being taken over.</summary>
        public string Column { get; }

        /// <summary>The value being taken over.</summary>
        public string Value { get; }
    }
}
