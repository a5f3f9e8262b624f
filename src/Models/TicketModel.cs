/*
 * Ticket fields the page sends as JSON for printing, all kept as strings; the tests supply
 * lowercase keys such as ticket_number and expect them to fill these properties.
 */
namespace QManagement.Models
{
    public class TicketModel
    {
        public string County { get; set; } = string.Empty;

        public string Operation { get; set; } = string.Empty;

        public string Id_text { get; set; } = string.Empty;

        public string Id { get; set; } = string.Empty;

        public string Operation_count { get; set; } = string.Empty;

        public string Ticket_number { get; set; } = string.Empty;

        public string Counters { get; set; } = string.Empty;

        public string Tickets_before { get; set; } = string.Empty;

        public string Date { get; set; } = string.Empty;
    }
}
