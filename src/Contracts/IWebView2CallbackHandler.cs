/*
 * Contract for checking printer readiness and printing tickets, with outcomes reported through
 * events.
 */
using QManagement.Ticket;

namespace QManagement.Contracts
{
    public interface IWebView2CallbackHandler
    {
        event EventHandler<TicketEventArgs>? PrintEvent;

        event EventHandler<CallbackEventArgs>? CheckEvent;

        void CheckPrinter();

        void PrintTicket(string jsonData);
    }
}
