/*
 * Collects the BIOS version strings reported by WMI and turns each into a BIOSVersion install
 * identifier used to fingerprint this machine.
 */
using System;
using System.Collections.Generic;
using System.Management;
using ZenvoRix.InstallKey.Common;


namespace ZenvoRix.InstallKey.ClientSide {
    class BiosFinder : IdentifierFinder {
        private string _biosVersionQuery = "SELECT Version FROM Win32_BIOS WHERE Version IS NOT NULL";

        public BiosFinder() { }

        public override void Find() {
            List<string> bios = GetWMIValues(_biosVersionQuery);
            // Clearing first makes a repeated Find replace the earlier result instead of appending
            // to it.
            InstallIdentifiers.Clear();
            foreach (string s in bios) {
                InstallIdentifier id = new InstallIdentifier("BIOSVersion", s);
                InstallIdentifiers.Add(id);
            }
        }
    }
}
