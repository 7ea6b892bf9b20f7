// Small replacement for part of FullSerializer (fsSerializer), handing JSON to System.Text.Json.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace FullSerializer {
    /// <summary>
    /// Turns values into fsData and back. Public fields and properties are written and read; a type
    /// marked with fsForward is written as its named member; JSON that does not fit the type fails.
    /// </summary>
    public class fsSerializer {
        /// <summary>
        /// Because unmapped members are disallowed, deserializing JSON that has a key the target
        /// type lacks fails in this stub, unlike FullSerializer, whose reflected converter skips
        /// such keys.
        /// </summary>
        readonly JsonSerializerOptions _options = new JsonSerializerOptions {
            IncludeFields = true,
            UnmappedMemberHandling = JsonUnmappedMemberHandling.Disallow,
            Converters = { new ForwardConverterFactory() }
        };

        public fsResult TrySerialize(Type storageType, object instance, out fsData data) {
            data = null;
            try {
                data = new fsData(JsonSerializer.SerializeToElement(instance, storageType, _options));
                return fsResult.Success;
            }
            catch (Exception e) {
                return fsResult.Fail(e.Message);
            }
        }

        public fsResult TryDeserialize(fsData data, Type storageType, ref object result) {
            if (data == null)
                return fsResult.Fail("no data to deserialize");
            try {
                result = data.Json.Deserialize(storageType, _options);
                return fsResult.Success;
            }
            catch (Exception e) {
                return fsResult.Fail(e.Message);
            }
        }

        /// <summary>
        /// Makes a ForwardConverter for each type marked with fsForward.
        /// </summary>
        class ForwardConverterFactory : JsonConverterFactory {
            public override bool CanConvert(Type type) {
                return type.GetCustomAttribute<fsForwardAttribute>() != null;
            }

            public override JsonConverter CreateConverter(Type type, JsonSerializerOptions options) {
                string name = type.GetCustomAttribute<fsForwardAttribute>().MemberName;
                MemberInfo[] found = type.GetMember(name, MemberTypes.Field | MemberTypes.Property,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (found.Length != 1)
                    throw new InvalidOperationException(type + " has no single member named " + name + " to forward to");
                Type converter = typeof(ForwardConverter<>).MakeGenericType(type);
                return (JsonConverter)Activator.CreateInstance(converter, found[0]);
            }
        }

        /// <summary>
        /// Writes and reads a value as the JSON of its one forwarded member.
        /// </summary>
        class ForwardConverter<T> : JsonConverter<T> {
            readonly FieldInfo _field;
            readonly PropertyInfo _property;

            public ForwardConverter(MemberInfo member) {
                _field = member as FieldInfo;
                _property = member as PropertyInfo;
            }

            Type MemberType {
                get { return _field != null ? _field.FieldType : _property.PropertyType; }
            }

            public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
                object value = JsonSerializer.Deserialize(ref reader, MemberType, options);
                object result = Activator.CreateInstance(typeof(T), true);
                if (_field != null)
                    _field.SetValue(result, value);
                else
                    _property.SetValue(result, value);
                return (T)result;
            }

            public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options) {
                object member = _field != null ? _field.GetValue(value) : _property.GetValue(value);
                JsonSerializer.Serialize(writer, member, MemberType, options);
            }
        }
    }
}
