/*
 * Models event payloads and split entries, where a SplitEntry holds a purpose, an optional
 * category ID and an amount. SplitEntryList is a bindable list of these entries that can total
 * their amounts.
 */
using System;
using System.ComponentModel;
using static calraFen.Data;

namespace calraFen
{
    /// <summary>
    /// Generic event payload that carries a single value in a public field, set once by the
    /// constructor.
    /// </summary>
    public class korEventArgs<T> : EventArgs
    {
        public T Value;

        public korEventArgs(T value)
        {
            Value = value;
        }
    }

    /// <summary>
    /// The constructor sets nothing, so Id stays Guid.Empty until a caller assigns it.
    /// </summary>
    public class OrdersChagnedEventArgs : EventArgs
    {
        #region Properties

        public Guid Id {get; set; }

        #endregion

        public OrdersChagnedEventArgs()
        {            
        }
    }

    public class SplitEntry : ICloneable
    {

        private string m_purpose;
        private Guid? m_categoryID;
        private decimal m_value;

        #region Constructors & Destructors

        public SplitEntry()
        {
        }

        public SplitEntry(string purpose, Guid? categoryID, decimal value)
        {
            this.m_purpose = purpose;
            this.m_categoryID = categoryID;
            this.m_value = value;
        }

        #endregion

        #region Properties

        public Guid? CategoryID
        {
            get
            {
                return m_categoryID;
            }
            set
            {
                m_categoryID = value;
            }        
        }

        public string Purpose
        {
            get
            {
                return m_purpose;
            }
            set
            {
                this.m_purpose = value;
            }
        }

        /// <summary>
        /// Read-only and looked up on every read through the global data storage. It returns an
        /// empty string when the ID is null or no Categories row matches it.
        /// </summary>
        public string Category
        {
            get
            {
                if (m_categoryID != null)
                {
                    CategoriesRow cat = calraFen.Global.dataStorage.Categories.FindByID((Guid)m_categoryID);
                    if (cat != null)
                    {
                        return cat.Name;
                    }
                    return "";
                }
                return "";
            }
        }

        public decimal Value
        {
            get
            {
                return m_value;
            }
            set
            {
                this.m_value = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shallow copy, which is enough here because the fields are a string and value types, so
        /// changing the clone's fields leaves the original unchanged.
        /// </summary>
        public object Clone()
        { 
             return this.MemberwiseClone(); 
        }

        #endregion
    }

#region SplitEntryList

    public class SplitEntryList : BindingList<SplitEntry>
    {

        /// <summary>
        /// Recomputed by iterating on every read, so an empty list gives 0. For example, entries of
        /// 10.50 and -2.25 give 8.25.
        /// </summary>
        public decimal Sum
        {
            get
            {
                decimal sum = 0;

                foreach (SplitEntry split in this)
                {
                    sum += split.Value;
                }
                return sum;
            }
        }

    }

#endregion
}
