/*
 * Two platform helpers. One reads Unity's device identifier. The other writes bytes to a path,
 * creating any missing folders first, so writing to a new path does not fail.
 */
using System.IO;
using UnityEngine;

namespace RGPlugins.Utilities
{
    public static class Util
    {
        public static string GetUnityDeviceID()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        /// <summary>
        /// Creates the folder when needed and replaces the file.
        /// </summary>
        public static void WriteFile(string path, byte[] data)
        {
            string directory = Path.GetDirectoryName(path);
            // A bare file name such as "log.bin" has an empty directory part, so creation is
            // skipped. CreateDirectory also does nothing for a folder that already exists.
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // WriteAllBytes overwrites an existing file.
            File.WriteAllBytes(path, data);
        }
    }
}
