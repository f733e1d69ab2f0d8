/*
 * Converts between enum values and text. GetStringValue returns a member's StringValue attribute
 * text, or the member name when there is none, and reports any exception inside the returned text
 * rather than throwing. GetEnumStringEnumType parses text back by member name or number and
 * returns the zero value on failure. The two are inverses only where the attribute text equals the
 * name.
 */
using System;
using System.Reflection;

namespace MessagesPCL
{
    public static class StringEnum
    {
        public static string GetStringValue(Enum value)
        {
            string output = string.Empty;
            try
            {
                if (value != null)
                {
                    output = value.ToString();
                }
                Type type = value.GetType();
                // GetField finds nothing for a flag combination or an undefined number, such as
                // (MessageTypes)0 whose ToString is "0", so output keeps the ToString text.
                FieldInfo fi = type.GetField(value.ToString());
                if (fi != null)
                {
                    StringValueAttribute[] attrs = fi.GetCustomAttributes(typeof(StringValueAttribute), false) as StringValueAttribute[];
                    // Only the first StringValue attribute is used.
                    if (attrs.Length > 0)
                    {
                        output = attrs[0].Value;
                    }
                }

            }
            catch (Exception ex)
            {
                // The exception message is appended to whatever text was already built.
                output = output + "  --> (" + ex.Message + ")";
            }

            return output;
        }

        public static TEnum GetEnumStringEnumType<TEnum>(string enumString) where TEnum : struct
        {
            TEnum rc;
            rc = new TEnum();

            try
            {
                // Case is ignored and numeric text is accepted, so "typingstarted" and "2" both
                // yield MessageTypes.TypingStarted, while text that matches nothing yields 0.
                if (!(Enum.TryParse<TEnum>(enumString, true, out rc)))
                {
                    rc = new TEnum();
                }
            }
            catch (Exception)
            {
            }

            return rc;
        }

    }

}
