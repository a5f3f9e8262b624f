/*
 * Operations the terminal performs over HTTP: reading its location's schedule and LED displays,
 * writing text to a display, probing the server and notifying it.
 */
using QManagement.Models;

namespace QManagement.Contracts
{
    public interface IDisplayClient
    {
        Task<LocationLedDisplays> GetLocationIps(TerminalConfiguration configuration, int id);

        Task<LocationSchedule> GetLocationScheduleAsync(TerminalConfiguration configuration);

        Task SendGetMessageToIp(string locationIp, LedDisplay display, string initialMessage = " ", int bright = 1);

        Task CheckInternet(TerminalConfiguration configuration);

        Task SendNotification(string messageKey);
    }
}
