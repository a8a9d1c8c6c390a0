using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace NormeLin.Net.Common.Contract.DataClasses
{
    /// <summary>
    /// Datenklasse für ein Feld um das konvertieren von und nach String und die dirty erkennung zu ermöglichen
    /// </summary>
	public class FieldData<T> : FieldDataBase
    {
        #region Ctors
        public FieldData(string fieldName) : this(fieldName, false)
        {
        }
        public FieldData(string fieldName, T value) : this(fieldName, false, value)
        {
        }
        public FieldData(string fieldName, string value) : this(fieldName, false, value)
        { 
        }
        public FieldData(string fieldName, bool requiered) : base(fieldName, requiered)
        {
        }
        public FieldData(string fieldName, bool requiered, T value) : base(fieldName, requiered)
        {
            Value = value;
        }
        public FieldData(string fieldName, bool requiered, string value) : base(fieldName, requiered)
        {
            SetValue(value);
        }
        #endregion
        /// <summary>
        /// Value Property. Setzt und liest die readonly Property _Value.
        /// Array Felder werden mit ';' verbunden, Klassen (Typen ohne passenden TypeConverter) werden in der Property _Value mit JSON.net befüllt
        /// </summary>
        public T Value
        {
            get
            {
                // An empty or missing text for an array type yields an empty array of the element
                // type instead of null.
                if (string.IsNullOrEmpty(_Value) && GetValueType().IsArray)
                    return (T)Convert.ChangeType(Array.CreateInstance(GetValueType().GetElementType(), 0), GetValueType());
                // A cleared field reads as the type's default.
                if (_Value == null)
                    return default(T);
                // The ';'-joined text of an array is split and each element converted back.
                if (GetValueType().IsArray)
                {
                    var parts = _Value.Split(';');
                    var array = Array.CreateInstance(GetValueType().GetElementType(), parts.Length);
                    for (int i = 0; i < parts.Length; i++)
                        array.SetValue(TypeDescriptor.GetConverter(GetValueType().GetElementType()).ConvertFromString(parts[i]), i);
                    return (T)(object)array;
                }

                if (GetValueType().Equals(typeof(FileLoad)))
                    return (T)(object)new FileLoad(_Value);
                // Types whose converter reads text (primitives, strings, dates, enums, Guids and
                // own converters) are read with it, as SetValue and the setter write them; other
                // classes are JSON.
                if (TypeDescriptor.GetConverter(typeof(T)).CanConvertFrom(typeof(string)))
                    return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(_Value);
                else
                {
                    return JsonConvert.DeserializeObject<T>(_Value);
                }
            }
            set
            {
                string previousvalue = _Value;
                if (value == null) //das Feld wird geleert
                {
                    _Value = null;
                    return;
                }
                else if (GetValueType().IsArray) //Array von Werten
                {
                    // Copying into object[] lets string.Join format value-type arrays too, e.g.
                    // {1,2,3} becomes "1;2;3".
                    object[] arr = new object[((Array)(object)value).Length];
                    Array.Copy((Array)(object)value, arr, arr.Length);
                    _Value = string.Join(";", arr);
                    // Assigning through Value always requests dirty marking, unlike SetValue.
                    CheckAndSetDirty(true, _Value, previousvalue);
                    return;
                }
                if (GetValueType().Equals(typeof(FileLoad))) // FileLoad hat sein eigenes Textformat
                {
                    _Value = ((FileLoad)(object)value).ToString();
                    CheckAndSetDirty(true, _Value, previousvalue);
                    return;
                }
                if (TypeDescriptor.GetConverter(typeof(T)).CanConvertFrom(typeof(string)) && TypeDescriptor.GetConverter(typeof(T)).CanConvertTo(typeof(string)))
                {
                    _Value = TypeDescriptor.GetConverter(GetValueType()).ConvertToString(value);
                    CheckAndSetDirty(true, _Value, previousvalue);
                    return;
                }
                else //versuch das value zu Serializieren
                {
                    _Value = JsonConvert.SerializeObject(value);
                    CheckAndSetDirty(true, _Value, previousvalue);
                    return;
                }

            }
        }

        /// <summary>
        /// Setzt die readonly Property _Value.
        /// Die _Value Property wird in das entsprechende .net Object umgewandelt und danach auf den Wert zurückgesetzt, 
        /// so soll der Konvertierungsfehler beim setzen ausgelöst werden
        /// </summary>
        /// <param name="value">String der Konvertiert und gesetzt werden soll</param>
        /// <param name="setdirty">Soll die IsDirty Property auf true gesetzt werden wenn sich beim setzen etwas ändert? Default false</param>
        public override void SetValue(string value, bool setdirty = false)
        {
            string previousvalue = _Value;
            // Null or empty text clears the stored value.
            if (string.IsNullOrEmpty(value))
            {
                _Value = null;
            }
            else
                try
                {
                    // Convertible value types are parsed and formatted back, so bad input throws here
                    // and the stored text is normalized; Convert uses the current culture for both
                    // steps. Enums, Guids and nullables go through their converter.
                    TypeConverter converter = TypeDescriptor.GetConverter(GetValueType());
                    if (GetValueType() == typeof(FileLoad))
                        _Value = new FileLoad(value).ToString();
                    else if (GetValueType().IsValueType && !GetValueType().IsEnum && typeof(IConvertible).IsAssignableFrom(GetValueType()))
                        _Value = Convert.ChangeType(value, GetValueType()).ToString();
                    else if (converter != null && converter.CanConvertFrom(value.GetType()))
                        _Value = converter.ConvertFrom(value).ToString();
                    else
                        _Value = value;
                }
                catch (InvalidCastException ex)
                {
                    // Only cast failures are logged before being rethrown; other conversion errors
                    // propagate unlogged.
                    new Logging.NLogLogger().Log(Logging.Contract.Enums.LogLevel.Error, ex.Message);
                    throw ex;
                }

            // The stored text changes regardless of setdirty; the flag only controls marking.
            CheckAndSetDirty(setdirty, _Value, previousvalue);
        }

        /// <summary>
        /// Only ever sets the flag, never clears it. Null, "", "[]" and "{}" never count as a
        /// change; otherwise any difference counts, e.g. "5" to "6", but "5" to "5" does not.
        /// </summary>
        protected void CheckAndSetDirty(bool setdirty, string currentvalue, string previousvalue)
        {
            if (setdirty && currentvalue != null && !currentvalue.Equals("") && !currentvalue.Equals("[]") && !currentvalue.Equals("{}"))
                if (previousvalue == null && currentvalue != null || (previousvalue != null && currentvalue != null && !previousvalue.Equals(currentvalue)))
                    _IsDirty = true;
        }

        /// <summary>
        /// Gibt den Type T dieser Class zurück z.B. der selbe Type für den das Value gemacht ist. Diese Methode muss aufgrund der unmöglichkeit auf Typinstanzen (T) zu zugreifen überschrieben werden
        /// </summary>
        public override Type GetValueType()
		{
			return typeof(T);
		}
    }
}
