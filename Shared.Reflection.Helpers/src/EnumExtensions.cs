using System;
using System.ComponentModel;
using System.Reflection;

namespace Shared.Reflection.Helpers
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Gets the description from the given <paramref name="enumMember"/>.
        /// </summary>
        /// <param name="enumMember">The Enum value to get the associated description.</param>
        /// <returns>
        /// Returns the description of the Enum member will return the member name if the Enum does not have a Description attribute.
        /// </returns>
        public static string GetDescription(this Enum enumMember)
        {
            string member = enumMember.ToString();
            FieldInfo fi = enumMember.GetType().GetField(member);

            if (fi != null)
            {
                DescriptionAttribute attr = GetDescriptionAttribute<DescriptionAttribute>(fi);
                if (attr != null)
                {
                    if (attr.Description == null)
                        return member;
                    return attr.Description;
                }
            }

            return member;
        }

        /// <summary>
        /// This method gets the description attribute for a fieldInfo.
        /// </summary>
        /// <typeparam name="T">The Type to get for the description attribute.</typeparam>
        /// <param name="fieldInfo">The fieldInfo to process.</param>
        private static T GetDescriptionAttribute<T>(FieldInfo fieldInfo) where T : DescriptionAttribute
        {
            if (fieldInfo != null)
            {
                T[] description = fieldInfo.GetCustomAttributes(typeof(T), false) as T[];
                if (description.Length > 0) return description[0];
            }
            return null;

        }
    }
}
