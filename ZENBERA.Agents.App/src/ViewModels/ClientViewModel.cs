/*
 * View model for one open connection client: it wraps the client's connection in an agent, exposes
 * the agent and its item structure to the view, and collects the error and info messages the agent
 * reports. Agent events are passed through the dispatcher before they touch bound collections or
 * the structure. A change collector records edits to connection properties and to the structure;
 * saving writes the client as JSON and resets it, and closing stops the agent, offers to save,
 * then raises ClosedEvent for the owner.
 */
using ZENBERA.Agent;
using ZENBERA.Agent.Wpf.ViewModel;
using ZENBERA.Agents.App.Models;
using ZENBERA.Agents.App.Views;
using ZENBERA.Shared.Data;
using ZENBERA.Shared.JsonHelpers;
using ZENBERA.Shared.Requests;
using ZENBERA.Shared.Services.ChangedMonitor;
using ZENBERA.Shared.Structure;
using ZENBERA.Shared.Structure.Services.Fetcher;
using ZENBERA.Shared.Structure.Wpf.ViewModel.Agent;
using ZENBERA.Shared.StandardDialogs;

using ZENBERA.Shared.Wpf.Commands;
using ZENBERA.Shared.Wpf.Mvvm;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Input;

using Trainer.MQ.Connection;
using Trainer.MQ.Error;
using Trainer.MQ.Info;

namespace ZENBERA.Agents.App.ViewModels
{
	public class ClientViewModel : NotifyPropertyChanged
	{
		public event EventHandler ClosedEvent;

		ConnectionClient _connectionClient;
		DAAgent _agent;
		/// <summary>
		/// Holds the latest structure fetch; each auto-create run replaces it.
		/// </summary>
		ZENBERA.Shared.Structure.Services.Fetcher.FetcherStructure _fetcher;
		string _filePath = String.Empty;
		string _header = String.Empty;
		/// <summary>
		/// Also handed to the structure view model, so edits made there count as unsaved changes;
		/// it is reset right after each save.
		/// </summary>
		ChangedCollector _monitor = new ChangedCollector();

		public ObservableCollection<MQError> Errors { get; private set; }
		public ObservableCollection<MQInfo> Infos { get; private set; }

		public DAAgentViewModel Agent { get; private set; }

		public DaAgentStructureViewModel Structure { get; private set; }

		public string FilePath
		{
			get => _filePath;
			set
			{
				SetValue(ref _filePath, value);

				// An empty path gives a fixed placeholder title; otherwise the file name without
				// extension is used, e.g. C:\data\plant.client becomes plant.
				Header = String.IsNullOrEmpty(_filePath) ? "Новый" : Path.GetFileNameWithoutExtension(_filePath);
			}
		}

		public string Header
		{
			get => _header;
			set { SetValue(ref _header, value); }
		}

		public ChangedCollector Monitor => _monitor;

		public bool IsClosed { get; private set; }

		/// <summary>
		/// Derived from agent flags: running and connected gives Connected, running but not
		/// connected gives ServerNotFound, not running gives Disconnected; with no backing field,
		/// the four agent event handlers below raise its change notification.
		/// </summary>
		public ConnectionState State
		{
			get
			{
				if(_agent.IsRun)
				{
					if(_agent.IsConnected)
					{
						return Models.ConnectionState.Connected;
					}
					else
					{
						return ConnectionState.ServerNotFound;
					}
				}
				else
				{
					return ConnectionState.Disconnected;
				}
			}
		}

		public ICommand CloseClientCommand { get; private set; }
		public ICommand SaveClientCommand { get; private set; }
		public ICommand SaveAsClientCommand { get; private set; }
		public ICommand ShowPropertiesCommand { get; private set; }
		public ICommand AutoCreateItemsCommand { get; private set; }

		public ClientViewModel(ConnectionClient? connectionClient)
		{
			if(connectionClient == null)
				throw new ArgumentNullException("ClientViewModel argument 'connectionClient' must be not null");

			_connectionClient = connectionClient;
			// Set through the property so Header gets its placeholder title from the start.
			FilePath = String.Empty;

			_agent = new DAAgent(connectionClient.Connection);

			Agent = new DAAgentViewModel(_agent);

			Structure = new DaAgentStructureViewModel(connectionClient.Group, _agent, _monitor);

			CloseClientCommand = new DelegateCommand(CloseClientCommandExecute, CloseClientCommandCanExecute);
			SaveClientCommand = new DelegateCommand(SaveClientExecute, CanSaveClient);
			SaveAsClientCommand = new DelegateCommand(SaveAsClientExecute, CanSaveAsClient);

			ShowPropertiesCommand = new DelegateCommand(ShowPropertiesExecute, CanShowProperties);
			AutoCreateItemsCommand = new DelegateCommand(AutoCreateItemsExecute, CanAutoCreateItems);

			Errors = new ObservableCollection<MQError>();
			Infos = new ObservableCollection<MQInfo>();

			_agent.RequestErrorReceived += IoAgent_RequestErrorReceived;
			_agent.RequestInfoReceived += IoAgent_RequestInfoReceived;
			_agent.ValueReceived += IoAgent_ValueReceived;
			_agent.GetValueResponseReceived += GetValueResponseReceivedHandler;

			_agent.Connected += ConnectedHandler;
			_agent.Disconnected += DisconnectedHandler;

			_agent.RunEvent += RunEventHandler;
			_agent.StopEvent += StopEventHandler;
		}


		/// <summary>
		/// Prompts only when the monitor holds changes; Yes saves, which for a client without a
		/// file path goes through Save As, and cancelling that file dialog leaves the changes
		/// unsaved.
		/// </summary>
		public void CheckChanged()
		{
			if(_monitor.HasChanged)
			{
				if(MessageBox.Show($"Имеются несохраненные изменения в {Header}. Сохранить?", "Сохранить", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
				{
					if(SaveClientCommand.CanExecute(null) == true)
					{
						SaveClientCommand.Execute(null);
					}
				}
			}
		}

		/// <summary>
		/// Message handlers are detached before stopping so no more errors, infos or values are
		/// added; the value-response, connection and run-state handlers stay attached.
		/// </summary>
		public void Stop()
		{
			DAAgent agent = Agent.GetAgent();
			agent.RequestErrorReceived -= IoAgent_RequestErrorReceived;
			agent.RequestInfoReceived -= IoAgent_RequestInfoReceived;
			agent.ValueReceived -= IoAgent_ValueReceived;
			agent.Stop();
		}

		/// <summary>
		/// The agent is stopped before the save prompt, IsClosed is set after it, and the owner is
		/// notified last.
		/// </summary>
		private void CloseClientCommandExecute(object? parameter)
		{
			Stop();
			CheckChanged();
			IsClosed = true;
			OnClosedEvent();
		}

		private bool CloseClientCommandCanExecute(object? parameter)
		{
			return true;
		}

		/// <summary>
		/// With a known path the client is written there directly; without one the save goes to
		/// Save As, which asks for a path.
		/// </summary>
		private void SaveClientExecute(object? parameter)
		{
			if(!String.IsNullOrEmpty(FilePath))
			{
				JsonSerializator.Serialize(_connectionClient, FilePath);
				_monitor.Reset();
			}
			else
			{
				if(SaveAsClientCommand != null && SaveAsClientCommand.CanExecute(parameter))
				{
					SaveAsClientCommand.Execute(parameter);
				}
			}
		}

		private bool CanSaveClient(object? parameter)
		{
			return true;
		}

		private void SaveAsClientExecute(object? parameter)
		{
			string? filePath = WindowsDialogs.SelectFilePathToSave(String.Empty, "client", "Файл клиента|*.client");
			// An empty path means the file dialog was cancelled, so nothing is written.
			if(!String.IsNullOrEmpty(filePath))
			{
				JsonSerializator.Serialize(_connectionClient, filePath);
				_monitor.Reset();
				// FilePath, and with it Header, changes only when the written file exists on disk.
				if(File.Exists(filePath))
				{
					FilePath = filePath;
				}
			}
		}

		private bool CanSaveAsClient(object? parameter)
		{
			return _connectionClient != null;
		}

		private void ShowPropertiesExecute(object? parameter)
		{
			// The dialog edits a separate ConnectionDetails filled from the current connection, so
			// cancelling leaves the client's connection as it was.
			ConnectionDetails connection = new ConnectionDetails(Protocols.DA3, "localhost", 17772);
			_connectionClient.Connection.CopyTo(connection);

			EditClientViewModel viewModel = new EditClientViewModel(connection);
			ConnectionDetails? newConnection = EditClientWindow.ShowWindow(viewModel);

			if(newConnection != null)
			{
				newConnection.CopyTo(_connectionClient.Connection);
				// Accepted edits mark this client as changed, so closing will offer to save.
				_monitor.Add(this);
			}
		}

		private bool CanShowProperties(object? parameter)
		{
			return true;
		}

		/// <summary>
		/// Runs only while the agent is running; the fetched structure arrives later in
		/// FetchCompletedHandler.
		/// </summary>
		private void AutoCreateItemsExecute(object? parameter)
		{
			_fetcher = new FetcherStructure(_agent);
			_fetcher.FetchCompleted += FetchCompletedHandler;
			_fetcher.FetchAsync();
		}

		private bool CanAutoCreateItems(object? parameter)
		{
			return _agent.IsRun;
		}

		private void IoAgent_ValueReceived(object? sender, MQAgentMessage<DABaseValue> value)
		{
		}

		private void IoAgent_RequestInfoReceived(object? sender, MQInfo info)
		{
			App.Current.Dispatcher.Invoke(() =>
			{
				Infos.Add(info);
			});
		}

		private void IoAgent_RequestErrorReceived(object? sender, MQError error)
		{
			App.Current.Dispatcher.Invoke(() =>
			{
				Errors.Add(error);
			});
		}

		/// <summary>
		/// For each non-null value in the response, every item registered under that value's id
		/// receives it; a failure on one item is ignored so the rest still update.
		/// </summary>
		private void GetValueResponseReceivedHandler(object? sender, GetValueRequest e)
		{
			if(e.Response != null)
			{
				foreach(SimpleValue simpleValue in e.Response)
				{
					if(simpleValue != null)
					{
						List<DAItem>? items = _agent.GetValueRequestManagerInstance.GetVariables(simpleValue.Id);
						if(items != null)
						{
							foreach(DAItem item in items)
							{
								try
								{
									item.Value.SetValue(simpleValue);
								}
								catch { }
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The handler unsubscribes itself after one completion; the group is replaced on the
		/// calling thread, while building view items and marking the structure changed run on the
		/// UI thread.
		/// </summary>
		private void FetchCompletedHandler(object? sender, EventArgs e)
		{
			FetcherStructure? fetcher = sender as FetcherStructure;

			if(fetcher != null)
			{
				fetcher.FetchCompleted -= FetchCompletedHandler;
				_connectionClient.Group = fetcher.GetStructure();
				App.Current.Dispatcher.Invoke(() =>
				{
					Structure.AutoCreateItems(_connectionClient.Group);
					_monitor.Add(Structure);
				});
			}
		}

		private void ConnectedHandler(object? sender, EventArgs e)
		{
			OnPropertyChanged(nameof(State));
		}

		private void DisconnectedHandler(object? sender, EventArgs e)
		{
			OnPropertyChanged(nameof(State));
		}

		private void StopEventHandler(object? sender, EventArgs e)
		{
			OnPropertyChanged(nameof(State));
		}

		private void RunEventHandler(object? sender, EventArgs e)
		{
			OnPropertyChanged(nameof(State));
		}

		void OnClosedEvent()
		{
			ClosedEvent?.Invoke(this, EventArgs.Empty);
		}
	}
}
