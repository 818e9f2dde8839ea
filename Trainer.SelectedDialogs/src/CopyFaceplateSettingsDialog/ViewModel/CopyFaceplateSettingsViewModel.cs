/*
 * Drives the dialog that copies selected settings from one faceplate to other faceplates in the
 * project. The constructor lists the source's attributed members as property rows, then builds a
 * tree of forms, groups and elements. The form and group nodes call back into this class for the
 * source, the filters and the property check. Changing the type switch or the name filter rebuilds
 * the tree, and the check-all switch ticks every element. The copy command writes the selected
 * values to the checked elements and then shows a completion message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Shared.MvvmHelpers;
using Shared.Reflection.Helpers;
using Trainer.CustomAttributes;
using Trainer.Faceplates.Base;
using Trainer.Model.Form.Interface;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.ViewModel;
using Trainer.SelectedDialogs.CopyFaceplateSettingsDialog.View;
using Trainer.SelectedDialogs.SelectedItemDialog.ViewModel;
using Trainer.SelectedDialogs.SelectedItemDialog.ViewModel.Design;


namespace Trainer.SelectedDialogs.CopyFaceplateSettingsDialog.ViewModel;


public sealed class CopyFaceplateSettingsViewModel : SelectedItemDialogViewModel
{
      public CopyFaceplateSettingsViewModel ( IFormItemViewModel source, BaseViewModel project )  
      {
           SourceProperties = new ObservableCollection<CopyFaceplatePropertyViewModel> ( );
           CopyCommand      = new ViewCommand ( ExecuteCopy, CanExecuteCopy );

           // Source and _project must be set before RebuildTreeItems, because building the tree
           // reads both. _filterByName is already empty from its field initializer, so its length
           // can be read during this first build.
           Source   = source;
           _project = project;

           SourceProperties.Clear ( );

           // Only members carrying XLSheetColumnAttribute become rows, which matches GetAllMembers
           // so that rows and target member lists compare directly. No row starts selected.
           foreach ( MemberInfo member in Members.GetMembers ( source.ControlProcess ) )
           {
                var xlAttribute = Attributes.GetMemberAttribute<XLSheetColumnAttribute> ( member );
                if ( xlAttribute is null ) continue;
                var sourceProperty = new CopyFaceplatePropertyViewModel ( xlAttribute, member );
                SourceProperties.Add ( sourceProperty );
           }

           RebuildTreeItems ( );
      }

      
      /// <summary>
      /// Starts as true, so the first tree shows only faceplates of the source's exact runtime
      /// type.
      /// </summary>
      private bool _isSameType           = true;
      private bool _isAllPropertiesSelected;
      private string _filterByName = string.Empty;
      private bool _isAllItemsChecked;
      private BaseViewModel _project;


      public IFormItemViewModel                             Source                  { get; private set; }
      public bool                                           IsAllPropertiesSelected
      {
          get => _isAllPropertiesSelected;
          set
          {
              SetValue(ref _isAllPropertiesSelected,value);

              foreach ( var property in SourceProperties )
              {
                   property.IsSelected = _isAllPropertiesSelected;
              }

          }
      }
      public ObservableCollection<CopyFaceplatePropertyViewModel> SourceProperties        { get; private set; } = new ( );

      public ICommand                                       CopyCommand             { get; set; }

      public bool IsSameType
      {
           get => _isSameType;
           set
           {
                SetValue ( ref _isSameType, value );
                // Rebuilding creates new element nodes, so check marks on the previous nodes are
                // not carried over.
                RebuildTreeItems ( );
           }
      }
      public string FilterByName
      {
           get => _filterByName;
           set
           {
                // The name filter only applies from three characters up, so the tree is rebuilt
                // only when either the new text or the old text is that long. For example, typing
                // "a" and then "ab" changes nothing; "abc" rebuilds with the filter; deleting back
                // to "ab" rebuilds once more, now unfiltered.
                var wasFiltered = _filterByName.Length > 2;
                SetValue ( ref _filterByName, value );
                if ( _filterByName.Length > 2 || wasFiltered )
                     RebuildTreeItems ( );
           }
      }

      public bool IsAllItemsChecked
      {
           get => _isAllItemsChecked;
           set
           {
                SetValue ( ref _isAllItemsChecked,value );
                // Applies the new value to every element node, both loose and grouped. The casts
                // hold because the form and group nodes only ever create
                // CopyFaceplateSettingsItemViewModel elements.
                foreach ( var form in Forms )
                {
                     foreach ( SelectedGroupViewModel selectedGroup in form.Groups )
                     {
                          foreach ( var group in selectedGroup.Items )
                          {
                               ( (CopyFaceplateSettingsItemViewModel)group ).IsChecked = _isAllItemsChecked;
                          }
                     }

                     foreach ( var item in form.Items )
                     {
                          ( (CopyFaceplateSettingsItemViewModel)item ).IsChecked = _isAllItemsChecked;
                     }
                }
           }
      }


      /// <summary>
      /// Creates a fresh view model and shows the dialog modally over the main window, blocking
      /// until the dialog closes.
      /// </summary>
      public static void Show ( IFormItemViewModel source, BaseViewModel project )
      {
           var dialog = new CopyFaceplateSettingsView( new(source, project) );
           dialog.Owner = Application.Current.MainWindow;
           dialog.ShowDialog ( );
      }

      private void RebuildTreeItems ( )
      {
           // Forms that have no tree nodes after filtering are left out. DefaultSelected runs on
           // the new set of forms.
           Forms.Clear ( );
           
           foreach ( var form in _project.GetForms ( ) )
           {
                var selectedForm = new CopyFaceplateSettingsFormViewModel ( (IFormViewModel)form, this );
                selectedForm.AddItems ( );
                if ( selectedForm.TreeItems.Count <= 0 ) continue;
                Forms.Add ( selectedForm );
           }
           DefaultSelected ( );
      }
      /// <summary>
      /// Returns false at the first selected row whose member is not among the faceplate's
      /// attributed members, compared with List.Contains. Unselected rows are ignored, so when
      /// nothing is selected every faceplate passes. For example, if rows A and B are selected and
      /// the faceplate has only A, the result is false.
      /// </summary>
      public bool CheckFaceplateContainsAllSelectedProperties ( BaseControlProcess faceplate )
      {
           var faceplateProperties = CopyFaceplatePropertyViewModel.GetAllMembers(faceplate);
           var result              = true;
           foreach ( CopyFaceplatePropertyViewModel property in SourceProperties )
           {
                if ( property.IsSelected == false ) continue;
                if ( faceplateProperties.Contains ( property.ItemProperty ) ) continue;
                {
                     result = false;
                     break;
                }
           }

           return result;
      }


      /// <summary>
      /// Copying is allowed only when at least one property row is selected and at least one
      /// element is checked anywhere in the tree.
      /// </summary>
      private bool CanExecuteCopy ( object parameter )
      {
           bool anySelected = SourceProperties.Any(e=>e.IsSelected);

           return anySelected && IsAnyItemChecked ( );
      }


      private void ExecuteCopy ( object parameter )
      {
           var selectedProperties       = SourceProperties.Where ( e => e.IsSelected );
           // The selected members are used as keys so each element can test membership quickly.
           // Dictionary.Add throws ArgumentException if two selected rows share the same member.
           var selectPropertiesDictionary = new Dictionary<MemberInfo, CopyFaceplatePropertyViewModel> ( );
           foreach ( var property in selectedProperties )
           {
                selectPropertiesDictionary.Add(property.ItemProperty,property);
           }


           // Loose elements of each form are visited before grouped ones. Unchecked elements
           // return unchanged inside CopyProperties, so every node can simply be passed through.
           foreach ( var form in Forms )
           {
                foreach ( var item in form.Items )
                {
                     ( (CopyFaceplateSettingsItemViewModel)item ).CopyProperties ( Source.ControlProcess, selectPropertiesDictionary );
                }
                foreach ( var group in form.Groups )
                {
                     foreach ( var item in group.Items )
                     {
                          ( (CopyFaceplateSettingsItemViewModel)item ).CopyProperties ( Source.ControlProcess, selectPropertiesDictionary );
                     }
                 
                }
           }

           MessageBox.Show("Копирование завершено","Копирование",MessageBoxButton.OK,MessageBoxImage.Information);
      }


      /// <summary>
      /// Stops at the first checked element, looking at a form's loose elements before its grouped
      /// ones. It returns false when the tree is empty.
      /// </summary>
      private bool IsAnyItemChecked ( )
      {
           foreach ( var form in Forms )
           {
                foreach ( var item in form.Items )
                {
                     var formItem = (CopyFaceplateSettingsItemViewModel)item;
                     if(formItem.IsChecked) return true;
                }
                foreach ( var group in form.Groups )
                {
                     foreach ( var item in group.Items )
                     {
                          var groupItem = (CopyFaceplateSettingsItemViewModel)item;
                          if (groupItem.IsChecked ) return true;
                     }
                }
           }
           return false;
      }
}
