/*
 * Builds the node for one group of a form in the faceplate copy dialog. It keeps only the group's
 * elements that pass the owning dialog's filters; the form node then drops the group if none
 * remain.
 */
using System;
using Trainer.Model.GroupItems.ViewModel;
using Trainer.SelectedDialogs.SelectedItemDialog.ViewModel;


namespace Trainer.SelectedDialogs.CopyFaceplateSettingsDialog.ViewModel;


public sealed class CopyFaceplateSettingsGroupViewModel: SelectedGroupViewModel
{
          public CopyFaceplateSettingsGroupViewModel ( GroupViewModel group, CopyFaceplateSettingsViewModel owner ) : base ( group )
      {
           _owner = owner ?? throw new ArgumentNullException ( "CopyFaceplateSettingsGroupViewModel argument owner is null." );
      }
      private CopyFaceplateSettingsViewModel   _owner;




      public override void AddItems ( )
      {
           foreach ( var item in Group.Items )
           {
                // Uses the same four filters as the form's loose elements. For example, with the
                // filter "Pum", an element named "pump1" is skipped because Contains is
                // case-sensitive.
                if ( item == _owner.Source ) continue;
                if ( _owner.IsSameType == true && _owner.Source.ControlProcess.GetType ( ) != item.ControlProcess.GetType ( ) ) continue;
                if ( _owner.FilterByName.Length > 2 && item.Name.Contains ( _owner.FilterByName ) == false ) continue;
                if ( _owner.IsSameType == false && _owner.CheckFaceplateContainsAllSelectedProperties ( item.ControlProcess ) == false ) continue;

                var selectedItem = new CopyFaceplateSettingsItemViewModel ( item );
                // Elements go only into Items here; it is the form node that adds the group itself
                // to its tree.
                Items.Add ( selectedItem );
           }



      }
}
