/*
 * Attaches one arbitrary value to a field, which reflection can read back through Value.
 */
using System;

namespace DorveDor.Dnn.JQuery
{    
    /// <summary>
    /// Allowed on fields only, at most once per field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class SerializeAsAttribute : Attribute
    {
        public object Value { get; private set; }

        public SerializeAsAttribute(object value)
        {
            // The value is stored as given, with no null check.
            this.Value = value;
        }
    }
}
