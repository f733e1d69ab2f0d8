using System;

namespace MessagesPCL
{
    /// <summary>
    /// Text for an enum member, read by StringEnum.GetStringValue.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class StringValueAttribute : Attribute
    {
        public StringValueAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }
}
