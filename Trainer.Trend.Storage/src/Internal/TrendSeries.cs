/*
 * Maps one binding's sample list to a LiteDB document, using the binding as document id.
 */
using System.Collections.Generic;
using LiteDB;

namespace Trainer.Trend.Storage.Internal
{
    internal sealed class TrendSeries
    {
        [BsonId]
        public string Binding { get; set; }

        public List<TrendSampleItem> Storage { get; set; }
    }
}
