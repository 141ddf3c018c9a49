/*
 * Converts between enum values and the text of their Description attributes by reflection. When a
 * value has no description, its name is used instead.
 */
using System;
using System.Reflection;

namespace uDTM.Common
{
    public class EnumUtility
    {
        #region Methods
        public static String GetEnumDescription(Enum value)
        {
            // Get the Description attribute value for the enum value
            FieldInfo fi = value.GetType().GetField(value.ToString());
            // A combined flags value or an undefined number has no matching field, so its ToString
            // text is returned.
            if (fi == null) return value.ToString();
            System.ComponentModel.DescriptionAttribute[] attributes = (System.ComponentModel.DescriptionAttribute[])fi.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
            if (attributes != null && attributes.Length > 0)
                return attributes[0].Description;
            else
                return value.ToString();
        }


        public static Enum GetEnumFromDescription(string description, Type enumType)
        {
            // GetFields also returns the enum's value__ field, which has no Description and is
            // skipped by the null check below.
            foreach (FieldInfo fi in enumType.GetFields())
            {
                var attribute = Attribute.GetCustomAttribute(fi,
                    typeof(System.ComponentModel.DescriptionAttribute))
                    as System.ComponentModel.DescriptionAttribute;

                if (attribute == null)
                {
                    continue;
                }

                // The comparison is exact and case-sensitive. The first field with a matching
                // description wins, and null is returned when none matches.
                if (attribute.Description == description)
                {
                    return fi.GetValue(null) as Enum;
                }
            }

            return null;
        }
        #endregion
    }
}
