/*
 * Hosts the terminal's WebView and keeps it pointed at the server's terminal login page built from
 * the terminal configuration. When configuration or network is missing, a message panel is shown
 * instead. Configuration updates and network changes can arrive off the UI thread, so they are
 * marshaled onto it before any control is touched. Once the login page loads, the WebView2
 * callback handler is exposed to page script, and its print events render and print a ticket
 * control. Escape opens a modal login window, and a positive result from it shuts the application
 * down.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Newtonsoft.Json;
using QManagement.Contracts;
using QManagement.Models;
using QManagement.Ticket;
using QManagement.UserControls;
using System;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Input;

namespace QManagement
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Stays null until the WebView is first pointed at the login page while the network flag
        /// is true, and is replaced each time that happens.
        /// </summary>
        public IExecuteScript executeScript;

        private Uri _initialTargetUri;
        private int _telemetryInterval;
        private bool terminalConfigurationLoaded = false;
        private bool loggingWindowOpen = false;
        /// <summary>
        /// Starts false, so the first SetBrowser call goes through NetworkStatusChanged, which
        /// flips the flag to true and shows the WebView.
        /// </summary>
        private bool isNetworkAvailable = false;
        private readonly ILogger<MainWindow> _logger;
        private readonly IWebView2CallbackHandler _callback;

        public MainWindow(
            ILogger<MainWindow> logger, 
            ITerminalConfigurationProvider terminalConfigurationProvider,
            IWebView2CallbackHandler callback)
        {
            InitializeComponent();

            _logger = logger;
            _callback = callback;

            // Dispatcher.Invoke runs the handler synchronously on the UI thread, because the
            // provider may raise the event from another thread.
            terminalConfigurationProvider.TerminalConfigurationUpdated += configuration =>
                Dispatcher.Invoke(() => TerminalConfigurationUpdated(configuration));

            if (terminalConfigurationProvider.IsConfigurationSet())
            {
                SetBrowser(terminalConfigurationProvider.Get());
            }
            else
            {
                messageControl.PageMessage = "UPS! A APARUT O EROARE.\n" +
                    "VA RUGAM CONTACTATI ADMINISTRATORUL!";
            }

            mainGrid.PreviewKeyDown += AdminLoggingWindowOpen;

            _callback.PrintEvent += PrintTicket;

            NetworkChange.NetworkAvailabilityChanged += (sender, e) => Dispatcher.Invoke(() =>
            {
                // NetworkStatusChanged toggles the flag instead of reading e.IsAvailable, so it is
                // called only when the reported state differs from the current flag.
                if (e.IsAvailable != isNetworkAvailable)
                {
                    NetworkStatusChanged();
                }
            });
        }

        private void AdminLoggingWindowOpen(object sender, KeyEventArgs e)
        {
            // ShowDialog below keeps pumping messages, so without this guard another Escape press
            // could open a second login window.
            if (loggingWindowOpen)
            {
                return;
            }

            if (e.Key == Key.Escape)
            {
                LogInWindow newLoggingWindow = new()
                {
                    Owner = this
                };
                if(_initialTargetUri != null)
                {
                    newLoggingWindow.newWebView.Source= _initialTargetUri;
                }

                loggingWindowOpen = true;

                _ = newLoggingWindow.ShowDialog();

                // A true dialog result ends the whole application, and any other result returns to
                // the terminal.
                if (newLoggingWindow.DialogResult == true)
                {
                    Application.Current.Shutdown();
                }
                loggingWindowOpen = false;
            }
        }

        private void SetBrowser(TerminalConfiguration terminalConfiguration)
        {
            // For a server root R the page is R/terminal/login. Failed navigations also return to
            // this URI.
            _initialTargetUri = new Uri(terminalConfiguration.ServerRootUrl + "/terminal/login");

            _telemetryInterval = terminalConfiguration.TelemetryInterval;

            terminalConfigurationLoaded = true;

            if (isNetworkAvailable)
            {
                WebView.Source = _initialTargetUri;
                executeScript = new SimpleScriptExecutions(WebView);
            }
            else
            {
                NetworkStatusChanged();
            }
        }

        private async void TerminalConfigurationUpdated(TerminalConfiguration terminalConfiguration)
        {
            // changed, maybe url.
            if (_initialTargetUri != null)
            {
                Uri uri = new(terminalConfiguration.ServerRootUrl + "/terminal/login");
                // exchange initial, so it will navigate to the new page.
                if (!uri.Equals(_initialTargetUri) && executeScript != null)
                {
                    _initialTargetUri = uri;

                    WebView.Source = _initialTargetUri;
                }

                await executeScript.UpdateTelemetryInterval(terminalConfiguration.TelemetryInterval);

                _telemetryInterval = terminalConfiguration.TelemetryInterval;
            }
            else
            {
                // This is the first configuration after starting without one, so the same setup as
                // the constructor path runs.
                SetBrowser(terminalConfiguration);

                await executeScript.UpdateTelemetryInterval(terminalConfiguration.TelemetryInterval);
            }
        }


        private async void NetworkStatusChanged()
        {
            if(isNetworkAvailable == false)
            { 
                // network is now available
                isNetworkAvailable = true;

                // When the network comes back, the message panel is hidden, the WebView is shown,
                // and the login page is reloaded if configuration is already loaded. Any exception
                // while reloading is ignored.
                messageControl.Visibility = Visibility.Hidden;
                WebView.Visibility = Visibility.Visible;

                try
                {
                    if (terminalConfigurationLoaded)
                    {
                        WebView.Source = _initialTargetUri;
                        executeScript = new SimpleScriptExecutions(WebView);
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // network is now not available
                isNetworkAvailable = false;

                messageControl.Visibility = Visibility.Visible;
                WebView.Visibility = Visibility.Hidden;
                messageControl.PageMessage = "NU EXISTA CONEXIUNE DE INTERNET.\n" +
                    "VA RUGAM CONTACTATI ADMINISTRATORUL!";
            }
        }


        private TicketUserControl? ticket = null;

        private async void PrintTicket(object? sender, TicketEventArgs e)
        {
            // Only one ticket control is kept in printPanel: the previous one is removed before a
            // new one is added and asked to print.
            if (ticket != null)
            {
                printPanel.Children.Remove(ticket);
            }

            ticket = new();
            printPanel.Children.Add(ticket);

            ticket.PrintTicket(e.Data);
        }

        private async void WebView_NavigationCompleted(object? sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // A failed navigation is logged and, unless it was already the login page, the WebView
            // is sent back there.
            if (e.IsSuccess == false)
            {
                _logger.LogInformation("Navigation to " + WebView.Source + " failed.");
                if (WebView.Source != _initialTargetUri)
                {
                    WebView.Source = _initialTargetUri;
                }
            }

            // On the login page the host object named callback is registered for script access and
            // telemetry starts with the configured interval. On any other page the action bar is
            // removed through script.
            if (WebView.Source == _initialTargetUri)
            {
                // AddHostObjectToScript needs an initialized CoreWebView2, so initialization is
                // awaited first.
                await WebView.EnsureCoreWebView2Async();
                WebView.CoreWebView2.AddHostObjectToScript("callback", _callback);
                await executeScript.StartTelemetryWithInterval(_telemetryInterval);
            }
            else
            {
                await executeScript.RemoveActionBar();
            }
        }
    }
}
