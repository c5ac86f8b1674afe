/*
 * Binds several readable names to ConverterData through global aliases and gives the per-file
 * converter a public surface over its numbered members. ProcessLine records each converter whose
 * line is in progress on a shared static list, so a fragment converted inside another converter's
 * line nests there, and BlockDepth can report the deepest block stack among them. Several
 * properties are alternative names for one underlying field and share its value.
 */
global using LineContext = ConverterData;
global using ClassItem = ConverterData;
global using ProjectMethodBuilder = ConverterData;
global using AnalysisData = ConverterData;
using System.Collections.Generic;
using System.Linq;
using System.Text;

// The readable names under which MainPass, CSToJavaDelegates, MemberRegistry, DeclarationLineConversion,
// ProjectVariableOrFieldDeclarationConverter and SwitchConversionState call the per-file converter.
sealed partial class ConverterData
{
    // the converters whose line is being converted (a fragment's converter runs inside its caller's line)
    private static readonly List<ConverterData> converting = new List<ConverterData>();
    /// <summary>
    /// Takes the largest block-stack count among all converters in progress, not just the innermost
    /// one. For example, a caller three blocks deep that runs a fragment converter with one block
    /// gives 3, and no converter in progress gives 0.
    /// </summary>
    public static int BlockDepth => converting.Count == 0 ? 0 : converting.Max(data => data._g2678.Count);
    public void ProcessLine(ref string line, List<string> lines, ref int index, bool isReprocessing, bool resetIndent, StringBuilder sourceOutput, StringBuilder headerOutput, ref bool writeToSourceFile, bool defaultWriteToSourceFile, string fileName, _g1929 preprocessorState, ref string pendingDirectives, ref bool requiresHelper)
    {
        // The push and the pop in finally bracket the real conversion, so an exception cannot
        // leave a stale entry. Nested calls finish in reverse order, so removing the last entry
        // always removes this converter.
        converting.Add(this);
        try { _g2692(ref line, lines, ref index, isReprocessing, resetIndent, sourceOutput, headerOutput, ref writeToSourceFile, defaultWriteToSourceFile, fileName, preprocessorState, ref pendingDirectives, ref requiresHelper); }
        finally { converting.RemoveAt(converting.Count - 1); }
    }
    public void Initialize(bool inMethodBody) => _g2690(inMethodBody);
    public void SetOutput(StringBuilder output) => Copyright_LorriVik_g2691(output);
    public ConverterData Owner => _g742;
    /// <summary>
    /// OutputCode, PendingLines and TrailingText all return the same StringBuilder, so text
    /// appended through one name shows up through the others; ConvertedLines and Scopes share one
    /// stack, and Scope and PropertyName share one string in the same way.
    /// </summary>
    public StringBuilder OutputCode => _g2679;
    public StringBuilder PendingLines => _g2679;
    public StringBuilder TemplateDeclarations { get; } = new StringBuilder();
    public StringBuilder TrailingText => _g2679;
    public Stack<SwitchConversionState> ConvertedLines => _g2678;
    public Stack<SwitchConversionState> Scopes => _g2678;
    public string Scope => _g2684;
    public string PropertyName => _g2684;
    public Dictionary<string, string> NestedMethodDelegateBody => _g2680;
    public Dictionary<string, string> NestedMethodCodeBlock => Copyright_LorriVik_g2681;
    public Dictionary<string, string> NestedMethodIgnoredEndOfLineCode => _g2682;
    public List<string> LocalVariables => declaredTypeNames;
}
