namespace CSharpToCPlusLogic;

// the name helpers (Identifiers) under the names the type catalogue, SourceFile and FoundationInfo use
internal static class NameHelper
{
	public static string GetShortName(string qualifiedName) => Identifiers.GetShortName(qualifiedName);
	public static string StripNamespace(string qualifiedName) => Identifiers.GetShortName(qualifiedName);

	// "A.B.C" -> "A::B::C"
	public static string ToQualifiedName(string dottedName) => dottedName.Replace(".", "::");
}
