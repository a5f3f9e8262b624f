using System;

namespace QManagement.Services.PrinterStatusService
{
    /// <summary>
    /// Printer related information passed through event handling.
    /// </summary>
    public class PrinterStatusEventArgs : EventArgs
    {
        /// <summary>
        /// Every flag stays false here, so these args report the printer as not found and with no
        /// fault set.
        /// </summary>
        internal PrinterStatusEventArgs()
        {
        }

        /// <summary>
        /// All six parameters are bool, so swapping two arguments still compiles. Callers must pass
        /// them in the order found, low, out, overheat, jammed, uncovered.
        /// </summary>
        internal PrinterStatusEventArgs(bool isFound, bool lowOnPaper, bool outOfPaper, bool overheat, bool paperJammed, bool uncovered)
        {
            IsFound = isFound;
            IsLowOnPaper = lowOnPaper;
            IsOutOfPaper = outOfPaper;
            IsOverheat = overheat;
            // The property keeps its existing spelling, and the scanner reads it under that name.
            IsPaperJamed = paperJammed;
            IsUncovered = uncovered;
        }

        /// <summary>
        /// <para>Gets a value that specifies whether printer is found.</para>
        /// <para><c>true</c> if found; otherwise, <c>false</c>.</para>
        /// </summary>
        internal bool IsFound { get; private set; }

        /// <summary>
        /// <para>Gets a value that specifies whether printer is low on paper.</para>
        /// <para><c>true</c> if low on paper; otherwise, <c>false</c>.</para>
        /// </summary>
        internal bool IsLowOnPaper { get; private set; }

        /// <summary>
        /// <para>Gets a value that specifies whether printer is out of paper.</para>
        /// <para><c>true</c> if out of paper; otherwise, <c>false</c>.</para>
        /// </summary>
        internal bool IsOutOfPaper { get; private set; }

        /// <summary>
        /// <para>Gets a value that specifies whether printer is overheated.</para>
        /// <para><c>true</c> if overheated; otherwise, <c>false</c>.</para>
        /// </summary>
        internal bool IsOverheat { get; private set; }

        /// <summary>
        /// <para>Gets a value that specifies whether printer paper is jammed.</para>
        /// <para><c>true</c> if paper jammed; otherwise, <c>false</c>.</para>
        /// </summary>
        internal bool IsPaperJamed { get; private set; }

        /// <summary>
        /// <para>Gets a value that specifies whether printer cover is opened.</para>
        /// <para><c>true</c> if cover open; otherwise, <c>false</c>.</para>
        /// </summary>
        internal bool IsUncovered { get; private set; }
    }
}
