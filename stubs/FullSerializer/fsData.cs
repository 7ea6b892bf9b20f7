// Small replacement for part of FullSerializer (fsData), handing JSON to System.Text.Json.
using System.Text.Json;

namespace FullSerializer {
    /// <summary>
    /// One JSON value, as parsed or as made by the serializer.
    /// </summary>
    public sealed class fsData {
        internal readonly JsonElement Json;

        internal fsData(JsonElement json) {
            Json = json;
        }
    }
}
