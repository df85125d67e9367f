// A stand-in for System.Management (WMI), used because WMI throws NotImplementedException under Mono/Linux; it answers Win32_NetworkAdapterConfiguration from the real network interfaces.
using System.Collections;
using System.Collections.Generic;
using System.Net.NetworkInformation;

// Only what Tools.GetMacAddress uses. The type and member shapes follow the real assembly (for example
// the nested ManagementObjectEnumerator that foreach binds to), so a till compiled against the real
// reference assembly also runs with this file.
namespace System.Management
{
    /// <summary>One WMI instance: a property bag looked up by name, case-insensitively like WMI.</summary>
    public class ManagementBaseObject
    {
        private readonly Dictionary<string, object> properties =
            new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal ManagementBaseObject() { }

        internal void Set(string name, object value) { properties[name] = value; }

        /// <summary>The property's value (null where WMI gives null). An unknown name throws, as in WMI ("Not found").</summary>
        public object this[string propertyName]
        {
            get
            {
                object value;
                if (propertyName == null || !properties.TryGetValue(propertyName, out value))
                    throw new ArgumentException("Not found", "propertyName");
                return value;
            }
        }
    }

    public class ManagementObject : ManagementBaseObject, IDisposable
    {
        internal ManagementObject() { }

        public void Dispose() { }
    }

    /// <summary>The instances returned by ManagementClass.GetInstances().</summary>
    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> items;

        internal ManagementObjectCollection(List<ManagementObject> items) { this.items = items; }

        public ManagementObjectEnumerator GetEnumerator() { return new ManagementObjectEnumerator(items); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public void Dispose() { }

        public class ManagementObjectEnumerator : IEnumerator, IDisposable
        {
            private readonly List<ManagementObject> items;
            private int index = -1;

            internal ManagementObjectEnumerator(List<ManagementObject> items) { this.items = items; }

            public ManagementBaseObject Current { get { return items[index]; } }

            object IEnumerator.Current { get { return Current; } }

            public bool MoveNext() { return ++index < items.Count; }

            public void Reset() { index = -1; }

            public void Dispose() { }
        }
    }

    /// <summary>Only the class Win32_NetworkAdapterConfiguration is known; any other path throws.</summary>
    public class ManagementClass : ManagementObject
    {
        public ManagementClass(string path)
        {
            if (!string.Equals(path, "Win32_NetworkAdapterConfiguration", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("This System.Management stand-in only knows Win32_NetworkAdapterConfiguration, not " + path);
        }

        /// <summary>
        /// One instance per network interface of the machine. IPEnabled is true for interfaces that
        /// are not down (Mono reports a veth as Unknown), not loopback and have a hardware address. MacAddress is "AA:BB:CC:DD:EE:FF", or
        /// null when the interface has no hardware address.
        /// </summary>
        public ManagementObjectCollection GetInstances()
        {
            List<ManagementObject> list = new List<ManagementObject>();
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                PhysicalAddress pa = ni.GetPhysicalAddress();
                byte[] bytes = pa == null ? new byte[0] : pa.GetAddressBytes();
                string mac = null;
                if (bytes.Length > 0)
                {
                    string[] parts = new string[bytes.Length];
                    for (int i = 0; i < bytes.Length; i++)
                        parts[i] = bytes[i].ToString("X2");
                    mac = string.Join(":", parts);
                }
                ManagementObject mo = new ManagementObject();
                mo.Set("MACAddress", mac);
                mo.Set("IPEnabled", ni.OperationalStatus != OperationalStatus.Down
                    && ni.NetworkInterfaceType != NetworkInterfaceType.Loopback
                    && mac != null);
                list.Add(mo);
            }
            return new ManagementObjectCollection(list);
        }
    }
}
