/*
 * Wraps one target element in the faceplate copy dialog with a check state. When the element is
 * checked, it copies the selected member values from the source faceplate onto the element's
 * faceplate by reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using Shared.Reflection.Helpers;
using Trainer.Faceplates.Base;
using Trainer.Model.Item.Interfaces;
using Trainer.SelectedDialogs.SelectedItemDialog.ViewModel;


namespace Trainer.SelectedDialogs.CopyFaceplateSettingsDialog.ViewModel;


public sealed class CopyFaceplateSettingsItemViewModel: SelectedItemViewModel
{
      public CopyFaceplateSettingsItemViewModel ( IFormItemViewModel item ) : base ( item ) { }
      private bool _isChecked;




      public bool   IsChecked
      {
           get => _isChecked;
           set => SetValue ( ref _isChecked, value );
      }




      public void CopyProperties ( BaseControlProcess source, Dictionary<MemberInfo, CopyFaceplatePropertyViewModel> selectedPropertiesDictionary )
      {
           if ( IsChecked == true )
           {
                // Each of the target faceplate's members is looked up among the selected keys. A
                // selected member the target does not have is therefore never written.
                foreach ( MemberInfo member in Members.GetMembers ( Item.ControlProcess ) )
                {
                     if ( !selectedPropertiesDictionary.ContainsKey ( member ) ) continue;
                     object value = Members.GetValue<object> ( member, source);
                     Members.SetValue(member,Item.ControlProcess,value);
                }
                // Raised with the name CopyProperties on the faceplate's view model once, after
                // all values have been set rather than once per member.
                Item.ControlProcess.ViewModel.OnPropertyChanged ( nameof ( CopyProperties ) );
           }
      }
}
