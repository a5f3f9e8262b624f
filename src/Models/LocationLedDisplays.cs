namespace QManagement.Models
{
    public class LocationLedDisplays
    {
        /// <summary>
        /// Address of the location's LED controller.
        /// </summary>
        public string LocationIp { get; set; } = string.Empty;

        /// <summary>
        /// Each display is written through LocationIp, not an address of its own.
        /// </summary>
        public List<LedDisplay> LedDisplays { get; set; } = new();
    }
}
