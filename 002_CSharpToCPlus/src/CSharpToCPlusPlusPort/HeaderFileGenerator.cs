/*
 * Gathers the include lines and forward-declaration data for generated C++ header and source
 * files, then renders them as text. AddForwardIncludes fills the local, source and stub
 * collections through each pipeline file disposition handler. AddLocalInclude and RemoveHeaderFile
 * move type names between a per-partition forward-declaration map and a map of headers needing a
 * full include. The GetFileIncludes overloads and GetCodeBetweenIncludesAndNamespace read this
 * shared state, so they must run after the collecting calls for the current partition. Clear
 * resets everything except the partition map.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CSharpToCPlus
{
    internal static class HeaderFileGenerator
    {
        /// <summary>
        /// Header paths written into the generated header; filled by the handlers in
        /// AddForwardIncludes.
        /// </summary>
        private static readonly HashSet<string> localIncludes = new HashSet<string>();
        /// <summary>
        /// Include paths written into the generated source file by the single-argument
        /// GetFileIncludes.
        /// </summary>
        private static readonly HashSet<string> sourceIncludes = new HashSet<string>();
        /// <summary>
        /// Handlers whose HeaderIncludesAsStub text GetCodeBetweenIncludesAndNamespace emits in key
        /// enumeration order; filled by the handlers in AddForwardIncludes.
        /// </summary>
        private static readonly Dictionary<string, FileDispositionHandler> stubInformation = new Dictionary<string, FileDispositionHandler>();
        /// <summary>
        /// Maps a header file name to the namespaces that need a full #include; filled by
        /// RemoveHeaderFile. An empty namespace means a header named without a namespace prefix.
        /// </summary>
        private static readonly Dictionary<string, List<string>> headerInfo = new Dictionary<string, List<string>>();
        /// <summary>
        /// Maps partition name, then header file name, to the namespaces of types recorded by
        /// AddLocalInclude. Depending on the caller, these become include lines or class
        /// declarations.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, List<string>>> partitionForwardClassDeclarations = new Dictionary<string, Dictionary<string, List<string>>>();

        /// <summary>
        /// Leaves partitionForwardClassDeclarations alone, so entries recorded for a partition
        /// survive this reset until ClearPartitionForwardClassDeclarations is called.
        /// </summary>
        public static void Clear()
        {
            localIncludes.Clear();
            sourceIncludes.Clear();
            stubInformation.Clear();
            headerInfo.Clear();
        }

        public static void ClearPartitionForwardClassDeclarations()
        {
            partitionForwardClassDeclarations.Clear();
        }

        /// <summary>
        /// Records a referenced type for the current partition, but only when methods are not all
        /// ignored and the partial-declaration option is on. Skipped types are native types, known
        /// stubs or partitions, names ExistenceChecker already knows, and names already promoted by
        /// RemoveHeaderFile. Restricted file names, C# 'var', java. names, System. names and types
        /// SpecialCases ignores are also skipped.
        /// </summary>
        public static void AddLocalInclude(string name, int lineNumber)
        {
            if (AstAnalyzer.IgnoringAllMethods || !Options.Current.OmitPartialDeclarationIncludes || NativeTypeNames.Exists(name) || PartitionHandler.Instance.ContainsStub(name) || PartitionHandler.Instance.ContainsPartition(name) || ExistenceChecker.Instance.Exists(name, lineNumber))
            {
                return;
            }

            string fileName = FileNameGenerator.HeaderFileName(name);
            if (fileName.Length > 0)
            {
                string nameSpace;
                // The namespace is everything before the last dot, so "App.Model.Order" gives
                // "App.Model" and a dotless name gives an empty namespace; names joined only by
                // "::" are not split here.
                int lastDot = name.LastIndexOf('.');
                if (lastDot > -1)
                {
                    nameSpace = name[..lastDot];
                }
                else
                {
                    nameSpace = "";
                }

                // A namespace already listed in headerInfo for this file gets a full include, so a
                // forward entry would only duplicate it.
                if (headerInfo.ContainsKey(fileName) && headerInfo[fileName].Contains(nameSpace))
                {
                    return;
                }

                if (!RestrictedClassNames.Exists(fileName))
                {
                    if (ConversionOptions.CodeIsCSharp)
                    {
                        if (name == "var")
                        {
                            return;
                        }
                    }
                    else if (ConversionOptions.CodeIsJava && name.StartsWith("java."))
                    {
                        return;
                    }

                    if (name.Replace("::", ".").StartsWith("System.") || SpecialCases.Instance.IgnoresType(name.Replace("::", "."), lineNumber ))
                    {
                        return;
                    }

                    // TryAdd creates the partition and file buckets on first use and leaves
                    // existing ones untouched.
                    partitionForwardClassDeclarations.TryAdd(PartitionHandler.Instance.PartitionName, new Dictionary<string, List<string>>());
                    partitionForwardClassDeclarations[PartitionHandler.Instance.PartitionName].TryAdd(fileName, new List<string>());
                    // Duplicates are skipped, and an empty namespace is added only as the first
                    // entry of a file's list; a named namespace can still follow an empty one.
                    if (!partitionForwardClassDeclarations[PartitionHandler.Instance.PartitionName][fileName].Contains(nameSpace) && !(nameSpace.Length == 0 && partitionForwardClassDeclarations[PartitionHandler.Instance.PartitionName][fileName].Count > 0))
                    {
                        partitionForwardClassDeclarations[PartitionHandler.Instance.PartitionName][fileName].Add(nameSpace);
                    }
                }
            }
        }

        /// <summary>
        /// Promotes a type from forward declaration to full include. Its namespace is taken out of
        /// the current partition's forward list and added to headerInfo, unless the file name is
        /// restricted or the type is System. or ignored.
        /// </summary>
        public static void RemoveHeaderFile(string name, int lineNumber)
        {
            // Names starting with "TangibleCoreTemp", "unknown::" or "std::" are never recorded,
            // and nothing is recorded when the partial-declaration option is off.
            if (AstAnalyzer.IgnoringAllMethods || !Options.Current.OmitPartialDeclarationIncludes || ExistenceChecker.Instance.Exists(name, lineNumber) || name.StartsWith("TangibleCoreTemp") || name.StartsWith("unknown::") || name.StartsWith("std::"))
            {
                return;
            }

            string fileName = FileNameGenerator.HeaderFileName(name);
            if (fileName.Length > 0)
            {
                string nameSpace;
                int lastDot = name.LastIndexOf('.');
                if (lastDot > -1)
                {
                    nameSpace = name[..lastDot];
                }
                else
                {
                    nameSpace = "";
                }

                if (partitionForwardClassDeclarations.ContainsKey(PartitionHandler.Instance.PartitionName) && partitionForwardClassDeclarations[PartitionHandler.Instance.PartitionName].ContainsKey(fileName) && partitionForwardClassDeclarations[PartitionHandler.Instance.PartitionName][fileName].Contains(nameSpace))
                {
                    // The removal runs before the restricted and ignore checks, so such a type
                    // leaves the forward list without gaining a full include.
                    partitionForwardClassDeclarations[PartitionHandler.Instance.PartitionName][fileName].Remove(nameSpace);
                }

                if (!RestrictedClassNames.Exists(fileName))
                {
                    if (name.Replace("::", ".").StartsWith("System.") || SpecialCases.Instance.IgnoresType(name.Replace("::", "."), lineNumber ))
                    {
                        return;
                    }

                    headerInfo.TryAdd(fileName, new List<string>());
                    // Same rule as the forward list: no duplicates, and an empty namespace only as
                    // a file's first entry.
                    if (!headerInfo[fileName].Contains(nameSpace) && !(nameSpace.Length == 0 && headerInfo[fileName].Count > 0))
                    {
                        headerInfo[fileName].Add(nameSpace);
                    }
                }
            }
        }

        /// <summary>
        /// Every handler in the pipeline receives the same shared collections and adds to them
        /// directly; nothing is returned.
        /// </summary>
        public static void AddForwardIncludes(string path, bool copyingAllFiles, bool circularReference, List<string> namesSpaces, bool segmentFile)
        {
            foreach (FileDispositionHandler fdh in Converter.FileDispositionForPipeline)
            {
                fdh.AddHeaderIncludes(path, PartitionHandler.Instance.PartitionName, copyingAllFiles, circularReference, namesSpaces, segmentFile, localIncludes, sourceIncludes, stubInformation);
            }
        }

        /// <summary>
        /// Builds the include block for a header in this order: optional _USE_MATH_DEFINES, local
        /// includes, headerInfo includes, then the partition's forward entries unless isPartition.
        /// Whatever the conversion type adds comes next, then flagged helper headers in a fixed
        /// order. A closing blank line follows when anything was written.
        /// </summary>
        public static string GetFileIncludes(string path, ConversionType conversionTypeFileBelongs, bool isDefinedResult, bool isPartition)
        {
            string includes = "";
            if (isDefinedResult)
            {
                includes += "#define _USE_MATH_DEFINES\r\n";
            }

            if (localIncludes.Count > 0)
            {
                foreach (string include in localIncludes)
                {
                    // When IgnoringAllMethods is set, lines are written as module imports instead
                    // of #include directives; local includes are imported under their stored text.
                    if (AstAnalyzer.IgnoringAllMethods)
                    {
                        includes += "import " + include + ";\r\n";
                    }
                    else
                    {
                        string adjustedInclude = AdjustRelativePath(include, path);
                        includes += "#include \"" + adjustedInclude + "\"\r\n";
                    }
                }
            }

            if (!AstAnalyzer.IgnoringAllMethods && Options.Current.OmitPartialDeclarationIncludes)
            {
                foreach (string include in headerInfo.Keys)
                {
                    foreach (string nameSpace in headerInfo[include])
                    {
                        // A namespaced entry names its header as namespace, underscore, file name
                        // and ".h", so namespace "App.Model" with file "Order" gives
                        // "App.Model_Order.h" before path adjustment.
                        if (nameSpace.Length > 0)
                        {
                            string adjustedInclude = AdjustRelativePath(nameSpace + '_' + include + ".h", path);
                            includes += "#include \"" + adjustedInclude + "\"\r\n";
                        }
                        else
                        {
                            string adjustedInclude = AdjustRelativePath(include + ".h", path);
                            includes += "#include \"" + adjustedInclude + "\"\r\n";
                        }
                    }
                }

                // Skipped for partition files and when the current partition has no bucket.
                if (!isPartition && partitionForwardClassDeclarations.ContainsKey(PartitionHandler.Instance.PartitionName))
                {
                    foreach (string include in partitionForwardClassDeclarations[PartitionHandler.Instance.PartitionName].Keys)
                    {
                        foreach (string nameSpace in partitionForwardClassDeclarations[PartitionHandler.Instance.PartitionName][include])
                        {
                            if (nameSpace.Length > 0)
                            {
                                string adjustedInclude = AdjustRelativePath(nameSpace + '_' + include + ".h", path);
                                includes += "#include \"" + adjustedInclude + "\"\r\n";
                            }
                            else
                            {
                                string adjustedInclude = AdjustRelativePath(include + ".h", path);
                                includes += "#include \"" + adjustedInclude + "\"\r\n";
                            }
                        }
                    }
                }
            }

            // Passed by ref so the conversion type can append to or rewrite the block built so
            // far; everything after this line comes later in the output.
            conversionTypeFileBelongs.AddIncludes(ref includes);

            // Each helper header is added only if its import was flagged during conversion;
            // RectangularVectors is flagged by
            // RectangularVectorsFileGenerator.AddRectangularVector.
            if (HelperMethodsGeneratorFactory.HasDllImport(ImportHelperMethodFor.RectangularVectors))
            {
                if (AstAnalyzer.IgnoringAllMethods)
                {
                    includes += "import " + OutputFormatter.HeaderFilename(RectangularVectorsFileGenerator.IncludeFilename) + ";\r\n";
                }
                else
                {
                    string adjustedInclude = AdjustRelativePath(RectangularVectorsFileGenerator.IncludeFilename, path);
                    includes += "#include \"" + adjustedInclude + "\"\r\n";
                }
            }

            if (HelperMethodsGeneratorFactory.HasDllImport(ImportHelperMethodFor.EventSimulation))
            {
                if (AstAnalyzer.IgnoringAllMethods)
                {
                    includes += "import " + OutputFormatter.HeaderFilename(HelperClasses.EventSimulationClassFileName) + ";\r\n";
                }
                else
                {
                    string adjustedInclude = AdjustRelativePath(HelperClasses.EventSimulationClassFileName, path);
                    includes += "#include \"" + adjustedInclude + "\"\r\n";
                }
            }

            if (HelperMethodsGeneratorFactory.HasDllImport(ImportHelperMethodFor.BankersRounding))
            {
                if (AstAnalyzer.IgnoringAllMethods)
                {
                    includes += "import " + OutputFormatter.HeaderFilename(DotNetToCPlusHelperClasses.BankersRoundingHelperClassFileName) + ";\r\n";
                }
                else
                {
                    string adjustedInclude = AdjustRelativePath(DotNetToCPlusHelperClasses.BankersRoundingHelperClassFileName, path);
                    includes += "#include \"" + adjustedInclude + "\"\r\n";
                }
            }

            if (HelperMethodsGeneratorFactory.HasDllImport(ImportHelperMethodFor.StringHelper))
            {
                if (AstAnalyzer.IgnoringAllMethods)
                {
                    includes += "import " + OutputFormatter.HeaderFilename(DotNetToCPlusHelperClasses.StringHelperClassFileName) + ";\r\n";
                }
                else
                {
                    string adjustedInclude = AdjustRelativePath(DotNetToCPlusHelperClasses.StringHelperClassFileName, path);
                    includes += "#include \"" + adjustedInclude + "\"\r\n";
                }
            }

            if (HelperMethodsGeneratorFactory.HasDllImport(ImportHelperMethodFor.StringBuilderHelper))
            {
                if (AstAnalyzer.IgnoringAllMethods)
                {
                    includes += "import " + OutputFormatter.HeaderFilename(DotNetToCPlusHelperClasses.StringBuilderHelperClassFileName) + ";\r\n";
                }
                else
                {
                    string adjustedInclude = AdjustRelativePath(DotNetToCPlusHelperClasses.StringBuilderHelperClassFileName, path);
                    includes += "#include \"" + adjustedInclude + "\"\r\n";
                }
            }

            if (HelperMethodsGeneratorFactory.HasDllImport(ImportHelperMethodFor.FileSystem))
            {
                if (AstAnalyzer.IgnoringAllMethods)
                {
                    includes += "import " + OutputFormatter.HeaderFilename(DotNetToCPlusHelperClasses.FileSystemHelperClassFileName) + ";\r\n";
                }
                else
                {
                    string adjustedInclude = AdjustRelativePath(DotNetToCPlusHelperClasses.FileSystemHelperClassFileName, path);
                    includes += "#include \"" + adjustedInclude + "\"\r\n";
                }
            }

            if (HelperMethodsGeneratorFactory.HasDllImport(ImportHelperMethodFor.FloatingPointToIntegerHelper))
            {
                if (AstAnalyzer.IgnoringAllMethods)
                {
                    includes += "import " + OutputFormatter.HeaderFilename(DotNetToCPlusHelperClasses.FloatingPointToIntegerHelperClassFileName) + ";\r\n";
                }
                else
                {
                    string adjustedInclude = AdjustRelativePath(DotNetToCPlusHelperClasses.FloatingPointToIntegerHelperClassFileName, path);
                    includes += "#include \"" + adjustedInclude + "\"\r\n";
                }
            }

            if (HelperMethodsGeneratorFactory.HasDllImport(ImportHelperMethodFor.VectorHelper))
            {
                if (AstAnalyzer.IgnoringAllMethods)
                {
                    includes += "import " + OutputFormatter.HeaderFilename(DotNetToCPlusHelperClasses.VectorHelperClassFileName) + ";\r\n";
                }
                else
                {
                    string adjustedInclude = AdjustRelativePath(DotNetToCPlusHelperClasses.VectorHelperClassFileName, path);
                    includes += "#include \"" + adjustedInclude + "\"\r\n";
                }
            }

            if (HelperMethodsGeneratorFactory.HasDllImport(ImportHelperMethodFor.DisposableInterface))
            {
                if (AstAnalyzer.IgnoringAllMethods)
                {
                    includes += "import " + OutputFormatter.HeaderFilename(DotNetToCPlusHelperClasses.DisposableInterfaceFileName) + ";\r\n";
                }
                else
                {
                    string adjustedInclude = AdjustRelativePath(DotNetToCPlusHelperClasses.DisposableInterfaceFileName, path);
                    includes += "#include \"" + adjustedInclude + "\"\r\n";
                }
            }

            // The trailing blank line separates the includes from what follows; an empty block
            // stays empty.
            if (includes.Length > 0)
            {
                includes += "\r\n";
            }

            return includes;
        }

        /// <summary>
        /// Rewrites an include path relative to the file being written. An empty relativeTo leaves
        /// the include unchanged. If StringStartsWith reports the include begins with relativeTo,
        /// that prefix is cut, so "gen/a.h" against "gen/" gives "a.h". Otherwise the leading
        /// directory shared with GetDir is dropped, and "../" is prefixed as many times as
        /// SubtractPrepend returns for the rest of relativeTo.
        /// </summary>
        private static string AdjustRelativePath(string include, string relativeTo)
        {
            if (relativeTo.Length > 0)
            {
                if (HelperMethods.StringStartsWith(include, 0, relativeTo, false, false))
                {
                    return include.Substring(relativeTo.Length);
                }
                else
                {
                    string dir = GetDir(include, relativeTo);
                    if (dir.Length > 0)
                    {
                        string additionalRelativeDirs = HelperMethods.GetStringOfCharacters(HelperMethods.SubtractPrepend(relativeTo[dir.Length..], '/'), "../");
                        return additionalRelativeDirs + include.Substring(dir.Length);
                    }
                    else
                    {
                        string additionalRelativeDirs = HelperMethods.GetStringOfCharacters(HelperMethods.SubtractPrepend(relativeTo, '/'), "../");
                        return additionalRelativeDirs + include;
                    }
                }
            }

            return include;
        }

        /// <summary>
        /// Returns the longest slash-ending prefix of one that two starts with, checking one
        /// directory at a time and stopping at the first that fails. For one "src/a/x.h" and two
        /// "src/b/", "src/" matches and "src/a/" does not, giving "src/". With no shared first
        /// directory the result is empty.
        /// </summary>
        private static string GetDir(string one, string two)
        {
            string dir = "";
            int slashIndex = -1;
            while ((slashIndex = one.IndexOf('/', slashIndex + 1)) > -1)
            {
                if (HelperMethods.StringStartsWith(two, 0, one[..(slashIndex + 1)], false, false))
                {
                    dir = one[..(slashIndex + 1)];
                }
                else
                {
                    return dir;
                }
            }

            return dir;
        }

        /// <summary>
        /// Builds the include block for a source file in this order: optional stdafx.h, then the
        /// partition's own header, or the snippet header when there is no partition and a snippet
        /// is being generated. Then come sourceIncludes and the current partition's forward entries
        /// as includes, with a blank line after when anything was written.
        /// </summary>
        public static string GetFileIncludes(string path)
        {
            string includes = "";
            if (!AstAnalyzer.IgnoringAllMethods && Options.Current.PrecompiledHeader)
            {
                includes += "#include \"stdafx.h\"\r\n";
            }

            // The partition name is used as the include text unchanged in #include mode, but
            // passed through OutputFormatter.HeaderFilename in import mode.
            if (PartitionHandler.Instance.PartitionName.Length > 0)
            {
                if (AstAnalyzer.IgnoringAllMethods)
                {
                    includes += "import " + OutputFormatter.HeaderFilename(PartitionHandler.Instance.PartitionName) + ";\r\n";
                }
                else
                {
                    includes += "#include \"" + PartitionHandler.Instance.PartitionName + "\"\r\n";
                }
            }
            else if (AstAnalyzer.GeneratingSnippet)
            {
                if (AstAnalyzer.IgnoringAllMethods)
                {
                    includes += "import snippet;\r\n";
                }
                else
                {
                    includes += "#include \"snippet.h\"\r\n";
                }
            }

            if (sourceIncludes.Count > 0)
            {
                foreach (string include in sourceIncludes)
                {
                    if (AstAnalyzer.IgnoringAllMethods)
                    {
                        includes += "import " + OutputFormatter.HeaderFilename(include) + ";\r\n";
                    }
                    else
                    {
                        string adjustedInclude = AdjustRelativePath(include, path);
                        includes += "#include \"" + adjustedInclude + "\"\r\n";
                    }
                }
            }

            if (!AstAnalyzer.IgnoringAllMethods && Options.Current.OmitPartialDeclarationIncludes && partitionForwardClassDeclarations.ContainsKey(PartitionHandler.Instance.PartitionName))
            {
                foreach (string include in partitionForwardClassDeclarations[PartitionHandler.Instance.PartitionName].Keys)
                {
                    foreach (string nameSpace in partitionForwardClassDeclarations[PartitionHandler.Instance.PartitionName][include])
                    {
                        if (nameSpace.Length > 0)
                        {
                            string adjustedInclude = AdjustRelativePath(nameSpace + '_' + include + ".h", path);
                            includes += "#include \"" + adjustedInclude + "\"\r\n";
                        }
                        else
                        {
                            string adjustedInclude = AdjustRelativePath(include + ".h", path);
                            includes += "#include \"" + adjustedInclude + "\"\r\n";
                        }
                    }
                }
            }

            if (includes.Length > 0)
            {
                includes += "\r\n";
            }

            return includes;
        }

        /// <summary>
        /// Builds the text placed after the includes and before the namespace. It starts with
        /// DeclarationHandler's forward declarations, then each stub's header text. For files
        /// holding known partition methods, it adds one class declaration per recorded namespace
        /// and file of the current partition.
        /// </summary>
        public static string GetCodeBetweenIncludesAndNamespace(bool isFileContainingKnownPartitionMethods)
        {
            string codeBetweenIncludesAndNamespace = "";
            TextHelper.AppendString(ref codeBetweenIncludesAndNamespace, DeclarationHandler.ForwardClassDeclarations);

            string additionalIncludes = "";
            if (stubInformation.Count > 0)
            {
                foreach (string nameSpace in stubInformation.Keys)
                {
                    FileDispositionHandler fdh = stubInformation[nameSpace];
                    additionalIncludes += fdh.HeaderIncludesAsStub + "\r\n";
                }
            }

            if (!AstAnalyzer.IgnoringAllMethods && isFileContainingKnownPartitionMethods && Options.Current.OmitPartialDeclarationIncludes && partitionForwardClassDeclarations.ContainsKey(PartitionHandler.Instance.PartitionName))
            {
                foreach (string fileName in partitionForwardClassDeclarations[PartitionHandler.Instance.PartitionName].Keys)
                {
                    foreach (string nameSpace in partitionForwardClassDeclarations[PartitionHandler.Instance.PartitionName][fileName])
                    {
                        additionalIncludes += Converter.GetClassDeclaration(nameSpace, fileName, "", false) + "\r\n";
                    }
                }
            }

            // When extra text exists it is joined after the forward declarations with a line break
            // and ends with one more; otherwise the forward declarations are returned alone,
            // possibly empty.
            if (additionalIncludes.Length > 0)
            {
                if (codeBetweenIncludesAndNamespace.Length > 0)
                {
                    additionalIncludes = codeBetweenIncludesAndNamespace + "\r\n" + additionalIncludes + "\r\n";
                }
                else
                {
                    additionalIncludes += "\r\n";
                }
            }

            return additionalIncludes.Length > 0 ? additionalIncludes : codeBetweenIncludesAndNamespace;
        }
    }
}
