/*
 * Base for one part of a rule: a format string whose "{0}" is filled with the part's value text, a
 * fallback text and a field name.
 */
using System;

namespace calraFen.Rules
{
    public abstract class RulePart : ICloneable
    {
        public string TextFormat = "";
        public string DefaultValueText = "";
        public string FieldName = "";

        public abstract bool HasValue { get; }

        public virtual string Text => string.Format(TextFormat, ValueText);

        /// <summary>
        /// Gives -1 when the format has no "{0}".
        /// </summary>
        public virtual int ValueStart => TextFormat.IndexOf("{0}");

        public abstract string ValueText { get; }

        public abstract object Clone();

        /// <summary>
        /// The base version changes nothing and returns false.
        /// </summary>
        public virtual bool UpdateValue(object sender)
        {
            return false;
        }
    }
}
