/*
 * Runs the converter from the console: Main initializes through ConsoleCommon and then either
 * converts once from the command-line arguments or, with none, hands control to the interactive
 * loop. PerformCommandLineConversion checks the arguments in order (an optional trailing options
 * file, the source, the target folder) and stops with a usage message at the first failure. A
 * single .cs file goes through the snippet conversion and is saved beside a .h name in the target.
 * A folder goes through FilesConversionLogic, and each converted code and header file is written
 * as UTF-8.
 */
using CSharpToCPlusLogic;

namespace CSharpToCPlusConsole
{
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            // The exit code is 1 only when initialization fails; conversion problems are reported
            // as messages and still end with 0.
            if (!await ConsoleCommon.InitializeConsoleApp(args))
                return 1;

            if (args.Length > 0)
                await PerformCommandLineConversion(args);
            else
                await ConsoleCommon.ConsoleLoop();
            return 0;
        }

        // Converts the source (a .cs file or a folder) into the target folder: 'source target [options.opt]'.
        public static async Task PerformCommandLineConversion(string[] args)
        {
            int count = args.Length;
            // Only the last argument can be the options file; the pre-decrement hides it from the
            // checks below, so 'a.cs out x.opt' leaves count at 2 and an options file alone leaves
            // 0.
            if (count > 0 && args[count - 1].EndsWith(".opt", StringComparison.OrdinalIgnoreCase))
            {
                string optionsFile = Path.GetFullPath(args[--count].Trim());
                if (!OptionsFile.Import(optionsFile))
                {
                    ShowUsage("The file " + optionsFile + " was not found.");
                    return;
                }
            }

            if (count == 0)
            {
                ShowUsage("No source was given.");
                return;
            }
            string source = Path.GetFullPath(args[0]);
            // A file counts as a source only with a .cs extension, so an existing notes.txt fails
            // both tests and gets the usage text.
            bool isFile = File.Exists(source) && source.EndsWith(".cs", StringComparison.OrdinalIgnoreCase);
            if (!isFile && !Directory.Exists(source))
            {
                ShowUsage("The source " + source + " is neither a C# file nor a folder.");
                return;
            }
            if (count < 2)
            {
                ShowUsage("No target folder was given.");
                return;
            }
            string target = Path.GetFullPath(args[1]);
            // CreateDirectory does nothing when the target folder already exists.
            Directory.CreateDirectory(target);

            if (isFile)
                await ConvertFileAsync(source, target);
            else
                await ConvertFolderAsync(source, target);
        }

        static async Task ConvertFileAsync(string source, string target)
        {
            ConversionState.CurrentCodeFilePath = source;
            var result = await ConsoleSnippetConversion.ConvertSnippetAsync(File.ReadAllText(source), Path.GetFileName(source));
            if (string.IsNullOrWhiteSpace(result.Code))
            {
                // nothing converted: say why when the conversion gave a message instead of code (an expired licence)
                if (result.ConvertedCode.Length > 0)
                    Console.WriteLine(result.ConvertedCode);
                return;
            }

            // For source Program.cs and target out, baseName is out/Program, giving the names
            // out/Program.h and out/Program.cpp.
            string name = Path.GetFileNameWithoutExtension(source);
            string baseName = Path.Combine(target, name);
            // the .cpp of a snippet includes "snippet.h": saved beside its .h, it includes that
            string headerCode = result.HeaderCode.Replace("#include \"snippet.h\"", "#include \"" + name + ".h\"");
            // The last argument is true only when separate header files are on and the header code
            // isn't blank; the message names only the .h.
            ConsoleSnippetConversion.SaveConversionResults(baseName + ".h", baseName + ".cpp", result.Code, headerCode, ConversionOptions.SeparateHeaderFiles && headerCode.Trim().Length > 0);
            Console.WriteLine("Converted " + source + " to " + baseName + ".h");
        }

        static async Task ConvertFolderAsync(string source, string target)
        {
            List<string> files = [];
            List<string> subFolders = [];
            foreach (string file in Directory.GetFiles(source, "*" + Constants.SourceFileExtension, SearchOption.AllDirectories).Order())
            {
                string subFolder = Path.GetRelativePath(source, Path.GetDirectoryName(file));
                // Files under a bin or obj folder at any depth below the source are skipped, such
                // as Lib/obj/Debug; the match is case-sensitive.
                if (subFolder.Split(Path.DirectorySeparatorChar).Any(folder => folder == "bin" || folder == "obj"))
                    continue;
                files.Add(file);
                // Files directly in the source folder get an empty subfolder rather than ".";
                // files and subFolders are added together, so they stay index-aligned.
                subFolders.Add(subFolder == "." ? "" : subFolder);
            }
            // each file's project (the nearest .csproj above it) is found by GeneratedCodeFileData as a CodeProjectInfo
            FilesConversionLogic logic = new(files, source, target, subFolders, false);
            logic.SetProgress(new PassProgress());
            await logic.Convert();

            int count = 0;
            // Code files are written first, then header files, each with line ends normalized by
            // WriteFile and a BOM only when UseBOM is set.
            foreach (ConvertedCodeFileData converted in logic.ConvertedCodeFilesData.Concat(logic.ConvertedHeaderFilesData))
            {
                FileHelper.WriteFile(converted.FilePath, converted.Code, new System.Text.UTF8Encoding(EncodingSettings.UseBOM));
                ++count;
            }
            Console.WriteLine(count > 0 ? count + " files converted to " + target + " (" + logic.LinesOfCodeCount + " lines of code)." : "There are no conversion results to save at this time.");
        }

        static void ShowUsage(string reason)
        {
            Console.WriteLine(reason);
            Console.WriteLine(ProductText.CmdArgsDescriptions.Replace("\n\n", "\n"));
        }

        sealed class PassProgress : IProgress<string>
        {
            public void Report(string value) => ConsoleCommon.SetPass(value);
        }
    }
}
