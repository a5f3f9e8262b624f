/*
 * Fills the ticket layout from a TicketModel and prints it on an 8 by 8 cm portrait page.
 * PrintTicket writes the model into the text blocks, waits one second, and then calls Print. Print
 * lays out the ticket grid at page size and sends it to the print queue through PrintDialog
 * without showing the dialog.
 */
using QManagement.Models;
using QManagement.Utililities;
using System;
using System.Printing;
using System.Windows;
using System.Windows.Controls;

namespace QManagement.UserControls
{
    public partial class TicketUserControl : UserControl
    {
        private const string INSTITUTION_NAME = "RALNORIX";

        private const string MULTIPLIER = " x ";
        private const string ONE = "1";
        private const string DOTS = ": ";
        private const string FOLLOW_COUNTERS = "Urmăriți ghiseele nr: ";
        private const string TICKETS_BEFORE = "Număr bonuri precedente: ";

        public TicketUserControl()
        {
            InitializeComponent();
        }

        public async void PrintTicket(TicketModel ticketModel)
        {
            InsertModelDataToControl(ticketModel);
            // The caller regains control at this await, and printing happens a second later on the
            // UI thread.
            await System.Threading.Tasks.Task.Delay(1000);
            Print();
        }

        private void Print()
        {
            // At 96 device-independent pixels per inch, 8 cm is about 302.36 px.
            double width = Utils.CmToPx(8.0);
            double height = Utils.CmToPx(8.0);

            // Send output to printer.
            PrintDialog printDialog1 = new();

            var printTicket = printDialog1.PrintTicket;
            // Set to Portrait
            printTicket.PageOrientation = PageOrientation.Portrait;
            printTicket.PageMediaSize = new PageMediaSize(width, height);

            // Print the visual to the printer.
            TicketGridContainer.Visibility = Visibility.Visible;
            // The grid is measured, arranged and laid out explicitly at page size, so PrintVisual
            // renders final sizes even if the grid was hidden before.
            TicketGridContainer.Measure(new Size(width, height));
            TicketGridContainer.Arrange(new Rect(0, 0, width, height));
            TicketGridContainer.UpdateLayout();

            printDialog1.PrintVisual(TicketGridContainer, "Test Print");
        }

        private void InsertModelDataToControl(TicketModel ticketModel)
        {
            NameWithCounty.Text = INSTITUTION_NAME + " " + ticketModel.County;

            OperationName.Text = ticketModel.Operation;

            IdTypeWithValue.Text = ticketModel.Id_text + DOTS + ticketModel.Id;
            // An empty or missing count shows as "1 x ". Otherwise the supplied text is used as
            // is.
            OperationCount.Text = String.IsNullOrEmpty(ticketModel.Operation_count) ?
                ONE + MULTIPLIER :
                ticketModel.Operation_count;
            TicketNumber.Text = ticketModel.Ticket_number;
            Counters.Text = FOLLOW_COUNTERS + ticketModel.Counters;
            TicketsBefore.Text = TICKETS_BEFORE + ticketModel.Tickets_before;
            DateAndTime.Text = ticketModel.Date;
        }
    }
}
