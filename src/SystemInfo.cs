/*
 * Captures the current machine name and OS version string, which LoggingService serializes to JSON
 * under these property names.
 */
using System;

namespace Dranonix
{
    public class SystemInfo
    {
        public string MachineName { get; set; }
        public string OSVersion { get; set; }

        public static SystemInfo GetSystemInfo()
        {
            return new SystemInfo
            {
                MachineName = Environment.MachineName,
                OSVersion = Environment.OSVersion.ToString()
            };
        }
    }
}
