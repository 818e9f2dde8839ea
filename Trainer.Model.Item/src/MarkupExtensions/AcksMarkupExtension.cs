/*
 * Hands XAML a fresh three-entry array of acknowledgement types, None first, on each use. The
 * service provider is not consulted.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using Trainer.Acks.Base;

namespace Trainer.Model.Item.MarkupExtensions
{
    [MarkupExtensionReturnType(typeof(AckTypes[]))]
    public class AcksMarkupExtension : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new[]
            {
                AckTypes.None,
                AckTypes.DeblockAck,
                AckTypes.TurnOffAck
            };
        }
    }
}
