/*
 * Every minute, while a server URL is configured, calls CheckInternet and then fetches the
 * location's schedule. When Utils.InSameTimeInterval with 30 accepts the current time and the
 * closing time, it sends each of the location's LED displays the default one-space message at
 * brightness 1. Start runs this loop on a thread-pool task, and StopAsync cancels it and awaits
 * its end.
 */
using Microsoft.Extensions.Logging;
using QManagement.Contracts;
using QManagement.Utililities;

namespace QManagement.Services
{
    /// <summary>
    /// Clears the location's LED displays at closing time.
    /// </summary>
    public class DisplaysBackgroundService : IDisplaysBackgroundService
    {
        /// <summary>
        /// The first round runs at once, since the loop waits for a tick only after each round.
        /// </summary>
        private static readonly TimeSpan RoundInterval = TimeSpan.FromSeconds(60);

        private readonly IDisplayClient displayClient;
        private readonly ITerminalConfigurationProvider terminalConfigurationProvider;
        private readonly ILogger<DisplaysBackgroundService> logger;
        private readonly CancellationTokenSource cancellationTokenSource = new();
        private Task? loop;

        public DisplaysBackgroundService(
            IDisplayClient displayClient,
            ITerminalConfigurationProvider terminalConfigurationProvider,
            ILogger<DisplaysBackgroundService> logger)
        {
            this.displayClient = displayClient;
            this.terminalConfigurationProvider = terminalConfigurationProvider;
            this.logger = logger;
        }

        public void Start()
        {
            loop = Task.Run(() => RunAsync(cancellationTokenSource.Token));
        }

        public async Task StopAsync()
        {
            cancellationTokenSource.Cancel();

            try
            {
                // The cancelled timer wait ends the loop with OperationCanceledException, which is
                // swallowed here; any other exception that ended a round surfaces from this await.
                await (loop ?? Task.CompletedTask);
            }
            catch (OperationCanceledException)
            {
            }
        }

        private async Task RunAsync(CancellationToken cancellationToken)
        {
            using var timer = new PeriodicTimer(RoundInterval);

            do
            {
                // An unconfigured round still waits for the next tick, so a server URL set later
                // is picked up.
                if (terminalConfigurationProvider.IsConfigurationSet())
                {
                    await ClearDisplaysAtClosingTime();
                }
            }
            while (await timer.WaitForNextTickAsync(cancellationToken));
        }

        private async Task ClearDisplaysAtClosingTime()
        {
            var configuration = terminalConfigurationProvider.Get();

            try
            {
                await displayClient.CheckInternet(configuration);
            }
            catch (Exception ex)
            {
                // An unreachable server only skips this round; the later calls are not guarded, so
                // their failures end the whole loop.
                logger.LogError(ex, "No connection to " + configuration.ServerRootUrl);
                return;
            }

            var schedule = await displayClient.GetLocationScheduleAsync(configuration);

            if (!Utils.InSameTimeInterval(DateTime.Now.TimeOfDay, schedule.EndTime, 30))
            {
                return;
            }

            var locationLedDisplays = await displayClient.GetLocationIps(configuration, schedule.LocationId);

            foreach (var display in locationLedDisplays.LedDisplays)
            {
                await displayClient.SendGetMessageToIp(locationLedDisplays.LocationIp, display);
            }
        }
    }
}
