using CSharpToCPlusLogic;

namespace CSharpToCPlusConsole
{
    internal sealed class SnippetConversionLogic
    {
        readonly bool _isFragment;

        readonly string _projectNamespace;

        readonly string _namespaceBodyIndentation;

        readonly bool _separateHeaderFiles;

        public string SnippetCode { get; private set; } = "";

        public string ConvertedCode { get; private set; } = "";

        public string ConvertedHeaderCode { get; private set; } = "";

        public SnippetConversionLogic(string snippetCode, bool isFragment, string projectNamespace, string namespaceBodyIndentation, bool separateHeaderFiles)
        {
            SnippetCode = snippetCode;
            _isFragment = isFragment;
            _projectNamespace = projectNamespace;
            _namespaceBodyIndentation = namespaceBodyIndentation;
            _separateHeaderFiles = separateHeaderFiles;
        }

        public void Convert()
        {
            char[] charSeparators = ['\n', '\r'];

            ConversionState.IsConverting = true;
            try
            {
                string code = CodeFileConversionLogic.CodeInUsingDirectiveScopes(SnippetCode, out _, true, _isFragment, _projectNamespace, false);
                if (AppCore.Stopped || code.Length == 0)
                    return;

                bool hasTopLevelStatements = PassConverter.HasTopLevelStatements(code);

                ConversionPass[] passes = [ConversionPass.First, ConversionPass.Second, ConversionPass.Third, ConversionPass.Fourth];
                foreach (ConversionPass pass in passes)
                {
                    PassConverter.Process(code, pass, hasTopLevelStatements, _projectNamespace, _namespaceBodyIndentation);
                    if (AppCore.Stopped)
                        return;
                }

                FinalCleanupConverter.Process(code, false, false, hasTopLevelStatements, _separateHeaderFiles,
                    out string convertedCode, out string convertedHeaderCode, _projectNamespace, _namespaceBodyIndentation);
                code = convertedCode;
                if (AppCore.Stopped)
                    return;

                string cleanedCode = CommentCleanupConverter.Process(code, false, _projectNamespace, _isFragment).TrimStart(charSeparators).TrimEnd();
                if (AppCore.Stopped)
                    return;

                ConversionPostProcessor.FixUpSnippetCode(ref cleanedCode);
                ConvertedCode = cleanedCode;

                if (_separateHeaderFiles)
                {
                    ConvertedHeaderCode = CommentCleanupConverter.Process(convertedHeaderCode, true, _projectNamespace, false).TrimStart(charSeparators).TrimEnd();
                }
            }
            finally
            {
                ConversionState.IsConverting = false;
            }
        }
    }
}
