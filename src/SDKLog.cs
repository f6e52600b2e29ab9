using Common.Tools.Singleton;
using System.IO;
using UnityEngine;


public class SDKLog
{
    const string logFlieName = "sdk_log.txt";
    public SDKLog()
    {
        
    }

    /// <summary>
    /// Opens the file in append mode on every call and closes it straight away, then echoes the
    /// line to the Unity console.
    /// </summary>
    public static void logToFile(string log)
    {
        using (StreamWriter writer = File.AppendText(Application.persistentDataPath + "/"+ logFlieName))
        {
            writer.WriteLine(log);
        }

        Debug.Log("############## SDK "+log);
    }



    /// <summary>
    /// Returns early if nothing is read. The target path is itself decrypted before the decrypted
    /// content is appended to it.
    /// </summary>
    void getLogFileDecrypt(string path, string pathNewFile)
    {
        string retData = RGPlugins.PluginsManager.GetFileData(path);
        if (string.IsNullOrEmpty(retData))
        {
            return;
        }
        retData = RGPlugins.Utilities.CryptoUtil.DecryptData(retData);
        using (StreamWriter writer = File.AppendText(RGPlugins.Utilities.CryptoUtil.DecryptData(pathNewFile)))
        {
            writer.WriteLine(retData);
        }
    }
}
