namespace QManagement.Services.PrinterStatusService
{
    /// <summary>
    /// Printer scanning state.
    /// </summary>
    public enum PrinterScanningState
    {
        Idle,
        Scanning,
        Done
    }
}
