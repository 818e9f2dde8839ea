using System.Windows;
using System.Windows.Markup;
using Trainer.Faceplates.Base;

namespace Trainer.Model.Item.MarkupExtensions
{
    [MarkupExtensionReturnType(typeof(FaceplateTypes[]))]
    public class FaceplatesMarkupExtension : MarkupExtension
    {
    }
}
