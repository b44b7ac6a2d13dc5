// Part of the engine stand-in: SystemInfo from this machine; graphics values are plain (no GPU here).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Reads the OS, CPU count, RAM and a hashed machine id from this machine. Graphics values stay
    /// fixed and memory can read 0, whereas Unity reports the real GPU and memory.
    /// </summary>
    public static class SystemInfo
    {
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }

        /// <summary>Megabytes of RAM, from /proc/meminfo where there is one, else 0.</summary>
        public static int systemMemorySize
        {
            get
            {
                if (!File.Exists("/proc/meminfo")) return 0;
                foreach (string line in File.ReadAllLines("/proc/meminfo"))
                    if (line.StartsWith("MemTotal:"))
                        return (int)(long.Parse(line.Substring(9).Trim().Split(' ')[0]) / 1024);
                return 0;
            }
        }

        public static string graphicsDeviceVendor { get { return "Stand-in"; } }
        public static string graphicsDeviceName { get { return "Stand-in"; } }
        public static int graphicsDeviceID { get { return 0; } }
        public static int graphicsMemorySize { get { return 0; } }
        public static int graphicsPixelFillrate { get { return 0; } }
        public static int graphicsShaderLevel { get { return 0; } }
        public static bool supportsImageEffects { get { return false; } }
        public static bool supportsRenderTextures { get { return false; } }
        public static bool supportsShadows { get { return false; } }
        public static bool supportsVertexPrograms { get { return false; } }

        /// <summary>SHA-1 (hex) of the machine id, or of the machine name where there is none.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                using (SHA1 sha = SHA1.Create())
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (byte b in sha.ComputeHash(Encoding.UTF8.GetBytes(id))) sb.Append(b.ToString("x2"));
                    return sb.ToString();
                }
            }
        }
    }
}
