// Stand-in for the WMI client (System.Management): Mono has no WMI (ManagementClass.GetInstances throws).
// Only the types and members NorbeNex.HardCheck calls. Each WMI class answers with this machine's values
// where Linux has them (/proc/cpuinfo, /proc/meminfo, /sys/block, /sys/class/dmi/id, /sys/class/net,
// /proc/net/route, /etc/os-release, /etc/machine-id); a value Linux does not have stays null, as WMI
// leaves it on machines that lack it. Nothing is made up.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace System.Management
{
    /// <summary>
    /// ManagementClass.GetInstances and ManagementObjectSearcher.Get both hand a class name to
    /// LinuxWmi.Instances, which builds one case-insensitive property dictionary per instance from
    /// Linux files and wraps each dictionary in a ManagementObject. Property reads go to that
    /// dictionary, and PropertyDataCollection makes fresh PropertyData objects on every access.
    /// </summary>
    public class ManagementScope
    {
        public ManagementScope() { }
        /// <summary>
        /// The path is ignored, so every query reads the local machine, while System.Management
        /// connects to the namespace or remote machine the path names.
        /// </summary>
        public ManagementScope(string path) { }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string queryString) { QueryString = queryString; }
        public string QueryString { get; set; }
    }

    public class PropertyData
    {
        internal PropertyData(string name, object value) { Name = name; Value = value; }
        public string Name { get; private set; }
        public object Value { get; set; }
    }

    public class PropertyDataCollection : IEnumerable
    {
        readonly Dictionary<string, object> values;
        internal PropertyDataCollection(Dictionary<string, object> values) { this.values = values; }

        public PropertyData this[string propertyName]
        {
            get
            {
                if (!values.ContainsKey(propertyName)) throw new ManagementException("Not found");
                return new PropertyData(values.Keys.First(k => string.Equals(k, propertyName, StringComparison.OrdinalIgnoreCase)), values[propertyName]);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return values.Select(v => new PropertyData(v.Key, v.Value)).ToList().GetEnumerator();
        }
    }

    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message) { }
    }

    public class ManagementObject : IDisposable
    {
        readonly Dictionary<string, object> values;
        internal ManagementObject(Dictionary<string, object> values) { this.values = values; }

        public object this[string propertyName] { get { return GetPropertyValue(propertyName); } }

        public object GetPropertyValue(string propertyName)
        {
            // Any property outside the stub's dictionary throws, even one the WMI class defines,
            // whereas WMI returns such a property's value or null.
            if (!values.ContainsKey(propertyName)) throw new ManagementException("Not found");
            return values[propertyName];
        }

        public PropertyDataCollection Properties { get { return new PropertyDataCollection(values); } }

        public void Dispose() { }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        readonly List<ManagementObject> items;
        internal ManagementObjectCollection(List<ManagementObject> items) { this.items = items; }
        public int Count { get { return items.Count; } }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public void Dispose() { }
    }

    public class ManagementClass : IDisposable
    {
        readonly string className;
        public ManagementClass(string path) { className = path; }
        public ManagementObjectCollection GetInstances() { return new ManagementObjectCollection(LinuxWmi.Instances(className)); }
        public void Dispose() { }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        readonly string query;
        public ManagementObjectSearcher(string queryString) { query = queryString; }
        public ManagementObjectSearcher(string scope, string queryString) { query = queryString; }
        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query) { this.query = query.QueryString; }

        /// <summary>Understands "SELECT ... FROM Win32_Class": every instance of that class.</summary>
        public ManagementObjectCollection Get()
        {
            // Only the word after FROM counts: the selected columns and any WHERE clause are
            // ignored, whereas WMI filters the instances and returns only the selected properties.
            string[] words = query.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            int i = Array.FindIndex(words, w => w.Equals("FROM", StringComparison.OrdinalIgnoreCase));
            return new ManagementObjectCollection(i >= 0 && i + 1 < words.Length ? LinuxWmi.Instances(words[i + 1]) : new List<ManagementObject>());
        }

        public void Dispose() { }
    }

    /// <summary>The WMI classes the callers query, read from Linux.</summary>
    static class LinuxWmi
    {
        static string Read(string path)
        {
            try { return File.Exists(path) ? File.ReadAllText(path).Trim('\n', '\r', ' ', '\0') : null; }
            catch { return null; }
        }

        static Dictionary<string, object> Props(params object[] nameValue)
        {
            var d = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < nameValue.Length; i += 2) d[(string)nameValue[i]] = nameValue[i + 1];
            return d;
        }

        public static List<ManagementObject> Instances(string wmiClass)
        {
            List<Dictionary<string, object>> list;
            try
            {
                // A full WMI path or an unknown class gives an empty list here, whereas WMI throws
                // a ManagementException for an invalid class.
                switch (wmiClass.ToLowerInvariant())
                {
                    case "win32_processor": list = Processors(); break;
                    case "win32_baseboard": list = Dmi("Product", "board_name", "Manufacturer", "board_vendor", "SerialNumber", "board_serial", "Model", null); break;
                    case "win32_bios":
                        list = Dmi("Manufacturer", "bios_vendor", "SMBIOSBIOSVersion", "bios_version", "Version", "bios_version",
                            "SerialNumber", "product_serial", "ReleaseDate", "bios_date", "Caption", "bios_version", "IdentificationCode", null, "CurrentLanguage", null);
                        break;
                    case "win32_diskdrive": list = Disks(); break;
                    case "win32_logicaldisk": list = LogicalDisks(); break;
                    case "win32_operatingsystem": list = OperatingSystem(); break;
                    case "win32_computersystem": list = new List<Dictionary<string, object>> { Props("Name", Environment.MachineName) }; break;
                    // WMI returns one instance per user account, not just the current user.
                    case "win32_useraccount": list = new List<Dictionary<string, object>> { Props("Name", Environment.UserName) }; break;
                    case "win32_networkadapterconfiguration": list = NetworkAdapters(); break;
                    case "win32_physicalmemory": list = Memory(); break;
                    default: list = new List<Dictionary<string, object>>(); break;
                }
            }
            catch { list = new List<Dictionary<string, object>>(); }
            return list.Select(p => new ManagementObject(p)).ToList();
        }

        // /sys/class/dmi/id: one instance, or none where the machine has no DMI table.
        static List<Dictionary<string, object>> Dmi(params string[] propFile)
        {
            var result = new List<Dictionary<string, object>>();
            if (!Directory.Exists("/sys/class/dmi/id")) return result;
            var d = Props();
            for (int i = 0; i < propFile.Length; i += 2)
                d[propFile[i]] = propFile[i + 1] == null ? null : Read("/sys/class/dmi/id/" + propFile[i + 1]);
            result.Add(d);
            return result;
        }

        static readonly string[] edxFlags = { "fpu", "vme", "de", "pse", "tsc", "msr", "pae", "mce", "cx8", "apic", null, "sep", "mtrr", "pge", "mca", "cmov",
            "pat", "pse36", "pn", "clflush", null, "dts", "acpi", "mmx", "fxsr", "sse", "sse2", "ss", "ht", "tm", "ia64", "pbe" };

        static List<Dictionary<string, object>> Processors()
        {
            var result = new List<Dictionary<string, object>>();
            string text = Read("/proc/cpuinfo") ?? "";
            // One Win32_Processor per physical package (socket), as WMI counts them.
            var seen = new HashSet<string>();
            foreach (string block in text.Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                var f = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string line in block.Split('\n'))
                {
                    int c = line.IndexOf(':');
                    if (c > 0) f[line.Substring(0, c).Trim()] = line.Substring(c + 1).Trim();
                }
                string socket = f.ContainsKey("physical id") ? f["physical id"] : "0";
                if (!seen.Add(socket)) continue;
                Func<string, string> get = k => f.ContainsKey(k) ? f[k] : null;

                string processorId = null, caption = null;
                int family, model, stepping;
                if (int.TryParse(get("cpu family"), out family) && int.TryParse(get("model"), out model) && int.TryParse(get("stepping"), out stepping))
                {
                    // CPUID leaf 1: EDX feature bits (from the flag names) and EAX signature.
                    uint edx = 0;
                    var flags = new HashSet<string>((get("flags") ?? "").Split(' '));
                    for (int b = 0; b < 32; b++) if (edxFlags[b] != null && flags.Contains(edxFlags[b])) edx |= 1u << b;
                    int baseFamily = Math.Min(family, 0xF), extFamily = family - baseFamily;
                    int baseModel = model, extModel = 0;
                    if (family == 6 || family >= 0xF) { baseModel = model & 0xF; extModel = model >> 4; }
                    uint eax = (uint)((extFamily << 20) | (extModel << 16) | (baseFamily << 8) | (baseModel << 4) | stepping);
                    processorId = edx.ToString("X8") + eax.ToString("X8");
                    // The caption starts with Intel64 or x86 whatever the vendor, whereas WMI
                    // starts an AMD processor's caption with AMD64.
                    caption = (Environment.Is64BitOperatingSystem ? "Intel64" : "x86") + " Family " + family + " Model " + model + " Stepping " + stepping;
                }
                double mhz;
                uint current = double.TryParse(get("cpu MHz"), NumberStyles.Float, CultureInfo.InvariantCulture, out mhz) ? (uint)Math.Round(mhz) : 0;
                uint khz;
                uint max = uint.TryParse(Read("/sys/devices/system/cpu/cpu0/cpufreq/cpuinfo_max_freq"), out khz) ? khz / 1000 : current;
                result.Add(Props("UniqueId", null, "ProcessorId", processorId, "Name", get("model name"), "Manufacturer", get("vendor_id"),
                    "MaxClockSpeed", max, "CurrentClockSpeed", current, "Caption", caption, "SocketDesignation", null));
            }
            return result;
        }

        static IEnumerable<string> PhysicalDisks()
        {
            if (!Directory.Exists("/sys/block")) return new string[0];
            return Directory.GetDirectories("/sys/block").Select(Path.GetFileName)
                .Where(n => !n.StartsWith("loop") && !n.StartsWith("ram") && !n.StartsWith("zram") && !n.StartsWith("dm-") && !n.StartsWith("sr"))
                .OrderBy(n => n);
        }

        static List<Dictionary<string, object>> Disks()
        {
            var result = new List<Dictionary<string, object>>();
            foreach (string n in PhysicalDisks())
            {
                string dev = "/sys/block/" + n + "/device/";
                string model = Read(dev + "model"), vendor = Read(dev + "vendor");
                ulong sectors;
                ulong.TryParse(Read("/sys/block/" + n + "/size"), out sectors);
                result.Add(Props("Model", model ?? n, "Manufacturer", vendor, "SerialNumber", Read(dev + "serial") ?? Read("/sys/block/" + n + "/serial"),
                    "Signature", null, "TotalHeads", null, "Size", sectors * 512));
            }
            return result;
        }

        static List<Dictionary<string, object>> LogicalDisks()
        {
            var result = new List<Dictionary<string, object>>();
            if (Directory.Exists("/dev/disk/by-uuid"))
                foreach (string uuid in Directory.GetFileSystemEntries("/dev/disk/by-uuid").Select(Path.GetFileName).OrderBy(u => u))
                    result.Add(Props("VolumeSerialNumber", uuid.Replace("-", "").ToUpperInvariant()));
            return result;
        }

        static List<Dictionary<string, object>> OperatingSystem()
        {
            string pretty = null;
            foreach (string line in (Read("/etc/os-release") ?? "").Split('\n'))
                if (line.StartsWith("PRETTY_NAME=")) pretty = line.Substring(12).Trim('"');
            pretty = pretty ?? "Linux";
            return new List<Dictionary<string, object>> { Props("Name", pretty, "Caption", pretty, "Version", Read("/proc/sys/kernel/osrelease"),
                "OSArchitecture", Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit", "SerialNumber", Read("/etc/machine-id")) };
        }

        static List<Dictionary<string, object>> NetworkAdapters()
        {
            var result = new List<Dictionary<string, object>>();
            if (!Directory.Exists("/sys/class/net")) return result;
            // Default gateways per interface from the kernel's routing table (destination 0).
            var gateways = new Dictionary<string, string>();
            foreach (string line in (Read("/proc/net/route") ?? "").Split('\n').Skip(1))
            {
                string[] c = line.Split(new[] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (c.Length > 2 && c[1] == "00000000" && !gateways.ContainsKey(c[0]))
                {
                    uint g = Convert.ToUInt32(c[2], 16);
                    gateways[c[0]] = string.Join(".", BitConverter.GetBytes(g).Select(b => b.ToString()));
                }
            }
            foreach (string n in Directory.GetDirectories("/sys/class/net").Select(Path.GetFileName).OrderBy(n => n))
            {
                if (n == "lo") continue;
                bool up = Read("/sys/class/net/" + n + "/operstate") == "up";
                string mac = Read("/sys/class/net/" + n + "/address");
                result.Add(Props("IPEnabled", up, "MACAddress", mac == null ? null : mac.ToUpperInvariant(),
                    "DefaultIPGateway", gateways.ContainsKey(n) ? new[] { gateways[n] } : null));
            }
            return result;
        }

        static List<Dictionary<string, object>> Memory()
        {
            var result = new List<Dictionary<string, object>>();
            foreach (string line in (Read("/proc/meminfo") ?? "").Split('\n'))
                if (line.StartsWith("MemTotal:"))
                    result.Add(Props("Capacity", ulong.Parse(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]) * 1024));
            return result;
        }
    }
}
