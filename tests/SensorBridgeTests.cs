/*
 * Checks how SensorBridge picks a CPU temperature from hwmon-style files written under a fresh
 * temp folder that HWMON_ROOT points to. The files are rewritten between calls, so each assertion
 * shows which sensor is expected to win.
 */
using System;
using System.IO;
using Xunit;

namespace Compatibility.Tests
{
    public class SensorBridgeTests
    {
        /// <summary>
        /// The folder is not created until the first Write.
        /// </summary>
        private readonly string m_root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        [Fact]
        public void GetCpuTemperatureReturnsFirstTemperatureFound()
        {
            Environment.SetEnvironmentVariable("HWMON_ROOT", m_root);
            // Nothing exists under the root yet, so initialization is expected to throw.
            Assert.Throws<DirectoryNotFoundException>(SensorBridge.InitializeComputer);

            Write("hwmon0/in0_input", "1200");
            Write("hwmon0/temp1_input", "");
            Write("hwmon0/sub/temp1_input", "50000");
            Write("hwmon1/temp1_input", "40000");
            // Expects 50: in0 is a voltage, the empty temp1 does not parse, and the sub-folder's
            // 50000 millidegrees beat hwmon1.
            Assert.Equal(50f, SensorBridge.GetCpuTemperature());

            Write("hwmon0/temp1_input", "30000");
            // The parsable hwmon0 file is now expected ahead of its sub-folder.
            Assert.Equal(30f, SensorBridge.GetCpuTemperature());

            Write("hwmon0/temp1_input", "");
            Write("hwmon0/sub/temp1_input", "");
            Write("hwmon1/temp1_input", "");
            float none = SensorBridge.GetCpuTemperature();
            // With no parsable temperature, -999 is expected.
            Assert.Equal(-999f, none);
            Assert.Equal(SensorBridge.ReadFallbackTemperature(), none);
        }

        private void Write(string file, string text)
        {
            string path = Path.Combine(m_root, file);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }
    }
}
