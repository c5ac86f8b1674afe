/*
 * Drives the converter end to end and checks the generated .h, .cpp and .ixx files along with the
 * console output. Each test writes C# sources into a ProgramRun folder, sometimes with an options
 * file, then runs jobs that name a source file or folder and a target folder. Tests that only need
 * one header call ProgramRun.ConvertFile directly. PointClass, EventClass and PartialBox supply
 * inputs shared across tests. One test also reads ConversionState.IsLimitedEdition after a run.
 */
using CSharpToCPlusLogic;

namespace CSharpToCPlusConsole.Tests
{
    // Each conversion job as a user runs it: 'source target [options file]' through Program.Main, the files it leaves in the target.
    public class PipelineTests
    {
        /// <summary>
        /// A namespace, two private fields, a constructor and a method that returns their sum. This
        /// is enough to see where declarations and bodies land in the header and the .cpp.
        /// </summary>
        const string PointClass =
            "using System;\n\nnamespace Geometry\n{\n    public class Point\n    {\n        private int x;\n        private int y;\n\n" +
            "        public Point(int x, int y)\n        {\n            this.x = x;\n            this.y = y;\n        }\n\n" +
            "        public int Sum()\n        {\n            return x + y;\n        }\n    }\n}\n";

        /// <summary>
        /// An event raised through ?.Invoke, which makes the output depend on the TangibleEvent
        /// helper class.
        /// </summary>
        const string EventClass =
            "using System;\n\npublic class Button\n{\n    public event EventHandler Click;\n\n    public void OnClick()\n    {\n" +
            "        Click?.Invoke(this, EventArgs.Empty);\n    }\n}\n";

        /// <summary>
        /// Builds a file holding one part of the partial class Shapes.Box, with the given field,
        /// plus an unrelated class. Two such files in one folder let a test check that the parts
        /// are merged.
        /// </summary>
        static string PartialBox(string member, string otherClass) =>
            "namespace Shapes\n{\n    public partial class Box\n    {\n        private int " + member + ";\n    }\n\n" +
            "    public class " + otherClass + "\n    {\n        private int count;\n    }\n}\n";

        [Fact]
        public void FileWithAClassIsConvertedToAHeaderHoldingTheClass()
        {
            using ProgramRun run = new();
            string source = run.Write("in/Point.cs", PointClass);
            string target = Path.Combine(run.Folder, "out");

            var (exitCode, output) = run.Run("", source, target);

            Assert.Equal(0, exitCode);
            Assert.Contains(ConsoleMessages.ResultsReady, output);
            // The console output names each converted file, with the full path of the header it
            // wrote.
            Assert.Contains("Converted " + source + " to " + Path.Combine(target, "Point.h"), output);
            string header = run.Read("out/Point.h");
            Assert.Contains("namespace Geometry", header);
            Assert.Contains("class Point", header);
            Assert.Contains("Point(int x, int y)", header);
            Assert.Contains("int Sum()", header);
            Assert.Contains("return x + y;", header);
            Assert.DoesNotContain("using System", header);
            // Without SeparateHeaderFiles the bodies stay in the header, so no .cpp is written.
            Assert.False(File.Exists(Path.Combine(target, "Point.cpp")));
        }

        [Fact]
        public void SeparateHeaderFilesPutTheMethodBodiesInTheCpp()
        {
            using ProgramRun run = new();
            string source = run.Write("in/Point.cs", PointClass);
            string options = run.Write("separate.opt", "SeparateHeaderFiles=true\n");

            var (exitCode, _) = run.Run("", source, Path.Combine(run.Folder, "out"), options);

            Assert.Equal(0, exitCode);
            string header = run.Read("out/Point.h");
            string cpp = run.Read("out/Point.cpp");
            Assert.Contains("Point(int x, int y);", header);
            Assert.DoesNotContain("Point::Point", header);
            Assert.Contains("int Sum();", header);
            Assert.DoesNotContain("return x + y;", header);
            // The .cpp starts by including its own header, and its definitions are qualified with
            // Point::.
            Assert.StartsWith("#include \"Point.h\"", cpp);
            Assert.Contains("Point::Point(int x, int y)", cpp);
            Assert.Contains("int Point::Sum()", cpp);
            Assert.Contains("return x + y;", cpp);
        }

        [Fact]
        public void FolderWithAPartialClassAcrossASubFolderGivesTheFilesUnderTheTarget()
        {
            using ProgramRun run = new();
            run.Write("in/A.cs", PartialBox("width", "Other"));
            // Each file carries half of Box and its own other class. B.cs sits in a sub-folder to
            // check that the folder layout is kept under the target.
            run.Write("in/Sub/B.cs", PartialBox("height", "Helper"));
            string target = Path.Combine(run.Folder, "out");

            var (exitCode, output) = run.Run("", Path.Combine(run.Folder, "in"), target);

            Assert.Equal(0, exitCode);
            // Passes 1 through 7 each report their description in the output.
            for (int pass = 1; pass <= 7; ++pass)
                Assert.Contains(ProductText.GetPassDescription(pass), output);
            // Three files are written: A.h, Sub/B.h, and the merged Box header named from its
            // namespace and class. The merged header sits at the target's top, and neither
            // per-file header keeps any part of Box.
            Assert.Contains("3 files converted to " + target, output);
            string a = run.Read("out/A.h");
            string b = run.Read("out/Sub/B.h");
            string box = run.Read("out/Shapes.Box.h");
            Assert.Contains("class Other", a);
            Assert.DoesNotContain("Box", a);
            Assert.Contains("class Helper", b);
            Assert.DoesNotContain("Box", b);
            Assert.Contains("class Box", box);
            Assert.Contains("width", box);
            Assert.Contains("height", box);
        }

        [Fact]
        public void ConversionThatUsesAnEventBringsTheEventHelperClass()
        {
            using ProgramRun run = new();
            string source = run.Write("in/Ui/Button.cs", EventClass);

            // The same source is converted once as a single file into 'file' and once through its
            // 'in' folder into 'folder'. The results are not checked here, only the files each run
            // leaves.
            run.Run("", source, Path.Combine(run.Folder, "file"));
            run.Run("", Path.Combine(run.Folder, "in"), Path.Combine(run.Folder, "folder"));

            // a file: the helper class is appended to the converted code
            string file = run.Read("file/Button.h");
            Assert.Contains("#include \"tangible_event.h\"", file);
            Assert.Contains("TangibleEvent<EventHandler>", file);
            Assert.Contains("Helper class added by " + AppCore.CurrentProductName, file);
            Assert.Contains("class TangibleEvent final", file);

            // a folder: the helper class is a file of its own at the target's top, included from the sub-folder
            string folder = run.Read("folder/Ui/Button.h");
            // Button.h sits in the Ui sub-folder, so it reaches the top-level helper through ../.
            Assert.Contains("#include \"../tangible_event.h\"", folder);
            Assert.DoesNotContain("class TangibleEvent final", folder);
            string helper = run.Read("folder/tangible_event.h");
            Assert.StartsWith("#pragma once", helper);
            Assert.Contains("class TangibleEvent final", helper);
        }

        [Fact]
        public void FolderWithSeparateHeaderFilesAndIncludeGuardsGivesGuardedHeadersAndTheirCpp()
        {
            using ProgramRun run = new();
            run.Write("in/Ui/Button.cs", EventClass);
            // UsePragmaOnce=false makes every header use #ifndef guards.
            string options = run.Write("guards.opt", "SeparateHeaderFiles=true\nUsePragmaOnce=false\n");

            var (exitCode, output) = run.Run("", Path.Combine(run.Folder, "in"), Path.Combine(run.Folder, "out"), options);

            Assert.Equal(0, exitCode);
            // The three files are Button.h, Button.cpp and the helper tangible_event.h.
            Assert.Contains("3 files converted", output);
            string header = run.Read("out/Ui/Button.h");
            string cpp = run.Read("out/Ui/Button.cpp");
            string helper = run.Read("out/tangible_event.h");
            // The guard name is the file name in capitals with _H appended, and lines end with
            // \r\n.
            Assert.Contains("#ifndef BUTTON_H\r\n#define BUTTON_H", header);
            Assert.EndsWith("#endif", header.TrimEnd());
            Assert.Contains("void OnClick();", header);
            // The .cpp starts with the limited edition header, then includes its own header, and
            // has no guard of its own.
            Assert.StartsWith(AppCore.LimitedEditionHeader + "#include \"Button.h\"", cpp);
            Assert.Contains("void Button::OnClick()", cpp);
            Assert.DoesNotContain("#ifndef", cpp);
            Assert.StartsWith("#ifndef TANGIBLE_EVENT_H", helper);
        }

        [Fact]
        public void FolderAsModulesGivesModuleUnitsAndTheHelperClassAsAModule()
        {
            using ProgramRun run = new();
            run.Write("in/Button.cs", EventClass);
            string options = run.Write("modules.opt", "GenerateModules=true\n");

            run.Run("", Path.Combine(run.Folder, "in"), Path.Combine(run.Folder, "out"), options);

            // The converted unit still goes to a .h file, but with a module declaration. The
            // helper goes to an .ixx file that opens with the global module fragment "module;".
            Assert.Contains("export module Button;", run.Read("out/Button.h"));
            string helper = run.Read("out/tangible_event.ixx");
            Assert.StartsWith("module;", helper);
            Assert.Contains("export module tangible_event;", helper);
            Assert.Contains("export template<typename T>\r\nclass TangibleEvent final", helper);
        }

        [Fact]
        public void LimitedEditionMarksFolderFilesAndCutsALongInput()
        {
            using ProgramRun run = new();
            // Builds 120 field lines, so Big's field i sits on input line i + 3, while Small has a
            // single field.
            string fields = string.Concat(Enumerable.Range(0, 120).Select(i => "    public int field" + i + ";\n"));
            run.Write("in/Big.cs", "public class Big\n{\n" + fields + "}\n");
            run.Write("in/Small.cs", "public class Small\n{\n    public int field;\n}\n");

            var (exitCode, _) = run.Run("", Path.Combine(run.Folder, "in"), Path.Combine(run.Folder, "out"));

            Assert.Equal(0, exitCode);
            Assert.True(ConversionState.IsLimitedEdition);
            string big = run.Read("out/Big.h");
            string small = run.Read("out/Small.h");
            Assert.StartsWith(AppCore.LimitedEditionHeader, big);
            Assert.StartsWith(AppCore.LimitedEditionHeader, small);
            Assert.Contains("field90", big);
            Assert.DoesNotContain("field110", big);
            // The long file ends with a notice naming AppCore.LimitedEditionLineLimit. The short
            // file gets the limited edition header but no notice.
            Assert.EndsWith("converts at most " + AppCore.LimitedEditionLineLimit + " lines per file: the rest of this file was not converted.", big.TrimEnd());
            Assert.DoesNotContain("the rest of this file was not converted", small);
        }

        [Fact]
        public void BaseClassMembersPassGivesADerivedClassTheMethodsOfItsBaseClass()
        {
            // Both delegates are assigned method groups. Work is only found because it is
            // inherited from Base, so it depends on the derived class being given its base class's
            // methods. Each becomes a capturing lambda that forwards x.
            string header = ProgramRun.ConvertFile("Derived",
                "public delegate void Handler(int x);\n\npublic class Base\n{\n    protected void Work(int x)\n    {\n    }\n}\n\n" +
                "public class Derived : Base\n{\n    void Own(int x)\n    {\n    }\n\n    void M()\n    {\n" +
                "        Handler own = Own;\n        Handler inherited = Work;\n    }\n}\n");

            Assert.Contains(" own = [&] (int x) { Own(x); };", header);
            Assert.Contains(" inherited = [&] (int x) { Work(x); };", header);
        }

        [Fact]
        public void UsingDirectiveOfAProjectNamespaceBecomesUsingNamespace()
        {
            using ProgramRun run = new();
            run.Write("in/Helper.cs", "namespace Lib { public class Helper { public int Value; public static int Twice(int v) { return v * 2; } } }\n");
            // User.cs brings in Lib, a namespace declared by another converted file, and uses its
            // Helper class.
            run.Write("in/User.cs", "using Lib; namespace App { public class User { public int Run() { Helper h = new Helper(); return Helper.Twice(h.Value); } } }\n");

            run.Run("", Path.Combine(run.Folder, "in"), Path.Combine(run.Folder, "out"));

            Assert.Contains("using namespace Lib;", run.Read("out/User.h"));
        }

        [Fact]
        public void ExceptionTypesAreMappedWhereThrownAndInTheBaseList()
        {
            // A user exception derived from Exception, plus throws of a standard argument
            // exception and of Exception itself.
            string header = ProgramRun.ConvertFile("MyError",
                "using System;\n\npublic class MyError : Exception { public MyError(string m) : base(m) { } }\n\n" +
                "public class Work\n{\n    public void Check(string s)\n    {\n" +
                "        if (s == null) throw new ArgumentNullException(nameof(s));\n        throw new Exception(\"plain\");\n    }\n}\n");

            // Exception maps to std::runtime_error both in the base list and in the base(m) call,
            // and the string parameter becomes const std::wstring&. ArgumentNullException maps to
            // std::invalid_argument.
            Assert.Contains("class MyError : public std::runtime_error", header);
            Assert.Contains("MyError(const std::wstring& m) : std::runtime_error(m)", header);
            Assert.Contains("throw std::invalid_argument(", header);
            Assert.Contains("throw std::runtime_error(", header);
        }

        [Fact]
        public void StandardExceptionMessagesAreNarrowStrings()
        {
            string header = ProgramRun.ConvertFile("Form",
                "using System;\n\npublic class Form\n{\n    public void Check(string name, string msg)\n    {\n" +
                "        if (name.Length == 0)\n            throw new ArgumentException(\"empty name\");\n        throw new ArgumentException(msg);\n    }\n}\n");

            // A literal message is written as a narrow string with no L prefix. A wide variable is
            // narrowed with wstring_convert::to_bytes, which needs <codecvt>.
            Assert.Contains("throw std::invalid_argument(\"empty name\");", header);
            Assert.Contains("throw std::invalid_argument(std::wstring_convert<std::codecvt_utf8<wchar_t>, wchar_t>().to_bytes(msg));", header);
            Assert.Contains("#include <codecvt>", header);
        }

        [Fact]
        public void StringFormatBringsTheFormatInclude()
        {
            string header = ProgramRun.ConvertFile("Shower",
                "public class Shower { public string Show(string name, int count) { return string.Format(\"{0}: {1}\", name, count); } }\n");

            Assert.Contains("std::format(", header);
            // Each positional placeholder gets a colon, so {0} becomes {0:}. The format string
            // keeps the default wide L prefix.
            Assert.Contains("std::format(L\"{0:}: {1:}\", name, count)", header);
            Assert.Contains("#include <format>", header);
        }

        [Fact]
        public void EmptyFileHasNoConversionResultsToSave()
        {
            using ProgramRun run = new();
            string source = run.Write("in/Empty.cs", "");
            string target = Path.Combine(run.Folder, "out");

            var (exitCode, output) = run.Run("", source, target);

            Assert.Equal(0, exitCode);
            // Directory.GetFiles would throw if the target folder were missing, so the folder must
            // exist and stay empty.
            Assert.Contains("There are no conversion results to save at this time.", output);
            Assert.Empty(Directory.GetFiles(target));
        }
    }
}
