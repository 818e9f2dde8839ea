using System.Timers;
using Trainer.Alarm.Storage;

namespace Trainer.GroupIndicator.Interfaces
{
	/// <summary>
	/// The interface for GroupIndicator components.
	/// </summary>
	public interface IGroupIndicatorViewModel
	{
		/// <summary>
		/// Gets the current GroupState.
		/// </summary>
		GroupIndicatorState GroupState { get; }

		/// <summary>
		/// Sets the GroupState.
		/// </summary>
		/// <param name="groupState">
		/// The new state in which to put the component.
		/// </param>
		public void SetGroupState(GroupIndicatorState groupState);

		/// <summary>
		/// Resets the component.
		/// </summary>
		public void Reset();

		/// <summary>
		/// Procedure that runs on each timer pulse.
		/// </summary>
		/// <param name="e">Elapsed event args</param>
		public void EachPulseAction(ElapsedEventArgs e);
	}
}
