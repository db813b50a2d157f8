/*
 * Checks battery strings at three levels: BatteryStatus formatting of known and unknown raw
 * values, the settings form's battery page with its timer refresh, and the PowerInfo cache switch.
 * The last two feed values through a key=value text file whose path PowerFile places in the
 * POWER_STATUS environment variable.
 */
using System;
using System.IO;
using System.Linq;
using App;
using Screens;
using Support;
using Xunit;

namespace Program.Tests
{
    public class BatteryTests
    {
        static string PowerFile(string lines)
        {
            string file = Path.Combine(Harness.Start(), "power.txt");
            File.WriteAllText(file, lines);
            Environment.SetEnvironmentVariable("POWER_STATUS", file);
            return file;
        }

        [Fact]
        public void Battery_values_read_in_units_and_unknown_values_as_Unknown()
        {
            SystemPowerStatusEx2 known = new SystemPowerStatusEx2();
            known.ACLineStatus = 0;
            known.BatteryLifePercent = 80;
            known.BatteryVoltage = 3900;
            known.BatteryCurrent = -250;
            // 315 tenths of a degree reads as 31.5 °C, and 3900 mV as 3.900 V.
            known.BatteryTemperature = 315;
            known.BatteryChemistry = 4;
            // 19800 seconds is 5 h 30 min, shown as 5:30 h.
            known.BatteryFullLifeTime = 19800;
            BatteryStatus status = new BatteryStatus(known);
            SystemPowerStatusEx2 unknown = new SystemPowerStatusEx2();
            unknown.ACLineStatus = 255;
            unknown.BatteryLifePercent = 255;
            unknown.BatteryChemistry = 255;
            // Equals LifeUnknown, so GetFullTime reports Unknown while the int cast in
            // FullLifeTime gives -1.
            unknown.BatteryFullLifeTime = 0xFFFFFFFF;
            BatteryStatus none = new BatteryStatus(unknown);

            Assert.Equal(new[] { "Offline", "80 %", "3.900 V", "-250 mA", "31.5 °C", "Li-ion", "5:30 h" },
                new[] { status.GetACStatus(), status.GetLife(), status.GetVoltage(), status.GetCharge(), status.GetTemp(), status.GetChemistry(), status.GetFullTime() });
            Assert.Equal(19800, status.FullLifeTime);
            Assert.Equal(new[] { "Unknown", "Unknown", "Unknown", "Unknown" },
                new[] { none.GetACStatus(), none.GetLife(), none.GetChemistry(), none.GetFullTime() });
            Assert.True(none.FullLifeTime < 0);
        }

        [Fact]
        public void Battery_page_shows_the_device_values_in_order_and_the_timer_updates_them()
        {
            string file = PowerFile("ACLineStatus=0\nBatteryLifePercent=80\nBatteryVoltage=3900\nBatteryCurrent=-250\nBatteryTemperature=315\nBatteryChemistry=4\nBatteryFullLifeTime=7200\n");
            using (SettingsForm form = new SettingsForm())
            {
                form.Show();
                ScrollPanel page = Harness.Field<PageList>(form, "list").PageAt(2);
                Func<string[]> shown = () => page.Controls.Cast<ListItem>().Select(item => item.Text + " " + Harness.Field<string>(item, "description")).ToArray();

                // The page lists chemistry, AC, full time, temperature, life, voltage and current,
                // not the order of the getters; 7200 s shows as 2:00 h.
                Assert.Equal(new[] { "Battery chemistry: Li-ion", "AC status: Offline", "Full life time: 2:00 h", "Temperature: 31.5 °C", "Life: 80 %", "Voltage: 3.900 V", "Draining/charging: -250 mA" }, shown());
                File.WriteAllText(file, "ACLineStatus=1\nBatteryLifePercent=75\n");
                // 2500 ms covers at least one 2000 ms timer tick.
                Harness.Pump(2500);
                // Skip(1) drops the chemistry row; positions 0 and 3 of the rest are AC status and
                // life.
                Assert.Equal(new[] { "AC status: Online", "Life: 75 %" }, shown().Skip(1).Where((text, i) => i == 0 || i == 3));
            }
        }

        [Fact]
        public void With_the_power_cache_on_the_device_is_not_asked_for_fresh_values()
        {
            string file = PowerFile("BatteryLifePercent=80\n");
            Assert.Equal("80 %", PowerInfo.Get().GetLife());
            File.WriteAllText(file, "BatteryLifePercent=75\n");
            AppConfig.Current.UseCache = true;
            // With the cache on, the earlier 80 % is returned although the file now says 75.
            Assert.Equal("80 %", PowerInfo.Get().GetLife());
            AppConfig.Current.UseCache = false;
            // Turning the cache off reads the file again.
            Assert.Equal("75 %", PowerInfo.Get().GetLife());
        }
    }
}
