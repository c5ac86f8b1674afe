global using Language = TargetLanguage;

// The languages of this converter: it reads C# and writes C++.
// Code shared with the other converters asks these flags; here only the C++ and C# ones are true.
internal static class TargetLanguage
{
    /// <summary>
    /// These flags are constants, so branches in shared code for the other targets are always false
    /// in this build.
    /// </summary>
    internal static bool IsCPlusPlus => true;
    internal static bool IsJava => false;
    internal static bool IsPython => false;
    internal static bool IsVisualBasic => false;

    // the same flags under the names other files use
    internal static bool IsCpp => IsCPlusPlus;
    internal static bool IsVB => IsVisualBasic;
    /// <summary>
    /// These aliases follow the source and target pair: the target is neither C# nor VB, so both
    /// are false.
    /// </summary>
    internal static bool _g43 => false;  // target C#, which keeps the .NET types
    internal static bool _g44 => IsVisualBasic;  // target VB, which keeps the .NET types
    internal static bool _g54 => false;  // the source is VB
    internal static bool _g57 => true;  // the source is C#
    internal static string _g69 => "C#";  // the source language name
}
