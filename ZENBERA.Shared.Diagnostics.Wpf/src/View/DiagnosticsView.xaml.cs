/*
 * Hosts the diagnostics panel and sets its own view model as data context before the markup is
 * loaded.
 */
using System.Windows;
using System.Windows.Controls;
using ZENBERA.Shared.Diagnostics.Wpf.ViewModel;


namespace ZENBERA.Shared.Diagnostics.Wpf.View;

public partial class DiagnosticsView : UserControl
{
    #region Constructor
    
    public DiagnosticsView()
    {
        this.DataContext = new DiagnosticsViewModel();
        InitializeComponent();
    }
    
    #endregion
}
