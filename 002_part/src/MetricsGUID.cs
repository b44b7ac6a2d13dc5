/*
 * Gives the device an identifier that survives across runs and storage locations.
 * GetGUIDFromConfig takes the first non-blank value from PlayerPrefs "GUID", the persistent data
 * file and then the ApplicationData file, falling back to SystemInfo.deviceUniqueIdentifier. The
 * constructor writes the chosen value back to all three places, so later runs find the same value
 * even when some stores were cleared. ToString returns that value, and debug builds also log it.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net.NetworkInformation;
using UnityEngine;

public class MetricsGUID
{
    /// <summary>
    /// This file lives under the user's ApplicationData folder, outside
    /// Application.persistentDataPath.
    /// </summary>
    private static readonly string ExternalStorageGUID = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/FenteRa/GUID.txt";
    private string guid;

    public MetricsGUID()
    {
        guid = GetGUIDFromConfig();
        WriteGUIDToConfig(guid);

        if (Debug.isDebugBuild) {
            Debug.Log(guid);
        }
    }

    public override string ToString()
    {
        return guid;
    }

    private const string PersistentDataGUID = "/GUID.txt";

    private static string GetGUIDFromConfig()
    {
        if (PlayerPrefs.HasKey("GUID")) {
            return PlayerPrefs.GetString("GUID");
        }

        string persistentData = Application.persistentDataPath + PersistentDataGUID;
        if (File.Exists(persistentData)) {
            string persistent = File.ReadAllText(persistentData);
            // File values are trimmed, and a file holding only whitespace counts as absent.
            if (!string.IsNullOrEmpty(persistent.Trim())) {
                return persistent.Trim();
            }
        }

        if (File.Exists(ExternalStorageGUID)) {
            string external = File.ReadAllText(ExternalStorageGUID);
            if (!string.IsNullOrEmpty(external.Trim())) {
                return external.Trim();
            }
        }

        return SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>
    /// PlayerPrefs is written first; each file write catches only UnauthorizedAccessException, so
    /// one denied location does not stop the other, while other IO errors propagate to the
    /// constructor.
    /// </summary>
    private static void WriteGUIDToConfig(string guid)
    {
        string persistentData = Application.persistentDataPath + PersistentDataGUID;
        PlayerPrefs.SetString("GUID", guid);
        try {
            Directory.CreateDirectory(Path.GetDirectoryName(persistentData));
            File.WriteAllText(persistentData, guid);
        } catch (UnauthorizedAccessException) {
            // Ignore
        }
        try {
            Directory.CreateDirectory(Path.GetDirectoryName(ExternalStorageGUID));
            File.WriteAllText(ExternalStorageGUID, guid);
        } catch (UnauthorizedAccessException) {
            // Ignore
        }
    }

    private static string GetMACChecksum()
    {
        MemoryStream outStream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(outStream);

        NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
        foreach (NetworkInterface inter in networkInterfaces) {
            if (inter.NetworkInterfaceType == NetworkInterfaceType.Ethernet) {
                writer.Write(inter.GetPhysicalAddress().GetAddressBytes());
            }
        }
        writer.Flush();
        outStream.Flush();

        if (outStream.Length == 0) {
            return null;
        }

        byte[] data = outStream.ToArray();
        byte[] sum = new byte[16];
        int ix = 0;
        foreach (byte b in data) {
            sum[ix & 15] ^= b;
            ix++;
        }
        return new Guid(sum).ToString();
    }
}
