using System;
using System.IO;
using DORLABEX.Math;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace DL.Saving
{
    /// <summary>
    /// The save file: a JSON object of key -> value under Application.persistentDataPath. The file
    /// is read once when the adapter is made; Set, Remove and Clear change memory only, and Flush
    /// writes the whole object (to a temporary file first, then moved over the old one).
    /// The password is kept as given; the file is plain JSON.
    /// </summary>
    public class SaveAdapter
    {
        private static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            Converters = { new HugeNumConverter(), new Vector3Converter() },
        });

        private readonly string _path;
        private readonly string _password;
        private readonly bool _suppressTypeError;
        private readonly JObject _data;
        private bool _dirty;

        /// <param name="path">File name relative to Application.persistentDataPath.</param>
        /// <param name="suppressTypeError">When true, a stored value that does not convert to the
        /// type asked for reads as missing instead of throwing.</param>
        public SaveAdapter(string path, string password, bool suppressTypeError)
        {
            _path = Path.Combine(Application.persistentDataPath, path);
            _password = password;
            _suppressTypeError = suppressTypeError;
            if (File.Exists(_path))
            {
                using (var reader = new JsonTextReader(new StreamReader(_path)) { DateParseHandling = DateParseHandling.None })
                    _data = JObject.Load(reader);
            }
            else
            {
                _data = new JObject();
            }
        }

        public T Get<T>(string key, T defaultValue)
        {
            return TryGet(key, out T value) ? value : defaultValue;
        }

        public bool TryGet<T>(string key, out T value)
        {
            if (_data.TryGetValue(key, out var token))
            {
                try
                {
                    value = token.ToObject<T>(Serializer);
                    return true;
                }
                catch (Exception) when (_suppressTypeError)
                {
                }
            }
            value = default;
            return false;
        }

        public void Set<T>(string key, T value)
        {
            _data[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value, Serializer);
            _dirty = true;
        }

        public bool HasKey(string key)
        {
            return _data.ContainsKey(key);
        }

        public void Remove(string key)
        {
            if (_data.Remove(key)) _dirty = true;
        }

        /// <summary>Writes the file when something changed since the last write.</summary>
        public void Flush()
        {
            if (!_dirty) return;
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            var temp = _path + ".tmp";
            File.WriteAllText(temp, _data.ToString(Formatting.Indented));
            File.Move(temp, _path, true);
            _dirty = false;
        }

        /// <summary>Forgets every key; the file keeps them until the next Flush.</summary>
        public void Clear()
        {
            _data.RemoveAll();
            _dirty = true;
        }

        /// <summary>Deletes the file; the keys in memory stay.</summary>
        public void DeleteFile()
        {
            if (File.Exists(_path)) File.Delete(_path);
        }

        /// <summary>HugeNum as "significand,exponent", the form HugeNum.Parse reads back exactly.</summary>
        private class HugeNumConverter : JsonConverter<HugeNum>
        {
            public override void WriteJson(JsonWriter writer, HugeNum value, JsonSerializer serializer)
            {
                writer.WriteValue(value.significand + "," + value.exponent);
            }

            public override HugeNum ReadJson(JsonReader reader, Type objectType, HugeNum existingValue, bool hasExistingValue, JsonSerializer serializer)
            {
                return HugeNum.Parse(Convert.ToString(reader.Value, System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>Vector3 as {"x","y","z"} (its computed properties are left out).</summary>
        private class Vector3Converter : JsonConverter<Vector3>
        {
            public override void WriteJson(JsonWriter writer, Vector3 value, JsonSerializer serializer)
            {
                new JObject { ["x"] = value.x, ["y"] = value.y, ["z"] = value.z }.WriteTo(writer);
            }

            public override Vector3 ReadJson(JsonReader reader, Type objectType, Vector3 existingValue, bool hasExistingValue, JsonSerializer serializer)
            {
                var o = JObject.Load(reader);
                return new Vector3((float)o["x"], (float)o["y"], (float)o["z"]);
            }
        }
    }
}
