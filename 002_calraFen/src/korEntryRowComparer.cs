namespace calraFen
{
    using System;
    using System.Collections;
    
    
    /// <summary>
    /// This class implements a comparer for datarows to sort dataentries.
    /// </summary>
    public class korEntryRowComparer : IComparer
    {
        
        // Test if the compare object is of type Datarow and has columns Date and Sorter. Then first compare
        // the Datecolumns and when dates match compare also the Sortercolumns to sort the entries.
        public int Compare(object x, object y)
        {
            if (((x is Data.EntriesRow) 
                        && (y is Data.EntriesRow)))
            {
                int result = ((Data.EntriesRow)(x)).Date.CompareTo(((Data.EntriesRow)(y)).Date);
                if ((result != 0))
                {
                    return result;
                }
                else
                {
                    // Rows with the same Date and the same Sorter return 0, which leaves their
                    // order to the sort.
                    return ((Data.EntriesRow)(x)).Sorter.CompareTo(((Data.EntriesRow)(y)).Sorter);
                }
            }
            else
            {
                // A null or any object that is not an EntriesRow throws, so every item sorted with
                // this comparer must be an EntriesRow.
                throw new Exception("The object to compare is of the wrong type.");
            }
        }
    }
}
