using System;
using System.Globalization;

namespace Support
{
    /// <summary>
    /// Display strings for the values of a power status.
    /// </summary>
    public class BatteryStatus
    {
        private const byte Unknown = 0xFF;
        private const uint LifeUnknown = 0xFFFFFFFF;
        private SystemPowerStatusEx2 status;

        public BatteryStatus(SystemPowerStatusEx2 status)
        {
            this.status = status;
        }

        /// <summary>
        /// Seconds; the API's unknown value reads as -1.
        /// </summary>
        public int FullLifeTime
        {
            get { return (int)status.BatteryFullLifeTime; }
        }

        public string GetACStatus()
        {
            switch (status.ACLineStatus)
            {
                case 0: return "Offline";
                case 1: return "Online";
                case 2: return "Backup power";
            }
            return "Unknown";
        }

        /// <summary>
        /// The temperature is given in tenths of a degree Celsius.
        /// </summary>
        public string GetTemp()
        {
            return (status.BatteryTemperature / 10.0).ToString("0.0", CultureInfo.InvariantCulture) + " °C";
        }

        public string GetLife()
        {
            if (status.BatteryLifePercent == Unknown)
                return "Unknown";
            return status.BatteryLifePercent + " %";
        }

        /// <summary>
        /// The voltage is given in millivolts.
        /// </summary>
        public string GetVoltage()
        {
            return (status.BatteryVoltage / 1000.0).ToString("0.000", CultureInfo.InvariantCulture) + " V";
        }

        /// <summary>
        /// The current in milliamperes, negative while the battery drains.
        /// </summary>
        public string GetCharge()
        {
            return status.BatteryCurrent + " mA";
        }

        public string GetChemistry()
        {
            switch (status.BatteryChemistry)
            {
                case 1: return "Alkaline";
                case 2: return "NiCd";
                case 3: return "NiMH";
                case 4: return "Li-ion";
                case 5: return "Li-polymer";
                case 6: return "Zinc air";
            }
            return "Unknown";
        }

        public string GetFullTime()
        {
            if (status.BatteryFullLifeTime == LifeUnknown)
                return "Unknown";
            TimeSpan time = TimeSpan.FromSeconds(status.BatteryFullLifeTime);
            return string.Format("{0}:{1:00} h", (int)time.TotalHours, time.Minutes);
        }
    }
}
