/*
 * Builds the terminal's real service registrations in a host that reads a temporary settings file
 * and sends HTTP through an in-memory handler that records every request URL. The tests cover
 * settings reload, printing through the web-view callback with a ready or faulty stub printer,
 * server notifications, and clearing the LED displays at closing time.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using QManagement.Contracts;
using QManagement.Extensions;
using QManagement.Models;
using QManagement.Services.PrinterStatusService;
using QManagement.Ticket;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using Xunit;

namespace QManagement.Tests
{
    public class TerminalTests : IDisposable
    {
        /// <summary>
        /// Valid settings whose server URL and token form the request URLs the tests wait for.
        /// </summary>
        private const string Configuration = """{ "ServerRootUrl": "http://server.test", "TelemetryInterval": 30, "TerminalToken": "terminal-1" }""";
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// xUnit creates one class instance per test, so each test gets its own folder, deleted in
        /// Dispose.
        /// </summary>
        private readonly string configDirectory = Directory.CreateTempSubdirectory().FullName;
        private readonly string configFilePath;
        private readonly ServerHandler server = new();
        private IHost? host;

        public TerminalTests()
        {
            configFilePath = Path.Combine(configDirectory, "config.json");
        }

        public void Dispose()
        {
            host?.Dispose();
            Directory.Delete(configDirectory, true);
        }

        [Fact]
        public async Task ConfigurationIsReadAndUpdatedWhenTheFileChanges()
        {
            // An empty ServerRootUrl counts as unconfigured; the real settings are written only
            // after subscribing, so the reload cannot be missed.
            var provider = Start("""{ "ServerRootUrl": "" }""").GetRequiredService<ITerminalConfigurationProvider>();
            Assert.False(provider.IsConfigurationSet());

            // TrySetResult tolerates the handler running more than once, as one file write may
            // raise several change notifications.
            var updated = new TaskCompletionSource<TerminalConfiguration>();
            provider.TerminalConfigurationUpdated += configuration => updated.TrySetResult(configuration);
            File.WriteAllText(configFilePath, Configuration);

            var configuration = await updated.Task.WaitAsync(Timeout);
            Assert.Equal(("http://server.test", 30, "terminal-1"), (configuration.ServerRootUrl, configuration.TelemetryInterval, configuration.TerminalToken));
            Assert.True(provider.IsConfigurationSet());
            Assert.Equal("http://server.test", provider.Get().ServerRootUrl);
        }

        [Fact]
        public void ReadyPrinterPrintsTheTicketFromThePage()
        {
            var callback = Start(Configuration).GetRequiredService<IWebView2CallbackHandler>();
            TicketModel? printed = null;
            callback.PrintEvent += (sender, e) => printed = e.Data;

            callback.PrintTicket("""{ "county": "Cluj", "operation": "Pasapoarte", "ticket_number": "A12", "tickets_before": "3" }""");

            Assert.NotNull(printed);
            Assert.Equal(("Cluj", "Pasapoarte", "A12", "3"), (printed.County, printed.Operation, printed.Ticket_number, printed.Tickets_before));
        }

        [Fact]
        public async Task PrinterOutOfPaperPrintsNothingAndNotifiesTheServer()
        {
            // The cast reaches the stub printer handler, whose fault flag is set before any check.
            var services = Start(Configuration);
            ((PrinterStatusHandler)services.GetRequiredService<IPrinterStatusHandler>()).IsOutOfPaper = true;
            var callback = services.GetRequiredService<IWebView2CallbackHandler>();
            var printed = false;
            CallbackEventArgs? checkedPrinter = null;
            callback.PrintEvent += (sender, e) => printed = true;
            callback.CheckEvent += (sender, e) => checkedPrinter = e;

            // The assertions follow without waiting, so the test relies on both events being
            // raised before PrintTicket returns.
            callback.PrintTicket("""{ "ticket_number": "A12" }""");

            Assert.False(printed);
            Assert.NotNull(checkedPrinter);
            Assert.False(checkedPrinter.IsSuccesfull);
            Assert.Equal("printerOutOfPaper", checkedPrinter.FailMessageKey);
            // The notification is polled for, allowing it to arrive after PrintTicket returns.
            await server.WaitFor("http://server.test/api/terminal/notification/terminal-1/printerOutOfPaper");
        }

        [Fact]
        public async Task PrinterLowOnPaperCanPrintAndNotifiesTheServer()
        {
            var services = Start(Configuration);
            ((PrinterStatusHandler)services.GetRequiredService<IPrinterStatusHandler>()).IsLowOnPaper = true;
            var callback = services.GetRequiredService<IWebView2CallbackHandler>();
            CallbackEventArgs? checkedPrinter = null;
            callback.CheckEvent += (sender, e) => checkedPrinter = e;

            // Low paper is a warning: the check succeeds yet still carries a fault key and
            // notifies the server.
            callback.CheckPrinter();

            Assert.NotNull(checkedPrinter);
            Assert.True(checkedPrinter.IsSuccesfull);
            Assert.Equal("printerLowOnPaper", checkedPrinter.FailMessageKey);
            await server.WaitFor("http://server.test/api/terminal/notification/terminal-1/printerLowOnPaper");
        }

        [Theory]
        [InlineData(0, true)]
        [InlineData(2, false)]
        public async Task DisplaysAreClearedAtClosingTime(int hoursToClosing, bool cleared)
        {
            var endTime = DateTime.Now.AddHours(hoursToClosing).TimeOfDay;
            // The backslashes escape the colons, as TimeSpan custom formats require; the key is
            // the bare path, matching how ServerHandler looks answers up.
            server.Answers["/api/location/schedule/terminal-1"] = $$"""{ "LocationId": 7, "EndTime": "{{endTime:hh\:mm\:ss}}" }""";
            // The expected URLs below show LocationIp used as the host on port 8085 and each
            // display's Ip sent as the ip parameter.
            server.Answers["/api/location/displayips/7"] = """{ "LocationIp": "localhost", "LedDisplays": [ { "Ip": "10", "Lines": 3 }, { "Ip": "11", "Lines": 1 } ] }""";
            var displaysBackgroundService = Start(Configuration).GetRequiredService<IDisplaysBackgroundService>();

            displaysBackgroundService.Start();
            // The schedule request shows a round has started; StopAsync waits for that round to
            // finish, so all its writes are recorded before the assertion.
            await server.WaitFor("http://server.test/api/location/schedule/terminal-1");
            await displaysBackgroundService.StopAsync();

            // In the expected URLs a display is blanked with one space and a '|' per further line:
            // 3 lines give " ||", 1 line gives " ".
            string[] expected = cleared
                ? ["http://localhost:8085/writeonled?ip=10&text= ||&bright=1", "http://localhost:8085/writeonled?ip=11&text= &bright=1"]
                : [];
            Assert.Equal(expected, server.Requests.Where(uri => uri.Contains("writeonled")));
        }

        /// <summary>
        /// The file is written before the host is built so the first read sees it; the HttpClient
        /// added last overrides the one AddTerminalServices registers.
        /// </summary>
        private IServiceProvider Start(string configuration)
        {
            File.WriteAllText(configFilePath, configuration);

            host = new HostBuilder()
                .ConfigureServices(services => services.AddTerminalServices()
                    .AddBackgroundServices()
                    .AddSingleton(new HttpClient(server)))
                .ConfigureAppConfiguration(builder => builder.AddFileConfiguration(configFilePath))
                .Build();

            return host.Services;
        }

        /// <summary>
        /// Answers the terminal's HTTP requests in place of the server and records them.
        /// </summary>
        private class ServerHandler : HttpMessageHandler
        {
            /// <summary>
            /// Keyed by absolute path, without host or query; unknown paths get status 200 with the
            /// body "ok".
            /// </summary>
            public readonly ConcurrentDictionary<string, string> Answers = new();
            public readonly ConcurrentQueue<string> Requests = new();

            public async Task WaitFor(string uri)
            {
                var waited = Stopwatch.StartNew();
                // Polls every 50 ms and fails the test once Timeout has passed.
                while (!Requests.Contains(uri))
                {
                    Assert.True(waited.Elapsed < Timeout, "No request to " + uri);
                    await Task.Delay(50);
                }
            }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                // OriginalString keeps the URL as the client wrote it, query included, so expected
                // strings can hold plain spaces and '|'.
                Requests.Enqueue(request.RequestUri!.OriginalString);
                var answer = Answers.GetValueOrDefault(request.RequestUri.AbsolutePath, "ok");
                return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(answer) });
            }
        }
    }
}
