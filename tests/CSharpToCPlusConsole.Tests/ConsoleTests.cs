/*
 * Drives the console program through ProgramRun, feeding typed commands on standard input and
 * passing command-line arguments, then checks the printed output, the exit code and the files left
 * behind. The tests cover the help and version commands, end of input, argument and options-file
 * errors, and the update check. That check runs either against a local update server on a free
 * port or with no server at all, and it reads and writes the preferences file under the run
 * folder.
 */
using CSharpToCPlusLogic;

namespace CSharpToCPlusConsole.Tests
{
    public class ConsoleTests
    {
        [Fact]
        public void TypedCommandsShowHelpAndVersionAndExit()
        {
            using ProgramRun run = new();
            // Input is read line by line and the help after exit is never reached, so "Available
            // commands:" appears once and the split gives 2 parts.
            var (exitCode, output) = run.Run("help\nversion\nexit\nhelp\n");

            Assert.Equal(0, exitCode);
            Assert.Contains("version or v", output);
            Assert.Contains("  source          a C# file (.cs) or a folder of C# files to convert", output);
            Assert.Contains(AppCore.Version, output);
            Assert.Equal(2, output.Split("Available commands:").Length);
        }

        [Fact]
        public void EndOfInputEndsTheProgram()
        {
            using ProgramRun run = new();
            // Input ends after v with no exit command, and the program still stops with exit code
            // 0.
            var (exitCode, output) = run.Run("v\n");

            Assert.Equal(0, exitCode);
            Assert.Contains(AppCore.Version, output);
        }

        [Fact]
        public void MissingSourceOrTargetPrintsTheReasonAndTheUsage()
        {
            using ProgramRun run = new();
            string source = run.Write("A.cs", "class A { }");

            var (_, noSource) = run.Run("", Path.Combine(run.Folder, "NoSuch.cs"), Path.Combine(run.Folder, "out"));
            // With only one argument the target is what is lacking, and neither run creates the
            // out folder.
            var (_, noTarget) = run.Run("", source);

            Assert.Contains("is neither a C# file nor a folder", noSource);
            Assert.Contains("Command line arguments: source target [options file]", noSource);
            Assert.Contains("No target folder was given.", noTarget);
            Assert.False(Directory.Exists(Path.Combine(run.Folder, "out")));
        }

        [Fact]
        public void OptionsFileSetsEngineOptionsAndBadOnesAreRefused()
        {
            using ProgramRun run = new();
            string options = run.Write("settings.opt", "# header files apart\nSeparateHeaderFiles=true\nCharType=StdString\n");
            string noSuch = Path.Combine(run.Folder, "NoSuch.cs");

            // The source does not exist, yet the call returns 0. What is checked is that the .opt
            // file's settings reached ConversionOptions and Options.Current.
            var (exitCode, _) = run.Run("", noSuch, run.Folder, options);
            Assert.Equal(0, exitCode);
            Assert.True(ConversionOptions.SeparateHeaderFiles);
            Assert.Equal(CharType.StdString, Options.Current.CharType);

            var (missingExit, missing) = run.Run("", noSuch, run.Folder, Path.Combine(run.Folder, "missing.opt"));
            Assert.Equal(1, missingExit);
            Assert.Contains("missing.opt was not found.", missing);

            // A file with any other extension is refused with exit code 1 even though it exists.
            var (datExit, dat) = run.Run("", noSuch, run.Folder, run.Write("old.dat", ""));
            Assert.Equal(1, datExit);
            Assert.Contains("only accepts the options file ('.opt' extension)", dat);
        }

        [Fact]
        public void StandInServerRefusesTheLicenceAndOffersANewerVersion()
        {
            int port = ProgramRun.FreePort();
            // The server answers that 99.0.0 is the latest version. The run still reports a
            // limited edition and prints that version next to its own.
            using var server = UpdateServer.StandInServer.Start(port, "99.0.0");
            using ProgramRun run = new("http://127.0.0.1:" + port + "/");

            var (exitCode, output) = run.Run("version\n");

            Assert.Equal(0, exitCode);
            Assert.True(ConversionState.IsLimitedEdition);
            Assert.Contains(AppCore.Version + " (latest version: 99.0.0)", output);
        }

        [Fact]
        public void UpdateServerIsAskedAtMostOncePerPeriodAndItsUpdateIsDownloaded()
        {
            int port = ProgramRun.FreePort();
            using var server = UpdateServer.StandInServer.Start(port, "99.0.0");
            using ProgramRun run = new("http://127.0.0.1:" + port + "/");
            // With a check stamped now and 98.0.0 stored, the version command prints the stored
            // 98.0.0 rather than the server's 99.0.0.
            run.Write("preferences/preferences.txt", "LastUpdateCheck=" + DateTime.UtcNow.ToString("o") + "\nLatestVersion=98.0.0\n");

            var (_, remembered) = run.Run("version\n");
            Assert.Contains("(latest version: 98.0.0)", remembered);

            // Once the preferences are emptied, a conversion asks the server and downloads 99.0.0
            // as a zip under preferences/updates.
            run.Write("preferences/preferences.txt", "");
            string source = run.Write("A.cs", "class A { }");
            var (_, converted) = run.Run("", source, Path.Combine(run.Folder, "out"));
            Assert.Contains("Version 99.0.0 of C# to C++ Converter was downloaded to", converted);
            Assert.True(File.Exists(Path.Combine(run.Folder, "preferences", "updates", "CSharpToCPlusConsole-99.0.0.zip")));
        }

        [Fact]
        public void StartsWithNoServerAsTheLimitedEdition()
        {
            using ProgramRun run = new();
            var (exitCode, output) = run.Run("version\n");

            Assert.Equal(0, exitCode);
            Assert.True(ConversionState.IsLimitedEdition);
            Assert.DoesNotContain("latest version", output);
        }

        [Fact]
        public void CorruptPreferencesStopTheStart()
        {
            using ProgramRun run = new();
            // A line with no '=' makes the preferences file corrupt, and the program ends with
            // exit code 1.
            run.Write("preferences/preferences.txt", "LastUpdateCheck\n");

            var (exitCode, output) = run.Run("version\n");

            Assert.Equal(1, exitCode);
            Assert.Contains("The preferences file is corrupt (line 1", output);
        }
    }
}
