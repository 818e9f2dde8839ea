/*
 * WPF code-behind whose constructor likewise builds this view only from its XAML markup.
 */
using Trainer.GroupIndicator;
using Trainer.Helpers;
using Trainer.Pano;
using Trainer.Settings;
using System.Windows;
using System.Windows.Controls;

namespace Trainer.Model.Item.Library.Compressor002.View
{
    public partial class Compressor002View
    {
        public Compressor002View()
        {
            // Without this call the view shows no content and its named elements stay null.
            InitializeComponent();
        }
    }
}
