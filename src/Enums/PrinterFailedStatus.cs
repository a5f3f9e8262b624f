/*
 * Printer failure states, each with a Description string that is returned as the message key for
 * notifications and callback results.
 */
using System.ComponentModel;

namespace QManagement.Enums
{
    public enum PrinterFailedStatus
    {
        [Description("printerNotFound")]
        PrinterNotFound,

        [Description("printerLowOnPaper")]
        PrinterLowOnPaper,

        [Description("printerOutOfPaper")]
        PrinterOutOfPaper,

        [Description("printerOverheat")]
        PrinterOverheat,

        [Description("printerPaperJammed")]
        PrinterPaperJammed,

        [Description("printerUncovered")]
        PrinterUncovered
    }
}
