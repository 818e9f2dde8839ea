/*
 * Treats fields and properties alike as MemberInfo by switching on MemberType. It collects both
 * kinds from a type and reports, reads or writes the declared type or value of either kind,
 * passing field reads to Fields and property reads to Properties.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Shared.Reflection.Helpers
{
    public static class Members
    {
        public static Type GetType(MemberInfo memberInfo)
        {
            // Methods, events, constructors and nested types fall through to the default case and
            // report object.
            var result = typeof(object);
            switch (memberInfo.MemberType)
            {
                case MemberTypes.Field:
                    result = ((FieldInfo)memberInfo).FieldType;
                    break;
                case MemberTypes.Property:
                    result = ((PropertyInfo)memberInfo).PropertyType;
                    break;
                default:
                    break;
            }
            return result;
        }
        public static List<MemberInfo> GetMembers(object instance)
        {
            return GetMembers(instance.GetType());
        }
        public static List<MemberInfo> GetMembers(Type itemType)
        {
            List<PropertyInfo> properties = Properties.GetProperties(itemType);
            List<FieldInfo> fields = Fields.GetFields(itemType);

            // Properties are added before fields, so anyone iterating the list sees every property
            // before any field.
            List<MemberInfo> members = new List<MemberInfo>();
            members.AddRange(properties);
            members.AddRange(fields);
            return members;
        }
        public static T GetValue<T>(this MemberInfo memberInfo, object instance) where T : class
        {
            T result;
            switch (memberInfo.MemberType)
            {
                case MemberTypes.Field:
                    result = Fields.GetValue<T>((FieldInfo)memberInfo, instance);
                    break;
                case MemberTypes.Property:
                    result = Properties.GetValue<T>((PropertyInfo)memberInfo, instance);
                    break;
                default:
                    // T is a reference type, so default here is null, the same result as when a
                    // field or property holds a value that is not a T.
                    result = default;
                    break;
            }
            return result;
        }
        public static void SetValue(this MemberInfo memberInfo, object instance, object value)
        {
            switch (memberInfo.MemberType)
            {
                case MemberTypes.Field:
                    ((FieldInfo)memberInfo).SetValue(instance, value);
                    break;
                case MemberTypes.Property:
                    ((PropertyInfo)memberInfo).SetValue(instance, value);
                    break;
                // Other member kinds are ignored silently, and value is not written anywhere.
                default:
                    break;
            }
        }
    }
}
