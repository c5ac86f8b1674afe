using System.Text;
using CSharpToCPlusConsole;

namespace CSharpToCPlusLogic
{
    // One C# file of a folder conversion: its text as each stage leaves it, and where its C++ output goes.
    internal sealed class GeneratedCodeFileData
    {
        string _content;

        public string SnippetCodeFilePath { get; }

        public string GeneratedFilePath { get; }

        // the second output (the out-of-line definitions) goes beside the .h
        public string GeneratedHeaderFilePath => Path.ChangeExtension(GeneratedFilePath, ".cpp");

        public string TargetFolder { get; }

        public Encoding Encoding { get; private set; }

        public string HeaderContent { get; private set; } = "";

        // the name of the project (.csproj) that holds the file, if any
        public string ProjectNamespace { get; }

        public GeneratedCodeFileData(string snippetCodeFilePath, string generatedFilePath, string targetFolder)
        {
            SnippetCodeFilePath = snippetCodeFilePath;
            GeneratedFilePath = generatedFilePath;
            TargetFolder = targetFolder;
            ProjectNamespace = "";

            for (string folder = Path.GetDirectoryName(Path.GetFullPath(snippetCodeFilePath)); folder != null; folder = Path.GetDirectoryName(folder))
            {
                string[] projectFiles = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.csproj") : [];
                if (projectFiles.Length > 0)
                {
                    ProjectNamespace = new CodeProjectInfo(folder, false)._folderName;
                    break;
                }
            }
        }

        // the file's text: read from the source file until a stage sets it
        public string Content
        {
            get
            {
                if (_content == null)
                {
                    using StreamReader reader = new(SnippetCodeFilePath, Encoding.UTF8, true);
                    _content = reader.ReadToEnd();
                    Encoding ??= reader.CurrentEncoding;
                }
                return _content;
            }
        }

        public void SetContent(string content, string headerContent)
        {
            _content = content;
            HeaderContent = headerContent ?? "";
        }

        public void SetEncoding(Encoding encoding)
        {
            Encoding = encoding;
        }

        public void Release()
        {
            _content = "";
            HeaderContent = "";
        }
    }

    // One converted output file of a folder conversion.
    internal sealed class ConvertedCodeFileData
    {
        public string Code { get; }

        public string TargetFolder { get; }

        public string FilePath { get; }

        public ConvertedCodeFileData(string code, string targetFolder, string filePath)
        {
            Code = code;
            TargetFolder = targetFolder;
            FilePath = filePath;
        }
    }

    internal static class Constants
    {
        public const string SourceFileExtension = ".cs";

        // a constant pattern: true, false, null, or a (qualified) name such as an enum member or a const field
        public static bool IsConstant(string expression)
        {
            expression = expression.Trim();
            if (expression == "true" || expression == "false" || expression == "null")
                return true;

            string[] parts = expression.Split('.');
            if (parts.Length < 2)
                return false;
            foreach (string part in parts)
            {
                if (part.Length == 0 || !(char.IsLetter(part[0]) || part[0] == '_') || !part.All(c => char.IsLetterOrDigit(c) || c == '_'))
                    return false;
            }
            return true;
        }
    }
}
