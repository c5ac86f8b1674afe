/*
 * Converts one file named A through ProgramRun.ConvertFile with default options, then looks for
 * expected lines in the header text. The tests cover vectors of shared pointers for class
 * elements, vectors of vectors for jagged arrays, and how array-typed properties and methods are
 * declared.
 */
namespace CSharpToCPlusConsole.Tests
{
    // Array types with vectors for arrays and smart pointers (the defaults), through the program as a user runs it.
    public class ArrayTypeTests
    {
        private static string Convert(string code) => ProgramRun.ConvertFile("A", code);

        [Fact]
        public void ArraysOfAClassHoldSharedPointers()
        {
            // A class element type is held as std::shared_ptr inside the vector, and each extra []
            // adds one more vector level.
            string header = Convert("namespace Demo\n{\n    public class Dog { }\n    public class Kennel\n    {\n        private Dog[] dogs = new Dog[3];\n        private Dog[][] packs;\n        public void Feed(Dog[] pack)\n        {\n            Dog[] local = new Dog[2];\n        }\n    }\n}\n");

            Assert.Contains("std::vector<std::shared_ptr<Dog>> dogs = std::vector<std::shared_ptr<Dog>>(3);", header);
            Assert.Contains("std::vector<std::vector<std::shared_ptr<Dog>>> packs;", header);
            Assert.Contains("void Feed(std::vector<std::shared_ptr<Dog>>& pack)", header);
            Assert.Contains("std::vector<std::shared_ptr<Dog>> local = std::vector<std::shared_ptr<Dog>>(2);", header);
        }

        [Fact]
        public void MethodsAndPropertiesOfArrayTypeReturnTheVectorItself()
        {
            string header = Convert("namespace Demo\n{\n    public class Bag\n    {\n        private int[] items = new int[2];\n        public int[] Items { get { return items; } set { items = value; } }\n        public int[] GetItems()\n        {\n            return items;\n        }\n    }\n}\n");

            // The property Items becomes getItems() const and setItems taking a const reference,
            // while the method GetItems keeps its own name; only the case of the first letter
            // tells them apart.
            Assert.Contains("std::vector<int> getItems() const", header);
            Assert.Contains("void setItems(const std::vector<int>& value)", header);
            Assert.Contains("std::vector<int> GetItems()", header);
            // No "std::vector<...>*" may appear anywhere in the header, so array-typed members
            // never come out as pointers to vectors.
            Assert.DoesNotContain(">*", header);
        }

        [Fact]
        public void JaggedArraysBecomeVectorsOfVectors()
        {
            string header = Convert("namespace Demo\n{\n    public class Grid\n    {\n        private int[][] rows = new int[3][];\n        public void Run()\n        {\n            int[][] jag = new int[2][];\n            jag[0] = new int[4];\n        }\n    }\n}\n");

            Assert.Contains("std::vector<std::vector<int>> rows = std::vector<std::vector<int>>(3);", header);
            Assert.Contains("std::vector<std::vector<int>> jag = std::vector<std::vector<int>>(2);", header);
            // Assigning to an element of a jagged array creates the inner vector with the given
            // length.
            Assert.Contains("jag[0] = std::vector<int>(4);", header);
        }
    }
}
