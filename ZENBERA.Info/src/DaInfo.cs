/*
 * Carries an InfoCodes value through JSON and turns it into message text. Only Code is serialized,
 * and every instance exposes one known-types binder built once in the static constructor.
 * GetMessage finds the enum field by the code's name, reads its LocalizableDescriptionAttribute,
 * and falls back to the plain name.
 */
using System.ComponentModel;
using System.Reflection;
using Newtonsoft.Json;
using ZENBERA.Shared.KnownTypesBinder;

namespace ZENBERA.Info
{
    /// <summary>
    /// Opt-in serialization writes only the JsonProperty-marked Code, so the binder properties
    /// never reach the JSON.
    /// </summary>
    [JsonObject(memberSerialization: MemberSerialization.OptIn)]
    public class DaInfo : IDaSerializationBinder
    {
        [JsonProperty]
        public InfoCodes Code { get; private set; }

        public static JsonKnownTypesBinder SharedKnownTypes { get; }
        public JsonKnownTypesBinder KnownTypes => SharedKnownTypes;
        static DaInfo()
        {
            SharedKnownTypes = new JsonKnownTypesBinder();
            // Registers DaInfo under its own name so the shared binder can resolve it.
            SharedKnownTypes.SettingKnownTypes(typeof(DaInfo), nameof(DaInfo));
        }

        public DaInfo(InfoCodes code)
        {
            Code = code;
        }

        public string GetMessage()
        {
            // A value outside the enum, such as (InfoCodes)42, stringifies to "42", finds no field
            // and yields an empty string.
            var field = Code.GetType().GetField(Code.ToString());
            if (field != null)
            {
                var localize = GetLocalizeAttribute<ZENBERA.Localization.Info.LocalizableDescriptionAttribute>(field);
                if (localize != null)
                {
                    return GetDescription(Code, localize);
                }
                else
                {
                    return Code.ToString();
                }
            }
            else
            {
                return string.Empty;
            }

        }

        T GetLocalizeAttribute<T>(FieldInfo fieldInfo) where T : DescriptionAttribute
        {
            if (fieldInfo != null)
            {
                var arr = fieldInfo.GetCustomAttributes(typeof(T), false) as T[];
                if (arr.Length > 0)
                    return arr[0];
            }
            return default(T);
        }

        private string GetDescription(object value, DescriptionAttribute attribute)
        {
            // An empty description falls back to the value's name, for example "DAI0003".
            return string.IsNullOrEmpty(attribute.Description) ? value.ToString() : attribute.Description;
        }
    }
}
