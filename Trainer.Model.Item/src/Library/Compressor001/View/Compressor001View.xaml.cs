/*
 * WPF code-behind whose constructor only builds this view from its XAML markup.
 */
using Trainer.GroupIndicator;
using Trainer.Helpers;
using Trainer.Pano;
using Trainer.Settings;
using System.Windows;
using System.Windows.Controls;

namespace Trainer.Model.Item.Library.Compressor001.View
{
    public partial class Compressor001View
    {
        public Compressor001View() 
        {

            // This creates the markup's elements, so any named element fields stay null until it
            // runs.
            this.InitializeComponent();
        }
    }
}
