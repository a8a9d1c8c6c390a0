using System;

namespace NormeLin.Net.Common.Contract.DataClasses
{
    /// <summary>
    /// Basis von FieldData: hält den Feldnamen, den Wert als Text und die dirty Markierung.
    /// </summary>
    public abstract class FieldDataBase
    {
        protected string _Value;
        protected bool _IsDirty;

        protected FieldDataBase(string fieldName, bool requiered)
        {
            Name = fieldName;
            Requiered = requiered;
        }

        public string Name { get; }
        public bool Requiered { get; }
        public bool IsDirty => _IsDirty;

        public abstract void SetValue(string value, bool setdirty = false);
        public abstract Type GetValueType();
    }
}
