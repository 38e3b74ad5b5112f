/*
 * Application settings with one value, Seq, stored per user with a default of -1. Default returns
 * a single synchronized instance, created when the class is first used.
 */
using System.Configuration;

namespace GTTCore.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        // sequence number of the generated font assemblies, kept across runs
        [UserScopedSetting]
        [DefaultSettingValue("-1")]
        public int Seq
        {
            get { return (int)this["Seq"]; }
            set { this["Seq"] = value; }
        }
    }
}
