/*
 * Helpers for LitJson key checks and for reading and writing whole files as bytes.
 */
using System.IO;
using LitJson;

namespace Assets.Scripts.Util
{
    public static class FMUtil
    {
        public static bool JsonDataContainsKey(JsonData data, string key)
        {
            // Null data, or data that is an array or a plain value, gives false instead of
            // throwing.
            return data != null && data.IsObject && data.ContainsKey(key);
        }

        /// <summary>
        /// buffer is null where there is no file.
        /// </summary>
        public static void ReadFile(string path, out byte[] buffer)
        {
            buffer = File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        public static void WriteFile(byte[] bytes, string path)
        {
            // Missing parent folders are created first, and an existing file is overwritten.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes);
        }
    }
}
