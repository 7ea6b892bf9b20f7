using FullSerializer;
using System;

/// <summary>
/// Simple API for serialization and deserialization of any value (including object references) to/from a
/// string. Useful for small pieces of serialized data that you need to save as a string (i.e., into a
/// resources file).
/// </summary>
public static class StringSerializationAPI {
    /// <summary>
    /// One serializer is shared by every call, so Serialize and Deserialize use the same converters
    /// and reference handling.
    /// </summary>
    static readonly fsSerializer _serializer = new fsSerializer();

    /// <summary>
    /// Serializes the given value to a string.
    /// </summary>
    /// <param name="type">The type of the object to serialize.</param>
    /// <param name="value">The object value to serialize.</param>
    public static string Serialize(Type type, object value) {
        // serialize the data
        fsData data;
        // Any failure or warning from the serializer makes this throw instead of returning partial
        // JSON.
        _serializer.TrySerialize(type, value, out data).AssertSuccessWithoutWarnings();

        // emit the data via JSON
        return fsJsonPrinter.CompressedJson(data);
    }

    /// <summary>
    /// Deserializes a state fragment that was serialized with the given type.
    /// </summary>
    /// <param name="type">The type of the serialized data.</param>
    /// <param name="serializedState">The fragment to deserialize from.</param>
    public static object Deserialize(Type type, string serializedState) {
        // parse the JSON
        fsData data = fsJsonParser.Parse(serializedState);

        // deserialize the object
        object deserialized = null;
        // Throws if the JSON does not fit the given type, so callers get a complete object or an
        // exception.
        _serializer.TryDeserialize(data, type, ref deserialized).AssertSuccessWithoutWarnings();

        return deserialized;
    }
}
