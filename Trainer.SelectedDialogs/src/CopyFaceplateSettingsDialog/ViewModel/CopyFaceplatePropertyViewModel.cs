/*
 * Describes one copyable faceplate member as a selectable row that holds the member, its
 * spreadsheet-column attribute and a selection flag. GetAllMembers applies the same attribute
 * filter that builds the dialog's source rows. This means a target faceplate's member list can be
 * compared directly with those rows.
 */
using System.Collections.Generic;
using System.Reflection;
using Shared.MvvmHelpers;
using Shared.Reflection.Helpers;
using Trainer.CustomAttributes;
using Trainer.Faceplates.Base;


namespace Trainer.SelectedDialogs.CopyFaceplateSettingsDialog.ViewModel;


public sealed class CopyFaceplatePropertyViewModel:ViewModelBase
{
      private bool _isSelected;


      public CopyFaceplatePropertyViewModel ( XLSheetColumnAttribute propertyAttribute, MemberInfo itemProperty )
      {
           PropertyAttribute = propertyAttribute;
           ItemProperty      = itemProperty;
      }


      /// <summary>
      ///     Is property selected
      /// </summary>
      public bool IsSelected        
      {
          get => _isSelected;
          set => SetValue ( ref _isSelected, value );
      }
      /// <summary>
      /// Представление свойства в таблице
      /// </summary>
      public string                       Header => string.IsNullOrEmpty ( PropertyAttribute.Header ) ? ItemProperty.Name : PropertyAttribute.Header;
      /// <summary>
      /// Атрибут свойства
      /// </summary>
      public XLSheetColumnAttribute       PropertyAttribute { get; private set; }
      /// <summary>
      /// Свойство
      /// </summary>
      public MemberInfo                    ItemProperty      { get; private set; }

      /// <summary>
      /// Keeps only members that carry XLSheetColumnAttribute, in the order Members.GetMembers
      /// returns them. Members without the attribute are never offered for copying.
      /// </summary>
      public static List<MemberInfo> GetAllMembers ( BaseControlProcess faceplate )
      {
           var members = new List<MemberInfo> ( );

           foreach ( MemberInfo member in Members.GetMembers ( faceplate ) )
           {
                var attribute = Attributes.GetMemberAttribute<XLSheetColumnAttribute> ( member );
                if ( attribute is null ) continue;
                members.Add ( member );
           }

           return members;
      }
}
