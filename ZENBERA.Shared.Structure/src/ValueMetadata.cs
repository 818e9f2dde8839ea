/*
 * Flat metadata records built from variables to answer queries, and a collection that wraps a list
 * of them. Each record copies the id, name, description, unit and the value's Source, and formats
 * the value's low and high limits as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBERA.Shared.Structure
{
    public sealed class ValueMetadata
    {
        public uint Id { get; set; }
        public String Name { get; set; }
        public String Description { get; set; }
        public String EngUnit { get; set; }
        public String Source { get; set; }
        public String Low { get; set; }
        public String High { get; set; }

        public ValueMetadata()
        {

        }

        public ValueMetadata(DAItem variable)
        {
            this.Id = variable.Id;
            this.Name = variable.Name;
            this.Description = variable.Description;
            this.EngUnit = variable.EngUnit;
            this.Source = variable.Value.Source;
            // Invariant culture turns 1.5 into "1.5" whatever the machine's locale, so the text
            // does not depend on regional settings.
            this.Low = Convert.ToString(variable.Value.GetLow(), System.Globalization.CultureInfo.InvariantCulture);
            this.High = Convert.ToString(variable.Value.GetHigh(), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses text into the given type with invariant culture, e.g. "12.5" with TypeCode.Double
        /// gives 12.5; unparsable text makes Convert.ChangeType throw instead of returning null.
        /// </summary>
        public static IComparable ToComparable(string sourceValue, TypeCode valueType)
        {
            return Convert.ChangeType(sourceValue, valueType, System.Globalization.CultureInfo.InvariantCulture) as IComparable;
        }
    }

    public sealed class ValueMetadataCollection
    {
        public string Request { get; set; }
        public string Options { get; set; }
        public List<ValueMetadata> Values { get; set; }

        public ValueMetadataCollection()
        {
            this.Values = new List<ValueMetadata>();
        }

        /// <summary>
        /// Builds one record per variable right away; Request and Options stay null.
        /// </summary>
        public ValueMetadataCollection(IEnumerable<DAItem> variables)
        {
            this.Values = new List<ValueMetadata>(variables.Select(variable => new ValueMetadata(variable)));
        }
         
        public void Add(DAItem variable)
        {
            this.Values.Add(new ValueMetadata(variable));
        }

        public void AddRange(IEnumerable<DAItem> variables)
        {
            this.Values.AddRange(variables.Select(variable => new ValueMetadata(variable)));
        }
    }

}
