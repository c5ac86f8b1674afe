/*
 * Runs single C# sources through ProgramRun.ConvertFile and checks the header text for braces
 * added around unbraced if and else bodies, for delegates declared at namespace and class scope,
 * and for library calls on collection fields. Each test passes a whole namespace or class and
 * asserts on substrings of the result after Convert has collapsed every whitespace run to one
 * space.
 */
using System.Text.RegularExpressions;

namespace CSharpToCPlusConsole.Tests
{
    // Blocks, namespace-level declarations and field members, checked in the .h that Program.Main writes for one file.
    public class BlockConversionTests
    {
        // the program's .h for one C# file, spacing collapsed
        private static string Convert(string code) => Regex.Replace(ProgramRun.ConvertFile("A", code), @"\s+", " ");

        [Fact]
        public void UnbracedElseAndElseIfBodiesGetBracesSoTheMethodAndTheNextMemberStayWhole()
        {
            // The second if has an unbraced if as its body, followed by an else that C# pairs with
            // the inner if. The trailing a = 2 comes after that nest and has to stay inside M.
            string header = Convert("namespace N\n{\n    public class C\n    {\n        private int a;\n        public void M(int f)\n        {\n" +
                "            if (f == 1)\n                a++;\n            else if (f == 2)\n                a--;\n            else\n                a = 1;\n" +
                "            if (f > 0)\n                if (f > 5)\n                    a = 5;\n                else\n                    a = 6;\n" +
                "            a = 2;\n        }\n        public void K() { a = 3; }\n    }\n}\n");

            Assert.Contains("if (f == 1) { a++; } else if (f == 2) { a--; } else { a = 1; }", header);
            // the else belongs to the inner if, and both stay inside the outer if's braces
            Assert.Contains("if (f > 0) { if (f > 5) { a = 5; } else { a = 6; } } a = 2; }", header);
            // K must follow M whole and be closed by the class's '};', which shows that the added
            // braces left M's own closing brace balanced.
            Assert.Contains("void K() { a = 3; } };", header);
            Assert.DoesNotContain("TODO TASK", header);
        }

        [Fact]
        public void DelegateAtNamespaceScopeHasNoAccessLabelButANestedOneKeepsItsSection()
        {
            string header = Convert("namespace N\n{\n    public delegate void H(int x);\n    public class C\n    {\n        public delegate int G();\n        private int a;\n    }\n}\n");

            Assert.Contains("namespace N { using H = std::function<void (int x)>; class C {", header);
            // The nested delegate keeps a public: label, and the field after it gets private: back
            // along with a zero initializer for the int.
            Assert.Contains("public: using G = std::function<int ()>; private: int a = 0;", header);
        }

        [Fact]
        public void MemberCallsOnCollectionFieldsConvertLikeThoseOnLocals()
        {
            string header = Convert("using System.Collections.Generic;\npublic class Book\n{\n    private List<string> authors = new List<string>();\n" +
                "    private Dictionary<string, int> counts = new Dictionary<string, int>();\n    public void AddAuthor(string author)\n    {\n" +
                "        authors.Add(author);\n        if (counts.ContainsKey(author))\n            counts[author]++;\n    }\n}\n");

            // On these fields, List<string>.Add becomes push_back and Dictionary.ContainsKey
            // becomes contains, the same calls a local of those types would get.
            Assert.Contains("authors.push_back(author);", header);
            Assert.Contains("if (counts.contains(author))", header);
        }
    }
}
