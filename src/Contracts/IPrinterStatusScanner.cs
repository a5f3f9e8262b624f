/*
 * Gives the printer's current status properties, or null.
 */
using QManagement.Services.PrinterStatusService;

namespace QManagement.Contracts
{
    public interface IPrinterStatusScanner
    {
        PrinterStatusProperties? GetPrinterStatus();
    }
}
