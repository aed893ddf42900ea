/*
 * Counts two identifier sets as matching when at least MinMatches of the current hashed values are
 * found among the stored ones, so some hardware can change without breaking the match.
 */
using System;
using System.Collections.Generic;
using ZenvoRix.InstallKey.Common;


namespace ZenvoRix.InstallKey.ClientSide {
    public class MinCountClientIdentifierMatch : IClientIdentifierMatch {
        public MinCountClientIdentifierMatch(int minMatches) {
            MinMatches = minMatches;
        }

        public int MinMatches { get; set; }

        public bool IsMatch(IList<InstallIdentifier> suretyIdentifierSet, IList<InstallIdentifier> currentIdentifierSet) {
            // we will match against client identifiers that way the list doesn't have to match "exactly"
            List<string> l = new List<string>();
            foreach (InstallIdentifier id in suretyIdentifierSet)
                l.Add(id.HashedValue);

            int matchCount = 0;
            foreach (InstallIdentifier id in currentIdentifierSet) {
                if (l.Contains(id.HashedValue)) {
                    matchCount++;

                    // Example: with MinMatches 3 and current values A, B, C, D, where only A, C
                    // and D are stored, the third hit at D returns true. A current value listed
                    // twice counts twice. A MinMatches of 0 or less still needs one hit.
                    if (matchCount >= MinMatches)
                        return true;
                }
            }

            return false;
        }
    }
}
