/*
 * Calls into the hosted web page: telemetry timing and removing its action bar.
 */
namespace QManagement.Contracts
{
    public interface IExecuteScript
    {
        Task StartTelemetryWithInterval(int interval);

        Task UpdateTelemetryInterval(int interval);

        Task RemoveActionBar();
    }
}
