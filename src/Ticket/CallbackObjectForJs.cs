/*
 * Turns ticket JSON from page script into a TicketModel and raises PrintTicketEvent with it
 * wrapped in TicketEventArgs.
 */
using Newtonsoft.Json;
using QManagement.Models;
using System;

namespace QManagement.Ticket
{
    public class CallbackObjectForJs
    {
        public event EventHandler<TicketEventArgs> PrintTicketEvent = null;

        public void PrintTicket(string jsonData)
        {
            // JSON that deserializes to null throws InvalidOperationException before the event is
            // raised.
            var ticketParsed = JsonConvert.DeserializeObject<TicketModel>(jsonData) ?? throw new InvalidOperationException();
            PrintTicketEvent.Invoke(this, new TicketEventArgs(ticketParsed));
        }
    }

    
    public class TicketEventArgs : EventArgs
    {
        public TicketModel Data { get; private set; }

        public TicketEventArgs(TicketModel data)
        {
            Data = data;
        }
    }
}
