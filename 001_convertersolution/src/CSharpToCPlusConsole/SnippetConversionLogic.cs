/*
 * Converts one code snippet per call to Convert. The snippet is cleaned, checked for top-level
 * statements, run through four source-information passes, converted by the main pass and finished
 * by the final pass, and then helper-class text is appended. Results go to ConvertedCode and, when
 * separate header files are requested, to ConvertedHeaderCode. If the conversion stops early, both
 * keep their earlier values, which are empty on a new instance.
 */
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

        /// <summary>
        /// Every stage checks AppCore.Stopped and returns at once if it is set. The finally block
        /// clears ConversionState.IsConverting on every exit, including exceptions.
        /// </summary>
        public void Convert()
        {
            char[] charSeparators = ['\n', '\r'];

            ConversionState.IsConverting = true;
            try
            {
                ConversionPipeline.BeginConversion(true);
                string code = Cleaner.Clean(SnippetCode, out _, true, _isFragment, ConversionState.CurrentCodeFilePath ?? "", false);
                if (AppCore.Stopped || code.Length == 0)
                    return;

                bool hasTopLevelStatements = SourceInfoPass.IsStatementSnippet(code);

                // The four kinds of source information are acquired in this fixed order, one pass
                // each, and all of them finish before the main pass runs.
                FileTypes[] passes = [FileTypes.Declarations, FileTypes.BaseClasses, FileTypes.Members, FileTypes.UserBaseClassMembers];
                foreach (FileTypes pass in passes)
                {
                    SourceInfoPass.AcquireSourceInfo(code, pass, hasTopLevelStatements, ConversionState.CurrentCodeFilePath ?? "", _projectNamespace);
                    if (AppCore.Stopped)
                        return;
                }

                MainPass.Execute(code, false, false, hasTopLevelStatements, _separateHeaderFiles,
                    out string convertedCode, out string convertedHeaderCode, ConversionState.CurrentCodeFilePath ?? "", "");
                code = convertedCode;
                if (AppCore.Stopped)
                    return;

                // TrimStart removes only leading line-break characters, while TrimEnd removes all
                // trailing whitespace.
                string cleanedCode = FinalPass.Execute(code, false, "", false).TrimStart(charSeparators).TrimEnd();
                if (AppCore.Stopped)
                    return;

                HelperClassLookup.AppendEnabledText(ref cleanedCode);
                ConvertedCode = cleanedCode;

                // Only this branch sets ConvertedHeaderCode, so without separate header files it
                // keeps its previous value.
                if (_separateHeaderFiles)
                {
                    ConvertedHeaderCode = FinalPass.Execute(convertedHeaderCode, true, "", false).TrimStart(charSeparators).TrimEnd();
                }
            }
            finally
            {
                ConversionState.IsConverting = false;
            }
        }
    }
}
