using System.Windows.Controls;

namespace Trainer.Model.Item.View
{
    /// <summary>
    /// Привязка к тегу: DataContext - DataAccess.CommonBinding.ViewModel.TagBindingViewModel.
    /// </summary>
    public partial class TagBindingView : UserControl
    {
        public TagBindingView()
        {
            InitializeComponent();
        }
    }
}
