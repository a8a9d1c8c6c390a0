using System;

namespace NormeLin.Net.DataObjects.Contract.DataClasses {
    /// <summary>
    /// Generic DatabaseEntity base class
    /// </summary>
    public abstract class DatabaseEntity : ICloneable {
        #region "CLONE"

        /// <summary>
        /// Clones this DatabaseEntity = shallow copy
        /// (see also http://msdn.microsoft.com/library/system.object.memberwiseclone.aspx)
        /// </summary>
        /// <returns>Shallow Copy (Clone) of this object</returns>
        public Object Clone()
        {
            // Copy keeps the derived runtime type without running constructors; reference-type
            // fields stay shared with the original.
            return MemberwiseClone();
        }

        #endregion

    }

}
