/*
 * Provides design-time data for the faceplate copy dialog so the XAML designer shows filled
 * controls without a project. All switches are on, the filter box shows sample text, and three
 * sample property rows are listed with the first one preselected. The class declares its own plain
 * properties instead of reusing the live view model.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Shared.MvvmHelpers;
using Trainer.CustomAttributes;
using Trainer.SelectedDialogs.SelectedItemDialog.ViewModel.Design;


namespace Trainer.SelectedDialogs.CopyFaceplateSettingsDialog.ViewModel.Design;


public sealed class CopyFaceplateSettingsViewModelDesign: SelectedItemDialogViewModelDesign
{
      public CopyFaceplateSettingsViewModelDesign ( )
      {
           CopyCommand             = ViewCommand.ClampCan;
           IsAllPropertiesSelected = true;
           IsSameType              = true;
           IsAllItemsChecked       = true;
           FilterByName            = "Filter";

           // The sample rows have no member behind them, so each one needs a non-empty attribute
           // header. Header falls back to the member's name only when the header is empty, and
           // here there is no member to take a name from.
           var property1 = new CopyFaceplatePropertyViewModel ( new XLSheetColumnAttribute ( 1 ) { Header = "X" },  null )
                           {
                                IsSelected = true,
                           };
           var property2 = new CopyFaceplatePropertyViewModel ( new XLSheetColumnAttribute ( 2 ) { Header = "Y" },  null );
           var property3 = new CopyFaceplatePropertyViewModel ( new XLSheetColumnAttribute ( 3 ) { Header = "Z" },  null );

           SourceProperties.Add ( property1 );
           SourceProperties.Add ( property2 );
           SourceProperties.Add ( property3 );
      }

      public bool                                           IsAllPropertiesSelected { get; set; }
      public ObservableCollection<CopyFaceplatePropertyViewModel>  SourceProperties        { get; private set; } = new ();
      public bool                                           IsSameType              { get; set; }
      public string                                         FilterByName            { get; set; }
      public bool                                           IsAllItemsChecked       { get; set; }
      public ICommand                                       CopyCommand             { get; set; }
}
