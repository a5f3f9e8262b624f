/*
 * Start launches the background loop; StopAsync cancels it and awaits its end.
 */
namespace QManagement.Contracts
{
    public interface IDisplaysBackgroundService
    {
        void Start();

        Task StopAsync();
    }
}
