namespace QManagement.Services.PrinterStatusService
{
    /// <summary>
    /// Printer information.
    /// </summary>
    public class PrinterStatusProperties
    {
        /// <summary>
        /// <para>Gets or sets a value that specifies whether printer is found.</para>
        /// <para><c>true</c> printer is found; otherwise, <c>false</c>.</para>
        /// </summary>
        internal bool IsFound { get; set; }

        /// <summary>
        /// <para>Gets or sets a value that specifies whether printer is low on paper.</para>
        /// <para><c>true</c>printer is low on paper; otherwise, <c>false</c>.</para>
        /// </summary>
        internal bool IsLowOnPaper { get; set; }

        /// <summary>
        /// <para>Gets or sets a value that specifies whether printer is out of paper.</para>
        /// <para><c>true</c>printer is out of paper; otherwise, <c>false</c>.</para>
        /// </summary>
        internal bool IsOutOfPaper { get; set; }

        /// <summary>
        /// <para>Gets or sets a value that specifies whether printer is overheated.</para>
        /// <para><c>true</c>printer is overheated; otherwise, <c>false</c>.</para>
        /// </summary>
        internal bool IsOverheat { get; set; }

        /// <summary>
        /// <para>Gets or sets a value that specifies whether printer paper is jammed.</para>
        /// <para><c>true</c>printer paper is jammed; otherwise, <c>false</c>.</para>
        /// </summary>
        internal bool IsPaperJamed { get; set; }

        /// <summary>
        /// <para>Gets or sets a value that specifies whether printer cover is opened.</para>
        /// <para><c>true</c>printer cover is open; otherwise, <c>false</c>.</para>
        /// </summary>
        internal bool IsUncovered { get; set; }
    }
}
