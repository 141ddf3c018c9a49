/*
 * Returns the Description attribute text of an enum member, or its ToString name when it has none.
 * Values with no single matching field, such as combined flags or undefined numbers, also fall
 * back to ToString because GetField finds nothing.
 */
using System;
using System.ComponentModel;
using System.Reflection;
namespace uDPI.Util
{
    public class EnumUtility
    {
        public static string GetEnumDescription(Enum value)
        {
            FieldInfo fi = value.GetType().GetField(value.ToString());

            if (fi == null)
            {
                return value.ToString();
            }
            DescriptionAttribute[] attributes =
                (DescriptionAttribute[])fi.GetCustomAttributes(
                typeof(DescriptionAttribute),
                false);

            if (attributes != null &&
                attributes.Length > 0)
                return attributes[0].Description;
            else
                return value.ToString();
        }
    }
}
