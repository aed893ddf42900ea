using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace DorvoLor.Lib
{
    /// <summary>
    /// Identifies this machine to the trial licence service.
    /// </summary>
    public static class FingerPrint
    {
        /// <summary>
        /// SHA-256 of the machine name, the user name and the lowest hardware address, as 64
        /// hexadecimal digits. It stays the same as long as those three do.
        /// </summary>
        public static string Value()
        {
            string mac = NetworkInterface.GetAllNetworkInterfaces()
                .Where(x => x.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(x => x.GetPhysicalAddress().ToString())
                .Where(x => !string.IsNullOrEmpty(x))
                .OrderBy(x => x)
                .FirstOrDefault() ?? string.Empty;

            string machine = string.Join("|", Environment.MachineName, Environment.UserName, mac);

            using (var sha = SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(machine))).Replace("-", string.Empty);
            }
        }
    }
}
