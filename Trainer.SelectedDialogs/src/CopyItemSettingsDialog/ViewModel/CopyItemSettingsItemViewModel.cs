/*
 * Represents one target element in the copy-item-settings tree. When the user has checked it, it
 * copies the chosen member values from a source element onto itself, then raises a change
 * notification on the element.
 */
using System.Collections.Generic;
using System.Reflection;
using Trainer.Model.Item.Interfaces;
using Trainer.SelectedDialogs.SelectedItemDialog.ViewModel;


namespace Trainer.SelectedDialogs.CopyItemSettingsDialog.ViewModel;


public sealed class CopyItemSettingsItemViewModel:SelectedItemViewModel
{
              public CopyItemSettingsItemViewModel ( IFormItemViewModel item ) : base ( item ) { }
      private bool _isChecked;
      public bool   IsChecked
      {
           get => _isChecked;
           set => SetValue ( ref _isChecked, value );
      }


      public void CopyProperties ( IFormItemViewModel source, Dictionary<MemberInfo, CopyItemPropertyViewModel> selectedPropertiesDictionary )
      {
           if ( IsChecked == true )
           {
                foreach ( MemberInfo member in Item.GetMembers ( ) )
                {
                     // Only members that are keys of the dictionary are copied. The loop walks the
                     // target's own members, so a selected member the target lacks is never read
                     // from the source.
                     if ( !selectedPropertiesDictionary.ContainsKey ( member ) ) continue;
                     object value = source.GetMemberValue ( member );
                     Item.SetMemberValue ( member, value );
                }
                Item.OnPropertyChanged ( nameof ( CopyProperties ) );
           }
      }
}
