/*
 * Talks to the licence and update servers named in the settings file beside the program, and keeps
 * the user's preferences, which also remember those servers' answers. LoadPreferencesAsync should
 * run before LoadLatestVersionAsync, which reads the last check time and the cached version from
 * Preferences. LoadLicensesAsync sets the limited-edition and stopped flags in ConversionState.
 * UpdateManager compares LatestVersion with the version last downloaded to decide whether to offer
 * an update, and after a download it records that version so it is not offered again.
 */
using System.Globalization;

namespace CSharpToCPlusLogic
{
    public static class AppServices
    {
        /// <summary>
        /// Held as object: AppCore.Initialize stores a ConsolePlatform here, and a reader must cast
        /// it back to reach its UpdateManager.
        /// </summary>
        public static object Platform { get; set; }
    }

    // Asks the maker's licence and update servers; their addresses come from the settings file shipped beside the program.
    public static class LicensingCommon
    {
        /// <summary>
        /// Each licence or version request waits at most five seconds; a timeout surfaces as
        /// TaskCanceledException, which AskServerAsync catches.
        /// </summary>
        static readonly HttpClient _client = new() { Timeout = TimeSpan.FromSeconds(5) };

        /// <summary>
        /// No timeout, so a long download is never cut off by the client; a failed transfer still
        /// yields null through the catch in DownloadAsync.
        /// </summary>
        static readonly HttpClient _downloadClient = new() { Timeout = Timeout.InfiniteTimeSpan };

        public static string SettingsFilePath { get; set; } = Path.Combine(AppContext.BaseDirectory, "CSharpToCPlusConsole.settings");

        // the newest version that the update server knows, when it is newer than this one
        public static string LatestVersion { get; private set; } = "";

        // the version that was last downloaded from the update server
        public static string LatestVersionFromUpdateServer { get; internal set; } = "";

        public static async Task LoadPreferencesAsync()
        {
            // A missing file gives empty text, which Load treats as no values rather than as an
            // error.
            Preferences.FileText = File.Exists(Preferences.FilePath) ? await File.ReadAllTextAsync(Preferences.FilePath) : "";
            // The error is discarded here, but Load also keeps it, so later Set calls will not
            // overwrite a corrupt file.
            Preferences.Load(out _);
        }

        public static async Task LoadLicensesAsync()
        {
            // Set before asking, so an unreachable server or a missing setting (a null answer)
            // leaves the limited edition in force.
            ConversionState.IsLimitedEdition = true;
            // The product enum is written by name, e.g.
            // "license?product=CSharpToCPlus&version=1.2.3".
            string answer = await AskServerAsync("LicenseServer", "license?product=" + AppCore._currentProductEnum + "&version=" + AppCore.Version);
            if (answer == null)
                return;
            // Only the exact trimmed answers count: "stopped" sets ProcessStopped and "licensed"
            // lifts the limit; any other text keeps the limited edition.
            ConversionState.ProcessStopped = answer == "stopped";
            ConversionState.IsLimitedEdition = answer != "licensed";
        }

        // The update server is asked at most once a period of the update frequency; in between, its last answer is remembered.
        public static async Task LoadLatestVersionAsync()
        {
            var frequency = (UpdateManager.UpdateFrequency)GeneralOptions.UpdateFrequency;
            string version = "";
            if (frequency != UpdateManager.UpdateFrequency.Never)
            {
                // Monthly, and any other value, fall through to 30 days.
                TimeSpan period = frequency == UpdateManager.UpdateFrequency.Daily ? TimeSpan.FromDays(1) : frequency == UpdateManager.UpdateFrequency.Weekly ? TimeSpan.FromDays(7) : TimeSpan.FromDays(30);
                // The timestamp is written in round-trip form by the Set call below. If it is
                // missing or unreadable, TryParse fails and the server is asked. For example, a
                // weekly check made three days ago reuses the cached LatestVersion without any
                // request.
                if (DateTime.TryParse(Preferences.Get("LastUpdateCheck"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTime lastCheck) && DateTime.UtcNow - lastCheck < period)
                    version = Preferences.Get("LatestVersion");
                else
                {
                    // A failed request gives an empty version, which is still cached together with
                    // the time, so the next request waits a full period.
                    version = await AskServerAsync("UpdateServer", "latest-version") ?? "";
                    Preferences.Set("LastUpdateCheck", DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
                    Preferences.Set("LatestVersion", version);
                }
            }
            // Only a version strictly newer than the running one is kept; an empty or unparsable
            // answer clears LatestVersion.
            LatestVersion = IsNewer(version) ? version : "";
        }

        internal static async Task<byte[]> DownloadAsync(string version)
        {
            string server = ReadSetting("UpdateServer");
            // Without an UpdateServer setting nothing is requested. Otherwise the version is
            // URL-escaped into "server/download/version", and a non-success status gives null just
            // as a network failure does.
            if (server.Length == 0)
                return null;
            try
            {
                using HttpResponseMessage response = await _downloadClient.GetAsync(server.TrimEnd('/') + "/download/" + Uri.EscapeDataString(version));
                return response.IsSuccessStatusCode ? await response.Content.ReadAsByteArrayAsync() : null;
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException)
            {
                return null;
            }
        }

        internal static bool IsNewer(string version)
        {
            // Compared as System.Version, so "1.10.0" counts as newer than "1.9.0", unlike in a
            // text comparison; both texts must parse or the result is false.
            return System.Version.TryParse(version, out Version latest) && System.Version.TryParse(AppCore.Version, out Version current) && latest > current;
        }

        // the server's answer as trimmed text, or null when it refuses or cannot be reached
        static async Task<string> AskServerAsync(string settingName, string request)
        {
            string server = ReadSetting(settingName);
            if (server.Length == 0)
                return null;
            try
            {
                using HttpResponseMessage response = await _client.GetAsync(server.TrimEnd('/') + "/" + request);
                string answer = (await response.Content.ReadAsStringAsync()).Trim();
                // A "stopped" answer is returned even with an error status, so ProcessStopped is
                // still set; any other refused answer becomes null.
                return response.IsSuccessStatusCode || answer == "stopped" ? answer : null;
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException)
            {
                LoggingHelper.Log(settingName + " not reached: " + ex.Message);
                return null;
            }
        }

        static string ReadSetting(string name)
        {
            if (!File.Exists(SettingsFilePath))
                return "";
            // The settings file is reread on each request. The first line whose name before '='
            // matches, ignoring case, wins, and a line that starts with '=' is skipped.
            foreach (string line in File.ReadAllLines(SettingsFilePath))
            {
                int equalsIndex = line.IndexOf('=');
                if (equalsIndex > 0 && line.Substring(0, equalsIndex).Trim().Equals(name, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(equalsIndex + 1).Trim();
            }
            return "";
        }
    }

    // The user's preferences file: one 'Name=Value' a line, kept in the user's application data folder.
    public static class Preferences
    {
        public static string Folder { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CSharpToCPlusConsole");

        public static string FilePath => Path.Combine(Folder, "preferences.txt");

        internal static string FileText = "";

        /// <summary>
        /// Names match ignoring case, so "LatestVersion" and "latestversion" are the same entry.
        /// </summary>
        static readonly Dictionary<string, string> _values = new(StringComparer.OrdinalIgnoreCase);

        static string _loadError = "";

        public static void Load(out string error)
        {
            error = _loadError = "";
            _values.Clear();
            // Splitting on '\n' alone is enough, because the Trim below removes the '\r' of
            // Windows line ends.
            string[] lines = FileText.Split('\n');
            for (int i = 0; i < lines.Length; ++i)
            {
                string line = lines[i].Trim();
                if (line.Length == 0)
                    continue;
                int equalsIndex = line.IndexOf('=');
                // A line with no '=', or one starting with it, invalidates the whole file: all
                // values are dropped and the error is remembered, so Set stops writing the file.
                if (equalsIndex < 1)
                {
                    error = _loadError = "line " + (i + 1) + " of " + FilePath + " is not 'Name=Value'";
                    _values.Clear();
                    return;
                }
                // A later duplicate overwrites an earlier one, and the value keeps any further '='
                // signs, e.g. "A=b=c" stores "b=c" under A.
                _values[line.Substring(0, equalsIndex).Trim()] = line.Substring(equalsIndex + 1).Trim();
            }
            // Restores the version already downloaded, so CheckForNewVersion does not offer it
            // again; on the error path above this is skipped.
            LicensingCommon.LatestVersionFromUpdateServer = Get("DownloadedVersion");
        }

        // a licence that the licence server granted until a date has expired once that date is past
        public static bool IsExpired => DateTime.TryParse(Get("LicenseExpiry"), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime expiry) && expiry.Date < DateTime.Today;

        public static string Get(string name)
        {
            // A missing name gives an empty string, never null.
            return _values.TryGetValue(name, out string value) ? value : "";
        }

        // records a value; a corrupt file is left as it is, for the user to see
        public static void Set(string name, string value)
        {
            _values[name] = value;
            if (_loadError.Length > 0)
                return;
            Directory.CreateDirectory(Folder);
            // The whole file is rewritten from the in-memory values, one Name=Value a line, so
            // blank lines of the old file are not kept.
            File.WriteAllLines(FilePath, _values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public sealed class UpdateManager
    {
        public enum UpdateFrequency
        {
            Never,
            Daily,
            Weekly,
            Monthly
        }

        /// <summary>
        /// Daily until SetUpdateFrequency changes it; this is separate from
        /// GeneralOptions.UpdateFrequency, which LoadLatestVersionAsync reads.
        /// </summary>
        UpdateFrequency _frequency = UpdateFrequency.Daily;

        public bool UpdateAvailable { get; private set; }

        public void SetUpdateFrequency(UpdateFrequency frequency)
        {
            _frequency = frequency;
        }

        // An update is offered when the update server knows a newer version that was not downloaded yet.
        public void CheckForNewVersion()
        {
            // Example: if LatestVersion and the downloaded version are the same text, the result
            // is false; an empty LatestVersion (no newer version, or frequency Never) also gives
            // false.
            UpdateAvailable = _frequency != UpdateFrequency.Never && LicensingCommon.LatestVersion.Length > 0 && LicensingCommon.LatestVersion != LicensingCommon.LatestVersionFromUpdateServer;
        }

        public async Task DownloadUpdateAsync()
        {
            string version = LicensingCommon.LatestVersion;
            byte[] download = await LicensingCommon.DownloadAsync(version);
            // A null download (no server setting, an error status or a network failure) changes
            // nothing, so the update is still offered.
            if (download == null)
                return;

            string updatesFolder = Path.Combine(Preferences.Folder, "updates");
            Directory.CreateDirectory(updatesFolder);
            string path = Path.Combine(updatesFolder, "CSharpToCPlusConsole-" + version + ".zip");
            await File.WriteAllBytesAsync(path, download);

            // Recorded both in memory and in the preferences file, so CheckForNewVersion stops
            // offering this version in this run and in later runs.
            LicensingCommon.LatestVersionFromUpdateServer = version;
            Preferences.Set("DownloadedVersion", version);
            GeneralOptions.UpdateMessage = "Version " + version + " of " + AppCore.CurrentProductName + " was downloaded to " + path + ".";
            UpdateAvailable = false;
        }
    }
}
