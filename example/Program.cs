/*
 * Prints the CPU temperature, or a notice when it equals the fallback value.
 */
using Compatibility;

float temperature = SensorBridge.GetCpuTemperature();
System.Console.WriteLine(temperature == SensorBridge.ReadFallbackTemperature() ? "No temperature was found." : $"{temperature} °C");
