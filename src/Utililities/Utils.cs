/*
 * Small helpers for network hardware identity, centimetre-to-pixel conversion, time comparison and
 * LED display text padding.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace QManagement.Utililities
{
    public static class Utils
    {
        public static string GetMacAddress()
        {
            var macAddr =
                (from nic in NetworkInterface.GetAllNetworkInterfaces()
                 where nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback
                 orderby nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet descending
                 select nic.GetPhysicalAddress()
                ).FirstOrDefault();
            // Takes the first active non-loopback interface, preferring Ethernet. When none
            // exists, an eight-byte array of zeros is encoded instead.
            return Convert.ToBase64String(macAddr?.GetAddressBytes() ?? new byte[8]);
        }

        public static double CmToPx(double cm) => cm * 37.7952755905512;

        public static bool InSameTimeInterval(TimeSpan timeOne, TimeSpan timeTwo, int interval)
        {
            // Compares the absolute difference, so argument order does not matter: 10:00:05 and
            // 10:00:00 give true with interval 5 and false with 4.
            if (timeOne.Subtract(timeTwo).Duration() <= TimeSpan.FromSeconds(interval))
            {
                return true;
            }

            return false;
        }

        public static string ComposeDisplayMessageBasedOnLines(string initialMessage, int lines)
        {
            string composedMessage = initialMessage;
            // Appends lines minus one pipes. For lines of 1 or less the message is returned
            // unchanged.
            for (int i = 2; i <= lines; i++)
            {
                composedMessage = composedMessage + "|";
            }

            return composedMessage;
        }
    }
}
