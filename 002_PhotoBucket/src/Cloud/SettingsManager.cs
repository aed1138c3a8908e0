using System;
using System.IO;
using Newtonsoft.Json;
using PhotoBucket.Model;

namespace PhotoBucket.Cloud
{
    /// <summary>
    /// Reads settings.json beside the executable: the Google service-account key file, as Google's
    /// console gives it. Its project_id names the project whose buckets are shown, and CloudManager
    /// builds its credential from the same file.
    /// </summary>
    static class SettingsManager
    {
        public static readonly string SettingsFile = Path.Combine(AppContext.BaseDirectory, "settings.json");

        public static AppSettings GetSettings()
        {
            return JsonConvert.DeserializeObject<AppSettings>(File.ReadAllText(SettingsFile));
        }
    }
}
