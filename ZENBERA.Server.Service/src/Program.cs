/*
 * Builds and runs the web host for the data service. Configuration is layered: environment
 * variables, then command-line arguments, then four optional JSON files that reload on change.
 * Because later sources win, the JSON files override both earlier sources. The settings sections
 * are bound to options. The RabbitMQ connection and trend publisher are registered as singletons,
 * next to the DAServer singleton and the hosted service that loads the structure. Kestrel listens
 * on the URL from ServerSettings, and Swagger is served only in Development.
 */
using ZENBERA.RabbitMQ.Trends.ConnectionDetails;
using ZENBERA.RabbitMQ.Trends.Publish;
using ZENBERA.RabbitMQ.Trends.Publish.Interfaces;
using ZENBERA.Shared.Diagnostics;
using RabbitMQ.Client;
using Serilog;
using Serilog.Extensions.Logging;
using Trainer.MQ;

namespace ZENBERA.Server.Service
{
    public class Program
    {
        public static async Task Main(string[] args)
        {
            DiagnosticsModel.InitLogger();
            await CreateApp(args).RunAsync();
        }

        private static WebApplication CreateApp(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            builder.Configuration.AddEnvironmentVariables();

            if (args is not null)
                builder.Configuration.AddCommandLine(args);

            builder.Configuration
                .SetBasePath(AppContext.BaseDirectory)
                .AddJsonFile("appsettings.json", true, true)
                .AddJsonFile("ServerSettings.json", true, true)
                .AddJsonFile("RabbitMqConnectionDetails.json", true, true)
                .AddJsonFile("Router.json", true, true);

            builder.Services.Configure<ServerSettings>(builder.Configuration.GetSection("ServerSettings"));
            builder.Services.Configure<RabbitMqConnectionDetails>(builder.Configuration.GetSection("RabbitMqConnectionDetails"));
            builder.Services.Configure<Router>(builder.Configuration.GetSection("Router"));

            builder.Services.AddSingleton<IRabbitMQPersistentConnection>(serviceProvider =>
            {
                var logger = serviceProvider.GetRequiredService<ILogger<DefaultRabbitMQPersistentConnection>>();

                // The section is bound when the connection is first resolved, and a default object
                // is used if the section is absent.
                var connectionDetails = builder.Configuration.GetSection("RabbitMqConnectionDetails").Get<RabbitMqConnectionDetails>() ?? new RabbitMqConnectionDetails();

                // Automatic recovery reconnects after network failures, and async dispatch allows
                // asynchronous consumers.
                var factory = new ConnectionFactory()
                {
                    HostName = connectionDetails.HostAddress,
                    UserName = connectionDetails.User.UserName,
                    Password = connectionDetails.User.Password,
                    VirtualHost = connectionDetails.VirtualHost,
                    Port = connectionDetails.Port,
                    DispatchConsumersAsync = true,
                    AutomaticRecoveryEnabled = true,
                };

                return new DefaultRabbitMQPersistentConnection(factory, logger, connectionDetails.RetryCount);
            });

            RegisterPublishTrends(builder.Services);

            builder.Services.AddSingleton<DAServer>();
            // The hosted service gets the same DAServer singleton that is registered here.
            builder.Services.AddHostedService<DAHostedServer>();

            // With a null logger, Serilog's static Log.Logger is used, and dispose: true disposes
            // it with the provider.
            builder.Logging.AddSerilog(logger: null, dispose: true);
            builder.Logging.AddConfiguration(builder.Configuration.GetSection("Logging"));

            // Unlike the options registration, this binds once at build time, so a URL change
            // needs a restart.
            var settings = builder.Configuration.GetSection("ServerSettings").Get<ServerSettings>() ?? new ServerSettings();
            builder.WebHost.UseUrls(settings.DaServerUrl);
            builder.WebHost.UseKestrel();

            builder.Services.AddControllers();
            builder.Services.AddEndpointsApiExplorer();
            builder.Services.AddSwaggerGen();
            // Lets the process run as a Windows service; outside one it runs as a normal console
            // host.
            builder.Services.AddWindowsService();

            var app = builder.Build();
            if (app.Environment.IsDevelopment())
            {
                app.UseSwagger();
                app.UseSwaggerUI();
            }

            app.UseHttpsRedirection();
            app.UseAuthorization();
            app.MapControllers();

            return app;
        }

        private static void RegisterPublishTrends(IServiceCollection services)
        {
            // The publisher shares the single persistent RabbitMQ connection registered above.
            services.AddSingleton<ITrendsPublish, TrendsPublishRabbitMQ>(sp =>
            {
                var rmqPersistentConnection = sp.GetRequiredService<IRabbitMQPersistentConnection>();
                var logger = sp.GetRequiredService<ILogger<TrendsPublishRabbitMQ>>();
                return new TrendsPublishRabbitMQ(rmqPersistentConnection, logger);
            });
        }
    }
}
