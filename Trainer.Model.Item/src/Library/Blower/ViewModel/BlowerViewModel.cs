/*
 * Adapts a BlowerItem for display. The two border colors pass straight through to the item, while
 * ItemColor1 is kept in this view model alone. Setting CurrentSwitchState picks the fill
 * (ItemColor) and the border (ItemColor1) from the On or Off colors, so the state must be set
 * after those colors for a color change to show. The constructor requires a non-null item and
 * initializes only when UsedInViewer is set.
 */
using System;
using System.Windows.Media;
using System.Collections.ObjectModel;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.Blower.ViewModel
{
    /// <summary>
    /// ViewModel for Blower item
    /// </summary>
    public sealed class BlowerViewModel : FormSwitchItemViewModel
    {
        /// <summary>
        /// Blower item.
        /// </summary>
        private readonly BlowerItem _blower;

        #region - Blower parameters -
        
        /// <summary>
		/// Item color state 1. Default is DefaultColor
		/// </summary>
		private Color _itemColor1 = DefaultColors.DefaultColor;
        /// <summary>
        /// ItemColor1 is held in a field here rather than in the item, starts at
        /// DefaultColors.DefaultColor, and is stored through SetValue.
        /// </summary>
        public override Color ItemColor1
        {
	        get => _itemColor1;
	        set => SetValue(ref _itemColor1, value);
		}

        public Color OnBorderColor
        {
	        get => _blower.OnBorderColor;
	        set
	        {
		        // Changing a border color does not refresh ItemColor1. The new color appears only
		        // when CurrentSwitchState is next assigned.
		        _blower.OnBorderColor = value;
		        OnPropertyChanged(nameof(OnBorderColor));
	        }
        }

        public Color OffBorderColor
        {
	        get => _blower.OffBorderColor;
	        set
	        {
		        _blower.OffBorderColor = value;
		        OnPropertyChanged(nameof(OffBorderColor));
	        }
        }

        public override SwitchState CurrentSwitchState
        {
            get => _itemSwitchState;
            set
            {
	            SetValue(ref _itemSwitchState, value);
	            // The switch runs on every assignment. StateTwoStates uses the Off pair and
	            // StateOneState the On pair; for example, if OnColor and OnBorderColor hold
	            // BlowerItem's defaults, the result is a Fuchsia fill with an AliceBlue border.
	            // Any other state falls back to white and gray.
	            switch (_itemSwitchState)
	            {
		            case SwitchState.StateTwoStates:
			            ItemColor = OffColor;
			            ItemColor1 = OffBorderColor;
                        break;
		            case SwitchState.StateOneState:
			            ItemColor = OnColor;
			            ItemColor1 = OnBorderColor;
			            break;
                    default:
                        ItemColor = Colors.White;
                        ItemColor1 = Colors.Gray;
                        break;
	            }
			}
        }

        /// <summary>
        /// A new collection is created on each read, listing the reset and set-on commands.
        /// </summary>
        public override ObservableCollection<CustomCommand> AvailableCommands => new ObservableCollection<CustomCommand> { CustomCommand.CmdAVOReset, CustomCommand.CmdAVOSetOn };

        public override bool BorderAttentionPropertyAvailable => true;

        #endregion

        /// <summary>
        /// Creation a new instance of BlowerViewModel.
        /// </summary>
        /// <param name="blower">A model item.</param>
        public BlowerViewModel(BlowerItem blower) : base(blower)
        {
	        _blower = blower ?? 
	                  throw new ArgumentNullException($"{GetType().Name} argument " +
	                                                  $"{nameof(blower)} is null.");

	        // Only the viewer path initializes here; no editor-side call is made.
	        if (UsedInViewer)
	        {
		        Init();
			}
        }

        /// <summary>
        /// Copy of BlowerViewModel.
        /// </summary>
        /// <returns>A copy of BlowerViewModel</returns>
        public override BaseFormItemViewModel Copy()
        {
	        // The item is cloned and wrapped anew. ItemColor1, held only in this view model, is
	        // not part of the item clone.
	        return new BlowerViewModel(_blower.Copy() as BlowerItem);
        }
        
        #region public ModelFormItem NewItem

        /// <summary>
        /// Create a new item.
        /// </summary>
        /// <param name="formFileName">Name and Path form file item</param>
        /// <param name="itemName">Name new item</param>
        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            return ModelFormItem.New<BlowerItem>(System.IO.Path.GetDirectoryName(formFileName), itemName);
        }

        #endregion

        /// <summary>
        /// Convert to string Blower item.
        /// </summary>
        /// <returns>Name item.</returns>
        public override string ToString()
        {
            // This returns the fixed ItemName, "AVO", not the per-instance Name.
            return _blower.ItemName;
        }
    }
}
