/*
 * Answers page callbacks by reading a fresh printer status, deciding whether a ticket can be
 * printed, and reporting the outcome. Both entry points build a CallbackEventArgs holding the
 * verdict and a message key. They send that key to the display client on a background task when
 * printing is blocked or paper is low. CheckPrinter always raises CheckEvent, while PrintTicket
 * raises PrintEvent with the parsed ticket on success and CheckEvent on failure.
 */
using QManagement.Contracts;
using QManagement.Extensions;
using QManagement.Models;
using QManagement.Services.PrinterStatusService;
using QManagement.Ticket;
using System.Text.Json;

namespace QManagement.Services
{
    public class WebView2CallbackHandler : IWebView2CallbackHandler
    {
        private readonly IPrinterStatusScanner printerStatusScanner;
        private readonly IDisplayClient displayClient;

        public event EventHandler<TicketEventArgs>? PrintEvent;

        public event EventHandler<CallbackEventArgs>? CheckEvent;

        public WebView2CallbackHandler(IPrinterStatusScanner printerStatusScanner, IDisplayClient displayClient)
        {
            this.printerStatusScanner = printerStatusScanner;
            this.displayClient = displayClient;
        }

        public void CheckPrinter()
        {
            var printerStatusProperties = printerStatusScanner.GetPrinterStatus();

            var eventArgs = new CallbackEventArgs
            {
                IsSuccesfull = CanPrintTicket(printerStatusProperties),
                FailMessageKey = printerStatusProperties?.ToMessageKey() ?? string.Empty
            };

            // Low paper does not block printing but still triggers a notification, and because
            // CanPrintTicket passed, the key sent is printerLowOnPaper.
            if (!eventArgs.IsSuccesfull || (printerStatusProperties != null && printerStatusProperties.IsLowOnPaper))
            {
                // Started without awaiting, so CheckEvent is raised without waiting for the
                // display client.
                _ = Task.Run(async () => await displayClient.SendNotification(eventArgs.FailMessageKey));
            }

            CheckEvent?.Invoke(this, eventArgs);
        }

        public void PrintTicket(string jsonData)
        {
            var printerStatusProperties = printerStatusScanner.GetPrinterStatus();

            var eventArgs = new CallbackEventArgs
            {
                IsSuccesfull = CanPrintTicket(printerStatusProperties),
                FailMessageKey = printerStatusProperties?.ToMessageKey() ?? string.Empty
            };

            if (eventArgs.IsSuccesfull)
            {
                if (printerStatusProperties != null && printerStatusProperties.IsLowOnPaper)
                {
                    _ = Task.Run(async () => await displayClient.SendNotification(eventArgs.FailMessageKey));
                }

                var jsonSerializerOptions = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

                // Property names match case-insensitively, and JSON that deserializes to null
                // throws instead of printing.
                var ticket = JsonSerializer.Deserialize<TicketModel>(jsonData, jsonSerializerOptions) ?? throw new InvalidOperationException();

                PrintEvent?.Invoke(this, new TicketEventArgs(ticket));
            }
            else
            {
                _ = Task.Run(async () => await displayClient.SendNotification(eventArgs.FailMessageKey));

                CheckEvent?.Invoke(this, eventArgs);
            }
        }

        /// <summary>
        /// Overheat and low paper do not block. A null status blocks, and its message key is then
        /// empty.
        /// </summary>
        private static bool CanPrintTicket(PrinterStatusProperties? properties)
        {
            return properties != null && (properties.IsFound
                                            && !properties.IsOutOfPaper
                                            && !properties.IsPaperJamed
                                            && !properties.IsUncovered);
        }
    }
}
