// A plain stand-in for WMI's ManagementObject, which Mono leaves unimplemented: it answers only the volume serial
// lookup that DataClient's Common.GetHWID makes, with eight hex digits taken from this machine's id (or, without one,
// from a hash of its host name).
using System;
using System.IO;

namespace System.Management
{
    public class ManagementObject : IDisposable
    {
        private readonly string _path;
        private string _volumeSerialNumber;

        public ManagementObject(string path)
        {
            _path = path;
        }

        public void Get()
        {
            string machineId = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : "";
            _volumeSerialNumber = machineId.Length >= 8
                ? machineId.Substring(0, 8).ToUpperInvariant()
                : ((uint)Environment.MachineName.GetHashCode()).ToString("X8");
        }

        public object this[string propertyName]
        {
            get
            {
                if (propertyName != "VolumeSerialNumber" || _volumeSerialNumber == null)
                    throw new InvalidOperationException("Not found: " + _path + "." + propertyName);
                return _volumeSerialNumber;
            }
        }

        public void Dispose()
        {
        }
    }
}
