/*
 * Reflection helpers that list the public instance properties of a type. They can keep only the
 * properties of one exact type, or only those carrying a given TagAttribute, and they add typed
 * get and set wrappers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Trainer.CustomAttributes;

namespace Shared.Reflection.Helpers
{
    public static class Properties
    {
        public static List<PropertyInfo> GetProperties(Type propertyType, object instance)
        {
            List<PropertyInfo> propertyInfos
                = GetProperties(instance);

            List<PropertyInfo> results = new List<PropertyInfo>();
            // Matches the exact type only, so asking for typeof(object) does not match a string
            // property.
            results.AddRange(
                propertyInfos.Where(i => i.PropertyType == propertyType)
            );
            return results;
        }
        public static List<PropertyInfo> GetProperties<T>(this object instance)
            where T : TagAttribute
        {
            List<PropertyInfo> properties = GetProperties(instance);
            List<PropertyInfo> results = new List<PropertyInfo>();
            // A property is kept when the attribute lookup returns something other than null.
            results.AddRange(properties.Where(
                propertyInfo => Attributes.GetPropertyAttribute<T>(propertyInfo) != null
            ));

            return results;
        }
        public static List<PropertyInfo> GetProperties(object instance)
        {
            // Uses the runtime type, so a derived class's properties are included; a null instance
            // throws.
            return GetProperties(instance.GetType());
        }
        public static List<PropertyInfo> GetProperties(Type itemType)
        {
            // Static and non-public properties are left out, while inherited public ones are
            // included.
            return itemType.GetProperties(BindingFlags.Public | BindingFlags.Instance).ToList();
        }
        public static T GetValue<T>(this PropertyInfo property, object instance) where T : class
        {
            // Gives null instead of throwing when the value is of another type.
            return property.GetValue(instance) as T;
        }
        public static void SetValue<T>(this PropertyInfo property, object instance, T value) where T : class
        {
            property.SetValue(instance, value);
        }
    }
}
