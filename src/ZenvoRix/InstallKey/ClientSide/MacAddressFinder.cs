/*
 * Collects MAC addresses of network adapters whose AdapterTypeId is 0, excluding those named
 * Packet Scheduler Miniport, and records each as a MACAddress install identifier. The list is
 * cleared first, so each Find replaces earlier results.
 */
using System.Collections.Generic;
using System.Management;
using ZenvoRix.InstallKey.Common;


namespace ZenvoRix.InstallKey.ClientSide {
    class MacAddressFinder : IdentifierFinder {
        private string _macAddrQuery 
            = "SELECT MACAddress FROM Win32_NetworkAdapter WHERE AdapterTypeId IS NOT NULL AND AdapterTypeId = 0 AND MACAddress IS NOT NULL AND Name <> 'Packet Scheduler Miniport'";

        public MacAddressFinder() { }

        public override void Find() {
            List<string> mac = GetWMIValues(_macAddrQuery);
            InstallIdentifiers.Clear();
            foreach (string s in mac) {
                InstallIdentifier id = new InstallIdentifier("MACAddress", s);
                InstallIdentifiers.Add(id);
            }
        }
    }
}
