namespace QManagement.Models
{
    public class LocationSchedule
    {
        /// <summary>
        /// Used to look up the location's LED displays.
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// The location's closing time of day.
        /// </summary>
        public TimeSpan EndTime { get; set; }
    }
}
