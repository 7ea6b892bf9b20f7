// Small replacement for part of FullSerializer (fsJsonParser, fsJsonPrinter), handing JSON to System.Text.Json.
using System.Text.Json;

namespace FullSerializer {
    public static class fsJsonParser {
        /// <summary>
        /// Parses JSON text. Text that is not JSON throws a JsonException.
        /// </summary>
        public static fsData Parse(string input) {
            using (JsonDocument doc = JsonDocument.Parse(input)) {
                return new fsData(doc.RootElement.Clone());
            }
        }
    }

    public static class fsJsonPrinter {
        /// <summary>
        /// Writes the data as JSON without any whitespace.
        /// </summary>
        public static string CompressedJson(fsData data) {
            return JsonSerializer.Serialize(data.Json);
        }
    }
}
