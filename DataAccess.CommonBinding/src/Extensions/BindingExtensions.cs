/*
 * String extensions that test for null or empty, and that look up a source's binding in
 * TagBindingFactory without registering it.
 */
using System;

namespace DataAccess.CommonBinding.Extensions
{
    public static class BindingExtensions
    {
        public static bool Nothing(this string source)
        {
            return string.IsNullOrEmpty(source);
        }

        public static bool Exists(this string source)
        {
            return !string.IsNullOrEmpty(source);
        }

        public static IComparable GetValue(this string source)
        {
            // Gives null for sources that were never registered, and also for registered ones that
            // hold no value.
            var binding = source.GetBinding();
            if (binding != null)
            {
                return binding.Value;
            }
            return null;
        }

        public static TagBinding GetBinding(this string source)
        {
            return TagBindingFactory.Get(source);
        }
    }
}
