/*
 * View model for the connection edit dialog: it wraps a ConnectionDetails in a
 * ConnectionDetailsViewModel and offers an OK command that only runs the close callback the window
 * supplies.
 */
using ZENBERA.Shared.Wpf.Commands;
using ZENBERA.Shared.Wpf.Mvvm;

using System;
using System.Windows.Input;

using Trainer.MQ.Connection;

namespace ZENBERA.Agents.App.ViewModels
{
	public class EditClientViewModel : NotifyPropertyChanged
	{
		public ConnectionDetailsViewModel Connection { get; private set; }
		public Action CloseAction { get; set; }

		public ICommand OKCommand { get; private set; }
		public EditClientViewModel()
		{
			// Without an argument, editing starts from a default DA3 connection to localhost.
			ConnectionDetails connection = new ConnectionDetails(Protocols.DA3, "localhost", 17772);
			Connection = new ConnectionDetailsViewModel(connection);

			OKCommand = new DelegateCommand(OKCommandExecute, OKCommandCanExecute);
		}
		public EditClientViewModel(ConnectionDetails connection)
		{
			Connection = new ConnectionDetailsViewModel(connection);

			OKCommand = new DelegateCommand(OKCommandExecute, OKCommandCanExecute);
		}

		private void OKCommandExecute(object? parameter)
		{
			// CloseAction is set by EditClientWindow; while it is null, OK does nothing.
			CloseAction?.Invoke();
		}

		private bool OKCommandCanExecute(object? parameter)
		{
			return true;
		}
	}
}
