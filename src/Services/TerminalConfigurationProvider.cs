/*
 * Binds the terminal settings from the app's IConfiguration and turns each configuration reload
 * into an event carrying freshly bound settings.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Primitives;
using QManagement.Contracts;
using QManagement.Models;

namespace QManagement.Services
{
    public class TerminalConfigurationProvider : ITerminalConfigurationProvider
    {
        private readonly IConfiguration configuration;

        public event Action<TerminalConfiguration>? TerminalConfigurationUpdated;

        public TerminalConfigurationProvider(IConfiguration configuration)
        {
            this.configuration = configuration;

            // OnChange renews the reload token after each change, so every reload fires the event,
            // not only the first.
            ChangeToken.OnChange(configuration.GetReloadToken, () => TerminalConfigurationUpdated?.Invoke(Get()));
        }

        public bool IsConfigurationSet()
        {
            // Only ServerRootUrl decides this; a missing or empty value counts as unset.
            return !string.IsNullOrEmpty(configuration[nameof(TerminalConfiguration.ServerRootUrl)]);
        }

        public TerminalConfiguration Get()
        {
            return configuration.Get<TerminalConfiguration>() ?? new TerminalConfiguration();
        }
    }
}
