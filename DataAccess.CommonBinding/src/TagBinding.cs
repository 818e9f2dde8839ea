/*
 * Holds one bound tag's latest value with its timestamp, alarm limits and display scale, and
 * raises events when a value is read or a read fails. A reader can store values quietly through
 * SetValueWithoutEventValueReadedInvoke and publish them later with ForceValueReadedInvoke, while
 * the Value setter stores and raises at once; all of them share _lockObject and the pending flag.
 * Only Source, Limits and Scale reach the XML written by Save. Static helpers split dotted sources
 * and convert or format values for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DataAccess.VariableDescriptor;
using Shared.Other;
using Shared.Utils;
using Trainer.CustomEventArgs;
using Trainer.Settings.Common;

namespace DataAccess.CommonBinding
{
    [Serializable]
    public class TagBinding
    {
        /// <summary>
        /// Guards _value, _ticks and the pending flag. ValueReaded and FailedReaded handlers run
        /// while it is held, so for one binding they run one at a time.
        /// </summary>
        [NonSerialized, XmlIgnore]
        private object _lockObject = new object();

        [XmlIgnore]
        private IComparable _value;

        /// <summary>
        /// Local DateTime.Now ticks of the last stored value. It stays null until a value is stored
        /// and becomes null again after ResetValue.
        /// </summary>
        [XmlIgnore]
        private long? _ticks;

        /// <summary>
        /// if NotifyOnlyByChanged then set to true by SetValueWithoutEventValueReadedInvoke when _value has changed
        /// if not NotifyOnlyByChanged then set to true by SetValueWithoutEventValueReadedInvoke
        /// set to false whem OnValueReaded is done
        /// </summary>
        [XmlIgnore]
        private volatile bool _forceValueReadedInvokeEnabled;

        /// <summary>
        /// Shared by every TagBinding in the process. It is filled only through
        /// AddSourcePrefixAllowed and read by IsLicensed.
        /// </summary>
        private static List<string> _tagPrefixesAllowed = new List<string>();
        
        [XmlIgnore] public bool IsNotSet => string.IsNullOrEmpty(Source);
        [XmlIgnore] public bool IsSet => !string.IsNullOrEmpty(Source);
        
        public string Source { get; set; }
        
        [XmlIgnore]
        public IComparable Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Unlike SetValueWithoutEventValueReadedInvoke, this setter ignores
                // IsImitationMode and NotifyOnlyByChanged and stores every value. It raises
                // ValueReaded at once unless the value is null, then clears the pending flag so a
                // later ForceValueReadedInvoke does not publish the same value again.
                lock (_lockObject)
                {
                    _value = value;
                    _ticks = DateTime.Now.Ticks;
                    OnValueReaded();
                    _forceValueReadedInvokeEnabled = false;
                }
            }
        }

        [XmlIgnore] public long? Ticks => _ticks;

        [XmlIgnore]
        public bool NotifyOnlyByChanged { get; set; }

        public AlarmLimits Limits { get; set; }
        public ValueScale Scale { get; set; }

        [XmlIgnore]
        public DescriptorBase Descriptor { get; set; }

        [XmlIgnore]
        public bool IsFailed
        {
            get
            {
                return Descriptor == null || Descriptor.IsFailed;
            }
        }

        [XmlIgnore]
        public bool IsLicensed
        {
            get
            {
                // True when Source starts with any registered prefix; with no prefixes registered
                // it is always false.
                return _tagPrefixesAllowed.Any(sourcePrefix => Source.StartsWith(sourcePrefix));
            }
        }

        [XmlIgnore]
        private bool _isImitationMode;
        [XmlIgnore]
        public bool IsImitationMode
        {
            get { return _isImitationMode; }
            set { _isImitationMode = value; }
        }

        [XmlIgnore]
        public string FileName { get; set; }

        public event EventHandler<ValueReadedEventArgs> ValueReaded;
        public event EventHandler<FailedReadedEventArgs> FailedReaded;

        public TagBinding()
        {
            // Bindings made by Copy or by XML deserialization also start here. They drop updates
            // that CommonUtil.AreClose judges equal to the stored value.
            NotifyOnlyByChanged = true;
        }

        public void OnValueReaded()
        {
            // Nothing is raised for a binding that was never set or has been reset, so handlers
            // never receive a null value.
            if (!_ticks.HasValue || _value == null)
            {
                return;
            }

            ValueReaded?.Invoke(this, new ValueReadedEventArgs(Source, _value, _ticks.Value));
        }

        private void OnFailedReaded()
        {
            FailedReaded?.Invoke(this, new FailedReadedEventArgs(Source, DateTime.Now.Ticks));
        }

        public static void AddSourcePrefixAllowed(string sourcePrefixAllowed)
        {
            if (!string.IsNullOrEmpty(sourcePrefixAllowed) &&
                !_tagPrefixesAllowed.Contains(sourcePrefixAllowed))
            {
                _tagPrefixesAllowed.Add(sourcePrefixAllowed);
            }
        }

        public TagBinding Copy()
        {
            TagBinding copy = new TagBinding();
            CopyTo(copy);
            return copy;
        }

        /// <summary>
        /// Copies only Source and deep copies of Limits and Scale. The value, ticks, Descriptor,
        /// FileName, flags and event subscribers stay with the original.
        /// </summary>
        public void CopyTo(TagBinding copyTo)
        {
            copyTo.Source = Source;
            copyTo.Limits = Limits?.Copy();
            copyTo.Scale = Scale?.Copy();
        }

        /// <summary>
        /// Does nothing when no value is stored. Otherwise it sets the flag, but the next
        /// ForceValueReadedInvoke finds _value null, so OnValueReaded raises nothing and the flag
        /// is then cleared.
        /// </summary>
        public void ResetValue()
        {
            lock (_lockObject)
            {
                if (_value != null)
                {
                    _value = null;
                    _ticks = null;
                    _forceValueReadedInvokeEnabled = true;
                }
            }
        }

        public void SetValueWithoutEventValueReadedInvoke(IComparable value)
        {
            lock (_lockObject)
            {
                //assigning is not permitted when IsImitationValueMode
                if (IsImitationMode == false)
                {
                    // With NotifyOnlyByChanged true, a value that CommonUtil.AreClose judges equal
                    // to the stored one is dropped, and _ticks and the flag are left untouched.
                    // With it false, every value is stored and marked for publishing.
                    if (NotifyOnlyByChanged == false ||
                        (NotifyOnlyByChanged && !CommonUtil.AreClose(_value, value)))
                    {
                        _value = value;
                        _ticks = DateTime.Now.Ticks;
                        _forceValueReadedInvokeEnabled = true;
                    }
                }
            }
        }

        public void ForceValueReadedInvoke()
        {
            lock (_lockObject)
            {
                // A binding with no Descriptor, or a failed one, raises FailedReaded on every call
                // and leaves the pending flag as it was. A stored value is then published on a
                // later call once IsFailed turns false.
                if (IsFailed)
                {
                    OnFailedReaded();
                    return;
                }
                
                if (_forceValueReadedInvokeEnabled)
                {
                    OnValueReaded();
                    _forceValueReadedInvokeEnabled = false;
                }
            }
        }

        /// <summary>
        /// Writes nothing when FileName is empty. Any serialization exception is caught and
        /// dropped, so callers cannot tell whether the file was written.
        /// </summary>
        public void Save()
        {
            if (!string.IsNullOrEmpty(FileName))
            {
                try
                {
                    SerializeHelperXML.Serialize(this, typeof(TagBinding), FileName);
                }
                catch
                {
                }
            }
        }

        public string GetPointId()
        {
            return GetPointId(Source);
        }

        public string GetParameter()
        {
            return GetSubstringFromEndOfBinding(Source, 0);
        }

        public static string GetPointId(string source)
        {
            return GetSubstringFromEndOfBinding(source, 1);
        }

        public static string GetParameter(string source)
        {
            return GetSubstringFromEndOfBinding(source, 0);
        }

        /// <summary>
        /// Splits on '.' and counts from the end. For "A0100.Att1.Val1", position 0 gives "Val1"
        /// (the parameter) and position 1 gives "Att1" (the point id). For "Val1" alone, position 1
        /// gives an empty string, as do null and empty sources.
        /// </summary>
        private static string GetSubstringFromEndOfBinding(string source, int positionFromEndOfBinding)
        {
            if (!string.IsNullOrEmpty(source))
            {
                string[] tokens = source.Split('.');

                if (tokens.Length > positionFromEndOfBinding)
                {
                    return tokens[tokens.Length - (1 + positionFromEndOfBinding)];
                }
            }

            return string.Empty;
        }

        public static double ToDouble(IComparable value)
        {
            if (value is string strValue)
            {
                if (double.TryParse(strValue, out var doubleValue))
                {
                    return doubleValue;
                }
            }
            else
            {
                return Convert.ToDouble(value);
            }
            return 0;
        }

        public static int ToInt(IComparable value)
        {
            if (value is string strValue)
            {
                if (int.TryParse(strValue, out var intValue))
                {
                    return intValue;
                }
            }
            else
            {
                // A string such as "2.5" fails int.TryParse and gives 0. Non-strings are rounded
                // to even by Convert.ToInt32, so 2.5 gives 2 and 3.5 gives 4, and values outside
                // the int range throw.
                return Convert.ToInt32(value);
            }

            return 0;
        }

        public static string ToCommonFormattedString(IComparable value)
        {
            try
            {
                double doubleValue = ToDouble(value);
                return doubleValue.ToString("F3", CommonSettings.NumberDecimalSeparatorFormatInfo);
            }
            catch
            {
            }

            return value.ToString();
        }

        public string ToFormattedString()
        {
            // With the default ValueScale format "F1", a value of 12.34 gives "12.3", and a null
            // Value gives "0.0". If conversion or formatting throws, the value's own ToString is
            // used instead.
            if (Scale != null)
            {
                try
                {
                    double doubleValue = ToDouble(Value);
                    return doubleValue.ToString(Scale.Format, CommonSettings.NumberDecimalSeparatorFormatInfo);
                }
                catch
                {
                }
            }
            return Value?.ToString() ?? string.Empty;
        }

        public string ToFormattedString(IComparable value)
        {
            if (Scale != null)
            {
                try
                {
                    double doubleValue = ToDouble(value);
                    return doubleValue.ToString(Scale.Format, CommonSettings.NumberDecimalSeparatorFormatInfo);
                }
                catch
                {
                }
            }
            return value.ToString();
        }

        /// <summary>
        /// Appends the unit after a space, such as "12.3 m", only when Scale has a non-empty
        /// MeasureUnit.
        /// </summary>
        public string ToEUFormattedString()
        {
            if (Scale != null && !string.IsNullOrEmpty(Scale.MeasureUnit))
            {
                return ToFormattedString() + " " + Scale.MeasureUnit;
            }
            return ToFormattedString(); 
        }

        public string ToEUFormattedString(IComparable value)
        {
            if (Scale != null && !string.IsNullOrEmpty(Scale.MeasureUnit))
            {
                return ToFormattedString(value) + " " + Scale.MeasureUnit;
            }
            return ToFormattedString(value);
        }
    }
}
