/*
 * Gives each test its own temporary folder, points the program's static preferences folder and
 * licensing settings path into it, and writes a settings file that aims the license and update
 * servers at one address. Tests write sources into the folder, call Run, and read the written
 * output back. Run swaps the process-wide Console input and output for strings while Program.Main
 * runs, then restores them. Because that state and the static paths are shared by the whole
 * process, the assembly attribute turns off parallel test runs. ConvertFile wraps the whole
 * sequence for one file, and Gather runs the cleaning and gathering passes without the console.
 */
using System.Net;
using System.Net.Sockets;
using CSharpToCPlusConsole;
using CSharpToCPlusLogic;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CSharpToCPlusConsole.Tests
{
    // Runs the program as a user does: arguments, typed input and the console output, in a folder of its own.
    internal sealed class ProgramRun : IDisposable
    {
        /// <summary>
        /// Created when the instance is constructed, under the system temp folder, with a name that
        /// starts with "cs2cpp-" followed by a random part.
        /// </summary>
        public string Folder { get; } = Directory.CreateTempSubdirectory("cs2cpp-").FullName;

        public ProgramRun(string server = null)
        {
            // Both paths are static, so the most recently constructed run decides them for the
            // whole process.
            Preferences.Folder = Path.Combine(Folder, "preferences");
            LicensingCommon.SettingsFilePath = Path.Combine(Folder, "CSharpToCPlusConsole.settings");
            string address = server ?? "http://127.0.0.1:" + FreePort() + "/";
            File.WriteAllText(LicensingCommon.SettingsFilePath, "LicenseServer=" + address + "\nUpdateServer=" + address + "\n");
        }

        public static int FreePort()
        {
            // Port 0 lets the system choose a free port. The listener is stopped at once, so the
            // port is free again but could be taken by another process before it is used.
            TcpListener listener = new(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public string Write(string relativePath, string text)
        {
            string path = Path.Combine(Folder, relativePath);
            // Creates any missing folders such as "in". For a bare name like "a.opt" this is the
            // run's own folder, which already exists, so the call changes nothing.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        public string Read(string relativePath) => File.ReadAllText(Path.Combine(Folder, relativePath));

        public (int ExitCode, string Output) Run(string typedInput, params string[] args)
        {
            // Saved before the swap so the finally block can put them back even when Main throws.
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            StringWriter output = new();
            try
            {
                Console.SetIn(new StringReader(typedInput));
                Console.SetOut(output);
                // Blocks on the async Main; GetResult rethrows the original exception rather than
                // an AggregateException.
                int exitCode = Program.Main(args).GetAwaiter().GetResult();
                return (exitCode, output.ToString());
            }
            finally
            {
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
            }
        }

        /// <summary>
        /// Recursive delete; it throws if a file in the folder is still open.
        /// </summary>
        public void Dispose() => Directory.Delete(Folder, true);

        // converts one file as a user does ('source target [options file]') and gives the .h it wrote
        public static string ConvertFile(string name, string code, string options = null)
        {
            using ProgramRun run = new();
            string source = run.Write("in/" + name + ".cs", code);
            string target = Path.Combine(run.Folder, "out");
            // The third argument, when given, is the path of an options file written at the folder
            // root.
            var (exitCode, _) = options == null ? run.Run("", source, target) : run.Run("", source, target, run.Write("a.opt", options));
            Assert.Equal(0, exitCode);
            return run.Read("out/" + name + ".h");
        }

        // the clean-up and the four gathering passes, as the single-file front end runs them before the main pass
        public static void Gather(string source)
        {
            ConversionPipeline.BeginConversion(true);
            string code = Cleaner.Clean(source, out _, true, false, "", false);
            bool hasTopLevelStatements = SourceInfoPass.IsStatementSnippet(code);
            // The four passes run in this fixed order over the same cleaned code.
            foreach (FileTypes pass in new[] { FileTypes.Declarations, FileTypes.BaseClasses, FileTypes.Members, FileTypes.UserBaseClassMembers })
                SourceInfoPass.AcquireSourceInfo(code, pass, hasTopLevelStatements, "", "");
        }
    }
}
