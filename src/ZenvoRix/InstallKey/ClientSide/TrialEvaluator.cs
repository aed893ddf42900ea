/*
 * Decides trial expiry from a time fetched once from the license's time provider and advanced by a
 * stopwatch. Later checks need no further fetch until RefreshUtcTimeOnNextEval clears the cached
 * time.
 */
using System;
using System.Diagnostics;

namespace ZenvoRix.InstallKey.ClientSide {
    internal class TrialEvaluator {
        private readonly ClientLicense _clientLicense;
        private DateTime? _licenseServerTime;
        private readonly Stopwatch _stopWatch;

        public TrialEvaluator(ClientLicense clientLicense) {
            _clientLicense = clientLicense;
            _licenseServerTime = null;
            _stopWatch = new Stopwatch();
        }

        public bool IsExpired() {
            if (_licenseServerTime == null) {
                _licenseServerTime = _clientLicense.TimeProvider.GetUtcNow();

                if (_stopWatch.IsRunning) _stopWatch.Stop();
                _stopWatch.Reset();
                _stopWatch.Start();
            }

            DateTime evalUtcDateTime = _licenseServerTime.Value;
            DateTime evalDateTime = evalUtcDateTime.Add(_stopWatch.Elapsed);

            // Compares whole dates: a trial expiring on the 10th still counts as valid at any time
            // on the 10th and as expired from the 11th.
            if (_clientLicense.TrialExpires.Date >= evalDateTime.Date)
                return false;
            return true;
        }

        public void RefreshUtcTimeOnNextEval() {
            _licenseServerTime = null;
        }
    }
}
