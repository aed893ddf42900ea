using System.Collections.Generic;
using System.Management;
using ZenvoRix.InstallKey.Common;


namespace ZenvoRix.InstallKey.ClientSide {
    class HardDiskFinder : IdentifierFinder {
        private string _hardDiskQuery =
            "SELECT SerialNumber FROM Win32_PhysicalMedia WHERE SerialNumber IS NOT NULL";

        public HardDiskFinder() { }

        /// <summary>
        /// Adds one identifier per distinct non-empty disk serial number. Clearing first keeps
        /// repeated calls from accumulating results.
        /// </summary>
        public override void Find() {
            List<string> disks = GetWMIValues(_hardDiskQuery);
            InstallIdentifiers.Clear();
            foreach (string s in disks) {
                InstallIdentifier id = new InstallIdentifier("HardDiskSerial", s);
                InstallIdentifiers.Add(id);
            }
        }
    }
}
