/*
 * Public settable properties let System.Text.Json build and write each sample, and nothing here
 * checks or converts any value.
 */
using System;
using System.Text.Json.Serialization;

namespace ZENBERA.RabbitMQ.Trends.Contracts
{
	public sealed class TrendsVariableValue
	{
		[JsonInclude]
		public Int64 Timestamp { get; set; }

		[JsonInclude]
		public String Source { get; set; }

		[JsonInclude]
		public String Value { get; set; }

		[JsonInclude]
		public String Low { get; set; }

		[JsonInclude]
		public String High { get; set; }

		/// <summary>
		/// Names the type that the text in Value, Low and High holds.
		/// </summary>
		[JsonInclude]
		public TypeCode ValueTypeCode { get; set; }
	}
}
