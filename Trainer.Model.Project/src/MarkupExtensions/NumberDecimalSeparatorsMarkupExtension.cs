/*
 * Gives XAML a fixed two-item array of decimal separator choices, with the interface-defined
 * choice first and comma second, for use as an item source in markup.
 */
using System;
using System.Windows.Markup;
using Shared.Format;

namespace Trainer.Model.Project.MarkupExtensions
{
    [MarkupExtensionReturnType(typeof(NumberDecimalSeparators[]))]
    public class NumberDecimalSeparatorsMarkupExtension : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new[]
            {
                NumberDecimalSeparators.DefinedByInterface,
                NumberDecimalSeparators.Comma
            };
        }
    }
}
