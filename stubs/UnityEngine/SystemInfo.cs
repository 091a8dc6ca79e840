// Part of the stand-in for the Unity engine: SystemInfo, a fixed phone, with an identifier kept per data folder.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public sealed class SystemInfo
    {
        // Read from the data folder's device_id file, made once from the folder's path.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "device_id");
                if (File.Exists(file))
                {
                    string kept = File.ReadAllText(file).Trim();
                    if (kept.Length > 0) return kept;
                }
                // Unlike Unity, which takes the identifier from the device, this stub makes it
                // from an MD5 hash of the data folder's path, so each data folder gets its own id.
                byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Application.persistentDataPath));
                string id = Convert.ToHexString(hash).ToLowerInvariant();
                File.WriteAllText(file, id);
                return id;
            }
        }

        /// <summary>
        /// This and the properties below return fixed values whatever the host is, where Unity
        /// reports the running hardware.
        /// </summary>
        public static DeviceType deviceType
        {
            get { return DeviceType.Handheld; }
        }

        public static int graphicsDeviceID
        {
            get { return 0; }
        }

        public static int graphicsMemorySize
        {
            get { return 512; }
        }

        public static int graphicsPixelFillrate
        {
            get { return -1; }
        }

        public static int graphicsShaderLevel
        {
            get { return 30; }
        }

        public static int processorCount
        {
            get { return 4; }
        }

        public static string processorType
        {
            get { return "ARMv7 VFPv3 NEON"; }
        }

        public static NPOTSupport npotSupport
        {
            get { return NPOTSupport.Full; }
        }

        public static int supportedRenderTargetCount
        {
            get { return 1; }
        }

        public static bool supportsInstancing
        {
            get { return false; }
        }

        public static int systemMemorySize
        {
            get { return 2048; }
        }
    }

    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }

    public enum NPOTSupport
    {
        None = 0,
        Restricted = 1,
        Full = 2
    }

    public sealed class QualitySettings
    {
        public static int masterTextureLimit { get; set; }
    }
}
