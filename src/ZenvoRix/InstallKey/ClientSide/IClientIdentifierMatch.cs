using System.Collections.Generic;
using ZenvoRix.InstallKey.Common;


namespace ZenvoRix.InstallKey.ClientSide {
    /// <summary>
    /// Decides whether the identifiers stored in a surety belong to this machine.
    /// </summary>
    public interface IClientIdentifierMatch {
        bool IsMatch(IList<InstallIdentifier> suretyIdentifierSet, IList<InstallIdentifier> currentIdentifierSet);
    }
}
