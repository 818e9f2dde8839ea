/*
 * Runs one long-running background handler per instance. Run creates a cancellation source and
 * starts HandleMessages on a dedicated task; Stop cancels it, waits for it to end and clears both
 * fields so that Run can start again. Both methods hold _lockObject, so a start and a stop never
 * interleave, while the start and stop events are raised outside the lock. Derived handlers can
 * pause between polls with WaitUntilCanceled, which returns early once Stop cancels.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

using Trainer.MQ.Messages;
using Trainer.MQ.Error;
using Trainer.MQ.Connection;
using Trainer.MQ.Info;

namespace Trainer.MQ
{
	[JsonObject(MemberSerialization.OptIn)]
	public abstract class MQBase
	{
		#region Private and protected fields
		protected const int DefaultNoTasksSuspendInMilliseconds = 10;
		protected const int DefaultSendHighWatermark = 1000;
		protected const int DefaultReceiveHighWatermark = 1000;
		protected const int DefaultHearthbeatPeriodInMilliseconds = 10000;

		protected CancellationTokenSource _handleMessagesTaskCancellationTokenSource;
		protected Task _handleMessagesTask;

		#endregion


		#region Public properties

		[JsonProperty]
		public int NoTasksSuspendInMilliseconds { get; set; }
		[JsonProperty]
		public int HearthbeatPeriodInMilliseconds { get; set; }

		public bool IsHandleMessagesCompleted
		{
			get => _handleMessagesTask != null && _handleMessagesTask.IsCompleted;
		}

		/// <summary>
		/// True from Run until Stop clears the fields, even after HandleMessages has returned on
		/// its own, so Run will not restart a finished task before Stop is called.
		/// </summary>
		public bool IsRun
		{
			get => _handleMessagesTask != null && _handleMessagesTaskCancellationTokenSource != null;
		}

		#endregion

		#region Events

		public event EventHandler<MQError> ErrorThrowed;
		public event EventHandler<MQInfo> InfoThrowed;
		public event EventHandler RunEvent;
		public event EventHandler StopEvent;

		#endregion

		#region Constructor

		public MQBase()
		{
			NoTasksSuspendInMilliseconds = DefaultNoTasksSuspendInMilliseconds;
			HearthbeatPeriodInMilliseconds = DefaultHearthbeatPeriodInMilliseconds;
		}

		#endregion


		protected object _lockObject = new object();

		public virtual void Run()
		{
			lock(_lockObject)
			{
				if (!IsRun)
				{
					_handleMessagesTaskCancellationTokenSource = new CancellationTokenSource();
					_handleMessagesTask = Task.Factory.StartNew(() => { HandleMessages(_handleMessagesTaskCancellationTokenSource.Token); }, TaskCreationOptions.LongRunning);
				}
			}

			// Raised on every call, also when the handler was already running.
			RunEvent?.Invoke(this, EventArgs.Empty);
		}

		protected abstract void HandleMessages(CancellationToken cancellationToken);

		/// <summary>
		/// Blocks for up to timeout milliseconds and returns at once when the token is canceled;
		/// the registration relays cancellation into a private source whose wait handle is disposed
		/// afterwards.
		/// </summary>
		protected void WaitUntilCanceled(CancellationToken cancellationToken, int timeout)
		{
			var innerCancellationTokenSource = new CancellationTokenSource();
			var tokenRegistration = cancellationToken.Register(innerCancellationTokenSource.Cancel);
			innerCancellationTokenSource.Token.WaitHandle.WaitOne(timeout);
			tokenRegistration.Dispose();
			try { innerCancellationTokenSource.Dispose(); } catch { } finally { innerCancellationTokenSource = null; }
		}

		public void Stop()
		{
			lock(_lockObject)
			{
				if (IsRun)
				{
					try { _handleMessagesTaskCancellationTokenSource.Cancel(); } catch { }

					if (!_handleMessagesTask.IsCompleted)
					{
						// Waits inside the lock, so a concurrent Run blocks until the handler has
						// ended; exceptions from the handler are swallowed here.
						try { _handleMessagesTask.Wait(); } catch { }
					}

					try { _handleMessagesTask.Dispose(); } catch { } finally { _handleMessagesTask = null; }
					try { _handleMessagesTaskCancellationTokenSource.Dispose(); } catch { } finally { _handleMessagesTaskCancellationTokenSource = null; }
				}
			}

			StopEvent?.Invoke(this, EventArgs.Empty);
		}

		protected void OnErrorThrowed(MQError error) => ErrorThrowed?.Invoke(this, error);

		protected void OnInfoThrowed(MQInfo info) => InfoThrowed?.Invoke(this, info);

	}
}
