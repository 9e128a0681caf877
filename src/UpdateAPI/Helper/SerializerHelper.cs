/*
 * Wraps three encodings in static methods: BinaryFormatter, the Bois serializer and Json.NET, each
 * with a serialize and a deserialize method. Each of those six methods takes its own lock object,
 * so calls to the same method run one at a time while different methods can run together. A null
 * object serializes to null, and null or empty input deserializes to default(T); any other failure
 * is rethrown to the caller. ToJson joins several objects' JSON into one text.
 */
using System;
using System.IO;
using Salar.Bois;
using System.Runtime.Serialization.Formatters.Binary;
using Newtonsoft.Json;
using System.Linq;

namespace NORRIRIA.UpdateAPI.Helper
{
    public static class SerializerHelper
    {
        private static readonly object ObjLockSerializeBinary = new object();
        public static byte[] SerializeBinary(object obj)
        {
            lock (ObjLockSerializeBinary)
            {
                if (obj == null) { return null; }
                try
                {
                    var bf = new BinaryFormatter();
                    byte[] bytes;
                    using (var ms = new MemoryStream())
                    {
                        bf.Serialize(ms, obj);
                        bytes = ms.ToArray();
                    }
                    return bytes;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

        }

        private static readonly object ObjLockDeserializeBinary = new object();
        public static T DeserializeBinary<T>(byte[] bytes)
        {
            lock (ObjLockDeserializeBinary)
            {
                if (bytes == null || bytes.Length == 0) { return default(T); }
                try
                {
                    var bf = new BinaryFormatter();
                    T result;
                    using (var ms = new MemoryStream(bytes))
                    {
                        ms.Position = 0;
                        // The cast throws when the stored object is not a T, and that exception
                        // reaches the caller.
                        result = (T)bf.Deserialize(ms);
                    }

                    return result;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        private static readonly object ObjLockSerializeBois = new object();
        public static byte[] SerializeBois<T>(T obj)
        {
            lock (ObjLockSerializeBois)
            {
                if (obj == null) { return null; }
                try
                {
                    byte[] bytes;
                    using (var ms = new MemoryStream())
                    {
                        var serializer = new BoisSerializer();
                        // Encodes using the runtime type of obj rather than the static type T.
                        serializer.Serialize(obj, obj.GetType(), ms);
                        bytes = ms.ToArray();
                    }
                    return bytes;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        private static readonly object ObjLockDeserializeBois = new object();
        public static T DeserializeBois<T>(byte[] bytes)
        {
            lock (ObjLockDeserializeBois)
            {
                if (bytes == null || bytes.Length == 0) { return default(T); }
                try
                {
                    T result;
                    using (var mStream = new MemoryStream(bytes))
                    {
                        mStream.Position = 0;
                        var serializer = new BoisSerializer();
                        // Decodes as T, so the bytes must have been written for that same type;
                        // BaseApiClient reads reply bodies this way.
                        result = serializer.Deserialize<T>(mStream);
                    }

                    return result;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        private static readonly object ObjLockSerializeJSON = new object();
        public static string SerializeJSON<T>(T obj)
        {
            lock (ObjLockSerializeJSON)
            {
                if (obj == null) { return null; }
                try
                {
                    return JsonConvert.SerializeObject(obj);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

        }

        private static readonly object ObjLockDeserializeJSON = new object();
        public static T DeserializeJSON<T>(string json)
        {
            lock (ObjLockDeserializeJSON)
            {
                // Null or empty text gives default(T) instead of a Json.NET error.
                if (string.IsNullOrEmpty(json)) { return default(T); }
                try
                {
                    return JsonConvert.DeserializeObject<T>(json);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

        }

        /// <summary>
        /// Returns the master object's JSON followed by each detail's JSON, with a dashed separator
        /// before each detail. The separator's "\\n" is a backslash and the letter n, not a line
        /// break. Example: a master plus details [x, null] gives the master's JSON, separator, x's
        /// JSON, separator, null.
        /// </summary>
        public static string ToJson(object master, System.Collections.Generic.List<object> listDetail)
        {
            var result = SerializeJSON(master);
            // SerializeJSON returns null for a null master, which is written as the text null.
            result = string.IsNullOrEmpty(result) ? "null" : result;
            var jsonFurther = string.Empty;
            if (listDetail != null && listDetail.Count > 0)
            {
                // Each detail goes through SerializeJSON, so a null detail is also written as the
                // text null.
                jsonFurther = listDetail.Select(SerializeJSON)
                    .Aggregate(jsonFurther,
                        (current, obj) =>
                            current + ("\\n---------------------------------------------\\n" + (string.IsNullOrEmpty(obj) ? "null" : obj)));
            }
            return result + jsonFurther;
        }
    }
}
