/*
 * Counts two identifier sets as matching only when their counts are equal and each current hashed
 * value appears among the stored ones. Only presence is tested, so stored {A,B} and current {A,A}
 * also match.
 */
using System;
using System.Collections.Generic;
using ZenvoRix.InstallKey.Common;


namespace ZenvoRix.InstallKey.ClientSide {
    public class ExactClientIdentifierMatch : IClientIdentifierMatch {
        public ExactClientIdentifierMatch() { }

        public bool IsMatch(IList<InstallIdentifier> suretyIdentifierSet, IList<InstallIdentifier> currentIdentifierSet) {
            // first check count
            if (suretyIdentifierSet.Count != currentIdentifierSet.Count)
                return false;

            List<string> l = new List<string>();
            foreach (InstallIdentifier id in suretyIdentifierSet)
                l.Add(id.HashedValue);

            foreach (InstallIdentifier id in currentIdentifierSet) {
                if (l.Contains(id.HashedValue) == false)
                    return false;
            }

            // everything matched
            return true;
        }
    }
}
