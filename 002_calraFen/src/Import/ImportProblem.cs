using calraFen.Properties;

namespace calraFen.Import
{
    /// <summary>
    /// Something in a line of the file that could not be taken over as it
    /// stands.
    /// </summary>
    public sealed class ImportProblem
    {
        /// <summary>The line in the file.</summary>
        public int Line { get; init; }

        /// <summary>The mapping whose value is at fault; null when the whole line is.</summary>
        public ImportMapping? Mapping { get; init; }

        /// <summary>What is wrong, in the user's words.</summary>
        public string Message { get; init; } = string.Empty;

        /// <summary>Whether the line is not imported at all.</summary>
        public bool Dropped { get; init; }

        /// <summary>The line of the import log.</summary>
        public override string ToString()
        {
            string message = Message.Length > 0 ? Message
                : Mapping != null ? Resources.ImportFieldProblem : Resources.ImportLineProblem;
            return Mapping != null
                ? string.Format(Resources.ImportProblemInField, Line, Mapping.Target.Length > 0 ? Mapping.Target : Mapping.TargetColumnName, message)
                : string.Format(Resources.ImportProblemInLine, Line, message);
        }
    }
}
