/*
 * Gives XAML an array of value and description pairs for every member of an enum type, so a list
 * control can bind to it. The constructor checks the type through the EnumType setter, which also
 * unwraps nullable enums. ProvideValue then walks Enum.GetValues and gets each member's text
 * through GetDescription.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Markup;
using WorkSpacesClient.Common.Services.Localization;

namespace WorkSpacesClient.Windows.Extensions
{
    public class EnumerationMarkupExtension : MarkupExtension
    {
        private Type _enumType;

        public EnumerationMarkupExtension(Type enumType)
        {
            EnumType = enumType ?? throw new ArgumentNullException(@"Type is null");
        }

        public Type EnumType
        {
            get { return _enumType; }
            private set
            {
                if (_enumType == value)
                    return;

                // A Nullable<T> of an enum is unwrapped to T, so both forms are accepted and only
                // the plain enum type is stored.
                var enumType = Nullable.GetUnderlyingType(value) ?? value;

                if (!enumType.IsEnum)
                    throw new ArgumentException("Type must be an Enum.");

                _enumType = enumType;
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Enum.GetValues(EnumType)
                .Cast<object>()
                .Select(enumValue => new EnumerationMember
                {
                    Value = enumValue,
                    Description = GetDescription(enumValue)
                })
                .ToArray();
        }

        private string GetDescription(object enumValue)
        {
            var descriptionAttribute = EnumType
                .GetField(enumValue.ToString())
                .GetCustomAttributes(typeof(DescriptionAttribute), false)
                .FirstOrDefault() as DescriptionAttribute;

            // A member without a DescriptionAttribute is labelled with its own member name.
            if(descriptionAttribute == null)
            {
                return enumValue.ToString();
            }

            // The attribute's Description text is used as the name of a static property on
            // LocalizedStrings, and the label is that property's current value rather than the
            // attribute text.
            return typeof(LocalizedStrings).GetProperty(descriptionAttribute.Description).GetValue(null).ToString();
        }

        private class EnumerationMember
        {
            public string Description { get; set; }
            public object Value { get; set; }
        }
    }
}
