using System.Collections.Generic;
using System.Text;

// Includes and forward declarations that the user types used in a file need (IncludeManager in ConverterData).
// The types come from SymbolCollector; includes are written where Attach points, forward declarations go
// to the preamble (DeclarationHandler) and the includes that only the definitions (.cpp) need to HeaderBuilder.
internal static class IncludeManager
{
    private static readonly List<TypeIncludeInfo> types = new List<TypeIncludeInfo>();
    private static readonly HashSet<string> includes = new HashSet<string>();
    private static readonly HashSet<string> deferredIncludes = new HashSet<string>();
    private static readonly Dictionary<string, TypeIncludeInfo> forwardDeclarations = new Dictionary<string, TypeIncludeInfo>();
    private static readonly HashSet<string> writtenIncludes = new HashSet<string>();
    private static StringBuilder output;
    private static int insertPosition;
    // the types of every file of a folder conversion, with the header that declares each (kept from file to file)
    // (each type is made for the including file's folder prefix, "../" for each folder it lies in below the target folder)
    private static readonly List<(string FileName, Func<string, TypeIncludeInfo> Type)> folderTypes = new List<(string FileName, Func<string, TypeIncludeInfo> Type)>();

    public static void ClearFolderTypes() => folderTypes.Clear();

    public static void AddFolderType(string fileName, Func<string, TypeIncludeInfo> type) => folderTypes.Add((fileName, type));

    // the file being converted includes the headers of the other files' types that it uses
    public static void AddFolderTypes(string fileName)
    {
        // One "../" per '/' in the file name, so "a/b/C.cs" gets "../../" to reach the target
        // folder from its header.
        string folderPrefix = string.Concat(Enumerable.Repeat("../", fileName.Count(c => c == '/')));
        foreach (var folderType in folderTypes)
        {
            // A file's own types are left out, so it never includes its own header.
            if (folderType.FileName != fileName)
                types.Add(folderType.Type(folderPrefix));
        }
    }

    public static void Reset()
    {
        types.Clear();
        ExistenceChecker.Instance.Clear();
        includes.Clear();
        deferredIncludes.Clear();
        forwardDeclarations.Clear();
        writtenIncludes.Clear();
        // With no output attached, includes are still collected from each line but nothing is
        // written until Attach is called.
        output = null;
        insertPosition = 0;
    }

    public static void Initialize()
    {
        HeaderFileGenerator.Clear();
    }

    public static void Attach(StringBuilder code, int position)
    {
        output = code;
        insertPosition = position;
    }

    public static void AddType(TypeIncludeInfo type)
    {
        types.Add(type);
    }

    // the forward declarations of the file's types that are used (by reference) before their declaration
    public static string ForwardDeclarations
    {
        get
        {
            string text = "";
            foreach (TypeIncludeInfo type in forwardDeclarations.Values)
            {
                text += type.ForwardDeclaration + "\r\n";
            }
            return text;
        }
    }

    // the includes that only the definitions need
    public static string DeferredIncludes
    {
        get
        {
            string text = "";
            foreach (string include in deferredIncludes)
            {
                // An include already written at the top is not written again among the deferred
                // ones.
                if (!includes.Contains(include))
                {
                    text += "#include \"" + include + "\"\r\n";
                }
            }
            return text;
        }
    }

    // a type that is created ('new') needs its full declaration, not a forward declaration
    public static void _g1135(string typeName, int genericCount)
    {
        if (typeName.Length > 0)
        {
            HeaderFileGenerator.RemoveHeaderFile(typeName, 0);
        }
    }

    public static void Copyright_LorriVik_g1136(string line, bool writeToSourceFile, bool isDefinition, List<string> declaredTypeNames, bool assumeReference)
    {
        if (types.Count == 0 || line.Length == 0)
        {
            return;
        }

        foreach (TypeIncludeInfo type in types)
        {
            // A declaration line uses the reference-only path; the source-file flag holds only for
            // a definition written to the source file.
            type.ProcessLine(line, "", !isDefinition, writeToSourceFile && isDefinition, declaredTypeNames, assumeReference, includes, deferredIncludes, forwardDeclarations);
        }

        if (output == null)
        {
            return;
        }

        foreach (string include in includes)
        {
            // HashSet.Add returns false for an include already written, so each include is
            // inserted once per file however many lines need it.
            if (writtenIncludes.Add(include))
            {
                Insert("#include \"" + include + "\"");
            }
        }
    }

    private static void Insert(string text)
    {
        // the includes are set apart from the code that follows them by an empty line
        output.Insert(insertPosition, text + "\r\n" + (writtenIncludes.Count == 1 ? "\r\n" : ""));
        // The position moves past the text and one line break only, not past the blank line added
        // after the first include. Later includes therefore land above that blank line and stay
        // together.
        insertPosition += text.Length + 2;
    }
}
