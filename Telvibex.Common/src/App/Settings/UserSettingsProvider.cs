using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Telvibex.Common.Cryptography;
using Telvibex.Datamodel.CustomerRelation;

namespace Telvibex.Common.App.Settings
{
    /// <summary>
    /// The user's settings of this program, kept as JSON in
    /// ApplicationData\Telvibex\&lt;program&gt;\UserSettings.json. The file is read on first use;
    /// SetValue changes the settings in memory and Save writes them to the file.
    /// Keys in use: "AppUserSettings" (the encrypted licence text), "HardwareInfo",
    /// "Hinweis.Handelsprodukte.WurdeGezeigt".
    /// </summary>
    public static class UserSettingsProvider
    {
        private static JObject _settings;

        private static string FilePath { get; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Telvibex",
            AppDomain.CurrentDomain.FriendlyName, "UserSettings.json");

        private static JObject Settings =>
            _settings ??= File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();

        /// <returns>the value, or null if the key was never set</returns>
        public static string GetValue(string key) => GetValue<string>(key);

        /// <returns>the value, or default(T) if the key was never set</returns>
        public static T GetValue<T>(string key)
        {
            var token = Settings[key];
            return token == null ? default(T) : token.ToObject<T>();
        }

        public static void SetValue<T>(string key, T value)
        {
            Settings[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, Settings.ToString(Formatting.Indented));
        }

        /// <summary>
        /// The licence settings stored under "AppUserSettings", decrypted and read.
        /// </summary>
        /// <returns>null if none are stored or they cannot be decrypted</returns>
        public static AppUserSettings GetAppUserSettings()
        {
            var json = GetAppUserSettingsAsString();
            return json == null ? null : JsonConvert.DeserializeObject<AppUserSettings>(json);
        }

        /// <summary>
        /// The licence settings stored under "AppUserSettings" as decrypted text (JSON): the text
        /// ends with a two-character checksum, which is checked and cut off, as the licence
        /// provider does with the licence file.
        /// </summary>
        /// <returns>null if none are stored or they cannot be decrypted</returns>
        public static string GetAppUserSettingsAsString()
        {
            var encrypted = GetValue("AppUserSettings");
            if (string.IsNullOrWhiteSpace(encrypted))
                return null;
            try
            {
                var decrypted = StringEncryptor.Instance.DecryptStringFromString_Aes(encrypted);
                if (string.IsNullOrEmpty(decrypted) || !StringEncryptor.CheckEasyCheckSum(decrypted))
                    return null;
                return decrypted.Substring(0, decrypted.Length - 2);
            }
            catch (Exception)
            {
                // As the licence provider's DecryptAppSettings: a text that cannot be decrypted
                // reads as no settings.
                return null;
            }
        }
    }
}
