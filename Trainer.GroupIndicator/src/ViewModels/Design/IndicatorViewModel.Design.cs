/*
 * Describes one indicator cell at design time with the same bindable members as
 * IndicatorViewModel, but with plain auto-properties that raise no change notifications. It starts
 * as an idle cell: empty text, idle colours and visible. The two navigation commands are always
 * enabled and do nothing when run.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Trainer.GroupIndicator.ViewModels.Design
{
    public sealed class IndicatorViewModelDesign
    {
        #region Private fields
        /// <summary>
        /// These palettes are used only to set the idle colours in the constructor.
        /// </summary>
        private readonly ForegroundColorIndicators _foregroundColorIndicators;
		private readonly BackgroundColorIndicators _backgroundColorIndicators;
		#endregion


		#region Properties
		public string IndicatorText { get; set; }
		public Color ForegroundColor { get; set; }
		public Color BackgroundColor { get; set; }
		public bool IsVisible { get; set; }

		public ICommand? TransitionToItemCommand { get; private set; }
		public ICommand? TransitionToMessageCommand { get; private set; }
        #endregion


        #region Constructors
        public IndicatorViewModelDesign()
        {
			_foregroundColorIndicators = new ForegroundColorIndicators();
			_backgroundColorIndicators = new BackgroundColorIndicators();

			// Both commands can always execute, so buttons bound to them look enabled in the
			// preview even though running them does nothing.
			TransitionToItemCommand = new Shared.MvvmHelpers.ViewCommand(TransitionToItem, CanTransitionToItem);
			TransitionToMessageCommand = new Shared.MvvmHelpers.ViewCommand(TransitionToMessage, CanTransitionToMessage);

			IndicatorText = string.Empty;

			// The no-argument Get gives the idle colours. GroupIndicatorViewModelDesign then
			// overwrites them with its sample colours.
			ForegroundColor = _foregroundColorIndicators.Get();
			BackgroundColor = _backgroundColorIndicators.Get();

			IsVisible = true;
		}
        #endregion


        #region Functions public
		private void TransitionToItem(object parameter)
		{
			return;
		}
		private bool CanTransitionToItem(object parameter)
		{
			return true;
		}

		private void TransitionToMessage(object parameter)
		{
			return;
		}
		private bool CanTransitionToMessage(object parameter)
		{
			return true;
			#endregion
		}
	}
}
