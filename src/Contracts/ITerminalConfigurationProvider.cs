/*
 * Reads the terminal settings and raises an event when they are reloaded.
 */
using QManagement.Models;

namespace QManagement.Contracts
{
    public interface ITerminalConfigurationProvider
    {
        event Action<TerminalConfiguration>? TerminalConfigurationUpdated;

        bool IsConfigurationSet();

        TerminalConfiguration Get();
    }
}
