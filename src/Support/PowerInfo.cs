/*
 * Fills a sequential struct from the Windows CE power function in coredll and wraps it in a
 * BatteryStatus, which turns its raw fields into display strings. Whether the driver refreshes
 * follows AppConfig.Current.UseCache, which reflects settings.xml only after AppConfig.Load has
 * run.
 */
using System.Runtime.InteropServices;
using App;

namespace Support
{
    /// <summary>
    /// SYSTEM_POWER_STATUS_EX2 of the Windows CE power API.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SystemPowerStatusEx2
    {
        /// <summary>
        /// Field order and widths must match the native layout, since sequential marshalling copies
        /// the fields in this order.
        /// </summary>
        public byte ACLineStatus;
        public byte BatteryFlag;
        public byte BatteryLifePercent;
        public byte Reserved1;
        public uint BatteryLifeTime;
        /// <summary>
        /// 0xFFFFFFFF marks an unknown time, and BatteryStatus checks for it before formatting.
        /// </summary>
        public uint BatteryFullLifeTime;
        public byte Reserved2;
        public byte BackupBatteryFlag;
        public byte BackupBatteryLifePercent;
        public byte Reserved3;
        public uint BackupBatteryLifeTime;
        public uint BackupBatteryFullLifeTime;
        public uint BatteryVoltage;
        public int BatteryCurrent;
        public uint BatteryAverageCurrent;
        public uint BatteryAverageInterval;
        public uint BatterymAHourConsumed;
        public int BatteryTemperature;
        public uint BackupBatteryVoltage;
        public byte BatteryChemistry;
    }

    /// <summary>
    /// Reads the device's power status.
    /// </summary>
    public static class PowerInfo
    {
        [DllImport("coredll.dll")]
        private static extern uint GetSystemPowerStatusEx2(ref SystemPowerStatusEx2 status, uint length, bool update);

        /// <summary>
        /// Asks the driver for fresh values unless the cache is to be used.
        /// </summary>
        public static BatteryStatus Get()
        {
            SystemPowerStatusEx2 status = new SystemPowerStatusEx2();
            // The struct's marshalled size is passed as the length the native call may fill, and
            // asking for an update is the inverse of UseCache.
            GetSystemPowerStatusEx2(ref status, (uint)Marshal.SizeOf(typeof(SystemPowerStatusEx2)), !AppConfig.Current.UseCache);
            return new BatteryStatus(status);
        }
    }
}
