/*
 * Printer status device; GetDeviceStatus returns nothing, so status arrives through the handler
 * passed to SubscribeToEvent.
 */
using QManagement.Services.PrinterStatusService;

namespace QManagement.Contracts
{
    public interface IPrinterStatusHandler
    {
        void LoadDevice();

        void UnloadDevice();

        void SubscribeToEvent(EventHandler<PrinterStatusEventArgs> handler);

        void GetDeviceStatus();
    }
}
