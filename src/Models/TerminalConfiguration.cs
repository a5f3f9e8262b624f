/*
 * Terminal settings, bound from the configuration file's top-level keys of the same names.
 */
namespace QManagement.Models
{
    public class TerminalConfiguration
    {
        public string ServerRootUrl { get; set; } = string.Empty;

        /// <summary>
        /// Telemetry interval, in seconds.
        /// </summary>
        public int TelemetryInterval { get; set; }

        public string? TerminalToken { get; set; }
    }
}
