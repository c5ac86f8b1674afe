/*
 * Starts the console application and runs its interactive prompt. InitializeConsoleApp initializes
 * the core in console mode, loads preferences, licenses and the latest version, validates the
 * stored preferences, sets option defaults and may import an options file named on the command
 * line; it returns false when startup fails. ConsoleLoop then reads commands until input ends or
 * the user types exit. It answers help and version itself and passes every other line, split by
 * SplitArguments, to Program.PerformCommandLineConversion.
 */
using CSharpToCPlusLogic;

namespace CSharpToCPlusConsole
{
    static class ConsoleCommon
    {
        /// <summary>
        /// Set as soon as an .opt file on the command line is accepted for import, and it stays
        /// true even if the import then fails.
        /// </summary>
        public static bool _importedOptions { get; private set; }

        public static void SetPass(string s)
        {
            Console.WriteLine(s + "...");
        }

        public static async Task<bool> InitializeConsoleApp(string[] args)
        {
            LoggingHelper.Log("+ InitializeConsoleApp");

            AppCore.Initialize(AppMode.Console);

            await LicensingCommon.LoadPreferencesAsync();

            await LicensingCommon.LoadLicensesAsync();

            await LicensingCommon.LoadLatestVersionAsync();

            string error;
            // A non-empty error means the stored preferences could not be loaded, so startup is
            // abandoned with a support message.
            Preferences.Load(out error);
            if (error.Length > 0)
            {
                Console.WriteLine(Messages.CorruptFileExceptionLabel() + " (" + error + "). " + Messages.ContactSupportMessage() + ".");
                return false;
            }

            if (ConversionState.ProcessStopped)
            {
                Console.WriteLine(Messages.ProcessStoppedMessage());
                return false;
            }

            // Registering the code-pages provider makes legacy code-page encodings available
            // through System.Text.Encoding on .NET.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

            GeneralOptions.SetOptionsDefaults();
            OptionsFile.ClearLogFile();

            ((ConsolePlatform)AppServices.Platform).UpdateManager.SetUpdateFrequency((UpdateManager.UpdateFrequency)GeneralOptions.UpdateFrequency);

            // import cmd line options file -- no options dialog box is displayed since we are in cmd line mode
            if (args.Length > 1)
            {
                // Only the last argument is checked, and only when there are at least two
                // arguments. A .dat file is rejected, an .opt file is imported, and any other
                // ending is ignored.
                if (StringExtensions.EndsWith(args[args.Length - 1].ToLower(), ".dat"))
                {
                    Console.WriteLine("Command line conversion now only accepts the options file ('.opt' extension). You can generate this from the UI version of the converter via the File menu.");
                    return false;
                }
                else if (StringExtensions.EndsWith(args[args.Length - 1].ToLower(), ".opt"))
                {
                    _importedOptions = true;
                    string file = Path.GetFullPath(args[args.Length - 1].Trim());
                    if (!OptionsFile.Import(file))
                    {
                        Console.WriteLine("The file " + file + " was not found.");
                        return false;
                    }
                }
            }

            LoggingHelper.Log("- InitializeConsoleApp");

            return true;
        }

        public static async Task ConsoleLoop()
        {
            while (true)
            {
                Console.Write("> ");
                string input = Console.ReadLine();
                // A null line means standard input has ended, which ends the loop just as exit
                // does.
                if (input == null) break;

                // Help and version match only exact lowercase text, whereas exit is compared
                // case-insensitively.
                if (input == "h" || input == "help")
                {
                    Console.WriteLine("Available commands:");
                    Console.WriteLine("  version or v      Display version information");
                    Console.WriteLine("  exit or Ctrl-C    Close the application");
                    Console.WriteLine("  [args]            Perform a new conversion with the specified arguments - examples below");
                    Console.WriteLine();
                    // Display CmdArgsDescriptions line by line
                    string formattedArgsDesc = ProductText.CmdArgsDescriptions.Replace("\n\n", "\n");
                    var lines = GeneralConversionLogic.SplitIntoLines(formattedArgsDesc, '\n', false);
                    foreach (var line in lines)
                    {
                        Console.WriteLine(line);
                    }
                    continue;
                }
                else if (input == "v" || input == "version")
                {
                    // Display Version information
                    string version = LicensingCommon.LatestVersion;
                    string currentVersion = AppCore.Version;

                    // The latest version is shown next to the current one only when it is known,
                    // differs from the running version and differs from
                    // LicensingCommon.LatestVersionFromUpdateServer.
                    if (version.Length > 0 && version != currentVersion && version != LicensingCommon.LatestVersionFromUpdateServer)
                        Console.WriteLine(currentVersion + " (latest version: " + version + ")");
                    else
                        Console.WriteLine(AppCore.Version);
                    continue;
                }
                else if (input.ToLower() == "exit")
                {
                    break; // Exit the while loop
                }

                // Parse input into args and call PerformCommandLineConversion
                string[] args = SplitArguments(input);
                // Every other line, including an empty one, is treated as a new set of conversion
                // arguments, and the loop continues once that conversion finishes.
                await Program.PerformCommandLineConversion(args);
            }
        }

         /// <summary>
         /// Splits on whitespace outside double quotes and drops the quote characters themselves.
         /// For example, a "b c" d yields a, b c and d, and a pair of empty quotes adds no
         /// argument. There is no escaping, so every quote toggles quoting.
         /// </summary>
         static string[] SplitArguments(string input)
         {
             var args = new List<string>();
             var sb = new System.Text.StringBuilder();
             bool inQuotes = false;

             foreach (char c in input)
             {
                 if (c == '"')
                 {
                     inQuotes = !inQuotes;
                 }
                 else if (char.IsWhiteSpace(c) && !inQuotes)
                 {
                     if (sb.Length > 0)
                     {
                         args.Add(sb.ToString());
                         sb.Clear();
                     }
                 }
                 else
                 {
                     sb.Append(c);
                 }
             }

             if (sb.Length > 0)
                 args.Add(sb.ToString());

             return args.ToArray();
         }
    }
}
