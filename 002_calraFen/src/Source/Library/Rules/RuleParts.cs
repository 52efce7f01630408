/*
 * A list of rule parts that can find a part by its exact format string and report whether every
 * part has a value.
 */
using System;
using System.Collections.Generic;

namespace calraFen.Rules
{
    public abstract class RuleParts<T> : List<T>, ICloneable where T : RulePart
    {
        public abstract object Clone();

        /// <summary>
        /// Returns the first match in list order, or null when none matches.
        /// </summary>
        public T FindByFormat(string textFormat)
        {
            foreach (RulePart p in this)
            {
                if (p.TextFormat == textFormat)
                {
                    return (T)p;
                }
            }
            return null;
        }

        /// <summary>
        /// An empty list counts as complete.
        /// </summary>
        public bool IsComplete
        {
            get
            {
                foreach (RulePart p in this)
                {
                    if (!p.HasValue)
                        return false;
                }
                return true;
            }
        }
    }
}
