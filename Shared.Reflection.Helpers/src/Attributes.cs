/*
 * Generic wrappers that fetch one custom attribute of type T from a property, any member or a
 * type, and return null when none is present.
 */
using Shared.Reflection.Helpers;
using System;
using System.Reflection;

namespace Shared.Reflection.Helpers
{
    public static class Attributes
    {
        public static T GetPropertyAttribute<T>(PropertyInfo propertyInfo)
        where T : Attribute
        {
            return GetMemberAttribute<T>(propertyInfo);
        }
        public static T GetMemberAttribute<T>(this MemberInfo memberInfo)
            where T : Attribute
        {
            // The as cast turns a missing attribute into null instead of an exception.
            return memberInfo.GetCustomAttribute(typeof(T)) as T;
        }

        public static T GetTypeAttribute<T>(Type type)
            where T : Attribute
        {
            return type.GetCustomAttribute(typeof(T)) as T;
        }
    }
}
