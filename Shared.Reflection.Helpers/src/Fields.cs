/*
 * Lists a type's public instance fields and reads a field's value as a reference type T, which
 * yields null when the stored value is not a T.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Shared.Reflection.Helpers
{
    public static class Fields
    {
        public static List<FieldInfo> GetFields(object instance)
        {
            return GetFields(instance.GetType());
        }
        public static List<FieldInfo> GetFields(Type itemType)
        {
            return itemType.GetFields(BindingFlags.Public | BindingFlags.Instance).ToList();
        }
        public static T GetValue<T>(FieldInfo field, object instance) where T : class
        {
            return field.GetValue(instance) as T;
        }

    }
}
