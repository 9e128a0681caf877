using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using NORRIRIA.Extension;
using NORRIRIA.UpdateAPI.Models;
using Newtonsoft.Json;

namespace NORRIRIA.UpdateAPI.Helper
{
    public class FileSerializer
    {
        public static bool Serialize(string strPath, DBConfig myFile)
        {
            try
            {
                strPath = DirFile.GetRootPath(strPath);
                using (FileStream stream = new FileStream(strPath, FileMode.OpenOrCreate))
                {
                    var output = false;
                    string serialize = JsonConvert.SerializeObject(myFile);
                    var binFormat = new BinaryFormatter();
                    try
                    {
                        binFormat.Serialize(stream, serialize);
                        output = true;
                    }
                    catch (SerializationException)
                    {
                        output = false;
                    }
                    stream.Close();
                    stream.Dispose();
                    return output;
                }
            }
            catch
            {
                return false;
            }

        }

        public static DBConfig Deserialize(string strPath)
        {
            try
            {
                strPath = DirFile.GetRootPath(strPath);
                using (FileStream stream = new FileStream(strPath, FileMode.Open))
                {
                    DBConfig output = new DBConfig();
                    try
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        formatter.Binder = new StringOnlyBinder();
                        string inFile = (string)formatter.Deserialize(stream);
                        output = JsonConvert.DeserializeObject<DBConfig>(inFile);

                    }
                    catch (SerializationException e)
                    {
                        LogError(e);
                    }
                    stream.Close();
                    stream.Dispose();
                    return output;
                }
            }
            catch
            {
                return new DBConfig();
            }
        }

        private static void LogError(SerializationException ex)
        {
#if DEBUG
            Debug.Write(ex.StackTrace, "POS_Serialize_Error");
#endif
        }

        private sealed class StringOnlyBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(string).FullName)
                {
                    return typeof(string);
                }
                throw new SerializationException("Unexpected type in configuration file.");
            }
        }
    }
}
