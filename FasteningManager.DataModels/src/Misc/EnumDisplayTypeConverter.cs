/*
 * Type converter that turns an enum value into the name from its DisplayAttribute, falling back to
 * the value's own text.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace FasteningManager.DataModels.DTOs.Misc
{
    public class EnumDisplayTypeConverter : EnumConverter
    {
        public EnumDisplayTypeConverter(System.Type type) : base(type) { }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
        {
            if (destinationType == typeof(string) && value != null)
            {
                // A combined flags value or an undefined number has no field of that name, so it
                // goes on to the base conversion.
                var field = value.GetType().GetField(value.ToString());
                if (field != null)
                {
                    var attr = field.GetCustomAttribute<DisplayAttribute>(false);
                    if (attr != null)
                    {
                        return attr.GetName();
                    }
                    return value.ToString();
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
