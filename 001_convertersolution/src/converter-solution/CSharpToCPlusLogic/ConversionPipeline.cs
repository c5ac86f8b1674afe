namespace CSharpToCPlusLogic
{
    // What every conversion (a snippet or a folder) does before its first pass: the per-conversion state is reset, the library types loaded once.
    internal static class ConversionPipeline
    {
        public static void BeginConversion(bool isSnippet)
        {
            ConversionSettings._g475 = isSnippet;
            CSharpToCPlusLogic.Handlers.Symbols.ConversionMode.IsSnippet = false; // a snippet too gathers its own declarations into the tables reset below
            TypesLibrary.LoadRuntimeLibraries();
            Copyright_LorriVik_g1426._g1440(); // System.Object maps to std::any or Object as this conversion's options say
            // These tables are reset on every conversion, so no declaration from an earlier
            // snippet or folder is found in this one.
            MemberRegistry.Instance.Reset();
            TypeDatabase.Reset();
            ScopeStack.Instance.BeginFile(true, "");
            ImportTracker.Reset();
            ImportTracker.ClearUserNamespaces();
            ConversionContext.Instance.Reset();
            HelperClassLookup.SetEntriesText(); // the helper file names follow the options of this conversion (modules)
            RectangularVectorsFileGenerator.Clear();
            IncludeManager.ClearFolderTypes();
        }
    }
}
