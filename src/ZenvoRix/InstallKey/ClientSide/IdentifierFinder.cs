/*
 * Base for hardware identifier finders. Subclasses implement Find to fill the shared
 * InstallIdentifiers list, usually through GetWMIValues. GetIdentifiers runs Find and then returns
 * a copy of that list, and Name reports the runtime class name.
 */
using System;
using ZenvoRix.InstallKey.Common;
using System.Collections.Generic;
using System.Management;


namespace ZenvoRix.InstallKey.ClientSide {
    /// <summary>
    /// This class finds a unique client identifier based on a WMI query.
    /// </summary>
    abstract class IdentifierFinder : IIdentifierFinder {
        readonly List<InstallIdentifier> _installIdentifiers;

        public IdentifierFinder() {
            _installIdentifiers = new List<InstallIdentifier>();
        }

        public List<InstallIdentifier> InstallIdentifiers {
            get { return _installIdentifiers; }
        }

        public string Name {
            get { return this.GetType().Name; }
        }

        /// <summary>
        /// Returns a new list, so callers can keep or change it without touching this finder's own
        /// list, which the next Find may clear.
        /// </summary>
        public IList<InstallIdentifier> GetIdentifiers() {
            List<InstallIdentifier> identifiers = new List<InstallIdentifier>();
            Find();
            identifiers.AddRange(InstallIdentifiers);
            return identifiers;
        }

        /// <summary>
        /// Takes the field name as the text between "SELECT " and the next space; for example
        /// "SELECT Version FROM Win32_BIOS" gives "Version". Queries must therefore select one
        /// property in exactly that form. Values are trimmed, and empty or repeated ones are
        /// dropped. An object that fails is skipped, and a query that fails returns an empty list.
        /// </summary>
        protected internal List<string> GetWMIValues(string query) {
            string field = query.Substring(7, query.IndexOf(" ", 7) - 7);

            List<string> l = new List<string>();
            try {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
                {
                    using (ManagementObjectCollection result = searcher.Get())
                    {
                        foreach (ManagementObject mo in result)
                        {
                            try
                            {
                                string value = mo[field].ToString().Trim();
                                if (value.Length > 0 && !l.Contains(value))
                                    l.Add(value);
                            }
                            catch
                            {

                            }
                        }
                    }
                }
            } catch {
                // if this query fails return empty list
            }
            return l;
        }

        public abstract void Find();
    }
}
