/*
 * Supplies the local machine clock's current UTC time.
 */
using System;

namespace ZenvoRix.InstallKey.ClientSide {
    public class LocalTimeProvider : ITimeProvider {

        public DateTime GetUtcNow() {
            return DateTime.UtcNow;
        }
    }
}
