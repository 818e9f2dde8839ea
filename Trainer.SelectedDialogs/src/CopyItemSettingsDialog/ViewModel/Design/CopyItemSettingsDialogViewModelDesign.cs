/*
 * Supplies design-time sample data for the copy-item-settings dialog so the XAML designer can show
 * filled controls without a loaded project. The constructor turns every switch on and puts sample
 * text in the filter box. It then adds three sample property rows, with the first one preselected.
 * The copy command is always enabled and does nothing.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Shared.MvvmHelpers;
using Trainer.CustomAttributes;
using Trainer.SelectedDialogs.SelectedItemDialog.ViewModel.Design;


namespace Trainer.SelectedDialogs.CopyItemSettingsDialog.ViewModel.Design;


public sealed class CopyItemSettingsDialogViewModelDesign : SelectedItemDialogViewModelDesign
{
              public bool                                     IsAllPropertiesSelected { get; set; }
      public ObservableCollection<CopyItemPropertyViewModel>  SourceProperties        { get; private set; } = new ();
      public bool                                             IsSameType              { get; set; }
      public string                                           FilterByName            { get; set; }
      public bool                                             IsAllItemsChecked       { get; set; }
      public ICommand                                         CopyCommand             { get; set; }


      public CopyItemSettingsDialogViewModelDesign ( ) : base ( )
      {
           CopyCommand             = new ViewCommand ( ExecuteCopy, CanExecuteCopy );
           IsAllPropertiesSelected = true;
           IsSameType              = true;
           IsAllItemsChecked       = true;
           FilterByName            = "Filter";

           // The sample rows carry only an attribute with a visible header and no member. The
           // first row is marked selected so the designer shows both selection states.
           var property1 = new CopyItemPropertyViewModel ( new XLSheetColumnAttribute ( 1 ) { Header = "X" },  null )
                          {
                               IsSelected = true,
                          };
           var property2 = new CopyItemPropertyViewModel ( new XLSheetColumnAttribute ( 2 ) { Header = "Y" },  null );
           var property3 = new CopyItemPropertyViewModel ( new XLSheetColumnAttribute ( 3 ) { Header = "Z" },  null );

           SourceProperties.Add ( property1 );
           SourceProperties.Add ( property2 );
           SourceProperties.Add ( property3 );
      }


      /// <summary>
      /// Always returns true so the designer renders the copy button as enabled; running it has no
      /// effect.
      /// </summary>
      private bool CanExecuteCopy ( object parameter ) { return true; }


      private void ExecuteCopy ( object parameter ) { }
}
