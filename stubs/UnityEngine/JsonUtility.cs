// Stand-in for the Unity engine's JsonUtility and ISerializationCallbackReceiver: not the engine. Reads and
// writes the fields the engine would serialize (public or [SerializeField]; nested [Serializable] classes,
// structs, lists, arrays, enums written as numbers and read from numbers or names), honours
// [FormerlySerializedAs] on read and calls the serialization callbacks. A reference to an engine object is
// written as its name and read by name (see Resources: placeholders, data assets, prefabs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine.Serialization;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream))
                WriteFields(writer, obj);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            // Any type is built here, components included, while Unity's FromJson throws an
            // ArgumentException for MonoBehaviour and ScriptableObject types and leaves those to
            // FromJsonOverwrite on an existing instance.
            object obj = Object.Construct(type);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                ReadFields(doc.RootElement, objectToOverwrite);
        }

        static bool IsList(Type _Type) => _Type.IsGenericType && _Type.GetGenericTypeDefinition() == typeof(List<>);

        static Type ElementType(Type _Type) => _Type.IsArray ? _Type.GetElementType() : _Type.GetGenericArguments()[0];

        // ---- write ----

        static void Write(Utf8JsonWriter _Writer, object _Value, Type _Type)
        {
            if (_Type.IsArray || IsList(_Type))
            {
                _Writer.WriteStartArray();
                foreach (object item in (IList)_Value ?? new object[0])
                    Write(_Writer, item, ElementType(_Type));
                _Writer.WriteEndArray();
            }
            else if (_Value == null && (_Type == typeof(string) || typeof(Object).IsAssignableFrom(_Type)))
                _Writer.WriteNullValue();
            else if (_Value is string || _Value is Object)
                _Writer.WriteStringValue(_Value is Object o ? o.name : (string)_Value);
            else if (_Value is bool b)
                _Writer.WriteBooleanValue(b);
            else if (_Value is float f)
                _Writer.WriteNumberValue(f);
            else if (_Type.IsPrimitive || _Type.IsEnum)
                _Writer.WriteNumberValue(Convert.ToDecimal(_Value));
            else
                WriteFields(_Writer, _Value ?? Object.Construct(_Type));
        }

        static void WriteFields(Utf8JsonWriter _Writer, object _Value)
        {
            (_Value as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            _Writer.WriteStartObject();
            foreach (FieldInfo f in Object.SerializedFields(_Value.GetType()))
            {
                if (!Serializable(f.FieldType))
                    continue;
                _Writer.WritePropertyName(f.Name);
                Write(_Writer, f.GetValue(_Value), f.FieldType);
            }
            _Writer.WriteEndObject();
        }

        static bool Serializable(Type _Type)
        {
            if (_Type.IsArray || IsList(_Type))
                return Serializable(ElementType(_Type));
            // Every struct passes here, marked [Serializable] or not, while Unity serializes only
            // its own structs such as Vector3 and custom structs that carry [Serializable].
            return _Type.IsPrimitive || _Type.IsEnum || _Type == typeof(string) || _Type.IsValueType
                || typeof(Object).IsAssignableFrom(_Type) || (_Type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(_Type));
        }

        // ---- read ----

        static void ReadFields(JsonElement _Json, object _Target)
        {
            foreach (FieldInfo f in Object.SerializedFields(_Target.GetType()))
            {
                if (!Serializable(f.FieldType) || !TryGetProperty(_Json, f, out JsonElement value))
                    continue;
                f.SetValue(_Target, Read(value, f.FieldType, f.GetValue(_Target)));
            }
            (_Target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        static bool TryGetProperty(JsonElement _Json, FieldInfo _Field, out JsonElement _Value)
        {
            if (_Json.TryGetProperty(_Field.Name, out _Value))
                return true;
            foreach (FormerlySerializedAsAttribute a in _Field.GetCustomAttributes(typeof(FormerlySerializedAsAttribute), false))
                if (_Json.TryGetProperty(a.oldName, out _Value))
                    return true;
            return false;
        }

        static object Read(JsonElement _Json, Type _Type, object _Current)
        {
            if (_Type == typeof(string))
                return _Json.ValueKind == JsonValueKind.Null ? null : _Json.GetString();
            if (_Type == typeof(bool))
                return _Json.ValueKind == JsonValueKind.Number ? _Json.GetInt32() != 0 : _Json.GetBoolean();
            if (_Type.IsEnum)
                return _Json.ValueKind == JsonValueKind.String
                    ? Enum.Parse(_Type, _Json.GetString())
                    : Enum.ToObject(_Type, _Json.GetInt64());
            if (_Type.IsPrimitive)
                return Convert.ChangeType(_Json.GetDouble(), _Type);
            if (typeof(Object).IsAssignableFrom(_Type))
                return _Json.ValueKind == JsonValueKind.String ? Resources.Resolve(_Json.GetString(), _Type) : null;
            if (_Type.IsArray || IsList(_Type))
            {
                Type element = ElementType(_Type);
                var items = new List<object>();
                foreach (JsonElement e in _Json.EnumerateArray())
                    items.Add(Read(e, element, null));
                if (_Type.IsArray)
                {
                    Array array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++)
                        array.SetValue(items[i], i);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(_Type);
                foreach (object item in items)
                    list.Add(item);
                return list;
            }
            object target = _Current ?? Object.Construct(_Type);
            ReadFields(_Json, target);
            return target;
        }
    }
}
