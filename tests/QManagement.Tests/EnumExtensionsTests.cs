/*
 * Checks that ToMessageKey names only the first fault found, in the order not found, uncovered,
 * out of paper, paper jammed, low on paper, overheat, and gives an empty key when none is set.
 */
using QManagement.Extensions;
using QManagement.Services.PrinterStatusService;
using Xunit;

namespace QManagement.Tests
{
    public class EnumExtensionsTests
    {
        /// <summary>
        /// Each row clears the fault reported by the row above, so the next one in order comes
        /// first; IsFound counts as a fault when false.
        /// </summary>
        [Theory]
        [InlineData(false, true, true, true, true, true, "printerNotFound")]
        [InlineData(true, true, true, true, true, true, "printerUncovered")]
        [InlineData(true, false, true, true, true, true, "printerOutOfPaper")]
        [InlineData(true, false, false, true, true, true, "printerPaperJammed")]
        [InlineData(true, false, false, false, true, true, "printerLowOnPaper")]
        [InlineData(true, false, false, false, false, true, "printerOverheat")]
        [InlineData(true, false, false, false, false, false, "")]
        public void ToMessageKeyReportsTheFirstFaultInOrder(bool found, bool uncovered, bool outOfPaper, bool paperJammed, bool lowOnPaper, bool overheat, string messageKey)
        {
            var properties = new PrinterStatusProperties
            {
                IsFound = found,
                IsUncovered = uncovered,
                IsOutOfPaper = outOfPaper,
                IsPaperJamed = paperJammed,
                IsLowOnPaper = lowOnPaper,
                IsOverheat = overheat
            };

            Assert.Equal(messageKey, properties.ToMessageKey());
        }
    }
}
