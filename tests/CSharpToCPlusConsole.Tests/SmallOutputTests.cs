/*
 * Each test converts one file through ProgramRun.ConvertFile and checks fragments of the written
 * header.
 */
namespace CSharpToCPlusConsole.Tests
{
    // Small faults of the C++ output, through the program as a user runs it (smart pointers by default).
    public class SmallOutputTests
    {
        [Fact]
        public void ACaughtExceptionIsAReferenceWhoseMessageIsWhat()
        {
            string header = ProgramRun.ConvertFile("C", "using System;\npublic class Runner\n{\n    public void M()\n    {\n        try\n        {\n            M();\n        }\n        catch (InvalidOperationException ex)\n        {\n            Console.WriteLine(ex.Message);\n        }\n    }\n}\n");

            // The catch variable becomes a const reference, and ex.Message is read through what().
            Assert.Contains("catch (const InvalidOperationException& ex)", header);
            Assert.Contains("std::wcout << ex.what() << std::endl;", header);
        }

        [Fact]
        public void DoubleLiteralsLoseTheirSuffixOutsideStringsAndHexLiterals()
        {
            string header = ProgramRun.ConvertFile("L", "public class Scale\n{\n    public double M()\n    {\n        string s = \"2.0d\";\n        int h = 0xAD;\n        return 2.0d * 3D + h;\n    }\n}\n");

            // The suffixes of 2.0d and 3D are dropped in code, while the text "2.0d" inside the
            // string and the D digit of the hex literal 0xAD stay as they are.
            Assert.Contains("return 2.0 * 3 + h;", header);
            Assert.Contains("L\"2.0d\"", header);
            Assert.Contains("int h = 0xAD;", header);
        }
    }
}
