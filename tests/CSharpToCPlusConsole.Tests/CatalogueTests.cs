/*
 * Tests the library catalogue that the converter uses for types and members of the .NET reference
 * assemblies, both by asking it directly and by running whole conversions. Direct lookups first
 * call Catalogue, which starts a conversion with ConversionPipeline.BeginConversion(true) and then
 * reads _g2569._g2570. Conversion tests go through ProgramRun and check the header text. The
 * checks cover type and interface lookup, expression typing, built-in type names, library method
 * groups turned into lambdas, and argument matching against a library method's overloads.
 */
using CSharpToCPlusLogic;
using CSharpToCPlusLogic.Conversions;
using Copyright_LorriVik;

namespace CSharpToCPlusConsole.Tests
{
    public class CatalogueTests
    {
        /// <summary>
        /// BeginConversion(true) runs before _g2570 is read, so every lookup below happens inside a
        /// started conversion. TypeConversionMapsBuiltInTypesToTheirCppNames calls this only for
        /// that effect.
        /// </summary>
        private static _g2569 Catalogue()
        {
            ConversionPipeline.BeginConversion(true);
            return _g2569._g2570;
        }

        /// <summary>
        /// Joins the three parts of the found type into one string, so new
        /// List&lt;int&gt;().ToArray() compares as "int[]". A failed lookup gives "", so the
        /// assertion reports an empty value rather than throwing.
        /// </summary>
        private static string ExpressionType(_g2569 catalogue, string expression) =>
            catalogue.TryGetExpressionType(expression, out string type, out string generics, out string array) ? type + generics + array : "";

        [Fact]
        public void ConversionWritesLibraryStaticMembersWithTheScopeOperator()
        {
            using ProgramRun run = new();
            string source = run.Write("Clock.cs", "using System;\nclass Clock\n{\n    public TimeSpan Wait(string text)\n    {\n        DateTime now = DateTime.Now;\n        string shown = Convert.ToString(1.5);\n        return TimeSpan.FromSeconds(text.Length);\n    }\n}\n");

            // The empty first argument means no typed commands. The source file and the output
            // folder are passed as command-line arguments, and the header is read from the out
            // folder under the class name.
            run.Run("", source, Path.Combine(run.Folder, "out"));
            string header = File.ReadAllText(Path.Combine(run.Folder, "out", "Clock.h"));

            Assert.Contains("DateTime now = DateTime::Now;", header);
            Assert.Contains("TimeSpan::FromSeconds(", header);
            // Convert.ToString of a double maps to std::to_wstring, while DateTime and TimeSpan
            // keep their names and only change '.' to '::'.
            Assert.Contains("std::wstring shown = std::to_wstring(1.5);", header);
        }

        [Fact]
        public void CatalogueFindsListAndItsAddMethodAndStringMembers()
        {
            _g2569 catalogue = Catalogue();

            // The second argument is the number of type parameters, so List<T> is found as
            // System.Collections.Generic.List with 1.
            CatalogType list = catalogue.FindReferenceEntry("System.Collections.Generic.List", 1);
            Assert.NotNull(list);
            Assert.Equal(TypeKind.ClassType, list.Kind);
            Assert.Contains(new InterfaceReference("System.Collections.Generic.ICollection", 1), list.Interfaces);
            Assert.True(catalogue.IsReferenceType("List", 1, out string listName));
            Assert.Equal("System.Collections.Generic.List", listName);
            // The lookup is asked about ICollection with int as its type argument, and about Add
            // taking one Int32 and returning Void. It reports ICollection as the declaring type.
            Assert.True(catalogue._g2579("System.Collections.Generic.ICollection", "int", 1, "Add", 1, ["Int32"], "Void", out string declaringType, out _, false));
            Assert.Equal("System.Collections.Generic.ICollection", declaringType);
            // a short name finds the public type, not the runtime's own Internal.Console
            Assert.True(catalogue.IsReferenceType("Console", 0, out string consoleName));
            Assert.Equal("System.Console", consoleName);

            // String's instance and static members, and members whose type is the qualifier's type argument
            Assert.Equal("System.Int32", ExpressionType(catalogue, "\"abc\".Length"));
            Assert.Equal("System.String", ExpressionType(catalogue, "\"abc\".Substring(1)"));
            Assert.Equal("System.String", ExpressionType(catalogue, "string.Join(\",\", parts)"));
            // A member whose type is the qualifier's type argument comes back as that argument
            // written as in the source, "string", not as the System.String form the other lookups
            // give.
            Assert.Equal("string", ExpressionType(catalogue, "new List<string>().Find(x)"));
            Assert.Equal("int[]", ExpressionType(catalogue, "new List<int>().ToArray()"));
            // Arity 0 on System.String yields only static members: IsNullOrEmpty is listed and the
            // instance method Substring is not.
            Assert.True(catalogue.TryGetReferenceTypeMembers("System.String", 0, out var stringStatics));
            Assert.Contains(stringStatics, member => member.Name == "IsNullOrEmpty");
            Assert.DoesNotContain(stringStatics, member => member.Name == "Substring");
        }

        [Fact]
        public void ConversionTurnsALibraryMethodGroupIntoALambda()
        {
            // Math.Sqrt is assigned to a Func<double, double> without call parentheses, so the
            // converter wraps it in a lambda that takes one double and returns std::sqrt of it.
            string header = ProgramRun.ConvertFile("Roots", "using System;\nclass Roots\n{\n    public double Run()\n    {\n        Func<double, double> root = Math.Sqrt;\n        return root(4.0);\n    }\n}\n");

            // a library method, found in the catalogue, as a project method is found in the gathered members
            Assert.Contains(" root = [&] (double arg) { return std::sqrt(arg); };", header);
        }

        [Fact]
        public void LinqSumOfANumericArrayHasTheElementType()
        {
            string header = ProgramRun.ConvertFile("Prices", "using System.Linq;\nclass Prices\n{\n    public void Run(double[] prices)\n    {\n        var summary = new { Total = prices.Sum() };\n    }\n}\n");

            // Sum over a double[] keeps the array's element type, so the anonymous type's Total
            // field is declared double.
            Assert.Contains("double Total;", header);
        }

        [Fact]
        public void TypeConversionMapsBuiltInTypesToTheirCppNames()
        {
            Catalogue();

            Assert.Equal("int", TypeConversion.GetPrimitiveTypeEquivalent("int"));
            Assert.Equal("int", TypeConversion.GetPrimitiveTypeEquivalent("System.Int32"));
            Assert.Equal("std::wstring", TypeConversion.GetPrimitiveTypeEquivalent("string"));
            Assert.Equal("std::wstring", TypeConversion.GetPrimitiveTypeEquivalent("String"));
            Assert.Equal("wchar_t", TypeConversion.GetPrimitiveTypeEquivalent("char"));
            Assert.Equal("bool", TypeConversion.GetPrimitiveTypeEquivalent("System.Boolean"));
            // placeholders the final pass turns into 'long long' and 'unsigned char'
            Assert.Equal("TangibleCoreTempLong", TypeConversion.GetPrimitiveTypeEquivalent("long"));
            Assert.Equal("TangibleCoreTempUnsignedChar", TypeConversion.GetPrimitiveTypeEquivalent("byte"));
            Assert.Equal("Customer", TypeConversion.GetPrimitiveTypeEquivalent("Customer"));
        }

        [Fact]
        public void MethodGroupParametersFlagsAMismatchingArgument()
        {
            _g2569 catalogue = Catalogue();
            // Single throws unless exactly one loaded reference library has the assembly name
            // System.Private.CoreLib.
            _g2583 coreLibrary = catalogue.ReferenceLibrarySet._g230.Single(library => library.AssemblyName == "System.Private.CoreLib");
            NodeInfo owner = _g1645.Copyright_LorriVik_g1656("\"abc\"", out bool isTypeName, false);
            // The owner node and isTypeName returned by the call above are passed to FindMember
            // together with the qualifier "abc" and the member name Substring.
            SourceFile substring = coreLibrary.FindMember("\"abc\".Substring", MemberCategory.Methods, "\"abc\"", owner, "Substring", false, out _, isTypeName);
            Assert.NotNull(substring);

            // Substring has overloads taking one int or two ints. "1" fits, and a char literal
            // also fits because C# converts char to int implicitly.
            Assert.False(MethodGroupParameters.HasArgumentMismatch(["1"], substring.Signature, substring.Parameters));
            Assert.False(MethodGroupParameters.HasArgumentMismatch(["'c'"], substring.Signature, substring.Parameters));
            // A string or a double fits no int parameter, and three arguments exceed both
            // overloads, so each of these is reported as a mismatch.
            Assert.True(MethodGroupParameters.HasArgumentMismatch(["\"x\""], substring.Signature, substring.Parameters));
            Assert.True(MethodGroupParameters.HasArgumentMismatch(["1.5"], substring.Signature, substring.Parameters));
            Assert.True(MethodGroupParameters.HasArgumentMismatch(["1", "2", "3"], substring.Signature, substring.Parameters));
        }
    }
}
