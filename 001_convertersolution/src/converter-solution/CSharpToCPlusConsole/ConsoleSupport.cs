using System.Text;
using System.Text.RegularExpressions;

namespace CSharpToCPlusConsole
{
    internal static class ConsoleMessages
    {
        public static string ResultsReady => "The conversion results are ready.";
    }

    internal static class SaveLocations
    {
        // the folder that results were last saved to
        public static string LastFolder { get; set; } = "";
    }

    internal static class EncodingSettings
    {
        // whether written files start with a byte order mark
        public static bool UseBOM { get; set; }
    }

    internal static class FileHelper
    {
        // writes the text with Windows line ends (the helper class texts use bare '\r'), creating the folder if needed
        public static void WriteFile(string filePath, string text, Encoding encoding)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(filePath));
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);

            File.WriteAllText(filePath, Regex.Replace(text, "\r\n|\r|\n", "\r\n"), encoding);
        }
    }
}
