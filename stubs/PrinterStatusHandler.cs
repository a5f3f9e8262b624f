// Stand-in for the kiosk printer's status device: it reads no hardware and reports the six
// flags below (a printer found and ready by default), raised from another thread as the device does.
using QManagement.Contracts;

namespace QManagement.Services.PrinterStatusService
{
    public class PrinterStatusHandler : IPrinterStatusHandler
    {
        private EventHandler<PrinterStatusEventArgs>? handler;

        public bool IsFound { get; set; } = true;

        public bool IsLowOnPaper { get; set; }

        public bool IsOutOfPaper { get; set; }

        public bool IsOverheat { get; set; }

        public bool IsPaperJamed { get; set; }

        public bool IsUncovered { get; set; }

        public void LoadDevice()
        {
        }

        public void UnloadDevice()
        {
        }

        public void SubscribeToEvent(EventHandler<PrinterStatusEventArgs> handler)
        {
            this.handler = handler;
        }

        public void GetDeviceStatus()
        {
            var eventArgs = new PrinterStatusEventArgs(IsFound, IsLowOnPaper, IsOutOfPaper, IsOverheat, IsPaperJamed, IsUncovered);
            _ = Task.Run(() => handler?.Invoke(this, eventArgs));
        }
    }
}
