using System.Collections.Generic;
using ZenvoRix.InstallKey.Common;


namespace ZenvoRix.InstallKey.ClientSide {
    /// <summary>
    /// Finds this machine's hashed identifiers of one kind.
    /// </summary>
    public interface IIdentifierFinder {
        IList<InstallIdentifier> GetIdentifiers();
    }
}
