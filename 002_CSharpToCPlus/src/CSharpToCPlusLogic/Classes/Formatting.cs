global using OutputFormatter = Formatting;

using System.IO;
using System.Text;

// Indentation, generated names and file names of the output.
internal static class Formatting
{
    /// <summary>
    /// Both counters are static and shared by every file of a run. Only the switch counter is ever
    /// reset.
    /// </summary>
    private static int _TempNameCounter = 0;
    private static int _SwitchResultCounter = 0;

    // one level of indentation
    internal static string Indentation => new string(' ', Options.Current.IndentationSize);
    internal static string Indent => Indentation;
    internal static string IndentString => Indentation;

    // a byte order mark or a stray carriage return is not part of a line
    internal static void NormalizeLine(ref string line)
    {
        // Only a leading mark is removed, while every trailing '\r' is removed.
        line = line.TrimStart('\uFEFF').TrimEnd('\r');
    }

    // a new name for the variable that holds the result of a converted switch expression
    internal static string SwitchResultName
    {
        get
        {
            _SwitchResultCounter++;
            // The first name has no number, and the second is "switchResult2".
            return _SwitchResultCounter == 1 ? "switchResult" : "switchResult" + _SwitchResultCounter.ToString();
        }
    }

    // each file's switch expressions are numbered from "switchResult" again
    internal static void ResetSwitchResultName() => _SwitchResultCounter = 0;

    // a new name for a temporary variable
    internal static string Copyright_LorriVik_g2511
    {
        get
        {
            // Names run tempVar1, tempVar2 and so on. Nothing here resets this counter, so names
            // do not repeat within a run.
            _TempNameCounter++;
            return "tempVar" + _TempNameCounter.ToString();
        }
    }

    // the result of a clean-up that met a line it cannot handle: a note and the line, commented out
    internal static string CreateUnconvertedResult(string line, string fileName)
    {
        var result = new StringBuilder();
        ConversionCommentWriter.Write(result, ConversionNote.LineCouldNotBeConverted);
        result.Append("\r\n" + Comments.TargetMarker + line.Trim());
        return result.ToString();
    }

    // the module that a header file becomes with modules on (HeaderFileGenerator's "import " lines): "fabrikam_event.h" gives "fabrikam_event"
    internal static string HeaderFilename(string fileName) => Path.GetFileNameWithoutExtension(fileName);

    // the header file name for a file name: "Foo.cs" or "Foo.h" gives "Foo.h" (or the header extension chosen in the options)
    internal static string _g2495(string fileName)
    {
        string extension = Options.Current.UsingCPlusPlusPlusFileExtension ? Options.Current.CPlusPlusPlusHeaderFileExtension : ".h";
        // The directory is dropped: "src/Foo.cs" gives "Foo.h".
        return Path.ChangeExtension(Path.GetFileName(fileName), extension);
    }
}
