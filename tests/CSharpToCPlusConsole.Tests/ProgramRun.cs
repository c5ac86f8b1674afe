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
        public string Folder { get; } = Directory.CreateTempSubdirectory("cs2cpp-").FullName;

        public ProgramRun(string server = null)
        {
            Preferences.Folder = Path.Combine(Folder, "preferences");
            LicensingCommon.SettingsFilePath = Path.Combine(Folder, "CSharpToCPlusConsole.settings");
            string address = server ?? "http://127.0.0.1:" + FreePort() + "/";
            File.WriteAllText(LicensingCommon.SettingsFilePath, "LicenseServer=" + address + "\nUpdateServer=" + address + "\n");
        }

        public static int FreePort()
        {
            TcpListener listener = new(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public string Write(string relativePath, string text)
        {
            string path = Path.Combine(Folder, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        public string Read(string relativePath) => File.ReadAllText(Path.Combine(Folder, relativePath));

        public (int ExitCode, string Output) Run(string typedInput, params string[] args)
        {
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            StringWriter output = new();
            try
            {
                Console.SetIn(new StringReader(typedInput));
                Console.SetOut(output);
                int exitCode = Program.Main(args).GetAwaiter().GetResult();
                return (exitCode, output.ToString());
            }
            finally
            {
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
            }
        }

        public void Dispose() => Directory.Delete(Folder, true);
    }
}
