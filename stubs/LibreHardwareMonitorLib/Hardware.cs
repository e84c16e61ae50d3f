// Stand-in for the LibreHardwareMonitorLib package, which no registry here serves. It reads Linux's
// hwmon folders under HWMON_ROOT (default /sys/class/hwmon): a folder is a hardware, a folder in it
// a sub-hardware, an *_input file a sensor.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace LibreHardwareMonitor.Hardware
{
    /// <summary>
    /// This stub has only three sensor kinds, while the library's enum has many more, such as Load
    /// and Clock.
    /// </summary>
    public enum SensorType
    {
        Voltage,
        Fan,
        Temperature
    }

    public class Computer
    {
        public bool IsCpuEnabled;
        public bool IsMotherboardEnabled;
        public bool IsControllerEnabled;
        public bool IsGpuEnabled;
        public bool IsRing0Enabled;
        public bool IsMemoryEnabled;
        public bool IsPsuEnabled;
        public bool IsStorageEnabled;
        public bool IsNetworkEnabled;
        public bool IsBatteryEnabled;
        public Hardware[] Hardware { get; private set; }

        /// <summary>
        /// Open ignores every Is*Enabled flag and loads each hwmon folder, unlike the library,
        /// which opens only the hardware groups whose flag is set.
        /// </summary>
        public void Open()
        {
            string root = Environment.GetEnvironmentVariable("HWMON_ROOT") ?? "/sys/class/hwmon";
            Hardware = Directory.GetDirectories(root).Order(StringComparer.Ordinal).Select(folder => new Hardware(folder, true)).ToArray();
        }
    }

    public class Hardware
    {
        public Hardware(string folder, bool withSubHardware)
        {
            Sensors = Directory.GetFiles(folder, "*_input").Order(StringComparer.Ordinal).Select(file => new Sensor(file)).ToArray();
            SubHardware = withSubHardware ? Directory.GetDirectories(folder).Order(StringComparer.Ordinal).Select(sub => new Hardware(sub, false)).ToArray() : new Hardware[0];
        }

        public Sensor[] Sensors { get; }
        public Hardware[] SubHardware { get; }

        public void Update()
        {
            foreach (var sensor in Sensors)
            {
                sensor.Update();
            }
        }
    }

    public class Sensor
    {
        private readonly string m_file;

        public Sensor(string file)
        {
            m_file = file;
            string name = Path.GetFileName(file);
            SensorType = name.StartsWith("temp") ? SensorType.Temperature : name.StartsWith("fan") ? SensorType.Fan : SensorType.Voltage;
        }

        public SensorType SensorType { get; }
        public float? Value { get; private set; }

        internal void Update()
        {
            bool isNumber = float.TryParse(File.ReadAllText(m_file), CultureInfo.InvariantCulture, out float value);
            Value = !isNumber ? null : SensorType == SensorType.Fan ? value : value / 1000;
        }
    }
}
