/*
 * Builds the tree node for one form in the faceplate copy dialog. It first adds a child node for
 * each group that still has at least one eligible element, then adds the form's own eligible
 * elements. Eligibility is read from the owning dialog's source, same-type switch, name filter and
 * selected properties each time AddItems runs.
 */
using System;
using Trainer.Model.Form.Interface;
using Trainer.SelectedDialogs.SelectedItemDialog.ViewModel;


namespace Trainer.SelectedDialogs.CopyFaceplateSettingsDialog.ViewModel;


public sealed class CopyFaceplateSettingsFormViewModel: SelectedFormViewModel
{
          public CopyFaceplateSettingsFormViewModel ( IFormViewModel form, CopyFaceplateSettingsViewModel owner ) : base ( form )
      {
           _owner = owner ?? throw new ArgumentNullException ( "CopyFaceplateSettingsFormViewModel argument owner is null." );
      }
      private CopyFaceplateSettingsViewModel   _owner;




      public override void AddItems ( )
      {
           foreach ( var group in Form.Groups )
           {
                var selectedGroup = new CopyFaceplateSettingsGroupViewModel ( group, _owner );
                selectedGroup.AddItems ( );

                // Groups left empty after filtering are added to neither Groups nor TreeItems, so
                // the tree never shows a group with nothing to check.
                if ( selectedGroup.Items.Count <= 0 ) continue;

                Groups.Add ( selectedGroup );
                TreeItems.Add ( selectedGroup );
           }
           foreach ( var item in Form.Items )
           {
                // The filters run in this order. Skip the source element itself. If IsSameType is
                // on, skip faceplates of a different runtime type. If the filter has three or more
                // characters, skip names that do not contain it (the match is case-sensitive and
                // ordinal). If IsSameType is off, skip faceplates that lack any selected property.
                if ( item == _owner.Source ) continue;
                if ( _owner.IsSameType == true && _owner.Source.ControlProcess.GetType ( ) != item.ControlProcess.GetType ( ) ) continue;
                if ( _owner.FilterByName.Length > 2 && item.Name.Contains ( _owner.FilterByName ) == false ) continue;
                if ( _owner.IsSameType == false && _owner.CheckFaceplateContainsAllSelectedProperties ( item.ControlProcess ) == false ) continue;

                var selectedItem = new CopyFaceplateSettingsItemViewModel ( item );
                Items.Add ( selectedItem );
                TreeItems.Add ( selectedItem );
           }
      }
}
