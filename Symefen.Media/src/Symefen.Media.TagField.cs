/*
 * Holds one tag value with its fixed name, declared type, index and a user read-only flag, and
 * records whether the value has been changed. Data reads a stored DBNull as null and sets the
 * changed flag whenever a different reference is assigned. This class never clears the flag, and
 * it does not check values against DataType or ReadOnlyForUser.
 */
using System;

namespace Symefen.Media
{
    /// <summary>
    /// Universal Tag Field
    /// </summary>
    public class TagField
    {

        private int index;
        private string name;
        private Type dataType;
        private bool readOnlyForUser;
        /// <summary>
        /// This is internal, so code in the same assembly can set or clear it without going through
        /// Data.
        /// </summary>
        internal bool changed;

        /// <summary>
        /// Writes made directly to this internal field skip the change tracking in the Data setter.
        /// </summary>
        internal object data;

        /// <summary>
        /// Creates a new instance of a Tag field.
        /// </summary>
        /// <param name="Name">Name of the Tag field.</param>
        /// <param name="DataType">Type of the field data value.</param>
        /// <param name="Index">Index value of the Tag field.</param>
        /// <param name="UserReadOnly">Read-Only for User value.</param> 
        public TagField(string Name, Type DataType, int Index, bool UserReadOnly)
        {
            this.name = Name;
            this.dataType = DataType;
            this.index = Index;
            this.readOnlyForUser = UserReadOnly;
        }

        /// <summary>
        /// Indicates if the Tag field has been changed.
        /// </summary>
        public bool Changed { get { return changed; } }
        /// <summary>
        /// Get or Set the data value of the Tag field.
        /// </summary>
        public object Data
        {
            get
            {
                // A stored DBNull.Value is returned as null, so callers see database nulls and
                // unset fields the same way.
                return System.DBNull.Value.Equals(this.data) ? null : this.data;
            }
            set
            {
                // The comparison is by object reference. Reassigning an equal boxed int, such as a
                // new box holding 5, still marks the field changed, while assigning the same
                // string instance again does not.
                if (this.data != value)
                {
                    this.data = value;
                    this.changed = true;
                }
            }
        }
        /// <summary>
        /// The Index value of the Tag field.
        /// </summary>
        public int Index { get { return index; } }
        /// <summary>
        /// The name of the Tag field.
        /// </summary>
        public string Name { get { return name; } }
        /// <summary>
        /// The data type of the data value.
        /// </summary>
        public Type DataType { get { return dataType; } }
        /// <summary>
        /// Indicates if the Tag field is Read-Only for the user or not.
        /// </summary>
        public bool ReadOnlyForUser { get { return readOnlyForUser; } }
    }
}
