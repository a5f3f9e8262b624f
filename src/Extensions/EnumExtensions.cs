/*
 * Turns enum values into their Description text and reduces a printer status snapshot to one
 * message key naming the highest-priority problem.
 */
using QManagement.Enums;
using QManagement.Services.PrinterStatusService;
using System.ComponentModel;
using System.Reflection;

namespace QManagement.Extensions
{
    internal static class EnumExtensions
    {
        /// <summary>
        /// Looks up the enum field named by the value and returns its Description text, falling
        /// back to the member name when the attribute is missing.
        /// </summary>
        internal static string GetDescription(this Enum value)
        {
            FieldInfo? field = value.GetType().GetField(value.ToString());

            if (field?.GetCustomAttribute(typeof(DescriptionAttribute)) is DescriptionAttribute attribute)
            {
                return attribute.Description;
            }

            return value.ToString();
        }

        /// <summary>
        /// Checks the flags in a fixed priority order and returns the first match, so a printer
        /// that is both uncovered and out of paper yields printerUncovered.
        /// </summary>
        internal static string ToMessageKey(this PrinterStatusProperties properties)
        {
            if (!properties.IsFound)
            {
                return PrinterFailedStatus.PrinterNotFound.GetDescription();
            }

            if (properties.IsUncovered)
            {
                return PrinterFailedStatus.PrinterUncovered.GetDescription();
            }

            if (properties.IsOutOfPaper)
            {
                return PrinterFailedStatus.PrinterOutOfPaper.GetDescription();
            }

            if (properties.IsPaperJamed)
            {
                return PrinterFailedStatus.PrinterPaperJammed.GetDescription();
            }

            if (properties.IsLowOnPaper)
            {
                return PrinterFailedStatus.PrinterLowOnPaper.GetDescription();
            }

            if (properties.IsOverheat)
            {
                return PrinterFailedStatus.PrinterOverheat.GetDescription();
            }

            // Reached only when no listed flag is set and the printer is found.
            return string.Empty;
        }
    }
}
