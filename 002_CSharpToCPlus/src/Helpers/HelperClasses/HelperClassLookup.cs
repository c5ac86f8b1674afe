/*
 * Keeps a fixed table of C++ helper classes that generated code may need, tracks which ones the
 * current conversion has asked for, and produces their text. Conversion code enables a kind
 * through EnableInsertion, which also puts a marker in that entry's Usings set;
 * TryAddHelperClassUsing later tests for the marker and RemoveHelperClassUsing strips it. At
 * output time, AppendEnabledText adds every enabled class to one combined text and then disables
 * it. GetHelperClassesWithText instead builds standalone header or module text for each enabled
 * class and leaves it enabled. The text chosen depends on Options.Current and
 * OutputSettings.CreateModuleFiles, and all state is static and shared, so Clear or SetEntriesText
 * must reset it between runs.
 */
using System.Collections.Generic;

public static class HelperClassLookup
{
    /// <summary>
    /// One table entry. It holds the source text and file names of a helper class, plus per-run
    /// state (Insert, Usings, OutputText) that the lookup's methods set and reset.
    /// GetHelperClassesWithText hands out these instances by reference, so any change a caller
    /// makes to one is seen by the lookup.
    /// </summary>
    public sealed class HelperClassData
    {
        private readonly string ClassName;

        /// <summary>
        /// In this file only the marker string added by EnableInsertion is ever put here.
        /// TryAddHelperClassUsing reads it, and RemoveHelperClassUsing, Clear and AppendEnabledText
        /// take it out again.
        /// </summary>
        public HashSet<string> Usings { get; } = [];
        /// <summary>
        /// Assigned only when module files are on at construction time and stays null otherwise. It
        /// is read only in module mode, so SetEntriesText must be rerun after that setting changes,
        /// or module adjustment would receive a stale or null name.
        /// </summary>
        public string FileName { get; }
        /// <summary>
        /// A public field so SetOutputFileName can replace it after construction. A replaced value
        /// does not get the extension swap the constructor applies. In header mode
        /// GetHelperClassesWithText passes this name to AddIncludeGuards.
        /// </summary>
        public string OutputFileName;
        public string ClassText { get; }
        /// <summary>
        /// Starts empty. AppendEnabledText and GetHelperClassesWithText rebuild it each time the
        /// class is emitted, and it keeps the last built text afterwards.
        /// </summary>
        public string OutputText = "";
        /// <summary>
        /// True while the class is requested for the current output. EnableInsertion is the only
        /// method here that sets it; Clear and AppendEnabledText reset it.
        /// </summary>
        public bool Insert;

        public HelperClassData(string className, string outputFileName, string classText)
        {
            ClassName = className;
            OutputFileName = outputFileName;
            ClassText = classText;

            // In module mode the base name is taken from the header-style name first, and only
            // then is every occurrence of ".h" replaced by the configured extension. For example,
            // "Foo.h" passes to GetBaseFileName unchanged, and the output name becomes "Foo"
            // followed by Options.Current.FileExtension. For the main-function entry the name is
            // "", so Replace leaves it empty.
            if (OutputSettings.CreateModuleFiles)
            {
                FileName = FileNameMethods.GetBaseFileName(OutputFileName);
                OutputFileName = OutputFileName.Replace(".h",
                    Options.Current.FileExtension);
            }
        }

        /// <summary>
        /// Marks the class for output and records the marker in Usings. Calling this twice is
        /// harmless: Insert is simply set again, and the HashSet ignores the duplicate marker.
        /// </summary>
        public void EnableInsertion()
        {
            Insert = true;
            Usings.Add(CSharpProduct.CommentMethods.OriginalCSharpPathNotExistsValue);
        }
    }

    /// <summary>
    /// Maps each kind to one entry, filled by SetEntriesText. The same entry objects are reused
    /// across runs and only their state fields change, until SetEntriesText replaces them with new
    /// objects.
    /// </summary>
    private static readonly Dictionary<HelperClassKind, HelperClassData> _helperClassDictionary;

    static HelperClassLookup()
    {
        // A static constructor runs once, before any member of the class is first used. The table
        // is therefore filled before any lookup method can touch it.
        _helperClassDictionary = [];

        SetEntriesText();
    }

    /// <summary>
    /// Rebuilds all eleven entries from the current constants and settings. The HelperClassData
    /// constructor reads OutputSettings.CreateModuleFiles, so call this again after that setting
    /// changes to keep FileName and OutputFileName consistent with it. Rebuilding discards every
    /// Insert flag, Usings marker, OutputText value and any name set through SetOutputFileName.
    /// </summary>
    public static void SetEntriesText()
    {
        // Clearing first means TryAdd never meets an existing key, so each entry below is added
        // fresh. The eleven kinds are distinct, so none of the calls is skipped.
        _helperClassDictionary.Clear();

        _helperClassDictionary.TryAdd(HelperClassKind.BankersRounding, new HelperClassData(DotNetToCPlusHelperClasses.BankersRoundingHelperClassName,
            DotNetToCPlusHelperClasses.BankersRoundingHelperClassFileName, DotNetToCPlusHelperClasses.BankersRoundingHelperClassText));
        _helperClassDictionary.TryAdd(HelperClassKind.DisposableInterface, new HelperClassData(DotNetToCPlusHelperClasses.DisposableInterfaceClassName,
            DotNetToCPlusHelperClasses.DisposableInterfaceFileName, DotNetToCPlusHelperClasses.DisposableInterfaceClassText));
        _helperClassDictionary.TryAdd(HelperClassKind.EventSimulation, new HelperClassData(HelperClasses.EventSimulationClassName,
            HelperClasses.EventSimulationClassFileName, HelperClasses.EventSimulationClassText));
        // Entries created with empty class text get their text from other sources at output time,
        // so their stored ClassText is never read. The main-function entry also has an empty class
        // name and an empty file name.
        _helperClassDictionary.TryAdd(HelperClassKind.ExceptionHelper, new HelperClassData("",
            DotNetToCPlusHelperClasses.ExceptionHelperFileName, ""));
        _helperClassDictionary.TryAdd(HelperClassKind.FileSystem, new HelperClassData(DotNetToCPlusHelperClasses.FileSystemHelperClassName,
            DotNetToCPlusHelperClasses.FileSystemHelperClassFileName, ""));
        _helperClassDictionary.TryAdd(HelperClassKind.FloatingPointToIntegerHelper, new HelperClassData(DotNetToCPlusHelperClasses.FloatingPointToIntegerHelperClassName,
            DotNetToCPlusHelperClasses.FloatingPointToIntegerHelperClassFileName, DotNetToCPlusHelperClasses.FloatingPointToIntegerHelperClassText));
        _helperClassDictionary.TryAdd(HelperClassKind.MainFunction, new HelperClassData("", "", ""));
        _helperClassDictionary.TryAdd(HelperClassKind.SerializationAndDeserialization, new HelperClassData(SerializationAndDeserialization.SerializationAndDeserializationClassName,
            SerializationAndDeserialization.SerializationAndDeserializationClassFileName, ""));
        _helperClassDictionary.TryAdd(HelperClassKind.StringBuilderHelper, new HelperClassData(DotNetToCPlusHelperClasses.StringBuilderHelperClassName,
            DotNetToCPlusHelperClasses.StringBuilderHelperClassFileName, ""));
        _helperClassDictionary.TryAdd(HelperClassKind.StringHelper, new HelperClassData(DotNetToCPlusHelperClasses.StringHelperClassName,
            DotNetToCPlusHelperClasses.StringHelperClassFileName, ""));
        _helperClassDictionary.TryAdd(HelperClassKind.VectorHelper, new HelperClassData(DotNetToCPlusHelperClasses.VectorHelperClassName,
            DotNetToCPlusHelperClasses.VectorHelperClassFileName, DotNetToCPlusHelperClasses.VectorHelperClassText));
    }

    /// <summary>
    /// Does nothing for a kind that has no entry. The new name is stored exactly as given, without
    /// the ".h" replacement that the constructor applies in module mode.
    /// </summary>
    internal static void SetOutputFileName(HelperClassKind helperClass, string outputFileName)
    {
        if (_helperClassDictionary.ContainsKey(helperClass))
        {
            _helperClassDictionary[helperClass].OutputFileName = outputFileName;
        }
    }

    /// <summary>
    /// Kinds with no entry are ignored, so IsEnabled keeps returning false for them.
    /// </summary>
    internal static void EnableInsertion(HelperClassKind helperClass)
    {
        if (_helperClassDictionary.ContainsKey(helperClass))
        {
            _helperClassDictionary[helperClass].EnableInsertion();
        }
    }

    /// <summary>
    /// The ContainsKey check short-circuits first, so the indexer is never reached for a missing
    /// kind and cannot throw KeyNotFoundException.
    /// </summary>
    internal static bool IsEnabled(HelperClassKind helperClass)
    {
        return _helperClassDictionary.ContainsKey(helperClass) && _helperClassDictionary[helperClass].Insert;
    }

    /// <summary>
    /// Adds nothing and only reports whether the marker from EnableInsertion is still present.
    /// After RemoveHelperClassUsing this returns false even though Insert, and so IsEnabled, may
    /// still be true.
    /// </summary>
    internal static bool TryAddHelperClassUsing(HelperClassKind helperClass)
    {
        return _helperClassDictionary.ContainsKey(helperClass) && _helperClassDictionary[helperClass].Usings.Contains(CSharpProduct.CommentMethods.OriginalCSharpPathNotExistsValue);
    }

    /// <summary>
    /// Resets per-run state on every entry and leaves names and text alone, which makes it a
    /// lighter reset than SetEntriesText. Only the entry objects change, not the dictionary itself,
    /// so these edits inside the foreach over Keys do not invalidate the enumerator.
    /// </summary>
    public static void Clear()
    {
        foreach (var helperClass in _helperClassDictionary.Keys)
        {
            _helperClassDictionary[helperClass].Insert = false;
            _helperClassDictionary[helperClass].Usings.Clear();
        }
    }

    /// <summary>
    /// Removes only the marker and leaves Insert set. Classes already requested are therefore still
    /// emitted, but TryAddHelperClassUsing reports false for them.
    /// </summary>
    internal static void RemoveHelperClassUsing()
    {
        foreach (var helperClass in _helperClassDictionary.Keys)
        {
            _helperClassDictionary[helperClass].Usings.Remove(CSharpProduct.CommentMethods.OriginalCSharpPathNotExistsValue);
        }
    }

    /// <summary>
    /// Adds each enabled class to the caller's string in dictionary enumeration order. Each block
    /// has two CRLFs, a generated-helper comment naming the product, two more CRLFs, then the class
    /// body. The ref parameter lets the caller's string grow. Each class is emitted once: after
    /// appending, its Insert and Usings are cleared, so a second call adds nothing until
    /// EnableInsertion runs again.
    /// </summary>
    public static void AppendEnabledText(ref string allOutputFilesText)
    {
        foreach (var helperClass in _helperClassDictionary.Keys)
        {
            if (_helperClassDictionary[helperClass].Insert)
            {
                // OutputText is assigned here rather than appended to, so text left over from an
                // earlier call or from GetHelperClassesWithText never carries into this block.
                _helperClassDictionary[helperClass].OutputText = "\r\n\r\n" + CommentMethods.GeneratedHelperClassComment +
                    " Helper class added by " + AppCore.CurrentProductName + ":";

                // Kinds whose stored ClassText is empty have their body chosen here from their own
                // sources. Every other kind falls through to the final else and uses ClassText.
                if (helperClass == HelperClassKind.ExceptionHelper)
                {
                    _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" + ExceptionHelper.ExceptionHelperClassText;
                }
                else if (helperClass == HelperClassKind.StringHelper)
                {
                    // The body depends on the target string type. If CharType matches none of the
                    // five cases, no body is added and only the header comment is emitted for this
                    // class.
                    if (Options.Current.CharType == CharType.StdWString)
                    {
                        _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" + DotNetToCPlusHelperClasses.StringHelperClassTextForWideStringOption;
                    }
                    else if (Options.Current.CharType == CharType.StdString)
                    {
                        _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" + DotNetToCPlusHelperClasses.StringHelperClassTextForNarrowStringOption;
                    }
                    else if (Options.Current.CharType == CharType.StdU8String)
                    {
                        _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" + DotNetToCPlusHelperClasses.StringHelperClassTextForU8StringOption;
                    }
                    else if (Options.Current.CharType == CharType.StdU16String)
                    {
                        _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" + DotNetToCPlusHelperClasses.StringHelperClassTextForU16StringOption;
                    }
                    else if (Options.Current.CharType == CharType.StdU32String)
                    {
                        _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" + DotNetToCPlusHelperClasses.StringHelperClassTextForU32StringOption;
                    }
                }
                else if (helperClass == HelperClassKind.StringBuilderHelper)
                {
                    // Only smart-pointer text exists for the string builder. Without smart
                    // pointers the same text goes through ToRawPointerVersion, so each character
                    // type has a single source for both pointer modes.
                    if (Options.Current.UseSmartPointers)
                    {
                        if (Options.Current.CharType == CharType.StdWString)
                        {
                            _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" +
                                DotNetToCPlusHelperClasses.StringBuilderHelperClassTextForWideStringOptionSmartPointerVersion;
                        }
                        else if (Options.Current.CharType == CharType.StdString)
                        {
                            _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" +
                                DotNetToCPlusHelperClasses.StringBuilderHelperClassTextForNarrowStringOptionSmartPointerVersion;
                        }
                        else if (Options.Current.CharType == CharType.StdU8String)
                        {
                            _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" +
                                DotNetToCPlusHelperClasses.StringBuilderHelperClassTextForU8StringOptionSmartPointerVersion;
                        }
                        else if (Options.Current.CharType == CharType.StdU16String)
                        {
                            _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" +
                                DotNetToCPlusHelperClasses.StringBuilderHelperClassTextForU16StringOptionSmartPointerVersion;
                        }
                        else if (Options.Current.CharType == CharType.StdU32String)
                        {
                            _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" +
                                DotNetToCPlusHelperClasses.StringBuilderHelperClassTextForU32StringOptionSmartPointerVersion;
                        }
                    }
                    else
                    {
                        if (Options.Current.CharType == CharType.StdWString)
                        {
                            _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" +
                                HelperClassTextMethods.ToRawPointerVersion(DotNetToCPlusHelperClasses.StringBuilderHelperClassTextForWideStringOptionSmartPointerVersion);
                        }
                        else if (Options.Current.CharType == CharType.StdString)
                        {
                            _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" +
                                HelperClassTextMethods.ToRawPointerVersion(DotNetToCPlusHelperClasses.StringBuilderHelperClassTextForNarrowStringOptionSmartPointerVersion);
                        }
                        else if (Options.Current.CharType == CharType.StdU8String)
                        {
                            _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" +
                                HelperClassTextMethods.ToRawPointerVersion(DotNetToCPlusHelperClasses.StringBuilderHelperClassTextForU8StringOptionSmartPointerVersion);
                        }
                        else if (Options.Current.CharType == CharType.StdU16String)
                        {
                            _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" +
                                HelperClassTextMethods.ToRawPointerVersion(DotNetToCPlusHelperClasses.StringBuilderHelperClassTextForU16StringOptionSmartPointerVersion);
                        }
                        else if (Options.Current.CharType == CharType.StdU32String)
                        {
                            _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" +
                                HelperClassTextMethods.ToRawPointerVersion(DotNetToCPlusHelperClasses.StringBuilderHelperClassTextForU32StringOptionSmartPointerVersion);
                        }
                    }
                }
                else if (helperClass == HelperClassKind.FileSystem)
                {
                    if (Options.Current.CharType == CharType.StdWString)
                    {
                        _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" + DotNetToCPlusHelperClasses.FileSystemHelperClassTextForWideStringOption;
                    }
                    else if (Options.Current.CharType == CharType.StdString)
                    {
                        _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" + DotNetToCPlusHelperClasses.FileSystemHelperClassTextForNarrowStringOption;
                    }
                    else if (Options.Current.CharType == CharType.StdU8String)
                    {
                        _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" + DotNetToCPlusHelperClasses.FileSystemHelperClassTextForU8StringOption;
                    }
                    else if (Options.Current.CharType == CharType.StdU16String)
                    {
                        _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" + DotNetToCPlusHelperClasses.FileSystemHelperClassTextForU16StringOption;
                    }
                    else if (Options.Current.CharType == CharType.StdU32String)
                    {
                        _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" + DotNetToCPlusHelperClasses.FileSystemHelperClassTextForU32StringOption;
                    }
                }
                else if (helperClass == HelperClassKind.DisposableInterface)
                {
                    _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" + DotNetToCPlusHelperClasses.DisposableInterfaceClassText;
                }
                else if (helperClass == HelperClassKind.MainFunction)
                {
                    // The main-function text comes from HelperClassTextMethods, because this entry
                    // was registered with empty name, file and text.
                    _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" + HelperClassTextMethods.MainFunctionText;
                }
                else if (helperClass == HelperClassKind.SerializationAndDeserialization)
                {
                    _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" + SerializationAndDeserialization.SerializationAndDeserializationClassText;
                }
                else
                {
                    // Used for bankers rounding, event simulation, floating-point-to-integer and
                    // vector helpers, which are the only entries registered with their own class
                    // text.
                    _helperClassDictionary[helperClass].OutputText += "\r\n\r\n" + _helperClassDictionary[helperClass].ClassText;
                }

                // Module adjustment covers the whole block, including the header comment, and uses
                // the FileName computed when the entry was built.
                if (OutputSettings.CreateModuleFiles)
                {
                    _helperClassDictionary[helperClass].OutputText = HelperClassTextMethods.AdjustForModuleFile(_helperClassDictionary[helperClass].OutputText,
                        _helperClassDictionary[helperClass].FileName);
                }

                // The text is appended before the reset below, so OutputText still holds it for
                // later reading even though the entry is now disabled.
                allOutputFilesText += _helperClassDictionary[helperClass].OutputText;
                _helperClassDictionary[helperClass].Insert = false;
                _helperClassDictionary[helperClass].Usings.Clear();
            }
        }
    }

    /// <summary>
    /// Builds standalone file text for each enabled class and returns the entries themselves, for
    /// writing as separate files. Unlike AppendEnabledText, it adds no header comment and does not
    /// clear Insert or Usings, so every read rebuilds OutputText and returns the same classes
    /// again. Reading this property therefore changes shared state.
    /// </summary>
    public static List<HelperClassData> GetHelperClassesWithText
    {
        get
        {
            var addedClasses = new List<HelperClassData>();

            foreach (var helperClass in _helperClassDictionary.Keys)
            {
                if (_helperClassDictionary[helperClass].Insert)
                {
                    // Each branch assigns OutputText outright, and the shared wrapping steps
                    // further down are applied afterwards, so the order is: choose body, then
                    // wrap, then ensure a final line break.
                    if (helperClass == HelperClassKind.ExceptionHelper)
                    {
                        _helperClassDictionary[helperClass].OutputText = ExceptionHelper.ExceptionHelperClassText;
                    }
                    else if (helperClass == HelperClassKind.StringHelper)
                    {
                        // If CharType is outside the five cases, nothing is assigned here, and
                        // OutputText keeps whatever it held before it is wrapped below.
                        if (Options.Current.CharType == CharType.StdWString)
                        {
                            _helperClassDictionary[helperClass].OutputText = DotNetToCPlusHelperClasses.StringHelperClassTextForWideStringOption;
                        }
                        else if (Options.Current.CharType == CharType.StdString)
                        {
                            _helperClassDictionary[helperClass].OutputText = DotNetToCPlusHelperClasses.StringHelperClassTextForNarrowStringOption;
                        }
                        else if (Options.Current.CharType == CharType.StdU8String)
                        {
                            _helperClassDictionary[helperClass].OutputText = DotNetToCPlusHelperClasses.StringHelperClassTextForU8StringOption;
                        }
                        else if (Options.Current.CharType == CharType.StdU16String)
                        {
                            _helperClassDictionary[helperClass].OutputText = DotNetToCPlusHelperClasses.StringHelperClassTextForU16StringOption;
                        }
                        else if (Options.Current.CharType == CharType.StdU32String)
                        {
                            _helperClassDictionary[helperClass].OutputText = DotNetToCPlusHelperClasses.StringHelperClassTextForU32StringOption;
                        }
                    }
                    else if (helperClass == HelperClassKind.StringBuilderHelper)
                    {
                        if (Options.Current.UseSmartPointers)
                        {
                            if (Options.Current.CharType == CharType.StdWString)
                            {
                                _helperClassDictionary[helperClass].OutputText = DotNetToCPlusHelperClasses.StringBuilderHelperClassTextForWideStringOptionSmartPointerVersion;
                            }
                            else if (Options.Current.CharType == CharType.StdString)
                            {
                                _helperClassDictionary[helperClass].OutputText = DotNetToCPlusHelperClasses.StringBuilderHelperClassTextForNarrowStringOptionSmartPointerVersion;
                            }
                            else if (Options.Current.CharType == CharType.StdU8String)
                            {
                                _helperClassDictionary[helperClass].OutputText = DotNetToCPlusHelperClasses.StringBuilderHelperClassTextForU8StringOptionSmartPointerVersion;
                            }
                            else if (Options.Current.CharType == CharType.StdU16String)
                            {
                                _helperClassDictionary[helperClass].OutputText = DotNetToCPlusHelperClasses.StringBuilderHelperClassTextForU16StringOptionSmartPointerVersion;
                            }
                            else if (Options.Current.CharType == CharType.StdU32String)
                            {
                                _helperClassDictionary[helperClass].OutputText = DotNetToCPlusHelperClasses.StringBuilderHelperClassTextForU32StringOptionSmartPointerVersion;
                            }
                        }
                        else
                        {
                            // This is the same derivation as in AppendEnabledText: the raw-pointer
                            // text is produced from the smart-pointer source by
                            // ToRawPointerVersion.
                            if (Options.Current.CharType == CharType.StdWString)
                            {
                                _helperClassDictionary[helperClass].OutputText = HelperClassTextMethods.ToRawPointerVersion(DotNetToCPlusHelperClasses.StringBuilderHelperClassTextForWideStringOptionSmartPointerVersion);
                            }
                            else if (Options.Current.CharType == CharType.StdString)
                            {
                                _helperClassDictionary[helperClass].OutputText = HelperClassTextMethods.ToRawPointerVersion(DotNetToCPlusHelperClasses.StringBuilderHelperClassTextForNarrowStringOptionSmartPointerVersion);
                            }
                            else if (Options.Current.CharType == CharType.StdU8String)
                            {
                                _helperClassDictionary[helperClass].OutputText = HelperClassTextMethods.ToRawPointerVersion(DotNetToCPlusHelperClasses.StringBuilderHelperClassTextForU8StringOptionSmartPointerVersion);
                            }
                            else if (Options.Current.CharType == CharType.StdU16String)
                            {
                                _helperClassDictionary[helperClass].OutputText = HelperClassTextMethods.ToRawPointerVersion(DotNetToCPlusHelperClasses.StringBuilderHelperClassTextForU16StringOptionSmartPointerVersion);
                            }
                            else if (Options.Current.CharType == CharType.StdU32String)
                            {
                                _helperClassDictionary[helperClass].OutputText = HelperClassTextMethods.ToRawPointerVersion(DotNetToCPlusHelperClasses.StringBuilderHelperClassTextForU32StringOptionSmartPointerVersion);
                            }
                        }
                    }
                    else if (helperClass == HelperClassKind.FileSystem)
                    {
                        if (Options.Current.CharType == CharType.StdWString)
                        {
                            _helperClassDictionary[helperClass].OutputText = DotNetToCPlusHelperClasses.FileSystemHelperClassTextForWideStringOption;
                        }
                        else if (Options.Current.CharType == CharType.StdString)
                        {
                            _helperClassDictionary[helperClass].OutputText = DotNetToCPlusHelperClasses.FileSystemHelperClassTextForNarrowStringOption;
                        }
                        else if (Options.Current.CharType == CharType.StdU8String)
                        {
                            _helperClassDictionary[helperClass].OutputText = DotNetToCPlusHelperClasses.FileSystemHelperClassTextForU8StringOption;
                        }
                        else if (Options.Current.CharType == CharType.StdU16String)
                        {
                            _helperClassDictionary[helperClass].OutputText = DotNetToCPlusHelperClasses.FileSystemHelperClassTextForU16StringOption;
                        }
                        else if (Options.Current.CharType == CharType.StdU32String)
                        {
                            _helperClassDictionary[helperClass].OutputText = DotNetToCPlusHelperClasses.FileSystemHelperClassTextForU32StringOption;
                        }
                    }
                    else if (helperClass == HelperClassKind.DisposableInterface)
                    {
                        _helperClassDictionary[helperClass].OutputText = DotNetToCPlusHelperClasses.DisposableInterfaceClassText;
                    }
                    else if (helperClass == HelperClassKind.MainFunction)
                    {
                        _helperClassDictionary[helperClass].OutputText = HelperClassTextMethods.MainFunctionText;
                    }
                    else if (helperClass == HelperClassKind.SerializationAndDeserialization)
                    {
                        _helperClassDictionary[helperClass].OutputText = SerializationAndDeserialization.SerializationAndDeserializationClassText;
                    }
                    else
                    {
                        _helperClassDictionary[helperClass].OutputText = _helperClassDictionary[helperClass].ClassText;
                    }

                    if (!OutputSettings.CreateModuleFiles)
                    {
                        if (Options.Current.UsePragmaOnce)
                        {
                            _helperClassDictionary[helperClass].OutputText = "#pragma once\r\n\r\n" + _helperClassDictionary[helperClass].OutputText;
                        }
                        else
                        {
                            // The guard call receives OutputFileName, which may be the
                            // constructor's value or one set later through SetOutputFileName.
                            _helperClassDictionary[helperClass].OutputText = IncludeGuardMethods.AddIncludeGuards(_helperClassDictionary[helperClass].OutputText,
                                _helperClassDictionary[helperClass].OutputFileName);
                        }
                    }

                    if (OutputSettings.CreateModuleFiles)
                    {
                        _helperClassDictionary[helperClass].OutputText = HelperClassTextMethods.AdjustForModuleFile(_helperClassDictionary[helperClass].OutputText,
                            _helperClassDictionary[helperClass].FileName);
                    }

                    // Makes every file end with a line break. Text for which
                    // StringMethods.EndsWith reports no trailing CRLF gets one, and text that
                    // already has one is left as it is.
                    if (!StringMethods.EndsWith(_helperClassDictionary[helperClass].OutputText, "\r\n"))
                    {
                        _helperClassDictionary[helperClass].OutputText += "\r\n";
                    }

                    // The shared entry is added, not a new object, so callers read OutputText and
                    // OutputFileName straight from the table's state.
                    addedClasses.Add(_helperClassDictionary[helperClass]);
                }
            }
            
            return addedClasses;
        }
    }

    /// <summary>
    /// Returns true at the first entry with Insert set, and false when the table has no enabled
    /// entry. It becomes false after AppendEnabledText until some class is enabled again, while
    /// GetHelperClassesWithText leaves it unchanged.
    /// </summary>
    internal static bool ContainsAnyProductEnabled
    {
        get
        {
            foreach (var helperClass in _helperClassDictionary.Keys)
            {
                if (_helperClassDictionary[helperClass].Insert)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
