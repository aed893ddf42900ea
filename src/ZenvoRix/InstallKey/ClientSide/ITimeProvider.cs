using System;

namespace ZenvoRix.InstallKey.ClientSide {
    /// <summary>
    /// The source of the current UTC time for trial checks.
    /// </summary>
    public interface ITimeProvider {
        DateTime GetUtcNow();
    }
}
