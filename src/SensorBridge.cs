/*
 * Reads a temperature through LibreHardwareMonitor and creates and opens one shared Computer the
 * first time it is needed. GetCpuTemperature calls InitializeComputer itself, so callers need no
 * setup step, and it returns -999.0f when no temperature sensor has a value.
 */
using LibreHardwareMonitor.Hardware;

namespace Compatibility
{
    public sealed class SensorBridge
    {
        /// <summary>
        /// Stays null until an Open succeeds, and every later call reuses the same opened instance.
        /// </summary>
        private static Computer s_computer = null;
        private static readonly object s_lock = new object();

        public static float GetCpuTemperature()
        {
            InitializeComputer();

            // Walks every enabled hardware kind, not only the CPU, so the result is the first
            // temperature sensor with a value in enumeration order.
            foreach (var hardware in s_computer.Hardware)
            {
                // Update refreshes the sensor values, so Value holds a current reading.
                hardware.Update();

                foreach (var sensor in hardware.Sensors)
                {
                    if(sensor.SensorType == SensorType.Temperature)
                    {
                        if (sensor.Value != null)
                        {
                            return sensor.Value.Value;
                        }
                    }
                }

                // A device's sub-hardware is checked only after its own sensors give no
                // temperature.
                foreach (var sub_hardware in hardware.SubHardware)
                {
                    sub_hardware.Update();

                    foreach (var sensor in sub_hardware.Sensors)
                    {
                        if (sensor.SensorType == SensorType.Temperature)
                        {
                            if (sensor.Value != null)
                            {
                                return sensor.Value.Value;
                            }
                        }
                    }
                }
            }

            // This is the same value ReadFallbackTemperature returns, so callers can test one
            // constant for "no reading".
            return -999.0f;
        }

        public static float ReadFallbackTemperature()
        {
            return -999.0f;
        }

        public static void InitializeComputer()
        {
            // The lock makes one caller create and open the Computer while the others wait.
            lock (s_lock)
            {
                if (s_computer == null)
                {
                    s_computer = new Computer
                    {
                        IsCpuEnabled = true,
                        IsMotherboardEnabled = true,
                        IsControllerEnabled = true,
                        IsGpuEnabled = true,
                        IsRing0Enabled = true,
                        IsMemoryEnabled = false,
                        IsPsuEnabled = true,
                        IsStorageEnabled = true,
                        IsNetworkEnabled = true,
                        IsBatteryEnabled = true
                    };

                    try
                    {
                        s_computer.Open();
                    }
                    catch(System.Exception)
                    {
                        // A failed Open is retried by the next call.
                        s_computer = null;
                        // Rethrowing passes the failure on to GetCpuTemperature's caller, so the
                        // loop never runs on a null Computer.
                        throw;
                    }
                }
            }
        }
    }
}
