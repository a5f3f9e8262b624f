/*
 * Entry point that builds a generic host with WPF windows, terminal services, background services,
 * file-based configuration and NLog logging at Trace level. It then resolves the display
 * background service and the main window and runs the WPF App with them. If either cannot be
 * resolved, an error is logged and the process returns without showing any UI.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using NLog.Extensions.Logging;
using QManagement.Contracts;
using QManagement.Extensions;
using System;
using System.Windows;

namespace QManagement
{
    class Program
    {
        public static IHost? ApplicationHost { get; private set; }

        /// <summary>
        /// WPF requires the UI thread to run in a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            BuildApplicationHost();
            SetStartingWindowAndRunApp();
        }

        private static void SetStartingWindowAndRunApp()
        {
            var logger = ApplicationHost?.Services.GetService<ILogger<Program>>();

            var displaysBackgroundService = ApplicationHost?.Services.GetService<IDisplaysBackgroundService>();
            var mainWindow = ApplicationHost?.Services.GetService<MainWindow>();

            if (displaysBackgroundService != null &&
                mainWindow != null)
            {
                logger?.LogInformation("Application will start.");
                App app = new(displaysBackgroundService, mainWindow);
                // Run blocks until the application shuts down.
                app.Run();
            }
            else
            {
                logger?.LogError("Application cannot start. Services not available");
            }
        }

        private static void BuildApplicationHost()
        {
            ApplicationHost = new HostBuilder()
               .ConfigureServices((hostContext, services) =>
               {
                   _ = services.AddWpfWindows().
                        AddTerminalServices().
                        AddBackgroundServices();
               })
               .ConfigureAppConfiguration((context, configurationBuilder) =>
               {
                   configurationBuilder.AddFileConfiguration().Build();
               })
               .ConfigureLogging((context, loggingBuilder) =>
               {
                   _ = loggingBuilder.ClearProviders().SetMinimumLevel(LogLevel.Trace);
                   // Existing providers are cleared first, so NLog, configured from the host
                   // configuration, is the only log sink.
                   _ = loggingBuilder.AddNLog(context.Configuration);
               }).
               Build();
        }
    }
}
