/*
 * Extends the form item contract with five settable Color properties and five settable integer
 * Discrete properties, numbered 1 to 5. The interface itself defines no link between them.
 */
using System.Windows.Media;
using Trainer.Model.Interface;

namespace Trainer.Model.Item.Interfaces
{
    public interface IFormDiscreteStateItemViewModel : IFormItemViewModel, IBaseViewModel
    {
        Color Color1 { get; set; }

        Color Color2 { get; set; }

        Color Color3 { get; set; }

        Color Color4 { get; set; }

        Color Color5 { get; set; }

        int Discrete1 { get; set; }

        int Discrete2 { get; set; }

        int Discrete3 { get; set; }

        int Discrete4 { get; set; }

        int Discrete5 { get; set; }
    }
}
