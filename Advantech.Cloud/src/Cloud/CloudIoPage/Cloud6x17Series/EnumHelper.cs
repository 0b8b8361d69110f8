/*
 * Finds the enum member whose DescriptionAttribute text exactly matches the given string, for any
 * enum type.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace Advantech.Cloud.CloudIoPage.Cloud6x17Series
{
    public static class EnumHelper
    {
        /// <summary>
        /// Gets the enum value from the description.
        /// </summary>
        /// <param name="description">The description.</param>
        public static T GetEnumValueFromDescription<T>(string description)
            where T : Enum
        {
            var type = typeof(T);
            // The first exact, case-sensitive match wins; fields without a description, such as
            // the enum's value__ field, are skipped, and no match throws ArgumentException.
            foreach (var field in type.GetFields())
            {
                var attribute = Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;
                if (attribute != null && attribute.Description == description)
                {
                    return (T)field.GetValue(null);
                }
            }

            throw new ArgumentException($"No enum with description '{description}' found in {type.Name}.");
        }
    }
}
