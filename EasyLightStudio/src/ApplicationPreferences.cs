/*
 * Stores user-scoped preferences through ApplicationSettingsBase. Each property reads and writes
 * the base indexer under a key equal to its own name. When no user value is stored, the default
 * string in its attribute is converted to the property's type. Changed values are written to the
 * user's settings store only when the inherited Save is called.
 */
using System.Configuration;

namespace EasyLightStudio
{
    sealed class ApplicationPreferences : ApplicationSettingsBase
    {
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("false")]
        public bool ProjectViewFrame
        {
            // The cast unboxes the stored object, so the key must match the property name.
            get { return ((bool)(this["ProjectViewFrame"])); }
            set { this["ProjectViewFrame"] = (bool)value; }
        }
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("c:\\")]
        public string LastPath
        {
            get { return ((string)(this["LastPath"])); }
            set { this["LastPath"] = (string)value; }
        }
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("30, 10")]
        public System.Drawing.Size ProjectStartSize
        {
            get { return ((System.Drawing.Size)(this["ProjectStartSize"])); }
            set { this["ProjectStartSize"] = (System.Drawing.Size)value; }
        }
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("50, 50, 200")]
        public System.Drawing.Color ScreenGradient1
        {
            get { return ((System.Drawing.Color)(this["ScreenGradient1"])); }
            set { this["ScreenGradient1"] = (System.Drawing.Color)value; }
        }
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("10, 50, 10")]
        public System.Drawing.Color ScreenGradient2
        {
            get { return ((System.Drawing.Color)(this["ScreenGradient2"])); }
            set { this["ScreenGradient2"] = (System.Drawing.Color)value; }
        }
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("nopassword")]
        public string ServicePassword
        {
            get { return ((string)(this["ServicePassword"])); }
            set { this["ServicePassword"] = (string)value; }
        }
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("xx")]
        public string LanguageCode
        {
            get { return ((string)(this["LanguageCode"])); }
            set { this["LanguageCode"] = (string)value; }
        }
    }
}
