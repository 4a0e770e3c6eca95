/*
 * Holds user-scoped settings, persisted per user by ApplicationSettingsBase and reached through
 * one synchronized Default instance; each setting is a string path that defaults to empty.
 */
using System.Configuration;

namespace PrireLia.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so its values can be read and written from several
        /// threads.
        /// </summary>
        static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Read by main's constructor, where an empty value or a missing file means no layout is
        /// loaded; main saves settings when it closes.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CurrentLayout
        {
            get { return (string)this["CurrentLayout"]; }
            set { this["CurrentLayout"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string RecentLayout1
        {
            get { return (string)this["RecentLayout1"]; }
            set { this["RecentLayout1"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string RecentLayout2
        {
            get { return (string)this["RecentLayout2"]; }
            set { this["RecentLayout2"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string RecentLayout3
        {
            get { return (string)this["RecentLayout3"]; }
            set { this["RecentLayout3"] = value; }
        }
    }
}
