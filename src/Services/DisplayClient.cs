/*
 * Calls the queue server and the location's LED display gateway over HTTP. Server URLs are built
 * from the configured ServerRootUrl, and the terminal token is URL-encoded twice wherever it
 * appears in a path. Every method except CheckInternet logs failures and does not rethrow them.
 * The two read methods return a new empty model on failure.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using QManagement.Contracts;
using QManagement.Models;
using QManagement.Utililities;
using System;
using System.Net.Http;
using System.Text.Encodings.Web;
using System.Threading.Tasks;

namespace QManagement.Services
{
    class DisplayClient : IDisplayClient
    {
        private readonly HttpClient httpClient;
        private readonly ILogger<DisplayClient> logger;
        private readonly ITerminalConfigurationProvider terminalConfigurationProvider;

        public DisplayClient(HttpClient httpClient, ILogger<DisplayClient> logger, ITerminalConfigurationProvider terminalConfigurationProvider)
        {
            this.httpClient = httpClient;
            this.logger = logger;
            this.terminalConfigurationProvider = terminalConfigurationProvider;
        }

        public async Task<LocationLedDisplays> GetLocationIps(TerminalConfiguration configuration, int id)
        {
            try
            {
                logger.LogInformation("Get data for location displays");

                // For id 7 the request path is ServerRootUrl/api/location/displayips/7.
                var uri = configuration.ServerRootUrl + "/api/location/displayips" + "/" + id;

                var responseString = await httpClient.GetStringAsync(uri);
                LocationLedDisplays ips = JsonConvert.DeserializeObject<LocationLedDisplays>(responseString);

                return ips;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error getting data for location displays");
                // Any failure, including a network error or invalid JSON, yields a new empty
                // object instead of an exception.
                return new LocationLedDisplays();
            }
        }

        public async Task<LocationSchedule> GetLocationScheduleAsync(TerminalConfiguration configuration)
        {
            try
            {
                logger.LogInformation("Get data for location schedule");

                var uri = configuration.ServerRootUrl + "/api/location/schedule" + 
                    "/" + EncodeToken(configuration);

                var responseString = await httpClient.GetStringAsync(uri);
                LocationSchedule schedule = JsonConvert.DeserializeObject<LocationSchedule>(responseString);

                return schedule;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error getting data for location schedule");
                return new LocationSchedule();
            }
        }

        public async Task SendGetMessageToIp(string locationIp, LedDisplay display, string initialMessage = " ", int bright = 1)
        {
            // One '|' is appended for each display line beyond the first, so a three-line display
            // turns A12 into A12||.
            string message = Utils.ComposeDisplayMessageBasedOnLines(initialMessage, display.Lines);

            try
            {
                logger.LogInformation("Send message: " + initialMessage + " to " + locationIp);

                // The request goes to port 8085 on locationIp and passes the target display's IP,
                // the composed text and the brightness as query parameters.
                var uri = "http://" + locationIp + ":8085" +
                       "/writeonled?ip=" + display.Ip + "&text=" + message + "&bright=" + bright;

                await httpClient.GetStringAsync(uri);
            }
            catch (Exception ex)
            {
                string logMessage = $"Send message: {initialMessage} to {locationIp} failed.";
                logger.LogError(ex, logMessage);
            }
        }

        public async Task CheckInternet(TerminalConfiguration configuration)
        {
            // No try/catch here, so any HTTP or network failure propagates to the caller. A
            // successful response body is ignored.
            await httpClient.GetStringAsync(configuration.ServerRootUrl);
        }

        public async Task SendNotification(string messageKey)
        {
            // Without configuration there is no server root or token, so the notification is
            // skipped without logging.
            if (!terminalConfigurationProvider.IsConfigurationSet())
            {
                return;
            }

            try
            {
                logger.LogInformation("Send notification: " + messageKey);

                var configuration = terminalConfigurationProvider.Get();
                var uri = configuration.ServerRootUrl + "/api/terminal/notification" +
                    "/" + EncodeToken(configuration) + "/" + messageKey;

                await httpClient.GetStringAsync(uri);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error sending notification " + messageKey);
            }
        }

        private static string EncodeToken(TerminalConfiguration configuration)
        {
            // The token is encoded twice, so a space becomes %20 and then %2520. A null token
            // becomes an empty path segment.
            return UrlEncoder.Default.Encode(UrlEncoder.Default.Encode(configuration.TerminalToken ?? string.Empty));
        }
    }
}
