/*
 * Adds a grid position, given as a row and a column, to a screen view model.
 */
namespace Trainer.Model.Project.Interface
{
    public interface ITopScreenViewModel: IBaseScreenViewModel
    {
        int Row { get; set; }
        int Column { get; set; }

    }
}
