/*
 * Ties the WPF application lifecycle to a display background service and the main window. On
 * Startup the service is started before the window is shown, and on Exit the service is stopped
 * asynchronously. The internal constructor receives both objects directly and also hooks
 * process-wide unhandled exceptions, which are logged and shown on the main window. The
 * parameterless constructor resolves the same objects from Program.ApplicationHost and subscribes
 * the lifecycle handlers only when the host exists.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using QManagement.Contracts;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace QManagement
{
    public partial class App : Application
    {
        private readonly IDisplaysBackgroundService displaysBackgroundService;
        private readonly MainWindow mainWindow;

        public App()
        {
            // Without a built host nothing is resolved and no Startup or Exit handlers are
            // attached.
            if (Program.ApplicationHost != null)
            {
                var displaysBackgroundService = Program.ApplicationHost.Services.GetRequiredService<IDisplaysBackgroundService>();
                var mainWindow = Program.ApplicationHost.Services.GetRequiredService<MainWindow>();

                if (displaysBackgroundService != null &&
                    mainWindow != null)
                {
                    this.displaysBackgroundService = displaysBackgroundService;
                    this.mainWindow = mainWindow;
                    Startup += Application_Startup;
                    Exit += Application_Exit;
                }
            }
        }

        internal App(IDisplaysBackgroundService displaysBackgroundService, MainWindow mainWindow)
        {
            this.displaysBackgroundService = displaysBackgroundService;
            this.mainWindow = mainWindow;

            var currentDomain = AppDomain.CurrentDomain;
            // Subscribed only in this constructor, so an App built with the parameterless
            // constructor never shows this message or writes this log entry.
            currentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Startup += Application_Startup;
            Exit += Application_Exit;
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The error text replaces whatever the main window's message control held. The log
            // call below is skipped when no host exists.
            mainWindow.messageControl.PageMessage = "UPS! A APARUT O EROARE.\n " +
                "VA RUGAM CONTACTATI ADMINISTRATORUL!";
            Program.ApplicationHost?.Services.GetRequiredService<ILogger<App>>().LogError("Unhandled exception: " + e.ExceptionObject.ToString());
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            StartBackgoundTasks();
            ShowMainWindow();
        }

        private void StartBackgoundTasks()
        {
            displaysBackgroundService?.Start();
        }

        private void ShowMainWindow()
        {
            mainWindow?.Show();
        }

        private async void Application_Exit(object sender, ExitEventArgs e)
        {
            await StopBackgoundTasks();
        }

        private async Task StopBackgoundTasks()
        {
            if (displaysBackgroundService != null)
            {
                await displaysBackgroundService.StopAsync();
            }
        }
    }
}
