/*
 * Combines the configured finders. The constructor copies the list, so later edits to the caller's
 * collection do not affect it, and Find appends each finder's identifiers while skipping null
 * results.
 */
using System.Collections.Generic;
using ZenvoRix.InstallKey.Common;
using System.Collections;


namespace ZenvoRix.InstallKey.ClientSide {
    class MasterFinder : IdentifierFinder {
        readonly IList<IIdentifierFinder> _finders;

        public MasterFinder(IList<IIdentifierFinder> finders) {
            List<IIdentifierFinder> l = new List<IIdentifierFinder>();
            l.AddRange(finders);
            _finders = l;
        }

        /// <summary>
        /// This does not clear first; ClientLicense builds a fresh instance for each lookup.
        /// </summary>
        public override void Find() {
            foreach (IIdentifierFinder finder in _finders) {
                IList<InstallIdentifier> ids = finder.GetIdentifiers();
                if (ids != null)
                    InstallIdentifiers.AddRange(ids);
            }
        }

    }
}
