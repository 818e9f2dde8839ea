/*
 * Describes the alarm list screen: the full and high-priority alarm collections, the selection,
 * the page shown, and filter handlers for the list views. The view hands in two functions so the
 * model can reach the current data grid and collection view source.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using MongoDB.Bson;

using Trainer.Alarm.Controls.ViewModel;

namespace Trainer.Alarm.Controls.Interfaces;

public interface IAlarmsViewModel
{
    ObservableCollection<IAlarmItemViewModel> AlarmItems { get; }
    
    ObservableCollection<IAlarmItemViewModel> HighPriorityAlarms { get; }
    
    IAlarmItemViewModel? CurrentSelectedAlarm { get; set; }

    bool ShowOnlyUnacknowledgedAlarms { get; set; }

    AlarmsListPage CurrentPage { get; set; }
    
    Func<DependencyObject> GetCurrentAlarmsDataGrid { get; set; }
    
    Func<CollectionViewSource> GetCurrentAlarmsCollectionView { get; set; }
    
    /// <summary>
    /// Квитирование видимых аварий
    /// </summary>
    void AcknowledgePage();
    
    void Reset();

    /// <summary>
    /// Each handler gets WPF FilterEventArgs and decides through its Accepted flag whether e.Item
    /// stays in the view.
    /// </summary>
    void AlarmsFilter(FilterEventArgs e);
    void IncomingAlarmsFilterHandler(FilterEventArgs e);
    void UnacknowledgedAlarmsFilterHandler(FilterEventArgs e);
    
    void AcknowledgedAlarmsFilterHandler(FilterEventArgs e);
    
    void GoneAlarmsFilterHandler(FilterEventArgs e);
    void ShelvedAlarmsFilterHandler(FilterEventArgs e);
    void ActiveAlarmsFilterHandler(FilterEventArgs e);
    
    void ActionsFilterHandler(FilterEventArgs e);
}
