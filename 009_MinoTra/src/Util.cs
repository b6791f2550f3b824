/*
 * Extension returning an enum value's Description text; it throws IndexOutOfRangeException when
 * the value has no such attribute.
 */
using System;
using System.ComponentModel;

namespace MinoTra
{
    public static class Util
    {
        public static string ToStringValue(this Enum en)
        {
            return ((DescriptionAttribute)en.GetType().GetMember(en.ToString())[0].
                GetCustomAttributes(typeof(DescriptionAttribute), false)[0]).Description;
        }
    }
}
