/*
 * Code-behind for a WPF user control whose constructor only loads its XAML markup.
 */
using System.Windows.Controls;

namespace DataAccess.MongoDb.Connection.Wpf.View;

public partial class MongoDbConnectionDetailsView : UserControl
{
    public MongoDbConnectionDetailsView()
    {
        this.InitializeComponent();
    }
}
