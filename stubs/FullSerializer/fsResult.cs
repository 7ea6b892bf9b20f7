// Small replacement for part of FullSerializer (fsResult), handing JSON to System.Text.Json.
using System;

namespace FullSerializer {
    /// <summary>
    /// Whether a serializer call succeeded, and why not if it failed.
    /// </summary>
    public struct fsResult {
        internal static readonly fsResult Success = new fsResult(null);

        readonly string _error;

        fsResult(string error) {
            _error = error;
        }

        internal static fsResult Fail(string error) {
            return new fsResult(error ?? "failed");
        }

        /// <summary>
        /// Throws if the call failed. This replacement never gives warnings.
        /// </summary>
        public fsResult AssertSuccessWithoutWarnings() {
            if (_error != null)
                throw new InvalidOperationException("FullSerializer: " + _error);
            return this;
        }
    }
}
