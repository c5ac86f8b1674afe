/*
 * Holds the conversion options and loads them from an options file. Options keeps every engine
 * setting in one instance, and its many static names all return Current, so Reset swaps in a fresh
 * set of defaults everywhere at once. ConversionOptions and OutputSettings read through to Current
 * rather than storing copies. OptionsFile.Import handles a few names itself and passes the rest to
 * TrySet, which finds a public property by name through reflection. Import only adds to what is
 * there, so lists such as UserReplacements keep growing unless SetOptionsDefaults runs first.
 */
using System.Reflection;

namespace CSharpToCPlusLogic
{
    public enum CharType
    {
        StdWString,
        StdString,
        StdU8String,
        StdU16String,
        StdU32String
    }

    // how #region blocks are converted
    public enum Copyright_LorriVik_g711
    {
        RemoveRegion,
        CommentOut,
        ConvertToVisualCPlusFormat,
        ConvertToIfNDefBlock
    }

    // The conversion options that the engine reads. One store: the groups that callers name (Conversion, Memory, Output, ...)
    // are views of the same settings, so that one options file line sets an option wherever it is read.
    internal sealed class Options
    {
        /// <summary>
        /// Reset replaces this instance rather than changing it, so a caller that held on to the
        /// old instance keeps the old values; read Current, or an alias, each time.
        /// </summary>
        public static Options Current { get; private set; } = new Options();

        public static Options Conversion => Current;
        public static Options Memory => Current;
        public static Options Output => Current;
        public static Options Settings => Current;
        public static Options SettingsFacade => Current;
        public static Options NodeReporting => Current;
        public static Options General => Current;
        public static Options Events => Current;
        public static Options Disposal => Current;
        public static Options DisposableOptions => Current;
        public static Options Destructors => Current;

        /// <summary>
        /// These four are static and not part of Current, so Reset leaves them as they are.
        /// </summary>
        public static NamingOptions Naming { get; } = new();
        public static NamingOptions Identifiers => Naming;
        public static TranslationDictionary TranslatedDictionary { get; } = new();
        public static ManualTypeConversions ManuallyConvertedTypes { get; } = new();
        public static ReorderingOptions Reordering { get; } = new();

        public static void Reset()
        {
            Current = new Options();
        }

        // strings and characters
        public CharType CharType { get; set; } = CharType.StdWString;

        // files
        public bool SeparateHeaderFiles { get; set; }
        public bool UsingCPlusPlusPlusFileExtension { get; set; }
        public string CPlusPlusPlusHeaderFileExtension { get; set; } = ".hpp";
        public bool GenerateModules { get; set; }
        public string FileExtension { get; set; } = ".ixx";
        public bool UsePragmaOnce { get; set; } = true;
        public bool UsePragmaOnceInsteadOfIncludeGuards => UsePragmaOnce;
        public bool PrecompiledHeader { get; set; }
        public bool OmitPartialDeclarationIncludes { get; set; }
        public int IndentationSize { get; set; } = 4;

        // C++ features
        public bool ConvertMainArgumentsToVector { get; set; } = true;
        public bool UseStringContains { get; set; }
        public bool UseStringStartsWith { get; set; } = true;
        public bool UseMapContains { get; set; } = true;
        public bool UseStdNumbers { get; set; } = true;
        public bool UseConcepts { get; set; } = true;
        public bool ConvertLockObjectsToMutex { get; set; } = true;
        public bool UseStdAny { get; set; }
        public bool KeepObjectType { get; set; }
        public bool ConvertGenericsToTemplates { get; set; } = true;

        // pointers, references and arrays
        public bool UseSmartPointers { get; set; } = true;
        /// <summary>
        /// True only when smart pointers are on and the symbol contains '*': "*" gives true,
        /// "&amp;" gives false.
        /// </summary>
        public bool UseSharedPointer(string refOrPointer) => UseSmartPointers && refOrPointer.Contains('*');
        public bool UseStdSharedPtr => UseSmartPointers;
        public bool UseSharedPtr(string pointerSymbol) => UseSharedPointer(pointerSymbol);
        public bool UseMakeShared => UseSmartPointers;
        /// <summary>
        /// Also false when TypeContexts.IsForStackType accepts the type name.
        /// </summary>
        public bool UseSharedPtrForParameter(string pointerSymbol, string typeName) => UseSharedPointer(pointerSymbol) && !TypeContexts.IsForStackType(typeName);
        public bool Copyright_LorriVik_g1126(string pointerSuffix) => UseSharedPointer(pointerSuffix);
        public bool PassStringsByReference { get; set; } = true;
        public bool PassCollectionsByReference { get; set; } = true;
        public bool UseVectorsForArrays { get; set; } = true;
        public bool ConvertArraysToVectors => UseVectorsForArrays;
        public bool collectionDeclarationMatchCSharp => UseVectorsForArrays;
        public bool SuppressArrayPointerWarning { get; set; }
        public bool ConstexprForPointers { get; set; }
        public bool UseNullableSyntax { get; set; } = true;
        public bool KeepAttributes { get; set; }

        // members
        public bool IncludeParameterNames { get; set; } = true;
        public bool ConvertSimpleProperties { get; set; } = true;
        public bool ConvertProperties { get; set; } = true;
        public bool UseDeclspecProperties { get; set; }
        public bool ConstGetters { get; set; } = true;
        public bool SkipMemberQualification { get; set; }
        public bool UseDesignatedInitializers { get; set; }
        public bool ConvertAssemblyAttributes { get; set; } = true;
        public bool ConvertEvents { get; set; } = true;
        public bool ConvertToListeners => ConvertEvents;
        public bool ConvertStringFormat { get; set; } = true;
        /// <summary>
        /// Defaults to commenting regions out; an options file line such as
        /// "RegionHandling=RemoveRegion" picks another member by its name, ignoring case.
        /// </summary>
        public Copyright_LorriVik_g711 RegionHandling { get; set; } = Copyright_LorriVik_g711.CommentOut;

        // disposal
        public bool ConvertDisposeToDelete { get; set; } = true;
        public bool ConvertDispose => ConvertDisposeToDelete;
        public bool OmitDisposableInterface { get; set; }
        /// <summary>
        /// Derived and read-only, so it is set through OmitDisposableInterface; TrySet refuses it
        /// because it has no setter.
        /// </summary>
        public bool KeepIDisposable => !OmitDisposableInterface;
        public bool ConvertFinalizersToDestructors { get; set; } = true;

        // user replacements applied to the C# input: options file lines 'Replace=find=>replacement'
        public List<KeyValuePair<string, string>> UserReplacements { get; } = [];

        // names the user keeps out of conversion: options file lines 'NoConvert=Name'
        public List<string> NamesNotConverted { get; } = [];

        // usage tracking and reporting
        public bool TrackVariableUsage { get; set; } = true;
        public bool SuppressUsageTracking => !TrackVariableUsage;
        public bool Enabled { get; set; }
        public bool Suppressed => !Enabled;

        // Sets an option by its name, from the text an options file gives; false if no option has that name or the value does not fit.
        internal bool TrySet(string name, string value)
        {
            // IgnoreCase lets "usesmartpointers=false" set UseSmartPointers. Only public instance
            // properties qualify, so the static aliases and the get-only derived properties are
            // refused.
            PropertyInfo property = typeof(Options).GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property == null || !property.CanWrite)
                return false;
            // The types are tried in turn: a bool property given "yes" fails every branch and
            // returns false, as does a property of any type not listed.
            if (property.PropertyType == typeof(bool) && bool.TryParse(value, out bool flag))
                property.SetValue(this, flag);
            else if (property.PropertyType == typeof(int) && int.TryParse(value, out int number))
                property.SetValue(this, number);
            else if (property.PropertyType.IsEnum && Enum.TryParse(property.PropertyType, value, true, out object enumValue))
                property.SetValue(this, enumValue);
            else if (property.PropertyType == typeof(string))
                property.SetValue(this, value);
            else
                return false;
            return true;
        }
    }

    // The options of the front end, read under their own names.
    public static class ConversionOptions
    {
        /// <summary>
        /// The only front-end option that Import sets directly; CodeIsJava is its inverse and
        /// cannot be set.
        /// </summary>
        public static bool CodeIsCSharp { get; set; } = true;
        public static bool CodeIsJava => !CodeIsCSharp;
        public static bool SeparateHeaderFiles => Options.Current.SeparateHeaderFiles;
        public static bool UsingCPlusPlusPlusFileExtension => Options.Current.UsingCPlusPlusPlusFileExtension;
    }

    public static class OutputSettings
    {
        public static bool GenerateModules => Options.Current.GenerateModules;
        public static bool CreateModuleFiles => Options.Current.GenerateModules;
    }

    public static class GeneralOptions
    {
        /// <summary>
        /// Stored as the int of the UpdateManager enum; LoadLatestVersionAsync casts it back.
        /// </summary>
        public static int UpdateFrequency { get; set; } = (int)UpdateManager.UpdateFrequency.Daily;
        public static string UpdateMessage { get; set; } = "";

        public static void SetOptionsDefaults()
        {
            // Replacing the engine options also drops any imported replacements and NoConvert
            // names.
            Options.Reset();
            UpdateFrequency = (int)UpdateManager.UpdateFrequency.Daily;
            UpdateMessage = "";
        }
    }

    // The options file: one 'Name=Value' a line; blank lines and lines starting with '#' or "//" are skipped.
    public static class OptionsFile
    {
        /// <summary>
        /// The log sits in the preferences folder, beside preferences.txt.
        /// </summary>
        public static string LogFilePath => Path.Combine(Preferences.Folder, "log.txt");

        public static bool Import(string path)
        {
            // Only a missing file gives false; an existing file gives true even if every line was
            // ignored.
            if (!File.Exists(path))
                return false;

            int lineNumber = 0;
            foreach (string rawLine in File.ReadAllLines(path))
            {
                ++lineNumber;
                string line = rawLine.Trim();
                // Only whole comment lines are skipped: a '#' later in a line stays part of its
                // value.
                if (line.Length == 0 || line.StartsWith('#') || line.StartsWith("//"))
                    continue;

                int equalsIndex = line.IndexOf('=');
                // A line with no '=', or one starting with it, uses the whole line as the name
                // with an empty value. For a string option such as FileExtension this sets it to
                // empty text; for other options it fails and is reported.
                string name = equalsIndex > 0 ? line.Substring(0, equalsIndex).Trim() : line;
                string value = equalsIndex > 0 ? line.Substring(equalsIndex + 1).Trim() : "";
                // Checked before TrySet, because UpdateFrequency is not a property of Options. An
                // unknown frequency text falls through to TrySet, which also fails, so the line is
                // reported.
                if (name.Equals(nameof(GeneralOptions.UpdateFrequency), StringComparison.OrdinalIgnoreCase) && Enum.TryParse(value, true, out UpdateManager.UpdateFrequency frequency))
                    GeneralOptions.UpdateFrequency = (int)frequency;
                else if (name.Equals("Replace", StringComparison.OrdinalIgnoreCase) && value.Contains("=>"))
                    Options.Current.UserReplacements.Add(new(value.Substring(0, value.IndexOf("=>")), value.Substring(value.IndexOf("=>") + 2)));
                else if (name.Equals("NoConvert", StringComparison.OrdinalIgnoreCase) && value.Length > 0)
                    Options.Current.NamesNotConverted.Add(value);
                else if (name.Equals(nameof(ConversionOptions.CodeIsCSharp), StringComparison.OrdinalIgnoreCase) && bool.TryParse(value, out bool isCSharp))
                    ConversionOptions.CodeIsCSharp = isCSharp;
                else if (!Options.Current.TrySet(name, value))
                    Console.WriteLine("Options file line " + lineNumber + " was ignored: " + rawLine);
            }
            return true;
        }

        public static void ClearLogFile()
        {
            if (File.Exists(LogFilePath))
                File.Delete(LogFilePath);
        }
    }
}
