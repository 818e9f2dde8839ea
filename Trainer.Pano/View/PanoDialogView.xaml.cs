/*
 * Shows the image file at the given path in a modal window owned by the main window and titled
 * with the file name.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Trainer.Pano.View
{
    /// <summary>
    /// Окно просмотра изображения (панорамы) из файла.
    /// </summary>
    public partial class PanoDialogView : Window
    {
        public PanoDialogView(string path)
        {
            InitializeComponent();
            Title = Path.GetFileName(path);
            // GetFullPath turns a relative path into the absolute one that this Uri constructor
            // needs.
            PanoImage.Source = new BitmapImage(new Uri(Path.GetFullPath(path)));
        }

        public static void Show(string path)
        {
            new PanoDialogView(path) { Owner = Application.Current.MainWindow }.ShowDialog();
        }
    }
}
