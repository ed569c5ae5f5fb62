using System;
using System.ComponentModel;
using System.Reflection;

namespace WorkSpacesClient.Common.Extensions
{
    public static class EnumDescriptionExtensions
    {
        /// <summary>
        /// The [Description] text of an enum value, or its name when it has none.
        /// </summary>
        public static string GetDescriptionFromEnumValue(this Enum value)
        {
            var name = value.ToString();
            var attribute = value.GetType().GetField(name)?.GetCustomAttribute<DescriptionAttribute>();
            return attribute?.Description ?? name;
        }
    }
}
