/*
 * Holds the converter's user-facing texts (command-line usage, pass names, licence and preferences
 * messages) and small shared helpers: a timestamped log writer, a line splitter and the mapping of
 * a source path to its target path.
 */
namespace CSharpToCPlusLogic
{
    public static class ProductText
    {
        public static string CmdArgsDescriptions =>
            "Command line arguments: source target [options file]\n\n" +
            "  source          a C# file (.cs) or a folder of C# files to convert\n" +
            "  target          the folder that receives the C++ files (.h, and .cpp when header files are separate)\n" +
            "  options file    optional, last: an options file (.opt), one 'Name=Value' a line\n\n" +
            "Examples:\n" +
            "  CSharpToCPlusConsole Program.cs converted\n" +
            "  CSharpToCPlusConsole MyProject converted settings.opt";

        static readonly string[] PassNames = ["Cleaning up the code", "Gathering declarations", "Gathering base classes", "Gathering members", "Gathering base class members", "Converting", "Finishing"];

        /// <summary>
        /// passNumber is 1-based: 6 gives "Pass 6 of 7: Converting", while 0 or 8 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static string GetPassDescription(int passNumber)
        {
            return "Pass " + passNumber + " of " + PassNames.Length + ": " + PassNames[passNumber - 1];
        }
    }

    public static class Messages
    {
        public static string CorruptFileExceptionLabel() => "The preferences file is corrupt";

        public static string ContactSupportMessage() => "Delete it or contact support";

        public static string ProcessStoppedMessage() => "The licence server has stopped this copy of " + AppCore.CurrentProductName + ".";

        public static string ExpiredMessage() => "Your licence of " + AppCore.CurrentProductName + " has expired.";
    }

    public static class LoggingHelper
    {
        public static void Log(string message)
        {
            // The preferences folder is created before appending; each entry is one line prefixed
            // by the sortable "s" timestamp.
            Directory.CreateDirectory(Preferences.Folder);
            File.AppendAllText(OptionsFile.LogFilePath, DateTime.Now.ToString("s") + " " + message + Environment.NewLine);
        }
    }

    public static class GeneralConversionLogic
    {
        public static List<string> SplitIntoLines(string text, char separator, bool removeEmptyLines)
        {
            List<string> lines = [];
            foreach (string line in text.Split(separator))
            {
                // Trimming '\r' lets text with "\r\n" ends be split on '\n'; with
                // removeEmptyLines, whitespace-only lines go but kept lines keep their leading
                // spaces, so "a\r\n\r\n b" gives "a" and " b".
                string trimmed = line.TrimEnd('\r');
                if (!removeEmptyLines || trimmed.Trim().Length > 0)
                    lines.Add(trimmed);
            }
            return lines;
        }

        // the target path of a source file: the same path below the target folder as below the source folder
        public static string GetGeneratedFilePath(string sourceFile, string sourceFolder, string targetFolder, bool useHeaderExtension, bool createFolder)
        {
            // For source src/A/B.cs, folder src and target out this gives out/A/B.cs, then
            // out/A/B.h when useHeaderExtension is set.
            string generatedFilePath = Path.Combine(targetFolder, Path.GetRelativePath(sourceFolder, sourceFile));
            if (useHeaderExtension)
                generatedFilePath = Path.ChangeExtension(generatedFilePath, ".h");
            if (createFolder)
                Directory.CreateDirectory(Path.GetDirectoryName(generatedFilePath));
            return generatedFilePath;
        }
    }
}
