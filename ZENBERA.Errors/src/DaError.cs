using Newtonsoft.Json;
using System;
using System.ComponentModel;
using ZENBERA.Localization.Errors;
using ZENBERA.Shared.KnownTypesBinder;

namespace ZENBERA.Errors
{
    /// <summary>
    /// Error, equivalent to Exception for our system
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class DaError : IDaSerializationBinder
    {
        /// <summary>
        /// Code of error
        /// </summary>
        [JsonProperty]
        public ErrorCodes Code { get; private set; }

        /// <summary>
        /// Static known types binder to share between classes
        /// </summary>
        public static JsonKnownTypesBinder SharedKnownTypes { get; } = new JsonKnownTypesBinder();

        /// <summary>
        /// Known types for this type
        /// </summary>
        public JsonKnownTypesBinder KnownTypes => SharedKnownTypes;

        static DaError()
        {
            SharedKnownTypes.SettingKnownTypes(typeof(DaError), nameof(DaError)); // Need to call binder at least one time to set static known types
        }

        public DaError(ErrorCodes code)
        {
            Code = code;
        }

        /// <summary>
        /// Method for taking user message from the error code
        /// </summary>
        public string GetErrorMessage()
        {
            var field = Code.GetType().GetField(Code.ToString());

            if (field != null)
            {
                DescriptionAttribute attribute = GetLocalizeAttribute<LocalizableDescriptionAttribute>(field);
                if (attribute != null)
                {
                    return GetDescription(Code, attribute);
                }
                return Code.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Get attribute from Enum
        /// </summary>
        private T GetLocalizeAttribute<T>(System.Reflection.FieldInfo fieldInfo) where T : DescriptionAttribute
        {
            if (fieldInfo != null)
            {
                if (fieldInfo.GetCustomAttributes(typeof(T), false) is T[] attributes && attributes.Length > 0)
                {
                    return attributes[0];
                }
            }

            return default(T);
        }

        private string GetDescription(Object value, DescriptionAttribute attribute)
        {
            if (string.IsNullOrEmpty(attribute.Description))
            {
                return value.ToString();
            }

            return attribute.Description;
        }

        public override string ToString()
        {
            return GetErrorMessage();
        }
    }
}
