using QManagement.Contracts;
using System.Threading;

namespace QManagement.Services.PrinterStatusService
{
    /// <summary>
    /// Instantiates a printer scanner.
    /// </summary>
    public class PrinterStatusScanner : IPrinterStatusScanner
    {
        /// <summary>
        /// Printer scanning state.
        /// </summary>
        private PrinterScanningState printerScanningState;

        /// <summary>
        /// Guards the printer scanning state.
        /// </summary>
        private readonly object printerScanLock = new object();

        /// <summary>
        /// Printer handler initialization.
        /// </summary>
        private readonly IPrinterStatusHandler printerStatusHandler;

        /// <summary>
        /// Printer properties.
        /// </summary>
        private PrinterStatusProperties properties = new PrinterStatusProperties();

        /// <summary>
        /// Setup printer scanner.
        /// </summary>
        /// <param name="printerStatusHandler">Printer handler.</param>
        public PrinterStatusScanner(IPrinterStatusHandler printerStatusHandler)
        {
            this.printerStatusHandler = printerStatusHandler;
            // The device is loaded before the subscription, so it is ready before any status
            // callback can arrive.
            this.printerStatusHandler.LoadDevice();
            // GetPrinterStatus waits for this callback to move the state to Done.
            this.printerStatusHandler.SubscribeToEvent(PrinterPropertiesRefreshed);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="PrinterStatusScanner"/> class.
        /// </summary>
        ~PrinterStatusScanner()
        {
            // The null check matters because the finalizer also runs when the constructor threw
            // before or while assigning the handler.
            this.printerStatusHandler?.UnloadDevice();
        }

        /// <summary>
        /// Check printer for information.
        /// </summary>
        /// <returns><see cref="PrinterStatusProperties"/> object.</returns>
        public PrinterStatusProperties GetPrinterStatus()
        {
            lock (this.printerScanLock)
            {
                if (this.printerScanningState == PrinterScanningState.Scanning)
                {
                    // A caller that arrives while a scan is running gets null at once instead of
                    // waiting, so callers must handle null.
                    return null;
                }

                // The state is set before the status request, so a callback that arrives right
                // after the request is accepted.
                this.printerScanningState = PrinterScanningState.Scanning;

                lock (properties)
                {
                    // Each scan starts from a fresh object, so flags from an earlier scan never
                    // carry over.
                    properties = new PrinterStatusProperties();
                }

                // The callback takes this same lock. Locks are reentrant, so a callback raised on
                // this thread still completes, while one raised on another thread waits until the
                // lock is released.
                this.printerStatusHandler?.GetDeviceStatus();
            }

            while (true)
            {
                // The result is polled once a second, so a call takes at least one second even if
                // the callback has already fired. Done is the only way out of the loop.
                Thread.Sleep(1000);

                lock (this.printerScanLock)
                {
                    // The state stays Done after returning, which lets the next call start a new
                    // scan.
                    if (this.printerScanningState == PrinterScanningState.Done)
                    {
                        lock (properties)
                        {
                            return properties;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Print status.
        /// </summary>
        /// <param name="sender">Printer status handler object.</param>
        /// <param name="e">Printer related information passed through event handling.</param>
        private void PrinterPropertiesRefreshed(object sender, PrinterStatusEventArgs e)
        {
            lock (this.printerScanLock)
            {
                // Events that arrive with no scan pending are ignored, so only the first event
                // after a request is recorded.
                if (this.printerScanningState != PrinterScanningState.Scanning)
                {
                    return;
                }

                // The scan is marked Done even when e is null. The caller then receives the fresh
                // object with every flag false.
                this.printerScanningState = PrinterScanningState.Done;

                if (e != null)
                {
                    CheckPrinterWasFound(e);
                    CheckPrinterIsLowOnPaper(e);
                    CheckPrinterIsOutOfPaper(e);
                    CheckPrinterIsPaperJamed(e);
                    CheckPrinterIsUncovered(e);
                    CheckPrinterIsOverheatead(e);
                }
            }
        }

        /// <summary>
        /// Checks whether printer handler initialized properly.
        /// </summary>
        /// <param name="e">Printer related information passed through event handling.</param>
        private void CheckPrinterWasFound(PrinterStatusEventArgs e)
        {
            if (e != null)
            {
                lock (properties)
                {
                    properties.IsFound = e.IsFound;
                }
            }
        }

        /// <summary>
        /// Checks whether printer is low on paper.
        /// </summary>
        /// <param name="e">Printer related information passed through event handling.</param>
        private void CheckPrinterIsLowOnPaper(PrinterStatusEventArgs e)
        {
            if (e != null)
            {
                lock (properties)
                {
                    properties.IsLowOnPaper = e.IsLowOnPaper;
                }
            }
        }

        /// <summary>
        /// Checks whether printer is out of paper.
        /// </summary>
        /// <param name="e">Printer related information passed through event handling.</param>
        private void CheckPrinterIsOutOfPaper(PrinterStatusEventArgs e)
        {
            if (e != null)
            {
                lock (properties)
                {
                    properties.IsOutOfPaper = e.IsOutOfPaper;
                }
            }
        }

        /// <summary>
        /// Checks whether paper is jammed.
        /// </summary>
        /// <param name="e">Printer related information passed through event handling.</param>
        private void CheckPrinterIsPaperJamed(PrinterStatusEventArgs e)
        {
            if (e != null)
            {
                lock (properties)
                {
                    properties.IsPaperJamed = e.IsPaperJamed;
                }
            }
        }

        /// <summary>
        /// Checks whether printer cover is open.
        /// </summary>
        /// <param name="e">Printer related information passed through event handling.</param>
        private void CheckPrinterIsUncovered(PrinterStatusEventArgs e)
        {
            if (e != null)
            {
                lock (properties)
                {
                    properties.IsUncovered = e.IsUncovered;
                }
            }
        }

        /// <summary>
        /// Checks whether printer is overheated.
        /// </summary>
        /// <param name="e">Printer related information passed through event handling.</param>
        private void CheckPrinterIsOverheatead(PrinterStatusEventArgs e)
        {
            if (e != null)
            {
                lock (properties)
                {
                    properties.IsOverheat = e.IsOverheat;
                }
            }
        }
    }
}
