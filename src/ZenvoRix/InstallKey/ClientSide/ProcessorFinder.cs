/*
 * Collects the processor ids reported by WMI and records each as a ProcessorID install identifier,
 * clearing earlier results first. Processors reporting the same id give a single identifier,
 * because GetWMIValues drops duplicates.
 */
using System.Collections.Generic;
using System.Management;
using ZenvoRix.InstallKey.Common;


namespace ZenvoRix.InstallKey.ClientSide {
    class ProcessorFinder : IdentifierFinder {
        private string _processorQuery =
            "SELECT ProcessorId FROM Win32_Processor WHERE ProcessorId IS NOT NULL";

        public ProcessorFinder() { }

        public override void Find() {
            List<string> processor = GetWMIValues(_processorQuery);
            InstallIdentifiers.Clear();
            foreach (string s in processor) {
                InstallIdentifier id = new InstallIdentifier("ProcessorID", s);
                InstallIdentifiers.Add(id);
            }
        }
    }
}
