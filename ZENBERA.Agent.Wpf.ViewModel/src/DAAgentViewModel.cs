/*
 * Wraps one DAAgent for a WPF screen: three commands start, stop or close it, and a nested view
 * model shows its requester connection details. The agent is fixed at construction and shared by
 * every command. Run and Stop read the agent's IsRun flag each time they are queried, so at most
 * one of them is enabled. Closing stops the agent first and only then raises ClosedEvent.
 */
using System;

using ZENBERA.Shared.Wpf.Mvvm;
using ZENBERA.Shared.Wpf.Commands;
using Trainer.MQ.Connection;

namespace ZENBERA.Agent.Wpf.ViewModel
{
    public sealed class DAAgentViewModel : NotifyPropertyChanged
    {

        #region Fields

        /// <summary>
        /// Set once in the constructor and never reassigned, so all commands act on this same
        /// instance.
        /// </summary>
        private DAAgent _agent;

        #endregion // Fields


        #region Properties

        public ConnectionDetailsViewModel RequesterConnectionDetails { get; private set; }

        #endregion // Properties


        #region Commands

        public System.Windows.Input.ICommand CloseAgentCommand { get; private set; }
        public System.Windows.Input.ICommand RunAgentCommand { get; private set; }
        public System.Windows.Input.ICommand StopAgentCommand { get; private set; }

        #endregion // Commands


        #region Events

        public event EventHandler ClosedEvent;

        #endregion // Events


        #region Constructors

        public DAAgentViewModel(DAAgent agent)
        {
            // Because of this guard, every later member can use _agent without a null check.
            if (agent == null)
            {
                throw new ArgumentNullException("DAAgentViewModel argument 'agent' must be not null");
            }

            _agent = agent;

            CloseAgentCommand =
                new DelegateCommand(
                    CloseAgentCommandExecute,
                    CloseAgentCommandCanExecute,
                    null);
            RunAgentCommand =
                new DelegateCommand(
                    RunAgentCommandExecute,
                    RunAgentCommandCanExecute,
                    null);
            StopAgentCommand =
                new DelegateCommand(
                    StopAgentCommandExecute,
                    StopAgentCommandCanExecute,
                    null);

            // Built after _agent is assigned because it reads the agent's requester connection
            // details.
            RequesterConnectionDetails =
                new ConnectionDetailsViewModel(_agent.RequesterConnectionDetails);
        }

        #endregion // Constructors


        #region Methods

        public DAAgent GetAgent()
        {
            return _agent;
        }

        private void CloseAgentCommandExecute(object parameter)
        {
            // Stops before notifying, so handlers that react to closing never see a running agent.
            _agent.Stop();

            OnClosedEvent();
        }

        private bool CloseAgentCommandCanExecute(object parameter)
        {
            // Always enabled, even when the agent is already stopped; Stop is then called anyway.
            return true;
        }

        private void RunAgentCommandExecute(object parameter)
        {
            _agent.Run(true);
        }

        private bool RunAgentCommandCanExecute(object parameter)
        {
            // Stop's check uses the same flag without the negation, so Run and Stop are never
            // enabled together.
            return !_agent.IsRun;
        }

        private void StopAgentCommandExecute(object parameter)
        {
            _agent.Stop();
        }

        private bool StopAgentCommandCanExecute(object parameter)
        {
            return _agent.IsRun;
        }

        private void OnClosedEvent()
        {
            // The null-conditional call does nothing when no handler is subscribed.
            ClosedEvent?.Invoke(this, EventArgs.Empty);
        }

        #endregion // Methods
    }
}
