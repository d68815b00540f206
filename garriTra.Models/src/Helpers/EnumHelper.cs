using System;
using System.ComponentModel;
using System.Linq;

namespace garriTra.Models.Helpers
{
    public static class EnumHelper
    {
        /// <summary>
        /// The text of the value's [Description], or its name without one.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            var name = value.ToString();
            var attribute = value.GetType().GetField(name)?.GetCustomAttributes(typeof(DescriptionAttribute), false)
                .Cast<DescriptionAttribute>().FirstOrDefault();
            return attribute?.Description ?? name;
        }
    }
}
