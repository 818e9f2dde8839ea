using System;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using Trainer.Faceplates.Base;

namespace Trainer.Model.Item.MarkupExtensions
{
    [MarkupExtensionReturnType(typeof(FaceplateTypes[]))]
    public class FaceplatesMarkupExtension : MarkupExtension
    {
        /// <summary> Типы панелей, которые элемент может настроить (дискретная передача панели не имеет). </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Enum.GetValues<FaceplateTypes>().Where(e => e != FaceplateTypes.Discrete).ToArray();
        }
    }
}
