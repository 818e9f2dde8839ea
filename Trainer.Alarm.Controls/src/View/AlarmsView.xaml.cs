/*
 * Links the alarms view to its view model: when a view-model DataContext arrives, it hands over
 * getters for the data grid and the filtering CollectionViewSource. Every filter callback is then
 * passed on to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Trainer.Alarm.Controls.Interfaces;

namespace Trainer.Alarm.Controls.View;

public partial class AlarmsView : UserControl
{
    public AlarmsView()
    {
        InitializeComponent();
        DataContextChanged += new DependencyPropertyChangedEventHandler(DataContextChangedHandler);
    }

    private void DataContextChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (DataContext is IAlarmsViewModel iAlarmsViewModel)
        {
            iAlarmsViewModel.GetCurrentAlarmsDataGrid = () => CurrentAlarmsDataGrid;
            iAlarmsViewModel.GetCurrentAlarmsCollectionView = () => Resources["CurrentAlarms"] as CollectionViewSource;
            // Unsubscribes after the first match, so a later DataContext never receives these
            // getters.
            DataContextChanged -= new DependencyPropertyChangedEventHandler(DataContextChangedHandler);
        }
    }

    private void AlarmsFilterHandler(object sender, FilterEventArgs e)
    {
        if (DataContext is IAlarmsViewModel iAlarmsViewModel)
        {
            iAlarmsViewModel.AlarmsFilter(e);
        }
    }
}
