// Plain stand-in of System.Management (WMI) with the members this project calls. It answers
// "SELECT * FROM Win32_Processor" with one processor whose ProcessorId is made from this
// machine's /proc/cpuinfo (family, model and stepping as hexadecimal).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementObject
    {
        private readonly Dictionary<string, object> _properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            _properties = properties;
        }

        public object this[string propertyName]
        {
            get { return _properties[propertyName]; }
        }
    }

    public class ManagementObjectSearcher
    {
        private readonly string _query;

        public ManagementObjectSearcher(string scope, string queryString)
        {
            _query = queryString;
        }

        public IEnumerable<ManagementObject> Get()
        {
            // Any other query throws here, unlike WMI, which runs any valid WQL query; the scope
            // argument is also ignored, where WMI would connect to that namespace.
            if (!_query.Trim().Equals("SELECT * FROM Win32_Processor", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException(_query);
            Dictionary<string, string> cpu = File.ReadLines("/proc/cpuinfo")
                .TakeWhile(line => line.Trim().Length > 0)
                .Select(line => line.Split(new[] { ':' }, 2))
                .Where(pair => pair.Length == 2)
                .GroupBy(pair => pair[0].Trim(), pair => pair[1].Trim())
                .ToDictionary(group => group.Key, group => group.First());
            string id = string.Join("", new[] { "cpu family", "model", "stepping" }
                .Select(key => int.TryParse(cpu.ContainsKey(key) ? cpu[key] : "", out int value) ? value.ToString("X4") : "0000"));
            yield return new ManagementObject(new Dictionary<string, object> { { "ProcessorId", id.PadLeft(16, '0') } });
        }
    }
}
