/*
 * Supplies a DescriptionAttribute whose Description is looked up by key in this assembly's Strings
 * resources on every read, falling back to the key itself.
 */
using System;
using System.ComponentModel;
using System.Resources;

namespace ZENBERA.Localization.Errors
{
    public sealed class LocalizableDescriptionAttribute : DescriptionAttribute
    {
        private readonly string resourceKey;

        public LocalizableDescriptionAttribute(string resourceKey)
            : base(resourceKey)
        {
            this.resourceKey = resourceKey;
        }

        public override string Description
        {
            get
            {
                // A new ResourceManager is built on each read, and GetString without a culture
                // uses the current UI culture.
                var resourceManager = new ResourceManager($"{typeof(LocalizableDescriptionAttribute).Namespace}.Strings", typeof(LocalizableDescriptionAttribute).Assembly);
                string errorMessage = resourceKey;
                try
                {
                    errorMessage = resourceManager.GetString(resourceKey);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }

                // GetString returns null for an unknown key, and a thrown lookup leaves
                // errorMessage as the key, so an unlisted key such as "DAE9999" is shown as
                // "DAE9999".
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    return errorMessage;
                }

                return resourceKey;
            }
        }
    }
}
