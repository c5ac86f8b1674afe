/*
 * Converts a set of source files to generated output text in memory. The constructor works out
 * each output path. Convert then takes every file through cleaning, partial-type collection (which
 * may move namespaces into new files), four source-information passes, symbol collection, the main
 * pass and the final pass, and each stage finishes for all files before the next begins. Results
 * collect in ConvertedCodeFilesData and ConvertedHeaderFilesData, together with generated helper
 * files, and shared static state such as ConversionState and HelperClassLookup is used throughout.
 * Convert reports through the progress object set by SetProgress, so that call has to come first.
 */
using System.Text;

namespace CSharpToCPlusLogic
{
    internal sealed class FilesConversionLogic
    {
        readonly string _targetFolder;

        readonly bool _separateHeaderFiles;

        IProgress<string> _progress;

        /// <summary>
        /// Sum of the addedLinesCount values that Cleaner.Clean returns in the first pass. Nothing
        /// resets it, so a second call to Convert adds to it.
        /// </summary>
        public int LinesOfCodeCount { get; private set; } = 0;

        /// <summary>
        /// Working list whose contents are replaced pass by pass. During Convert, namespace files
        /// may be added to it and emptied files removed.
        /// </summary>
        readonly List<GeneratedCodeFileData> _generatedCodeFilesData = [];

        public List<ConvertedCodeFileData> ConvertedCodeFilesData { get; } = [];
        public List<ConvertedCodeFileData> ConvertedHeaderFilesData { get; } = [];

        /// <summary>
        /// When the conversion is not for a range, subFolders is read at the same index as
        /// sourceCodeFiles, so it must be at least as long.
        /// </summary>
        public FilesConversionLogic(IReadOnlyList<string> sourceCodeFiles, string sourceFolder, string targetFolder, IReadOnlyList<string> subFolders, bool isForRange)
        {
            _targetFolder = targetFolder;

            _separateHeaderFiles = ConversionOptions.SeparateHeaderFiles;

            for (int i = 0; i < sourceCodeFiles.Count; ++i)
            {
                string generatedFilePath;
                if (isForRange)
                {
                    // For a range, the path comes from GetGeneratedFilePath, and its last
                    // SourceFileExtension-length characters are then replaced with the header
                    // extension.
                    generatedFilePath = GeneralConversionLogic.GetGeneratedFilePath(sourceCodeFiles[i], sourceFolder, targetFolder, false, true);
                    if (ConversionOptions.UsingCPlusPlusPlusFileExtension)
                    {
                        generatedFilePath = generatedFilePath.Substring(0, generatedFilePath.Length - Constants.SourceFileExtension.Length) + Options.Current.CPlusPlusPlusHeaderFileExtension;
                    }
                    else
                    {
                        generatedFilePath = generatedFilePath.Substring(0, generatedFilePath.Length - Constants.SourceFileExtension.Length) + ".h";
                    }
                }
                else
                {
                    string file = Path.GetFileName(sourceCodeFiles[i]);

                    // The file name is assumed to end in the source extension. That many
                    // characters are cut off and the custom header extension or .h is appended, so
                    // Widget plus the source extension becomes Widget.h.
                    if (subFolders[i] == null || subFolders[i].Length == 0)
                    {
                        string filename;
                        if (ConversionOptions.UsingCPlusPlusPlusFileExtension)
                        {
                            filename = file.Substring(0, file.Length - Constants.SourceFileExtension.Length) + Options.Current.CPlusPlusPlusHeaderFileExtension;
                        }
                        else
                        {
                            filename = file.Substring(0, file.Length - Constants.SourceFileExtension.Length) + ".h";
                        }
                        generatedFilePath = targetFolder + Path.DirectorySeparatorChar + filename;
                    }
                    else
                    {
                        string subfolderPath = targetFolder + Path.DirectorySeparatorChar + subFolders[i];
                        // A missing subfolder is created here, in the constructor, before any
                        // conversion has run.
                        if (!Directory.Exists(subfolderPath))
                            Directory.CreateDirectory(subfolderPath);

                        string filename;
                        if (ConversionOptions.UsingCPlusPlusPlusFileExtension)
                        {
                            filename = file.Substring(0, file.Length - Constants.SourceFileExtension.Length) + Options.Current.CPlusPlusPlusHeaderFileExtension;
                        }
                        else
                        {
                            filename = file.Substring(0, file.Length - Constants.SourceFileExtension.Length) + ".h";
                        }
                        generatedFilePath = subfolderPath + Path.DirectorySeparatorChar + filename;
                    }
                }

                _generatedCodeFilesData.Add(new(sourceCodeFiles[i], generatedFilePath, targetFolder));
            }
        }

        public void SetProgress(IProgress<string> progress)
        {
            _progress = progress;
        }

        // Converts all files in several passes, reporting progress before each of them.
        public async Task Convert()
        {
            // Progress is reported seven times, numbered 1 to 7: before cleaning, before each of
            // the four source-information passes, before the main pass and before the final pass.
            // Every loop returns early when AppCore.Stopped is set, and the finally block then
            // resets the conversion state and releases the remaining files.
            ConversionState.IsConverting = true;
            try
            {
                ConversionPipeline.BeginConversion(false);
                int passNumber = 0;
                _progress.Report(ProductText.GetPassDescription(++passNumber));

                // first pass
                foreach (GeneratedCodeFileData codeFile in _generatedCodeFilesData)
                {
                    if (AppCore.Stopped)
                        return;

                    ConversionState.CurrentCodeFilePath = codeFile.SnippetCodeFilePath;

                    // Cleaning replaces each file's content in place, so every later pass reads
                    // the cleaned text.
                    string wholeFileCode = Cleaner.Clean(codeFile.Content, out int addedLinesCount, false, false, ConversionState.CurrentCodeFilePath, false);
                    LinesOfCodeCount += addedLinesCount;
                    codeFile.SetContent(wholeFileCode, "");
                }

                // second pass: namespaces that need their own files are collected by name
                Dictionary<string, TypeDeclarationInfo> namespacesCode = [];
                // namespacesCode is one dictionary shared by all files, so pieces from different
                // files that share a namespace name collect under one key.
                bool hasMovedNamespaces = false;
                List<GeneratedCodeFileData> codeFilesToRemove = [];
                bool codeFileHasMovedNamespaces = false;
                bool codeFileIsToBeRemoved = false;

                foreach (GeneratedCodeFileData codeFile in _generatedCodeFilesData)
                {
                    string code = codeFile.Content;
                    PartialTypeCollector.CollectPartialTypes(ref code, Path.GetDirectoryName(codeFile.GeneratedFilePath), codeFile.Encoding, namespacesCode,
                        out codeFileHasMovedNamespaces, out codeFileIsToBeRemoved);

                    if (AppCore.Stopped)
                        return;

                    codeFile.SetContent(code, "");

                    if (codeFileHasMovedNamespaces)
                        hasMovedNamespaces = true;

                    if (codeFileIsToBeRemoved)
                        codeFilesToRemove.Add(codeFile);
                }

                // Files flagged for removal are released and dropped, and namespace files are
                // built, only when at least one file moved a namespace.
                if (hasMovedNamespaces)
                {
                    foreach (GeneratedCodeFileData codeFile in codeFilesToRemove)
                    {
                        codeFile.Release();
                        _generatedCodeFilesData.Remove(codeFile);
                    }

                    string subFolder = null;
                    Encoding encoding = null;
                    foreach (string namespaceName in namespacesCode.Keys)
                    {
                        // Build also returns the subfolder and encoding for the new file. An empty
                        // subfolder leaves the file name alone as the path.
                        string namespaceCode = namespacesCode[namespaceName].Build(namespaceName, out subFolder, out encoding);

                        string extension = ConversionOptions.UsingCPlusPlusPlusFileExtension ? Options.Current.CPlusPlusPlusHeaderFileExtension : ".h";
                        string filename = namespaceName + extension;
                        string filePath = subFolder.Length > 0 ? subFolder + Path.DirectorySeparatorChar + filename : filename;

                        // avoid clashing with a file that is already generated
                        int duplicateCount = 0;
                        // On a clash, names are numbered from 2: if Ns.h is taken, the next try is
                        // Ns - 2.h, then Ns - 3.h. Each new namespace file joins the list, so
                        // later namespaces are checked against it too.
                        while (IsGeneratedFilePath(filePath))
                        {
                            ++duplicateCount;
                            filename = namespaceName + " - " + (duplicateCount + 1) + extension;
                            filePath = subFolder.Length > 0 ? subFolder + Path.DirectorySeparatorChar + filename : filename;
                        }

                        // The namespace file's path serves as both its source path and its
                        // generated path.
                        GeneratedCodeFileData namespaceCodeFile = new(filePath, filePath, _targetFolder);
                        namespaceCodeFile.SetEncoding(encoding);
                        namespaceCodeFile.SetContent(namespaceCode, "");
                        _generatedCodeFilesData.Add(namespaceCodeFile);
                    }
                }

                namespacesCode.Clear();

                // conversion passes
                FileTypes[] passes = [FileTypes.Declarations, FileTypes.BaseClasses, FileTypes.Members, FileTypes.UserBaseClassMembers];
                // The loops run pass by pass rather than file by file, so each kind of information
                // is gathered from every file before the next kind starts.
                foreach (FileTypes pass in passes)
                {
                    _progress.Report(ProductText.GetPassDescription(++passNumber));

                    foreach (GeneratedCodeFileData codeFile in _generatedCodeFilesData)
                    {
                        if (AppCore.Stopped)
                            return;

                        ConversionState.CurrentCodeFilePath = codeFile.SnippetCodeFilePath;
                        SourceInfoPass.AcquireSourceInfo(codeFile.Content, pass, false, ConversionState.CurrentCodeFilePath, codeFile.ProjectNamespace);
                    }
                }

                HelperClassLookup.Clear();

                foreach (GeneratedCodeFileData codeFile in _generatedCodeFilesData)
                    SymbolCollector.Collect(StringUtilities.SplitLines(codeFile.Content), Path.GetRelativePath(_targetFolder, codeFile.GeneratedFilePath).Replace('\\', '/'));

                _progress.Report(ProductText.GetPassDescription(++passNumber));

                foreach (GeneratedCodeFileData codeFile in _generatedCodeFilesData)
                {
                    if (AppCore.Stopped)
                        return;

                    ConversionState.CurrentCodeFilePath = codeFile.SnippetCodeFilePath;

                    // Awaiting a short delay gives up control between files during the otherwise
                    // synchronous main pass.
                    await Task.Delay(5);

                    MainPass.Execute(codeFile.Content, false, false, false, _separateHeaderFiles,
                        out string convertedFileCode, out string convertedHeaderFileCode, ConversionState.CurrentCodeFilePath, Path.GetRelativePath(_targetFolder, codeFile.GeneratedFilePath).Replace('\\', '/'));
                    codeFile.SetContent(convertedFileCode, convertedHeaderFileCode);
                    HelperClassLookup.RemoveHelperClassUsing();
                }

                _progress.Report(ProductText.GetPassDescription(++passNumber));

                char[] charSeparators = ['\n', '\r'];
                foreach (GeneratedCodeFileData codeFile in _generatedCodeFilesData)
                {
                    if (AppCore.Stopped)
                        return;

                    ConversionState.CurrentCodeFilePath = codeFile.SnippetCodeFilePath;

                    // Only leading line breaks are trimmed, and the end of the text is kept as the
                    // final pass produced it.
                    string convertedFileCode = FinalPass.Execute(codeFile.Content, false, codeFile.GeneratedFilePath, false).TrimStart(charSeparators);
                    ConvertedCodeFilesData.Add(new(convertedFileCode, codeFile.TargetFolder, codeFile.GeneratedFilePath));

                    // A header result is added only when separate header files are enabled and the
                    // header content is non-empty, so the two result lists can differ in length.
                    if (_separateHeaderFiles && codeFile.HeaderContent.Length > 0)
                    {
                        string convertedHeaderFileCode = FinalPass.Execute(codeFile.HeaderContent, true, codeFile.GeneratedHeaderFilePath, false).TrimStart(charSeparators);
                        ConvertedHeaderFilesData.Add(new(convertedHeaderFileCode, codeFile.TargetFolder, codeFile.GeneratedHeaderFilePath));
                    }
                }

                // Each helper class that produced text becomes an extra file in the target folder.
                foreach (HelperClassLookup.HelperClassData helperClass in HelperClassLookup.GetHelperClassesWithText)
                    ConvertedCodeFilesData.Add(new(helperClass.OutputText, _targetFolder, Path.Combine(_targetFolder, helperClass.OutputFileName)));
                if (RectangularVectorsFileGenerator.Contents.Length > 0)
                    ConvertedCodeFilesData.Add(new(Options.Current.UsePragmaOnce ? "#pragma once\r\n\r\n" + RectangularVectorsFileGenerator.Contents : cppConversion.AddIncludeGuards(RectangularVectorsFileGenerator.Contents, RectangularVectorsFileGenerator.IncludeFilename), _targetFolder, Path.Combine(_targetFolder, RectangularVectorsFileGenerator.IncludeFilename)));
            }
            finally
            {
                ConversionState.IsConverting = false;
                ConversionState.CurrentCodeFilePath = null;

                // Files removed in the second pass were already released and are no longer in the
                // list, so each file is released once.
                foreach (GeneratedCodeFileData codeFile in _generatedCodeFilesData)
                {
                    codeFile.Release();
                }
            }
        }

        /// <summary>
        /// Linear search that compares against every generated path with an exact, case-sensitive
        /// string comparison.
        /// </summary>
        bool IsGeneratedFilePath(string filePath)
        {
            foreach (GeneratedCodeFileData codeFile in _generatedCodeFilesData)
            {
                if (codeFile.GeneratedFilePath == filePath)
                    return true;
            }
            return false;
        }
    }
}
