/*
 * Application object that sets up logging in its constructor, then on startup builds and starts a
 * generic host whose configuration, options and logging other code reaches through Services or
 * GetService. On exit the host is asked to stop and the Serilog logger is flushed.
 */
using System;
using System.Configuration;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

using ZENBERA.Shared.Diagnostics;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

using Serilog;

namespace ZENBERA.Agents.App
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
		public static new App Current => (App)Application.Current;
		public IServiceProvider Services => ServiceHost?.Services;

		private IHost ServiceHost { get; set; }

		public App()
		{
			// The logger is set up before anything else in the application runs.
			DiagnosticsModel.InitLogger();
			InitializeComponent();
		}
		protected override void OnStartup(StartupEventArgs e)
		{
			ServiceHost = CreateHost(e.Args);

			// RunAsync is not awaited, so startup goes on and the main window opens while the host
			// runs; Services is usable as soon as ServiceHost is assigned above.
			ServiceHost.RunAsync();

			base.OnStartup(e);
		}
		protected override void OnExit(ExitEventArgs e)
		{
			Task.Run(() => ServiceHost?.StopAsync() ?? Task.CompletedTask).GetAwaiter().GetResult();

			Log.CloseAndFlush();
			base.OnExit(e);
		}

		private IHost CreateHost(string[] args)
		{
			// Configuration sources added later override earlier ones for the same key, so
			// AgentSettings.json beats appsettings.json, which beats command-line and environment
			// values; both JSON files are optional, so missing files are not an error.
			var hostBuilder = Host.CreateDefaultBuilder(args)
				.ConfigureAppConfiguration((hostBuilderContext, configurationBuilder) =>
				{
					configurationBuilder.AddEnvironmentVariables();
					if(args != null)
					{
						configurationBuilder.AddCommandLine(args);
					}
					configurationBuilder.SetBasePath(Directory.GetCurrentDirectory());
					configurationBuilder.AddJsonFile("appsettings.json", optional: true, reloadOnChange: true);
					configurationBuilder.AddJsonFile("AgentSettings.json", optional: true, reloadOnChange: true);
				})
				.ConfigureServices((hostBuilderContext, services) =>
				{
					services.Configure<ZENBERA.Agents.App.AppSettings.AgentSettings>(hostBuilderContext.Configuration.GetSection("AgentSettings"));
				})
				.ConfigureLogging((hostBuilderContext, loggingBuilder) =>
				{
					loggingBuilder.AddSerilog(dispose: true);
					loggingBuilder.AddConfiguration(hostBuilderContext.Configuration.GetSection("Logging"));
				});

			return hostBuilder.Build();
		}

		/// <summary>
		/// Returns null both before OnStartup has built the host and when no service of type T is
		/// registered.
		/// </summary>
		public T GetService<T>() where T : class
		{
			if(Services?.GetService(typeof(T)) is T result)
				return result;

			return null;
		}
	}
}
