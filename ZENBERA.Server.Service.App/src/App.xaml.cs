/*
 * Builds and runs a generic host next to the WPF application. Configuration comes from the
 * defaults plus environment variables, command line and four optional JSON files, and those
 * sections are bound to options types and two singletons. OnStartup creates the host and starts it
 * without blocking the UI thread. OnExit stops it and flushes Serilog, and GetService lets windows
 * resolve the singletons from the running host.
 */
using ZENBERA.Server.Service.Interactive;
using ZENBERA.Server.Service.App.ViewModels;
using ZENBERA.Server.Settings.Wpf.ViewModel;
using ZENBERA.Shared.Diagnostics;
using ZENBERA.Shared.Requests;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Serilog;
using System.IO;
using System.Windows;

namespace ZENBERA.Server.Service.App;

public partial class App : Application {
  public static new App Current => (App)Application.Current;

  public IServiceProvider? Services => ServiceHost?.Services;

  private IHost? ServiceHost { get; set; }

  public App() {
    DiagnosticsModel.InitLogger();
    InitializeComponent();
  }

  protected override void OnStartup(StartupEventArgs e) {
    ServiceHost = this.CreateHost(e.Args);
    // The returned task is not awaited, so the hosted services run in the background while WPF
    // goes on to open the main window.
    ServiceHost.RunAsync();
    base.OnStartup(e);
  }

  protected override void OnExit(ExitEventArgs e) {
    Task.Run(() => ServiceHost?.StopAsync() ?? Task.CompletedTask).GetAwaiter().GetResult();
    Log.CloseAndFlush();
    base.OnExit(e);
  }

  private IHost CreateHost(string[] args) {
    return Host
      .CreateDefaultBuilder(args)

      .ConfigureAppConfiguration((hostBuilderContext, configurationBuilder) => {
        // Sources added later override earlier ones, so for the same key the JSON files below win
        // over environment variables and command-line arguments.
        configurationBuilder.AddEnvironmentVariables();
        if (args is not null)
          configurationBuilder.AddCommandLine(args);
        configurationBuilder
          .SetBasePath(Directory.GetCurrentDirectory())
          .AddJsonFile("appsettings.json", optional: true, reloadOnChange: true)
          .AddJsonFile("ServerSettings.json", optional: true, reloadOnChange: true)
          .AddJsonFile("RabbitMqConnectionDetails.json", optional: true, reloadOnChange: true)
          .AddJsonFile("Router.json", optional: true, reloadOnChange: true);
      })

      .ConfigureServices((hostBuilderContext, services) => {
        services
          .Configure<ServerSettings>(hostBuilderContext.Configuration.GetSection("ServerSettings"))
          .Configure<RabbitMQ.Trends.ConnectionDetails.RabbitMqConnectionDetails>(hostBuilderContext.Configuration.GetSection("RabbitMqConnectionDetails"))
          .Configure<Trainer.MQ.Router>(hostBuilderContext.Configuration.GetSection("Router"))
          .AddSingleton<DAServerServiceInteractive>()
          .AddSingleton<DAServerSettingsViewModel>();
      })

      .ConfigureLogging((hostBuilderContext, loggingBuilder) => {
        loggingBuilder
          .AddSerilog(dispose: true)
          .AddConfiguration(hostBuilderContext.Configuration.GetSection("Logging"));
      })

      .Build();
  }

  /// <summary>
  /// Returns null when the host is not built yet, the type is not registered, or the resolved
  /// object is not a TService.
  /// </summary>
  public TService? GetService<TService>() 
    where TService : class
  {
    return this.Services?.GetService(typeof(TService)) as TService;
  }
}
