/*
 * One LED display: its address and the number of text lines it shows.
 */
namespace QManagement.Models
{
    public class LedDisplay
    {
        public string Ip { get; set; } = string.Empty;

        public int Lines { get; set; }
    }
}
